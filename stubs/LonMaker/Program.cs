// Stand-in for the LonMaker director (the host's part only), which can't be had here: it creates the plug-in and sends it commands.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading;
using Echelon.LNS.Interop;
using Echelon.LNS.Plugin;

namespace LonMaker
{
    /// <summary>
    /// Does what LonMaker does with the bravoRix plug-in, against the stand-in LNS database of
    /// StandInNetwork: creates the plug-in through the factory its PluginInfo names, sets
    /// NetworkName and sends register, unregister or configure; then prints what LNS holds.
    /// </summary>
    internal static class Program
    {
        private const string PlugInProgId = "bravoRix.PlugIn";
        private const string PlugInAssembly = "bravoRix";

        private static int Main(string[] args)
        {
            string command = args.Length > 0 ? args[0].ToLowerInvariant() : string.Empty;
            if ((command == "register" || command == "unregister") && args.Length == 1)
            {
                return Register(command == "unregister");
            }
            if (command == "configure" && args.Length <= 3)
            {
                string model = args.Length > 1 ? args[1] : "PCLON";
                string deviceName = args.Length > 2 ? args[2] : "Device 1";
                if (StandInNetwork.Models.ContainsKey(model))
                {
                    return Configure(model.ToUpperInvariant(), deviceName);
                }
                Console.Error.WriteLine("Unknown model '{0}'.", model);
            }
            Console.Error.WriteLine("Stand-in for the LonMaker director (the host's part only).");
            Console.Error.WriteLine("Usage: LonMaker register");
            Console.Error.WriteLine("       LonMaker unregister");
            Console.Error.WriteLine("       LonMaker configure [PCLON|PL180|PL360|PSLON] [<device name>]   (Windows only)");
            return 2;
        }

        #region Commands

        /// <summary>
        /// register: RegisterPlugin, then the database. unregister: the same first (so there is
        /// something to remove), then UnregisterPlugin, the COM unregistration, and the database again.
        /// </summary>
        private static int Register(bool unregister)
        {
            PluginObjectBase plugin = CreatePlugin(out Type pluginType);
            LnsSystem system = StandInNetwork.BuildSystem(plugin.PluginCommands);
            OpenNetwork(system, StandInNetwork.BuildNetwork(StandInNetwork.Models["PCLON"], "Device 1", null));
            SetNetworkName(plugin);

            if (unregister)
            {
                Console.WriteLine("(unregister registers first, so that there is something to remove)");
            }
            Send(plugin, EnumCommandIds.RegisterPlugin, string.Empty);
            PrintDatabase(system, plugin.PluginCommands);
            if (unregister)
            {
                Send(plugin, EnumCommandIds.UnregisterPlugin, string.Empty);
                MethodInfo unregisterClass = pluginType.GetMethod("UnregisterClass", BindingFlags.Public | BindingFlags.Static, null, new[] { typeof(Type) }, null);
                unregisterClass.Invoke(null, new object[] { pluginType });
                Console.WriteLine("Called {0}.UnregisterClass(typeof({0})) (the COM unregistration).", pluginType.Name);
                PrintDatabase(system, plugin.PluginCommands);
            }
            return 0;
        }

        /// <summary>
        /// Starts the plug-in server as COM does (its entry point with -Embedding on an STA
        /// thread), sends DeviceConfigure and shows the plug-in; waits until its window is closed,
        /// then prints the device's config property values.
        /// </summary>
        private static int Configure(string model, string deviceName)
        {
            if (!OperatingSystem.IsWindows())
            {
                Console.Error.WriteLine("configure needs Windows: WPF does not run here (register and unregister do).");
                return 1;
            }

            Assembly assembly = Assembly.Load(PlugInAssembly);
            Exception serverError = null;
            Thread server = new Thread(() =>
            {
                try
                {
                    // Real COM starts a local server by launching its executable as a separate
                    // process with -Embedding on the command line. This stub instead runs the
                    // assembly's entry point on a thread of its own process, so the plug-in shares
                    // this process and any unhandled error lands in serverError rather than ending
                    // a separate process.
                    assembly.EntryPoint.Invoke(null, new object[] { new string[] { "-Embedding" } });
                }
                catch (Exception e)
                {
                    serverError = e is TargetInvocationException && e.InnerException != null ? e.InnerException : e;
                }
            });
            server.SetApartmentState(ApartmentState.STA);
            server.Start();
            Console.WriteLine("Started the plug-in server: {0}.Main(-Embedding) on an STA thread.", assembly.EntryPoint.DeclaringType.FullName);

            FieldInfo startWindow = assembly.GetType("bravoRix.PlugInServer", true).GetField("startWindow", BindingFlags.Public | BindingFlags.Static);
            DateTime deadline = DateTime.UtcNow.AddSeconds(30);
            while (startWindow.GetValue(null) == null)
            {
                if (!server.IsAlive || DateTime.UtcNow > deadline)
                {
                    Console.Error.WriteLine("The plug-in server did not come up{0}.", serverError != null ? ": " + serverError.Message : string.Empty);
                    return 1;
                }
                Thread.Sleep(50);
            }

            PluginObjectBase plugin = CreatePlugin(out _);
            LnsSystem system = StandInNetwork.BuildSystem(plugin.PluginCommands);
            List<CpEntry> cps = new List<CpEntry>();
            Network network = StandInNetwork.BuildNetwork(StandInNetwork.Models[model], deviceName, cps);
            OpenNetwork(system, network);
            Console.WriteLine("Device '{0}': {1}, program id {2}, state {3}, {4} LonMark objects.", deviceName, model,
                StandInNetwork.Models[model], network.AppDevices[deviceName].State, network.AppDevices[deviceName].Interface.LonMarkObjects.Count);
            SetNetworkName(plugin);
            Send(plugin, EnumCommandIds.DeviceConfigure, deviceName);
            plugin.Visible = true;
            Console.WriteLine("Set Visible = true. Waiting until the configuration window is closed ...");

            server.Join();
            Console.WriteLine("The plug-in server has ended{0}.", serverError != null ? " with an error: " + serverError.Message : string.Empty);
            PrintConfigProperties(cps);
            return serverError == null ? 0 : 1;
        }

        #endregion

        #region Director steps

        /// <summary>
        /// As a director does: finds the class with the plug-in's ProgId, registers it as COM
        /// registration would (its static RegisterClass), takes its registered PluginInfo and
        /// creates the plug-in through the factory it names.
        /// </summary>
        private static PluginObjectBase CreatePlugin(out Type pluginType)
        {
            Assembly assembly = Assembly.Load(PlugInAssembly);
            // Real COM resolves a ProgId through the registry. This stub instead scans the types
            // of one fixed assembly for a ProgIdAttribute, so only a class in bravoRix can be
            // found, and a registry entry has no effect here.
            pluginType = LoadableTypes(assembly).FirstOrDefault(t => ProgIdOf(t) == PlugInProgId)
                ?? throw new InvalidOperationException("No class with ProgId '" + PlugInProgId + "' in " + assembly.GetName().Name + ".");

            MethodInfo registerClass = pluginType.GetMethod("RegisterClass", BindingFlags.Public | BindingFlags.Static, null, new[] { typeof(Type) }, null);
            registerClass.Invoke(null, new object[] { pluginType });
            Console.WriteLine("Called {0}.RegisterClass(typeof({0})) for ProgId '{1}' (the COM registration).", pluginType.Name, PlugInProgId);

            PluginInfo own = (PluginInfo)pluginType.GetProperty("PluginInfo", BindingFlags.Public | BindingFlags.Static).GetValue(null);
            PluginInfo info = PluginObjectBase.RegisteredPlugins.First(p => p.Name == own.Name);
            PluginFactory factory = (PluginFactory)Activator.CreateInstance(info.PluginFactoryType);
            PluginObjectBase plugin = factory.CreatePluginObject();
            Console.WriteLine("Created the plug-in through {0}.CreatePluginObject(): {1} '{2}' {3}.", info.PluginFactoryType.Name, plugin.GetType().Name, plugin.Name, plugin.Version);
            return plugin;
        }

        /// <summary>The director has the network open, as LonMaker does.</summary>
        private static void OpenNetwork(LnsSystem system, Network network)
        {
            ObjectServer.AddNetwork(network.Name, system, network);
            ObjectServer.Open(network.Name);
            Console.WriteLine("Opened network '{0}' ({1} device template(s), {2} app device(s); import directory {3}).",
                network.Name, system.TemplateLibrary.DeviceTemplates.Count, network.AppDevices.Count, system.ImportDirectory);
        }

        /// <summary>
        /// Only on Windows: the plug-in's NetworkName setter shows a WPF message box in its error
        /// path, so it can't be compiled where WPF is absent.
        /// </summary>
        private static void SetNetworkName(PluginObjectBase plugin)
        {
            if (OperatingSystem.IsWindows())
            {
                plugin.NetworkName = StandInNetwork.NetworkName;
                Console.WriteLine("Set NetworkName = '{0}'.", StandInNetwork.NetworkName);
            }
            else
            {
                Console.WriteLine("NetworkName not set (its setter needs WPF): the plug-in uses the network the object server has open, '{0}'.", StandInNetwork.NetworkName);
            }
        }

        private static void Send(PluginObjectBase plugin, EnumCommandIds command, string objectName)
        {
            Console.WriteLine();
            Console.WriteLine("SendCommand({0}, {1}, \"{2}\")", command, EnumClassIds.Device, objectName);
            plugin.SendCommand(command, EnumClassIds.Device, objectName);
        }

        #endregion

        #region Output

        /// <summary>The device templates of the plug-in's commands with their component apps, and the registered plug-ins.</summary>
        private static void PrintDatabase(LnsSystem system, PluginCommand[] commands)
        {
            Console.WriteLine("LNS now holds:");
            foreach (PluginCommand command in commands)
            {
                LcaDeviceTemplate template = system.TemplateLibrary.DeviceTemplates.ItemByProgramId(command.ProgramId);
                Console.WriteLine("  Device template '{0}', program id {1}: {2} component app(s)", template.Name, template.ProgramId, template.ComponentApps.Count);
                for (int i = 1; i <= template.ComponentApps.Count; i++)
                {
                    LcaComponentApp app = template.ComponentApps[i];
                    Console.WriteLine("    '{0}': server {1}, command {2}, class {3}, default {4}, version {5}, manufacturer id {6}",
                        app.Name, app.RegisteredServer, app.CommandId, app.ComponentClassId, app.DefaultAppFlag, app.VersionNumber, app.ManufacturerId);
                    Console.WriteLine("      description '{0}'", app.Description);
                }
            }
            IList<PluginInfo> registered = PluginObjectBase.RegisteredPlugins;
            Console.WriteLine("  Registered plug-ins: {0}", registered.Count == 0 ? "none" : registered.Count.ToString());
            foreach (PluginInfo info in registered)
            {
                Console.WriteLine("    '{0}' ('{1}', {2}), version {3}, LCA {4}, factory {5}",
                    info.Name, info.DisplayName, info.ManufacturerName, info.Version, info.LcaVersion, info.PluginFactoryType.FullName);
            }
        }

        private static void PrintConfigProperties(List<CpEntry> cps)
        {
            Console.WriteLine("Config property values in the LNS database (device value where it differs):");
            LonMarkObject current = null;
            foreach (CpEntry cp in cps)
            {
                if (cp.Object != current)
                {
                    current = cp.Object;
                    Console.WriteLine("  [{0}] {1} '{2}'", current.Index, current.ProgrammaticName, current.Name);
                }
                string database = Hex(cp.Property, 0);
                string device = Hex(cp.Property, 1);
                Console.WriteLine("    {0,-32} {1}{2}", cp.Label, database, device == database ? string.Empty : "   device " + device);
            }
        }

        private static string Hex(ConfigProperty property, int dataSource)
        {
            string[] elements = new string[property.ArrayLength];
            for (int i = 0; i < elements.Length; i++)
            {
                elements[i] = Convert.ToHexString(property.GetRawValue(i, dataSource));
            }
            return string.Join(" ", elements);
        }

        #endregion

        #region Reflection

        /// <summary>The types that load here: off Windows those built on WPF do not.</summary>
        private static IEnumerable<Type> LoadableTypes(Assembly assembly)
        {
            try
            {
                return assembly.GetTypes();
            }
            catch (ReflectionTypeLoadException e)
            {
                return e.Types.Where(t => t != null);
            }
        }

        private static string ProgIdOf(Type type)
        {
            try
            {
                ProgIdAttribute progId = (ProgIdAttribute)Attribute.GetCustomAttribute(type, typeof(ProgIdAttribute));
                return progId != null ? progId.Value : null;
            }
            catch (Exception)
            {
                return null; // an attribute of a type that does not load here
            }
        }

        #endregion
    }
}
