// Stand-in for the LonMaker director (the host's part only), which can't be had here: the LNS system and network it has open.
using System;
using System.Collections.Generic;
using System.IO;
using bravoRix;
using Echelon.LNS.Interop;
using Echelon.LNS.Plugin;

namespace LonMaker
{
    /// <summary>One config property of the stand-in device, labelled for printing.</summary>
    internal sealed class CpEntry
    {
        public LonMarkObject Object;
        public string Label;
        public ConfigProperty Property;
    }

    /// <summary>
    /// Builds the stand-in LNS database: a system whose template library has one template per
    /// plug-in command, and a network with one app device whose LonMark objects sit at the indices
    /// Declarations names, with the config properties and NVs the blocks look up. Database values
    /// are the blocks' defaults; the device values equal them except two, so the compare dialog
    /// has something to show. Values are raw big-endian bytes: raw = value * 10^exp / coeff.
    /// </summary>
    internal static class StandInNetwork
    {
        public const string NetworkName = "bravoRix Network";

        /// <summary>Model names of the command line and their program ids.</summary>
        public static readonly Dictionary<string, string> Models = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
        {
            { "PCLON", Declarations.ProgramIdPlanoCentroLon },
            { "PL180", Declarations.ProgramIdPresenceLight180 },
            { "PL360", Declarations.ProgramIdPresenceLight360 },
            { "PSLON", Declarations.ProgramIdPlanoSpot360 },
        };

        /// <summary>A system with an (empty) import directory and one device template per command.</summary>
        public static LnsSystem BuildSystem(IEnumerable<PluginCommand> commands)
        {
            string importDirectory = Path.Combine(Path.GetTempPath(), "LonMaker-import");
            Directory.CreateDirectory(importDirectory);
            LnsSystem system = new LnsSystem(importDirectory);
            foreach (PluginCommand command in commands)
            {
                DeviceTemplate template = system.TemplateLibrary.DeviceTemplates.Add(new DeviceTemplate(command.DeviceTemplateName, command.ProgramId));
                AddObjects(template.Interface.LonMarkObjects, command.ProgramId, null);
            }
            return system;
        }

        /// <summary>The network with one configured-online device of this program id; its CPs go into cps.</summary>
        public static Network BuildNetwork(string programId, string deviceName, List<CpEntry> cps)
        {
            Network network = new Network(NetworkName);
            AppDevice device = network.AppDevices.Add(new AppDevice(deviceName, programId));
            device.State = 4; // lcaStateCnfgOnline
            AddObjects(device.Interface.LonMarkObjects, programId, cps);
            return network;
        }

        /// <summary>
        /// PCLON and PSLON: 1-3 light sensors, 4 occupancy sensor, 5-7 occupancy controllers,
        /// 8 scene panel, 9 scene controller, 10-11 remote controls, 12-13 constant light
        /// controllers. PresenceLight 180/360: one light sensor, so the rest sit two lower.
        /// </summary>
        private static void AddObjects(LonMarkObjectCollection objects, string programId, List<CpEntry> cps)
        {
            bool threeSensors = programId == Declarations.ProgramIdPlanoCentroLon || programId == Declarations.ProgramIdPlanoSpot360;
            int index = 1;
            if (threeSensors)
            {
                AddLightSensor(objects, cps, index++, Declarations.LightSensorWindow, 1, Declarations.NvoLuxLevel_LightSensorWindow_PlanoCentroLon, 350.0, true);
                AddLightSensor(objects, cps, index++, Declarations.LightSensorMid, 2, Declarations.NvoLuxLevel_LightSensorMid_PlanoCentroLon, 420.0, false);
                AddLightSensor(objects, cps, index++, Declarations.LightSensorInner, 3, Declarations.NvoLuxLevel_LightSensorInner_PlanoCentroLon, 510.0, false);
            }
            else
            {
                AddLightSensor(objects, cps, index++, Declarations.LightSensorPresenceLight, 1, Declarations.NvoLuxLevel_LightSensor_PresentLight180360, 420.0, true);
            }

            LonMarkObject occupancySensor = objects.Add(new LonMarkObject(index++, Declarations.OccupancySensor, "OccupancySensor1"));
            NetworkVariable nvoOccup = occupancySensor.NetworkVariables.Add(new NetworkVariable(
                threeSensors ? Declarations.NvoOccup_OccupancySensor_PlanoCentroLon : Declarations.NvoOccup_OccupancySensor_PresentLight180360, "nvoOccup"));
            nvoOccup.DataPoint.Value = 1.0; // occupied

            string[] controllers = { Declarations.OccupancyController1, Declarations.OccupancyController2, Declarations.OccupancyController3 };
            for (int i = 0; i < controllers.Length; i++)
            {
                LonMarkObject lmo = objects.Add(new LonMarkObject(index++, controllers[i], "OccupancyController" + (i + 1)));
                ConfigPropertyCollection cp = lmo.ConfigProperties;
                // Hold time 600 s (exp 1); the device of controller 1 holds 300 s.
                Add(cps, lmo, cp, "SCPTholdTime", Bytes(0x17, 0x70), i == 0 ? Bytes(0x0B, 0xB8) : null);
                Add(cps, lmo, cp, "UCPTswitchOnDelay", Bytes(0x00, 0x00));
                Add(cps, lmo, cp, "UCPTtestMode", Bytes(0x00, 0x00)); // field at bits 8-15
                Add(cps, lmo, cp, "UCPTadaptiveDelay", Bytes(0x01));
                Add(cps, lmo, cp, "UCPTonOffBehaviourPrime", Bytes(0x00));
                Add(cps, lmo, cp, "UCPTonOffBehaviourSecond", Bytes(0x00));
                Add(cps, lmo, cp, "UCPTprimeVal", Bytes(0xC8)); // 100 % (coeff 5, exp 1)
                Add(cps, lmo, cp, "UCPTscenePrimeOff", Bytes(0x00));
                Add(cps, lmo, cp, "UCPTscenePrimeOn", Bytes(0x00));
                Add(cps, lmo, cp, "UCPTsecondVal", Bytes(0x00));
            }

            LonMarkObject scenePanel = objects.Add(new LonMarkObject(index++, Declarations.ScenePanel, "ScenePanel1"));
            NetworkVariable nvoScene = scenePanel.NetworkVariables.Add(new NetworkVariable(
                threeSensors ? Declarations.NvoScene_ScenePanel_PlanoCentroLon : Declarations.NvoScene_ScenePanel_PresentLight180360, "nvoScene"));
            Add(cps, scenePanel, nvoScene.ConfigProperties, "nvoScene/UCPTsceneNumber1", Bytes(0x01));
            Add(cps, scenePanel, nvoScene.ConfigProperties, "nvoScene/UCPTsceneNumber2", Bytes(0x02));
            Add(cps, scenePanel, nvoScene.ConfigProperties, "nvoScene/UCPTsceneGroupAdress", Bytes(0x01));

            // Scene table: 8 elements of scene number (16 bits), switch value, switch state,
            // RC function, RC value (8 bits each), rotation value (16 bits).
            LonMarkObject sceneController = objects.Add(new LonMarkObject(index++, Declarations.SceneController, "SceneController1"));
            byte[][] scenes = new byte[8][];
            scenes[0] = Bytes(0x00, 0x01, 0x8C, 0x01, 0x06, 0xFF, 0x7F, 0xFF); // scene 1, 70 %
            scenes[1] = Bytes(0x00, 0x02, 0x3C, 0x01, 0x06, 0xFF, 0x7F, 0xFF); // scene 2, 30 %
            for (int i = 2; i < scenes.Length; i++)
            {
                scenes[i] = Bytes(0xFF, 0xFF, 0xFF, 0x02, 0x06, 0xFF, 0x7F, 0xFF); // unused
            }
            AddArray(cps, sceneController, sceneController.ConfigProperties, "UCPTsceneConfig", scenes);

            for (int i = 1; i <= 2; i++)
            {
                LonMarkObject lmo = objects.Add(new LonMarkObject(index++, i == 1 ? Declarations.RemoteControl1 : Declarations.RemoteControl2, "RemoteControl" + i));
                // 6 elements (keys up/down x short, long, release) of switch value, switch
                // state, RC function, RC value (8 bits each), rotation value (16 bits): unset.
                byte[][] keys = new byte[6][];
                for (int k = 0; k < keys.Length; k++)
                {
                    keys[k] = Bytes(0xFF, 0x02, 0x06, 0xFF, 0x7F, 0xFF);
                }
                AddArray(cps, lmo, lmo.ConfigProperties, "UCPTremotecontrollerConfig", keys);
            }

            for (int i = 1; i <= 2; i++)
            {
                LonMarkObject lmo = objects.Add(new LonMarkObject(index++, i == 1 ? Declarations.ConstantLightController1 : Declarations.ConstantLightController2, "ConstantLightController" + i));
                Add(cps, lmo, lmo.ConfigProperties, "UCPTcontrolMode", Bytes(0x00));
            }
        }

        /// <summary>
        /// A light sensor: object CPs field calibration (0 lux) and reflection (0.30, exp 2); its
        /// nvoLuxLevel (NV index nvIndex, position 1) with heartbeat 60 s, min delta 5 % and min
        /// send time 1 s. With deviceDiffers the device's reflection is 0.40.
        /// </summary>
        private static void AddLightSensor(LonMarkObjectCollection objects, List<CpEntry> cps, int index, string name, int number, int nvIndex, double lux, bool deviceDiffers)
        {
            LonMarkObject lmo = objects.Add(new LonMarkObject(index, name, "LightSensor" + number));
            Add(cps, lmo, lmo.ConfigProperties, "SCPTfieldCalib", Bytes(0x00, 0x00));
            Add(cps, lmo, lmo.ConfigProperties, "UCPTreflection", Bytes(0x1E), deviceDiffers ? Bytes(0x28) : null);
            NetworkVariable nvoLuxLevel = lmo.NetworkVariables.Add(new NetworkVariable(nvIndex, "nvoLuxLevel"));
            nvoLuxLevel.DataPoint.Value = lux;
            Add(cps, lmo, nvoLuxLevel.ConfigProperties, "nvoLuxLevel/SCPTmaxSendTime", Bytes(0x02, 0x58));
            Add(cps, lmo, nvoLuxLevel.ConfigProperties, "nvoLuxLevel/SCPTminDeltaLevel", Bytes(0x0A));
            Add(cps, lmo, nvoLuxLevel.ConfigProperties, "nvoLuxLevel/SCPTminSendTime", Bytes(0x00, 0x0A));
        }

        /// <summary>Adds a one-element CP with this database value and device value (the same when null).</summary>
        private static void Add(List<CpEntry> cps, LonMarkObject lmo, ConfigPropertyCollection owner, string label, byte[] database, byte[] device = null)
        {
            AddArray(cps, lmo, owner, label, new byte[][] { database }, device == null ? null : new byte[][] { device });
        }

        /// <summary>Adds a CP of elements.Length elements (flags 0: readable offline) and records it in cps, if given.</summary>
        private static void AddArray(List<CpEntry> cps, LonMarkObject lmo, ConfigPropertyCollection owner, string label, byte[][] database, byte[][] device = null)
        {
            ConfigProperty property = owner.Add(new ConfigProperty(database[0].Length, 0, database.Length));
            for (int i = 0; i < database.Length; i++)
            {
                property.SetRawValue(i, 0, database[i]);
                property.SetRawValue(i, 1, device == null ? database[i] : device[i]);
            }
            if (cps != null)
            {
                cps.Add(new CpEntry { Object = lmo, Label = label, Property = property });
            }
        }

        private static byte[] Bytes(params int[] values)
        {
            return Array.ConvertAll(values, v => (byte)v);
        }
    }
}
