using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows;
using Microsoft.Win32;

namespace bravoRix
{
    /// <summary>
    /// The plug-in process. LNS starts it through COM with its embedding switch; then Main runs
    /// the start window's dispatcher until CloseApp ends the plug-in. Started by hand it offers
    /// the COM and LNS registration and ends.
    /// </summary>
    public static class PlugInServer
    {
        #region Fields

        /// <summary>
        /// The trace file beside the program; it is also Declarations.GlobalTraceSource. It and
        /// the configuration are made on first use, since COM calls the register functions
        /// without Main.
        /// </summary>
        public static TraceSource tsTextDatei = CreateTraceSource();

        public static Configuration configuration = CreateConfiguration();

        public static StartWindow startWindow;

        private static Exception _configurationError;

        #endregion

        [STAThread]
        public static void Main(string[] args)
        {
            tsTextDatei.TraceEvent(TraceEventType.Information, Declarations.PlugInServerTraceId, "Start, arguments '{0}'", string.Join(" ", args));

            // Without a language file there are no texts to show, so this message stays English.
            if (_configurationError != null)
            {
                MessageBox.Show(string.Format("The language file could not be loaded from '{0}': {1}", configuration.Directory, _configurationError.Message), "bravoRix", MessageBoxButton.OK, MessageBoxImage.Error);
                return;
            }

            startWindow = new StartWindow();
            if (Array.Exists(args, arg => arg.TrimStart('-', '/').Equals("Embedding", StringComparison.OrdinalIgnoreCase)))
            {
                startWindow.Show();
                System.Windows.Threading.Dispatcher.Run();
            }
            else
            {
                Registration registration = new Registration(configuration);
                registration.RegistrationEvent += new Registration.RegistrationEventHandler(RegistrationEventHandler);
                registration.Display();
            }
            tsTextDatei.TraceEvent(TraceEventType.Information, Declarations.PlugInServerTraceId, "End");
            tsTextDatei.Flush();
        }

        #region Registration

        /// <summary>
        /// LNS registration is the framework's registration of the plug-in's data for directors;
        /// COM registration is the class registration of the out-of-process server.
        /// </summary>
        private static void RegistrationEventHandler(object sender, RegistrationEventArgs e)
        {
            bool register = e.RegistrationAction == RegistrationEventArgs.LnsPlugInRegistrationAction.LnsPlugInRegistrationActionRegister;
            string action = configuration.GetLanguageTextByKey(string.Format("Text.Registration.{0}.{1}", e.RegistrationType == RegistrationEventArgs.LnsPlugInRegistrationType.LnsPlugInRegistrationTypeCOM ? "Com" : "Lns", register ? "Register" : "Unregister"));
            try
            {
                if (e.RegistrationType == RegistrationEventArgs.LnsPlugInRegistrationType.LnsPlugInRegistrationTypeCOM)
                {
                    RegisterComServer(register);
                }
                else if (register)
                {
                    NewPlugInObject.RegisterClass(typeof(NewPlugInObject));
                }
                else
                {
                    NewPlugInObject.UnregisterClass(typeof(NewPlugInObject));
                }
                MessageBox.Show(string.Format(configuration.GetLanguageTextByKey("Message.Registration.Done", true), action), configuration.GetLanguageTextByKey("Title.Registration"), MessageBoxButton.OK, MessageBoxImage.Information);
            }
            catch (Exception ex)
            {
                tsTextDatei.TraceEvent(TraceEventType.Error, Declarations.PlugInServerTraceId, "{0} failed: {1}", action, ex.Message);
                MessageBox.Show(string.Format(configuration.GetLanguageTextByKey("Message.Registration.Failed", true), action, ex.Message), configuration.GetLanguageTextByKey("Title.Registration"), MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Writes or removes the class registration of NewPlugInObject: its ProgId and Guid, with
        /// this program as LocalServer32.
        /// </summary>
        private static void RegisterComServer(bool register)
        {
            string clsid = "{" + typeof(NewPlugInObject).GUID.ToString().ToUpperInvariant() + "}";
            string progId = ((ProgIdAttribute)Attribute.GetCustomAttribute(typeof(NewPlugInObject), typeof(ProgIdAttribute))).Value;
            if (register)
            {
                using (RegistryKey classKey = Registry.ClassesRoot.CreateSubKey(@"CLSID\" + clsid))
                {
                    classKey.SetValue(string.Empty, progId);
                    classKey.CreateSubKey("LocalServer32").SetValue(string.Empty, "\"" + Environment.ProcessPath + "\" -Embedding");
                    classKey.CreateSubKey("ProgId").SetValue(string.Empty, progId);
                }
                using (RegistryKey progIdKey = Registry.ClassesRoot.CreateSubKey(progId))
                {
                    progIdKey.SetValue(string.Empty, progId);
                    progIdKey.CreateSubKey("CLSID").SetValue(string.Empty, clsid);
                }
            }
            else
            {
                Registry.ClassesRoot.DeleteSubKeyTree(@"CLSID\" + clsid, false);
                Registry.ClassesRoot.DeleteSubKeyTree(progId, false);
            }
        }

        #endregion

        #region Start-up

        private static TraceSource CreateTraceSource()
        {
            TraceSource traceSource = new TraceSource("bravoRix", SourceLevels.All);
            traceSource.Listeners.Add(new TextWriterTraceListener(Path.Combine(ProgramDirectory, "bravoRix.log")));
            Trace.AutoFlush = true;
            Declarations.GlobalTraceSource = traceSource;
            return traceSource;
        }

        /// <summary>
        /// The configuration reads the language file shipped beside the program, for the current
        /// UI culture; a failure is kept for Main to report.
        /// </summary>
        private static Configuration CreateConfiguration()
        {
            Configuration newConfiguration = new Configuration();
            newConfiguration.Directory = ProgramDirectory;
            newConfiguration.TriggerTrace += delegate(object sender, TraceEventArgs e)
            {
                tsTextDatei.TraceEvent(e.EventType, e.Id, e.Message);
            };
            try
            {
                newConfiguration.Open(CultureInfo.CurrentUICulture);
            }
            catch (Exception ex)
            {
                _configurationError = ex;
                tsTextDatei.TraceEvent(TraceEventType.Error, Declarations.PlugInServerTraceId, "Language file: {0}", ex.Message);
            }
            return newConfiguration;
        }

        private static string ProgramDirectory
        {
            get { return Path.GetDirectoryName(typeof(PlugInServer).Assembly.Location); }
        }

        #endregion
    }
}
