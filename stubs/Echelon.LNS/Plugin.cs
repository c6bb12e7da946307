// Stand-in for the Echelon LNS Plug-in Framework, which can't be had here: LcaClass, the object server, PluginInfo, PluginCommand and the enums.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Echelon.LNS.Interop;

namespace Echelon.LNS.Plugin
{
    #region Enums

    /// <summary>Commands a director sends to a plug-in.</summary>
    public enum EnumCommandIds
    {
        DeviceConfigure = 1,
        OpenSession = 2,
        Exit = 3,
        RegisterPlugin = 4,
        UnregisterPlugin = 5
    }

    /// <summary>LNS object class ids.</summary>
    public enum EnumClassIds
    {
        Device = 7
    }

    /// <summary>Where a plug-in command is registered.</summary>
    public enum ComponentAppScope
    {
        Application = 0,
        DeviceType = 1,
        DeviceTemplate = 2
    }

    /// <summary>Plug-in feature support.</summary>
    public enum Feature
    {
        All = 1
    }

    #endregion

    #region LcaClass and its events

    public delegate void OnSystemMgmtModeChangeEventHandler(int networkHandle, int systemHandle, short newMgmtMode);

    public delegate void OnAttachmentEventHandler(int networkHandle, int systemHandle, short objectType, bool isAttached, bool stateFailure, int objectHandle);

    public delegate void OnCommissionEventHandler(int networkHandle, int systemHandle, short objectType, short commissionStatus, int channelHandle, int objectHandle);

    public delegate void OnChangeEventHandler(int networkHandle, int systemHandle, short objectType, short changeType, int objectHandle);

    /// <summary>The LNS object server as a plug-in sees it: one open system and network.</summary>
    public class LcaClass
    {
        public LcaClass(LcaSystem system, LcaNetwork network)
        {
            System = system;
            Network = network;
        }

        public LcaSystem System { get; private set; }

        public LcaNetwork Network { get; private set; }

        public event OnSystemMgmtModeChangeEventHandler OnSystemMgmtModeChangeEvent;

        public event OnAttachmentEventHandler OnAttachment;

        public event OnCommissionEventHandler OnCommission;

        public event OnChangeEventHandler OnChangeEvent;

        /// <summary>
        /// These events fire only when a caller invokes the Raise methods below; nothing in this
        /// stub raises them itself, unlike the LNS object server, which raises them as the network
        /// changes.
        /// </summary>
        public void RaiseSystemMgmtModeChangeEvent(int networkHandle, int systemHandle, short newMgmtMode)
        {
            OnSystemMgmtModeChangeEvent?.Invoke(networkHandle, systemHandle, newMgmtMode);
        }

        public void RaiseAttachment(int networkHandle, int systemHandle, short objectType, bool isAttached, bool stateFailure, int objectHandle)
        {
            OnAttachment?.Invoke(networkHandle, systemHandle, objectType, isAttached, stateFailure, objectHandle);
        }

        public void RaiseCommission(int networkHandle, int systemHandle, short objectType, short commissionStatus, int channelHandle, int objectHandle)
        {
            OnCommission?.Invoke(networkHandle, systemHandle, objectType, commissionStatus, channelHandle, objectHandle);
        }

        public void RaiseChangeEvent(int networkHandle, int systemHandle, short objectType, short changeType, int objectHandle)
        {
            OnChangeEvent?.Invoke(networkHandle, systemHandle, objectType, changeType, objectHandle);
        }
    }

    /// <summary>The stand-in object server: the networks a plug-in can open, by name (case-insensitive).</summary>
    public static class ObjectServer
    {
        /// <summary>HRESULT lcaErrObjectNotFound.</summary>
        public const int ObjectNotFound = unchecked((int)0x8004426E);

        private static readonly object _lock = new object();
        private static readonly Dictionary<string, LcaClass> _networks = new Dictionary<string, LcaClass>(StringComparer.OrdinalIgnoreCase);

        /// <summary>Makes a network openable under this name (replacing one of the same name).</summary>
        public static LcaClass AddNetwork(string name, LcaSystem system, LcaNetwork network)
        {
            if (string.IsNullOrEmpty(name))
            {
                throw new ArgumentException("A network needs a name.", "name");
            }
            LcaClass lca = new LcaClass(system, network);
            lock (_lock)
            {
                _networks[name] = lca;
            }
            return lca;
        }

        /// <summary>The network the object server has open, or null.</summary>
        public static LcaClass OpenNetwork { get; private set; }

        /// <summary>Opens this network; throws COMException ObjectNotFound for an unknown name.</summary>
        public static LcaClass Open(string name)
        {
            lock (_lock)
            {
                LcaClass lca;
                if (name != null && _networks.TryGetValue(name, out lca))
                {
                    OpenNetwork = lca;
                    return lca;
                }
            }
            throw new COMException("No network named '" + name + "'.", ObjectNotFound);
        }

        public static void Clear()
        {
            lock (_lock)
            {
                _networks.Clear();
                OpenNetwork = null;
            }
        }
    }

    #endregion

    #region Plug-in description

    /// <summary>What a plug-in registers with LNS; read from its public static PluginInfo property.</summary>
    public class PluginInfo
    {
        public PluginInfo(string pluginName, string description, string lcaVersion, string manufacturerName, string name,
            ComponentAppScope scope, string version, Feature multiObject, Feature singleInstance, Feature prelaunch, Type pluginFactoryType)
        {
            Name = pluginName;
            Description = description;
            LcaVersion = lcaVersion;
            ManufacturerName = manufacturerName;
            DisplayName = name;
            Scope = scope;
            Version = version;
            MultiObject = multiObject;
            SingleInstance = singleInstance;
            Prelaunch = prelaunch;
            PluginFactoryType = pluginFactoryType;
        }

        /// <summary>The plug-in name (first argument); registration is unique by it.</summary>
        public string Name { get; private set; }

        public string Description { get; private set; }

        public string LcaVersion { get; private set; }

        public string ManufacturerName { get; private set; }

        /// <summary>The fifth constructor argument, <c>name</c>.</summary>
        public string DisplayName { get; private set; }

        public ComponentAppScope Scope { get; private set; }

        public string Version { get; private set; }

        public Feature MultiObject { get; private set; }

        public Feature SingleInstance { get; private set; }

        public Feature Prelaunch { get; private set; }

        public Type PluginFactoryType { get; private set; }
    }

    /// <summary>One command a plug-in offers, registered as a component app.</summary>
    public class PluginCommand
    {
        public PluginCommand(string name, string description, EnumCommandIds commandId, EnumClassIds componentClassId,
            bool defaultAppFlag, ComponentAppScope scope, string programId, string deviceTemplateName)
        {
            Name = name;
            Description = description;
            CommandId = commandId;
            ComponentClassId = componentClassId;
            DefaultAppFlag = defaultAppFlag;
            Scope = scope;
            ProgramId = programId;
            DeviceTemplateName = deviceTemplateName;
        }

        public string Name { get; private set; }

        public string Description { get; private set; }

        public EnumCommandIds CommandId { get; private set; }

        public EnumClassIds ComponentClassId { get; private set; }

        public bool DefaultAppFlag { get; private set; }

        public ComponentAppScope Scope { get; private set; }

        public string ProgramId { get; private set; }

        public string DeviceTemplateName { get; private set; }
    }

    /// <summary>Creates plug-in objects; named in PluginInfo.</summary>
    public abstract class PluginFactory
    {
        public abstract PluginObjectBase CreatePluginObject();
    }

    #endregion
}
