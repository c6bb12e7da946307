/*
 * Drives the plug-in object through an object server holding an in-memory network. Registering
 * adds one component app describing the command to each command's device template. Registering
 * again adds none, and unregistering removes them. A change event raised on the open network
 * reaches LnsEventHandler.OnChange with its codes turned into LnsConvert enum values. Two
 * LnsSupport helpers are also tested: finding a program ID on line five of an XIF file, and
 * counting up a template name until it is free.
 */
using System.IO;
using System.Reflection;
using Echelon.LNS.Interop;
using Echelon.LNS.Plugin;
using Xunit;

namespace bravoRix.Tests
{
    /// <summary>
    /// The plug-in object as a director drives it: registration of its commands in an LNS
    /// database and the LNS events it hands on.
    /// </summary>
    public class PlugInTests
    {
        private const string NetworkName = "Test Network";

        /// <summary>
        /// A network holding the device templates of the plug-in's four commands, open in the
        /// stand-in object server as the director has it open.
        /// </summary>
        private static LnsSystem OpenNetworkWithTemplates()
        {
            LnsSystem system = new LnsSystem(TestSupport.NewFolder());
            // Each command names its own template and program ID, and registration finds templates
            // by program ID, so one template is added per command.
            foreach (PluginCommand command in new PlugInFactory().CreatePluginObject().PluginCommands)
            {
                system.TemplateLibrary.DeviceTemplates.Add(new DeviceTemplate(command.DeviceTemplateName, command.ProgramId));
            }
            ObjectServer.AddNetwork(NetworkName, system, new Network(NetworkName));
            // The plug-in reaches the database through the network open in ObjectServer, so the
            // network must be open before any command is sent.
            ObjectServer.Open(NetworkName);
            return system;
        }

        [Fact]
        public void RegisterAddsOneComponentAppPerTemplateAndUnregisterRemovesIt()
        {
            LnsSystem system = OpenNetworkWithTemplates();
            PluginObjectBase plugIn = new PlugInFactory().CreatePluginObject();

            plugIn.SendCommand(EnumCommandIds.RegisterPlugin, EnumClassIds.Device, string.Empty);
            // The second registration must not add a second component app, as the count of 1 below
            // shows.
            plugIn.SendCommand(EnumCommandIds.RegisterPlugin, EnumClassIds.Device, string.Empty);

            // The expected version is the assembly version cut to major and minor, for example 1.2
            // for 1.2.0.0.
            string version = typeof(NewPlugInObject).Assembly.GetName().Version.ToString(2);
            foreach (PluginCommand command in plugIn.PluginCommands)
            {
                LcaComponentApps componentApps = system.TemplateLibrary.DeviceTemplates.ItemByProgramId(command.ProgramId).ComponentApps;
                Assert.Equal(1, componentApps.Count);
                // The component app collection counts from 1, so item 1 is its only entry.
                ComponentApp componentApp = (ComponentApp)componentApps[1];
                Assert.Equal(command.Name, componentApp.Name);
                Assert.Equal(command.Description, componentApp.Description);
                Assert.Equal("bravoRix.PlugIn", componentApp.RegisteredServer);
                // Each app runs DeviceConfigure for the device class, whatever command it was
                // registered for.
                Assert.Equal((int)EnumCommandIds.DeviceConfigure, componentApp.CommandId);
                Assert.Equal((int)EnumClassIds.Device, componentApp.ComponentClassId);
                Assert.True(componentApp.DefaultAppFlag);
                Assert.Equal(version, componentApp.VersionNumber);
                Assert.Equal("000EF", componentApp.ManufacturerId);
            }

            // Unregistering empties every template's component apps again.
            plugIn.SendCommand(EnumCommandIds.UnregisterPlugin, EnumClassIds.Device, string.Empty);

            foreach (PluginCommand command in plugIn.PluginCommands)
            {
                Assert.Equal(0, system.TemplateLibrary.DeviceTemplates.ItemByProgramId(command.ProgramId).ComponentApps.Count);
            }
        }

        [Fact]
        public void LnsEventReachesTheEventHandlerWithItsCodesConverted()
        {
            OpenNetworkWithTemplates();
            NewPlugInObject plugIn = new NewPlugInObject();
            // The handler field and AddLnsEvents are private, so reflection reaches them. The
            // handler already exists once the plug-in object is constructed.
            LnsEventHandler lnsEventHandler = (LnsEventHandler)typeof(NewPlugInObject).GetField("_lnsEventHandler", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(plugIn);
            LnsOnChangeEventArgs received = null;
            lnsEventHandler.OnChange += delegate(object sender, LnsOnChangeEventArgs e) { received = e; };

            // The configure command attaches the handlers this way before it opens the window.
            typeof(NewPlugInObject).GetMethod("AddLnsEvents", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(plugIn, null);
            // The assertions check that these numbers arrive as LnsConvert enum values, with the
            // last argument passed on unchanged as ObjectHandle 42.
            ObjectServer.OpenNetwork.RaiseChangeEvent(1, 2, 6, 8, 42);

            Assert.NotNull(received);
            Assert.Equal(LnsConvert.LnsConstChangeEventTypes.lcaChangeEventDeviceTemplates, received.ObjectType);
            Assert.Equal(LnsConvert.LnsConstObjectChangeTypes.lcaObjectRenamed, received.ChangeType);
            Assert.Equal(42, received.ObjectHandle);
        }

        [Fact]
        public void XifFileIsRecognisedByTheProgramIdOnLineFive()
        {
            string folder = TestSupport.NewFolder();
            string withColons = Path.Combine(folder, "pclon.xif");
            string withoutColons = Path.Combine(folder, "pslon.xif");
            string shortFile = Path.Combine(folder, "short.xif");
            // The program ID may be written with colons and be followed by more text on line five.
            File.WriteAllLines(withColons, new[] { "File: pclon.xif", "", "", "", "80:00:EF:1E:00:06:04:00 firmware" });
            File.WriteAllLines(withoutColons, new[] { "", "", "", "", "8000EF1E00060430" });
            // A one-line file has no line five, so the check returns false rather than failing. A
            // missing file also gives false.
            File.WriteAllLines(shortFile, new[] { "80:00:EF:1E:00:06:04:00" });
            LnsSupport lnsSupport = new LnsSupport();

            Assert.True(lnsSupport.XifFileHasProgramId(withColons, Declarations.ProgramIdPlanoCentroLon));
            Assert.False(lnsSupport.XifFileHasProgramId(withColons, Declarations.ProgramIdPlanoSpot360));
            Assert.True(lnsSupport.XifFileHasProgramId(withoutColons, Declarations.ProgramIdPlanoSpot360));
            Assert.False(lnsSupport.XifFileHasProgramId(shortFile, Declarations.ProgramIdPlanoCentroLon));
            Assert.False(lnsSupport.XifFileHasProgramId(Path.Combine(folder, "missing.xif"), Declarations.ProgramIdPlanoCentroLon));
        }

        [Fact]
        public void CreateObjectNameCountsUpForATakenName()
        {
            DeviceTemplateCollection templates = new DeviceTemplateCollection();
            templates.Add(new DeviceTemplate("PlanoCentro PCLON", Declarations.ProgramIdPlanoCentroLon));
            templates.Add(new DeviceTemplate("PlanoCentro PCLON1", "9000EF1E00060400"));
            // Both the base name and the name with 1 appended are taken, so the next free name
            // ends in 2. A name that is not taken comes back unchanged.
            LcaDeviceTemplates lcaTemplates = templates;
            LcaDeviceTemplate none = null;

            Assert.Equal("PlanoCentro PCLON2", new LnsSupport().CreateObjectName("PlanoCentro PCLON", ref lcaTemplates, string.Empty, string.Empty, ref none));
            // The last argument is passed by ref and may be set by the call, so it is cleared
            // before the second call.
            none = null;
            Assert.Equal("PresenceLight 180 PLLON", new LnsSupport().CreateObjectName("PresenceLight 180 PLLON", ref lcaTemplates, string.Empty, string.Empty, ref none));
        }
    }
}
