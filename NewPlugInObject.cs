/*
 * Exposes a COM-registered LNS plug-in object that offers four device "Configure" commands, each
 * tied to one program ID from Declarations. At registration and unregistration it reads the
 * class's own ProgId and has LnsSupport create or remove the matching component apps. While it
 * runs, it relays LNS events to one shared LnsEventHandler. It answers LnsSupport's dialog
 * requests with localized message boxes, or with the start window's file dialog, and renames
 * LonMark objects when a device template is added. SendCommand sends configure requests to
 * ConfigureDevice and closes on session or exit commands. A failed NetworkName assignment sets
 * _plugInApiError, and after that the Visible setter and SendCommand only call CloseApp.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows;

using Echelon.LNS.Interop;
using Echelon.LNS.Plugin;

namespace bravoRix
{
#region Plug-In Object Declaration

    [ComVisible(true), ProgId("bravoRix.PlugIn"), Guid("F0713F67-5B46-4F49-A17C-15721C894D8E"), ClassInterface(ClassInterfaceType.None)]
    public partial class NewPlugInObject : PluginObjectBase
    {

#region Fields & Propterties

        private Thread windowThread;

        /// <summary>
        /// Built in the constructor, which also subscribes its three events.
        /// PreRegisterPluginCommand and PreUnregisterPluginCommand use it to find component apps
        /// and to create or remove them.
        /// </summary>
        private LnsSupport _lnsSupport;

        /// <summary>
        /// Created when the instance is initialized, before the constructor body runs. The Lca_
        /// handlers raise converted events on it, and CreateWindow hands this same instance to each
        /// DevicePlugInWindow so the window can observe them.
        /// </summary>
        private LnsEventHandler _lnsEventHandler = new LnsEventHandler();

        /// <summary>
        /// Hides the base member with new, so the internal type LcaSystem is what callers see. Each
        /// read writes a Verbose trace, then returns Lca.System, or null when Lca is null.
        /// </summary>
        new internal LcaSystem LnsSystem
        {
            get
            {
                Declarations.GlobalTraceSource.TraceEvent(TraceEventType.Verbose, (int)DebugLevel.Debug, "Get LnsSystem.");

                if (this.Lca != null)
                {
                    if (this.Lca.System != null)
                    {
                        return this.Lca.System;
                    }
                    else { return null; }
                }
                else { return null; }
            }
        }

        /// <summary>
        /// Same pattern as LnsSystem: gives Lca.Network, or null when Lca is null. Each read writes
        /// a Verbose trace.
        /// </summary>
        new internal LcaNetwork LnsNetwork
        {
            get
            {
                Declarations.GlobalTraceSource.TraceEvent(TraceEventType.Verbose, (int)DebugLevel.Debug, "Get LnsNetwork.");
                
                if (this.Lca != null)
                {
                    if (this.Lca.Network != null)
                    {
                        return Lca.Network;
                    }
                    else { return null; }
                }
                else { return null; }
            }
        }

        /// <summary>
        /// Returns the Lca object itself, or null when it is null, for handing to windows as the
        /// object server.
        /// </summary>
        new internal LcaClass LnsObjectServer
        {
            get
            {
                Declarations.GlobalTraceSource.TraceEvent(TraceEventType.Verbose, (int)DebugLevel.Debug, "Get LnsObjectServer.");

                if (this.Lca != null)
                {
                    return this.Lca;
                }
                else { return null; }
            }
        }
        
        /// <summary>
        /// Set to true only in the NetworkName setter when the base setter throws. Once it is set,
        /// the Visible setter and SendCommand call CloseApp instead of doing their normal work.
        /// Nothing here resets it.
        /// </summary>
        bool _plugInApiError;

        /// <summary>
        /// Starts false. The UserPrivileges setter sets it to true, and CreateWindow copies it onto
        /// each DevicePlugInWindow it builds.
        /// </summary>
        bool _plugInStartByLonMaker;
        
        public bool PlugInStartByLonMaker
		{
			get { return _plugInStartByLonMaker; }
			set { _plugInStartByLonMaker = value; }
		}

        bool _lnsEventsAdded;

        private bool LnsEventsAdded
		{
			get { return _lnsEventsAdded; }
			set { _lnsEventsAdded = value; }
		}

#endregion

        /// <summary>
        /// Subscribes the three LnsSupport events before any registration or command can run.
        /// Without this, dialog requests, template-added notices and cursor changes raised by
        /// LnsSupport would go unanswered.
        /// </summary>
        public NewPlugInObject()
        {
            this._lnsSupport = new LnsSupport();
            this._lnsSupport.Dialog += new LnsSupport.DialogEventHandler(this.DialogEventHandler);
            this._lnsSupport.DeviceTemplateAdded += new LnsSupport.DeviceTemplateAddedEventHandler(this.DeviceTemplateAddedEventHandler);
            this._lnsSupport.CursorChange += new LnsSupport.CursorChangeEventHandler(this.CursorChangeEventHandler);

            Declarations.GlobalTraceSource.TraceEvent(TraceEventType.Verbose, (int)DebugLevel.Debug, "PlugInObject created");
        }

        /// <summary>
        /// Only writes a trace line. It runs on the garbage collector's finalizer thread at a time
        /// the code does not control.
        /// </summary>
        ~NewPlugInObject()
        {
            Declarations.GlobalTraceSource.TraceEvent(TraceEventType.Verbose, (int)DebugLevel.Debug, "PlugInObject destroyed");
        }

#region LNS

#region LNS Event Handler

        /// <summary>
        /// Converts the raw short mode code with LnsConvert.ToConstMgmtModes and raises the change
        /// on the shared event handler, passing the network and system handles through unchanged.
        /// </summary>
        void Lca_OnSystemMgmtModeChangeEvent(int NetworkHandle, int SystemHandle, short newMgmtMode)
        {

            if (this._lnsEventHandler != null)
            {
                this._lnsEventHandler.OnSystemMgmtModeChange(new LnsSystemMgmtModeChangeEventArgs(NetworkHandle, SystemHandle, LnsConvert.ToConstMgmtModes(newMgmtMode)));
            }
        }

        /// <summary>
        /// Converts the object type to a device event type, then passes the attach flag, failure
        /// flag and object handle on to the shared handler.
        /// </summary>
        void Lca_OnAttachment(int NetworkHandle, int SystemHandle, short ObjectType, bool IsAttached, bool StateFailure, int ObjectHandle)
        {
            if (this._lnsEventHandler != null)
            {
                this._lnsEventHandler.OnOnAttachment(new LnsOnAttachmentEventArgs(NetworkHandle, SystemHandle, LnsConvert.ToConstDeviceEventTypes(ObjectType), IsAttached, StateFailure, ObjectHandle));
            }
        }


        /// <summary>
        /// Both short codes are converted, object type and commission status, before the event is
        /// raised. The channel and object handles are passed through as received.
        /// </summary>
        void Lca_OnCommission(int NetworkHandle, int SystemHandle, short ObjectType, short CommissionStatus, int ChannelHandle, int ObjectHandle)
        {
            if (this._lnsEventHandler != null)
            {
                this._lnsEventHandler.OnOnCommission(new LnsOnCommissionEventArgs(NetworkHandle, SystemHandle, LnsConvert.ToConstDeviceEventTypes(ObjectType), LnsConvert.ToConstCommissionStatus(CommissionStatus), ChannelHandle, ObjectHandle));
            }
        }

        /// <summary>
        /// The object type goes through ToConstChangeEventTypes and the change type through
        /// ToConstObjectChangeTypes. These are different converters from the attachment and
        /// commission handlers.
        /// </summary>
        void Lca_OnChangeEvent(int NetworkHandle, int SystemHandle, short ObjectType, short ChangeType, int ObjectHandle)
        {
            if (this._lnsEventHandler != null)
            {
                this._lnsEventHandler.OnOnChange(new LnsOnChangeEventArgs(NetworkHandle, SystemHandle, LnsConvert.ToConstChangeEventTypes(ObjectType), LnsConvert.ToConstObjectChangeTypes(ChangeType), ObjectHandle));
            }
        }

#endregion

#region LNS Support Events
        
        /// <summary>
        /// Forwards the cursor status to the static start window. PlugInServer.startWindow must
        /// already exist when LnsSupport raises this event.
        /// </summary>
        void CursorChangeEventHandler(object sender, CursorEventArgs e)
        {
            Declarations.GlobalTraceSource.TraceEvent(TraceEventType.Verbose, (int)DebugLevel.Debug, "LNS-Support SetCursor");
            PlugInServer.startWindow.SetCursor(e.CursorStatus);
        }

        /// <summary>
        /// Handles the result of adding a device template. On failure it shows an error box with
        /// the template name in both text and title. On success it looks up LonMark object info for
        /// the four known program IDs and renames each object. Any exception in that branch is
        /// swallowed, so a failed rename shows nothing to the user.
        /// </summary>
        void DeviceTemplateAddedEventHandler(object sender, LnsDeviceTemplateAddedEventArgs e)
        {
            if (e.Added == false)
            {
                MessageBox.Show(string.Format(PlugInServer.configuration.GetLanguageTextByKey("Message.DeviceTemplateAdded", true), e.PlugInCommand.DeviceTemplateName), string.Format(PlugInServer.configuration.GetLanguageTextByKey("Title.DeviceTemplateAdded", true), e.PlugInCommand.DeviceTemplateName), MessageBoxButton.OK, MessageBoxImage.Error);
            }
            else if (e.Added == true)
            {
                try
                {
                    LonMarkObjectInfoCollection loi = null;

                    string ProgramID = e.DeviceTemplate.ProgramId;

                    bool lookupFailed = false;
                    // Copied into a local because the Declarations lookups take it by ref. The
                    // lookup may change what this local refers to.
                    LcaInterface lcaInterface = e.DeviceTemplate.Interface;

                    // These program IDs are the same ones the plug-in commands register for. Any
                    // other ID leaves lookupFailed false and loi null, so nothing is renamed.
                    switch (ProgramID)
                    {
                        case Declarations.ProgramIdPlanoCentroLon:
                        case Declarations.ProgramIdPlanoSpot360:
                            // PCLON and PSLON share one lookup, and the 180 and 360 models below
                            // share another; both fill loi through an out parameter.
                            lookupFailed = Declarations.DeviceInfoPclonAndPslon(ref lcaInterface, out loi);
                            break;
                        case Declarations.ProgramIdPresenceLight180:
                        case Declarations.ProgramIdPresenceLight360:
                            lookupFailed = Declarations.DeviceInfoPresentLight180And360(ref lcaInterface, out loi);
                            break;
                    }

                    // Renaming happens only when the lookup reports no failure and also yields a
                    // collection. Unknown program IDs reach this point with loi still null.
                    if (lookupFailed == false)
                    {
                        if (loi != null)
                        {
                            foreach (LonMarkObjectInfo mi in loi)
                            {
                                // Each info entry carries its own LcaLonMarkObject handle. The
                                // name is written directly onto that LNS object, so no separate
                                // save step follows here.
                                LcaLonMarkObject loPart = mi.LnsLonMarkObject;
                                loPart.Name = mi.Name;
                            }
                        }
                    }

                    loi = null;
                }
                catch { }
            }
        }
        
        /// <summary>
        /// Turns each LnsSupport dialog request into UI. Texts come from configuration keys named
        /// after the request type, and values are filled positionally from StringArguments. Each
        /// case indexes a fixed number of entries: up to five for ErrGeneral, two for SearchXIF and
        /// OpenXIF. A shorter array throws IndexOutOfRangeException. Request types not listed leave
        /// e untouched.
        /// </summary>
        void DialogEventHandler(object sender, LnsMessageBoxEventArgs e)
        {
            StartWindow startWindow;
            bool result;

            switch (e.LnsMessageBoxType)
            {
                case LnsMessageBoxEventArgs.LnsMessageBoxTypes.LnsMessageBoxTypesSearchXIF:
                    // Yes/No question with Yes as the default button. The answer is written back
                    // into e so that LnsSupport, which raised the event, can read the decision
                    // once the handler returns.
                    if (MessageBox.Show(string.Format(PlugInServer.configuration.GetLanguageTextByKey("Message.LnsMessageBoxTypesSearchXIF", true), e.StringArguments[0], e.StringArguments[1]), string.Format(PlugInServer.configuration.GetLanguageTextByKey("Title.AddDeviceTemplate", true), e.StringArguments[0]), MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.Yes) == MessageBoxResult.Yes)
                    { e.MessageBoxDialogResult = MessageBoxResult.Yes; }
                    else { e.MessageBoxDialogResult = MessageBoxResult.No; }
                    break;

                case LnsMessageBoxEventArgs.LnsMessageBoxTypes.LnsMessageBoxTypesOpenXIF:
                    // Reuses the start window's single OpenFileDialog and resets its filter,
                    // folder, title and flags on every request. The initial folder is read from
                    // Lca.System, so both Lca and Lca.System must be non-null here.
                    startWindow = PlugInServer.startWindow;
                    startWindow.OpenFileDialog.Filter = PlugInServer.configuration.GetLanguageTextByKey("Filter.LnsMessageBoxTypesOpenXIF");
                    startWindow.OpenFileDialog.InitialDirectory = this.Lca.System.ImportDirectory;
                    startWindow.OpenFileDialog.Title = string.Format(PlugInServer.configuration.GetLanguageTextByKey("Title.LnsMessageBoxTypesOpenXIF"), e.StringArguments[0], e.StringArguments[1]);
                    startWindow.OpenFileDialog.CheckFileExists = true;
                    startWindow.OpenFileDialog.Multiselect = false;

                    // The OpenFileDialog .ShowDialog can not call from the application worker thread. Therefore we do it trough the Dispatcher. 
                    result = false;
                    // Dispatcher.Invoke blocks until the delegate has run on the window's thread.
                    // That is why result, captured by the anonymous method, holds the dialog
                    // outcome by the time it is tested below.
                    PlugInServer.startWindow.Dispatcher.Invoke(
                        new Invoker(
                            delegate() { result = (bool)startWindow.OpenFileDialog.ShowDialog(startWindow); }
                        ));

                    // On OK, StringArguments is replaced by a one-element array holding the chosen
                    // path. On cancel, e keeps its original arguments and its previous
                    // MessageBoxDialogResult.
                    if (result == true)
                    {
                        e.StringArguments = new string[1] { startWindow.OpenFileDialog.FileName };
                        e.MessageBoxDialogResult = MessageBoxResult.OK;
                    }
                    break;

                // This and the following error cases show an OK-only error box and do not change
                // e. Each title uses StringArguments[0].
                case LnsMessageBoxEventArgs.LnsMessageBoxTypes.LnsMessageBoxTypesErrBadOrMissingXif:
                    MessageBox.Show(string.Format(PlugInServer.configuration.GetLanguageTextByKey("Message.LnsMessageBoxTypesErrBadOrMissingXif", true), e.StringArguments[0], e.StringArguments[1], e.StringArguments[2]), string.Format(PlugInServer.configuration.GetLanguageTextByKey("Title.AddDeviceTemplate", true), e.StringArguments[0]), MessageBoxButton.OK, MessageBoxImage.Error);
                    break;

                case LnsMessageBoxEventArgs.LnsMessageBoxTypes.LnsMessageBoxTypesErrBadOrMissingXfb:
                    MessageBox.Show(string.Format(PlugInServer.configuration.GetLanguageTextByKey("Message.LnsMessageBoxTypesErrBadOrMissingXfb", true), e.StringArguments[0], e.StringArguments[1], e.StringArguments[2]), string.Format(PlugInServer.configuration.GetLanguageTextByKey("Title.AddDeviceTemplate", true), e.StringArguments[0]), MessageBoxButton.OK, MessageBoxImage.Error);
                    break;

                case LnsMessageBoxEventArgs.LnsMessageBoxTypes.LnsMessageBoxTypesErrDevTemplateWithThisProgramExists:
                    // Only StringArguments[1] goes into the message text, but the title still
                    // needs entry 0, so at least two entries are required.
                    MessageBox.Show(string.Format(PlugInServer.configuration.GetLanguageTextByKey("Message.LnsMessageBoxTypesErrDevTemplateWithThisProgramExists", true), e.StringArguments[1]), string.Format(PlugInServer.configuration.GetLanguageTextByKey("Title.AddDeviceTemplate", true), e.StringArguments[0]), MessageBoxButton.OK, MessageBoxImage.Error);
                    break;

                case LnsMessageBoxEventArgs.LnsMessageBoxTypes.LnsMessageBoxTypesErrNsInvalidSidata:
                    MessageBox.Show(string.Format(PlugInServer.configuration.GetLanguageTextByKey("Message.LnsMessageBoxTypesErrNsInvalidSidata", true), e.StringArguments[0], e.StringArguments[1], e.StringArguments[2]), string.Format(PlugInServer.configuration.GetLanguageTextByKey("Title.AddDeviceTemplate", true), e.StringArguments[0]), MessageBoxButton.OK, MessageBoxImage.Error);
                    break;

                case LnsMessageBoxEventArgs.LnsMessageBoxTypes.LnsMessageBoxTypesErrNsCapacityLimit:
                    // The message text takes no arguments, yet the title still formats
                    // StringArguments[0], so one entry is required.
                    MessageBox.Show(PlugInServer.configuration.GetLanguageTextByKey("Message.LnsMessageBoxTypesErrNsCapacityLimit", true), string.Format(PlugInServer.configuration.GetLanguageTextByKey("Title.AddDeviceTemplate", true), e.StringArguments[0]), MessageBoxButton.OK, MessageBoxImage.Error);
                    break;

                case LnsMessageBoxEventArgs.LnsMessageBoxTypes.LnsMessageBoxTypesErrObjectNotFound:
                    MessageBox.Show(string.Format(PlugInServer.configuration.GetLanguageTextByKey("Message.LnsMessageBoxTypesErrObjectNotFound", true), e.StringArguments[0], e.StringArguments[1], e.StringArguments[2]), string.Format(PlugInServer.configuration.GetLanguageTextByKey("Title.AddDeviceTemplate", true), e.StringArguments[0]), MessageBoxButton.OK, MessageBoxImage.Error);
                    break;

                case LnsMessageBoxEventArgs.LnsMessageBoxTypes.LnsMessageBoxTypesErrGeneral:
                    // The message is formatted with StringArguments[0] through [4], so this
                    // request needs at least five entries.
                    MessageBox.Show(string.Format(PlugInServer.configuration.GetLanguageTextByKey("Message.LnsMessageBoxTypesErrGeneral", true), e.StringArguments[0], e.StringArguments[1], e.StringArguments[2], e.StringArguments[3], e.StringArguments[4]), string.Format(PlugInServer.configuration.GetLanguageTextByKey("Title.AddDeviceTemplate", true), e.StringArguments[0]), MessageBoxButton.OK, MessageBoxImage.Error);
                    break;

                case LnsMessageBoxEventArgs.LnsMessageBoxTypes.LnsMessageBoxTypesErrWrongXifFile:
                    MessageBox.Show(string.Format(PlugInServer.configuration.GetLanguageTextByKey("Message.LnsMessageBoxTypesErrWrongXifFile", true), e.StringArguments[0], e.StringArguments[1], e.StringArguments[2]), string.Format(PlugInServer.configuration.GetLanguageTextByKey("Title.AddDeviceTemplate", true), e.StringArguments[0]), MessageBoxButton.OK, MessageBoxImage.Error);
                    break;
            }
        }
        /// <summary>
        /// A parameterless delegate type. It lets an anonymous method be passed to
        /// Dispatcher.Invoke, which accepts a Delegate rather than a lambda type.
        /// </summary>
        internal delegate void Invoker();


        /// <summary>
        /// CreateWindow subscribes this to the window's event. It passes the requested visibility
        /// on to the static start window.
        /// </summary>
        private void ChangeSplashWindowVisibility(VisibilityEventArgs e)
        {
            PlugInServer.startWindow.SetVisibility(e.Visible);
        }

#endregion

#endregion

#region PlugInInfo

        /// <summary>
        /// Static description handed to the plug-in framework: names, scope, feature flags and
        /// PlugInFactory as the factory type. Being static, it exists before any instance is
        /// created.
        /// </summary>
        static readonly PluginInfo _plugInInfo = new PluginInfo("bravoRixPresenceDetectorPlugIn", 
            "bravoRix Presence Detector Plug-In", 
            "3.20", 
            "bravoRix", 
            "bravoRix Presence Detector Plug-In", 
            ComponentAppScope.Application, 
            "1.03",
            Feature.All, 
            Feature.All, 
            Feature.All,
            typeof(PlugInFactory));

        /// <summary>
        /// Static accessor, so the description is available without creating a plug-in object.
        /// </summary>
        public static PluginInfo PluginInfo
        {
            get { return _plugInInfo; }
        }

#endregion

#region PluginCommand

        /// <summary>
        /// Four DeviceConfigure commands for the Device class, each with DeviceType scope and one
        /// Declarations program ID. These are the same four IDs that
        /// DeviceTemplateAddedEventHandler switches on, so adding a device type means updating both
        /// places.
        /// </summary>
        static readonly PluginCommand[] _pluginCommands = new PluginCommand[] 
        {
            new PluginCommand("bravoRix PlanoCentro PCLON Plug-In, Configure", 
                              "bravoRix PlanoCentro PCLON Plug-In, Configure",
                              EnumCommandIds.DeviceConfigure, 
                              EnumClassIds.Device, 
                              true, 
                              ComponentAppScope.DeviceType, 
                              Declarations.ProgramIdPlanoCentroLon, 
                              "PlanoCentro PCLON"),

            new PluginCommand("bravoRix PresenceLight 180 PLLON Plug-In, Configure", 
                              "bravoRix PresenceLight 180 PLLON Plug-In, Configure",
                              EnumCommandIds.DeviceConfigure, 
                              EnumClassIds.Device, 
                              true, 
                              ComponentAppScope.DeviceType, 
                              Declarations.ProgramIdPresenceLight180, 
                              "PresenceLight 180 PLLON"),
            new PluginCommand("bravoRix PresenceLight 360 PLLON Plug-In, Configure", 
                              "bravoRix PresenceLight 360 PLLON Plug-In, Configure",
                              EnumCommandIds.DeviceConfigure, 
                              EnumClassIds.Device, 
                              true, 
                              ComponentAppScope.DeviceType, 
                              Declarations.ProgramIdPresenceLight360, 
                              "PresenceLight 360 PLLON"),
            new PluginCommand("bravoRix PlanoSpot 360 PSLON Plug-In, Configure", 
                              "bravoRix PlanoSpot 360 PSLON Plug-In, Configure",
                              EnumCommandIds.DeviceConfigure, 
                              EnumClassIds.Device, 
                              true, 
                              ComponentAppScope.DeviceType, 
                              Declarations.ProgramIdPlanoSpot360, 
                              "PlanoSpot 360 PSLON")
                              
        };

        /// <summary>
        /// Returns the shared static array itself, not a copy, so every caller sees the same four
        /// command objects.
        /// </summary>
        public override PluginCommand[] PluginCommands
        {
            get { return _pluginCommands; }
        }

#endregion

#region PluginObject Methods
        
        /// <summary>
        /// The ComRegisterFunction attribute makes COM registration call this. The base
        /// registration runs first, and the trace is written only if it returns without throwing.
        /// </summary>
        [ComRegisterFunction]
        public static void RegisterClass(Type tClass)
        {
            PluginObjectBase.RegisterClass(tClass);
            Declarations.GlobalTraceSource.TraceEvent(TraceEventType.Verbose, (int)DebugLevel.Debug, "COM Registrierung: RegisterClass '{0}'.", tClass.Name);
        }

        /// <summary>
        /// Called during COM unregistration. Unlike RegisterClass, it writes to
        /// PlugInServer.tsTextDatei and traces before calling the base method.
        /// </summary>
        [ComUnregisterFunction]
        public static void UnregisterClass(Type tClass)
        {
            PlugInServer.tsTextDatei.TraceEvent(TraceEventType.Verbose, 0, "COM Registrierung: UnregisterClass '{0}'.", tClass.Name);

            PluginObjectBase.UnregisterClass(tClass);
        }

        /// <summary>
        /// Acts only for DeviceType commands, and needs Lca and Lca.System. It reads the ProgId
        /// from the runtime type's attribute, asks LnsSupport for the command's component apps, and
        /// creates one app entry per non-null list item. Lookup errors are logged and end the
        /// method before anything is created. Errors from CreateComponentApp are outside the try
        /// and propagate. Every path returns null.
        /// </summary>
        protected override Echelon.LNS.Interop.LcaComponentApps PreRegisterPluginCommand(PluginCommand command)
        {
            Declarations.GlobalTraceSource.TraceEvent(TraceEventType.Verbose, (int)DebugLevel.Debug, "PreRegisterPluginCommand: '{0}' *** '{1}'", command.CommandId.ToString(), command.ComponentClassId);

            List<LcaComponentApps> lcaCompAppsList = null;

            if (command.Scope == ComponentAppScope.DeviceType)
            {
                string progid = String.Empty;

                if (base.Lca != null)
                {
                    if (base.Lca.System != null)
                    {
                        // Copied into locals because GetComponentApps takes them by ref, and a
                        // property such as base.Lca cannot be passed by ref.
                        LcaClass lcaObjectServer = base.Lca;
                        LcaSystem lcaSystem = base.Lca.System;
                        
                        try
                        {
                            Type plugInType = base.GetType();
                            object[] attrs = plugInType.GetCustomAttributes(typeof(ProgIdAttribute), true);

                            // Without a ProgIdAttribute the list stays null and no component app
                            // is created, yet the method still returns normally.
                            if (attrs.Length > 0)
                            {
                                progid = (attrs[0] as ProgIdAttribute).Value;

                                Declarations.GlobalTraceSource.TraceEvent(TraceEventType.Verbose, (int)DebugLevel.Debug, "ProgId by ProgIdAttribute: " + progid);
                                Declarations.GlobalTraceSource.TraceEvent(TraceEventType.Verbose, (int)DebugLevel.Debug, "ProgId by Command: " + command.ProgramId);
                                Declarations.GlobalTraceSource.TraceEvent(TraceEventType.Verbose, (int)DebugLevel.Debug, "PlugInInfo Name: " + command.Name);

                                lcaCompAppsList = this._lnsSupport.GetComponentApps(ref lcaObjectServer, ref lcaSystem, command, String.Empty);
                                if (lcaCompAppsList != null)
                                {
                                    Declarations.GlobalTraceSource.TraceEvent(TraceEventType.Verbose, (int)DebugLevel.Debug, "ComponentApps-List: " + lcaCompAppsList.Count().ToString());
                                }
                            }
                        }
                        catch (Exception e)
                        {
                            Declarations.GlobalTraceSource.TraceEvent(TraceEventType.Error, (int)DebugLevel.Debug, "ComponentApps-List error message: " + e.Message);
                            return null;
                        }
                    }
                    else
                    {
                        return null;
                    }
                }
                else
                {
                    return null;
                }

                if (lcaCompAppsList != null)
                {
                    string assemblyVersion = Assembly.GetExecutingAssembly().GetName().Version.ToString(2);

                    foreach (LcaComponentApps lcaCompApps in lcaCompAppsList)
                    {
                        if (lcaCompApps != null)
                        { this._lnsSupport.CreateComponentApp(lcaCompApps, command, progid, assemblyVersion); }
                    }
                }
                return null;
                
            }
            return null;
        }

        /// <summary>
        /// Mirror of PreRegisterPluginCommand. It finds the same component apps the same way and
        /// calls RemoveComponentApp with the ProgId but no version. Lookup errors are logged and
        /// end the method, and every path returns null.
        /// </summary>
        protected override Echelon.LNS.Interop.LcaComponentApps PreUnregisterPluginCommand(PluginCommand command)
        {
            Declarations.GlobalTraceSource.TraceEvent(TraceEventType.Verbose, (int)DebugLevel.Debug, "PreUnregisterPluginCommand:  '{0}' *** '{1}'", command.CommandId.ToString(), command.ComponentClassId);

            List<LcaComponentApps> lcaCompAppsList = null;
            if (command.Scope == ComponentAppScope.DeviceType)
            {
                string progid = String.Empty;

                if (base.Lca != null)
                {
                    if (base.Lca.System != null)
                    {
                        LcaClass lcaObjectServer = base.Lca;
                        LcaSystem lcaSystem = base.Lca.System;
                        
                        try
                        {
                            Type plugInType = base.GetType();
                            object[] attrs = plugInType.GetCustomAttributes(typeof(ProgIdAttribute), true);

                            if (attrs.Length > 0)
                            {
                                progid = (attrs[0] as ProgIdAttribute).Value;

                                Declarations.GlobalTraceSource.TraceEvent(TraceEventType.Verbose, (int)DebugLevel.Debug, "ProgId: " + progid);
                                Declarations.GlobalTraceSource.TraceEvent(TraceEventType.Verbose, (int)DebugLevel.Debug, "PlugInInfo Name: " + command.Name);

                                lcaCompAppsList = this._lnsSupport.GetComponentApps(ref lcaObjectServer, ref lcaSystem, command, String.Empty);
                                if (lcaCompAppsList != null)
                                {
                                    Declarations.GlobalTraceSource.TraceEvent(TraceEventType.Verbose, (int)DebugLevel.Debug, "ComponentApps-List: " + lcaCompAppsList.Count().ToString());
                                }
                            }
                        }
                        catch (Exception e)
                        {
                            Declarations.GlobalTraceSource.TraceEvent(TraceEventType.Error, (int)DebugLevel.Debug, "ComponentApps-List error message: " + e.Message);
                            return null;
                        }
                    }
                    else
                    {
                        return null;
                    }
                }
                else
                {
                    return null;
                }

                if (lcaCompAppsList != null)
                {
                    foreach (LcaComponentApps lcaCompApps in lcaCompAppsList)
                    {
                        if (lcaCompApps != null)
                        { this._lnsSupport.RemoveComponentApp(lcaCompApps, command, progid); }
                    }
                }
                return null;
                
            }
            return null;
        }
        
        /// <summary>
        /// This override and those down to Width only add a Verbose trace around the base member.
        /// NetworkName, UserPrivileges and Visible also change behaviour in their setters.
        /// </summary>
        public override int Height
        {
            get
            {
                Declarations.GlobalTraceSource.TraceEvent(TraceEventType.Verbose, (int)DebugLevel.Debug, "Get Height.");
                return base.Height;
            }
            set
            {
                Declarations.GlobalTraceSource.TraceEvent(TraceEventType.Verbose, (int)DebugLevel.Debug, "Set Height, value = {0}.", Convert.ToString(value));
                base.Height = value;
            }
        }

        public override string LcaVersion
        {
            get
            {
                Declarations.GlobalTraceSource.TraceEvent(TraceEventType.Verbose, (int)DebugLevel.Debug, "Get LcaVersion.");
                return base.LcaVersion;
            }
        }

        public override int Left
        {
            get
            {
                Declarations.GlobalTraceSource.TraceEvent(TraceEventType.Verbose, (int)DebugLevel.Debug, "Get Left.");
                return base.Left;
            }
            set
            {
                Declarations.GlobalTraceSource.TraceEvent(TraceEventType.Verbose, (int)DebugLevel.Debug, "Set Left, value = {0}.", Convert.ToString(value));
                base.Left = value;
            }
        }

        public override string ManufacturerID
        {
            get
            {
                Declarations.GlobalTraceSource.TraceEvent(TraceEventType.Verbose, (int)DebugLevel.Debug, "Get ManufacturerID.");
                return base.ManufacturerID;
            }
        }

        public override string ManufacturerName
        {
            get
            {
                Declarations.GlobalTraceSource.TraceEvent(TraceEventType.Verbose, (int)DebugLevel.Debug, "Get ManufacturerName.");
                return base.ManufacturerName;
            }
        }

        public override bool Minimized
        {
            get
            {
                Declarations.GlobalTraceSource.TraceEvent(TraceEventType.Verbose, (int)DebugLevel.Debug, "Get Minimized.");
                return base.Minimized;
            }
            set
            {
                Declarations.GlobalTraceSource.TraceEvent(TraceEventType.Verbose, (int)DebugLevel.Debug, "Set Minimized, value = {0}.", Convert.ToString(value));
                base.Minimized = value;
            }
        }

        public override string Name
        {
            get
            {
                Declarations.GlobalTraceSource.TraceEvent(TraceEventType.Verbose, (int)DebugLevel.Debug, "Get Name.");
                return base.Name;
            }
        }

        public override string NetworkInterfaceName
        {
            get
            {
                Declarations.GlobalTraceSource.TraceEvent(TraceEventType.Verbose, (int)DebugLevel.Debug, "Get NetworkInterfaceName.");
                return base.NetworkInterfaceName;
            }
            set
            {
                Declarations.GlobalTraceSource.TraceEvent(TraceEventType.Verbose, (int)DebugLevel.Debug, "Set NetworkInterfaceName, value = {0}.", value);
                base.NetworkInterfaceName = value;
            }
        }

        public override string NetworkName
        {
            get
            {
                Declarations.GlobalTraceSource.TraceEvent(TraceEventType.Verbose, (int)DebugLevel.Debug, "Get NetworkName.");
                return base.NetworkName;
            }
            // A throwing base setter is caught, shown to the user and recorded in _plugInApiError.
            // It is not rethrown, so the caller sees the assignment as successful, and later
            // Visible or SendCommand calls close the app.
            set
            {
                Declarations.GlobalTraceSource.TraceEvent(TraceEventType.Verbose, (int)DebugLevel.Debug, "LNS: Set NetworkName, value = {0}.", value);
                try { base.NetworkName = value; }
                catch (Exception e)
                {
                    this._plugInApiError = true;
                    MessageBox.Show(e.Message, "Error", MessageBoxButton.OK, MessageBoxImage.Error);
                }
            }
        }

        public override int Options
        {
            get
            {
                Declarations.GlobalTraceSource.TraceEvent(TraceEventType.Verbose, (int)DebugLevel.Debug, "Get Options.");
                return base.Options;
            }
            set
            {
                Declarations.GlobalTraceSource.TraceEvent(TraceEventType.Verbose, (int)DebugLevel.Debug, "Set Options, value = {0}.", Convert.ToString(value));
                base.Options = value;
            }
        }

        public override bool Remote
        {
            get
            {
                Declarations.GlobalTraceSource.TraceEvent(TraceEventType.Verbose, (int)DebugLevel.Debug, "Get Remote.");
                return base.Remote;
            }
            set
            {
                Declarations.GlobalTraceSource.TraceEvent(TraceEventType.Verbose, (int)DebugLevel.Debug, "Set Remote, value = {0}.", Convert.ToString(value));
                base.Remote = value;
            }
        }

        public override int RemoteTransport
        {
            get
            {
                Declarations.GlobalTraceSource.TraceEvent(TraceEventType.Verbose, (int)DebugLevel.Debug, "Get RemoteTransport.");
                return base.RemoteTransport;
            }
            set
            {
                Declarations.GlobalTraceSource.TraceEvent(TraceEventType.Verbose, (int)DebugLevel.Debug, "Set RemoteTransport, value = {0}.", Convert.ToString(value));
                base.RemoteTransport = value;
            }
        }

        public override int Top
        {
            get
            {
                Declarations.GlobalTraceSource.TraceEvent(TraceEventType.Verbose, (int)DebugLevel.Debug, "Get Top.");
                return base.Top;
            }
            set
            {
                Declarations.GlobalTraceSource.TraceEvent(TraceEventType.Verbose, (int)DebugLevel.Debug, "Set Top, value = {0}.", Convert.ToString(value));
                base.Top = value;
            }
        }

        public override string UserName
        {
            get
            {
                Declarations.GlobalTraceSource.TraceEvent(TraceEventType.Verbose, (int)DebugLevel.Debug, "Get UserName.");
                return base.UserName;
            }
            set
            {
                Declarations.GlobalTraceSource.TraceEvent(TraceEventType.Verbose, (int)DebugLevel.Debug, "Set UserName, value = {0}.", value);
                base.UserName = value;
            }
        }

        public override string UserPrivileges
        {
            get
            {
                Declarations.GlobalTraceSource.TraceEvent(TraceEventType.Verbose, (int)DebugLevel.Debug, "Get UserPrivileges.");
                return base.UserPrivileges;
            }
            // After forwarding, this also sets PlugInStartByLonMaker to true. That is the only
            // place in this class where the flag is set to true.
            set
            {
                Declarations.GlobalTraceSource.TraceEvent(TraceEventType.Verbose, (int)DebugLevel.Debug, "Set UserPrivileges, value = {0}.", value);
                base.UserPrivileges = value;
                PlugInStartByLonMaker = true;
            }
        }

        public override int UserSubsystem
        {
            get
            {
                Declarations.GlobalTraceSource.TraceEvent(TraceEventType.Verbose, (int)DebugLevel.Debug, "Get UserSubsystem.");
                return base.UserSubsystem;
            }
            set
            {
                Declarations.GlobalTraceSource.TraceEvent(TraceEventType.Verbose, (int)DebugLevel.Debug, "Set UserSubsystem, value = {0}.", Convert.ToString(value));
                base.UserSubsystem = value;
            }
        }

        public override string Version
        {
            get
            {
                Declarations.GlobalTraceSource.TraceEvent(TraceEventType.Verbose, (int)DebugLevel.Debug, "Get Version.");
                return base.Version;
            }
        }

        public override bool Visible
        {
            get
            {
                Declarations.GlobalTraceSource.TraceEvent(TraceEventType.Verbose, (int)DebugLevel.Debug, "Get Visible.");
                return base.Visible;
            }
            // Once _plugInApiError is set, any assignment, true or false, calls CloseApp and never
            // reaches the base setter.
            set
            {
                Declarations.GlobalTraceSource.TraceEvent(TraceEventType.Verbose, (int)DebugLevel.Debug, "Set Visible, value = {0}.", Convert.ToString(value));
                if (!this._plugInApiError)
                {
                    base.Visible = value;
                }
                else { CloseApp(); }
            }
        }

        public override int Width
        {
            get
            {
                Declarations.GlobalTraceSource.TraceEvent(TraceEventType.Verbose, (int)DebugLevel.Debug, "Get Width.");
                return base.Width;
            }
            set
            {
                Declarations.GlobalTraceSource.TraceEvent(TraceEventType.Verbose, (int)DebugLevel.Debug, "Set Width, value = {0}.", Convert.ToString(value));
                base.Width = value;
            }
        }

        /// <summary>
        /// Lets the base handle the command first, and logs any exception from it without stopping.
        /// DeviceConfigure then goes to ConfigureDevice with the object name, and OpenSession or
        /// Exit calls CloseApp. The two checks are independent. After an API error, every command
        /// only closes the app.
        /// </summary>
        public override void SendCommand(EnumCommandIds commandId, EnumClassIds classId, string objectName)
        {
            Declarations.GlobalTraceSource.TraceEvent(TraceEventType.Verbose, (int)DebugLevel.Debug, "LNS SendCommand: commandId = {0}, classId = {1}, objectName = {2}", commandId, classId, objectName);
            
            if (!this._plugInApiError)
            {
                try { base.SendCommand(commandId, classId, objectName); }
                catch (Exception e) { Declarations.GlobalTraceSource.TraceEvent(TraceEventType.Error, (int)DebugLevel.Debug, "The following exception was send by the function 'Base.SendCommand': {0}", e.Message); }
                if (commandId == EnumCommandIds.DeviceConfigure) { ConfigureDevice(objectName); }
                if (commandId == EnumCommandIds.OpenSession || commandId == EnumCommandIds.Exit) { CloseApp(); }
            }
            else
            {
                CloseApp();
            }

        }
#endregion

#region Thread & Window Methods

        /// <summary>
        /// Runs on the calling thread, which must be able to host a WPF window (an STA thread). It
        /// hands the window this object's LNS references and event handler, then shows it.
        /// Dispatcher.Run blocks here, pumping messages, until the window closes, and then CloseApp
        /// runs, so the call returns only after the window is gone.
        /// </summary>
        private void CreateWindow(LcaAppDevice appDevice)
        {
            Declarations.GlobalTraceSource.TraceEvent(TraceEventType.Verbose, (int)DebugLevel.Debug, "Creat DevicePlugInWindow");
            DevicePlugInWindow win = new DevicePlugInWindow(PlugInServer.configuration);

            Declarations.GlobalTraceSource.TraceEvent(TraceEventType.Verbose, (int)DebugLevel.Debug, "Set Propertys for DevicePlugInWindow");
            win.PlugInStartByLonMaker = this.PlugInStartByLonMaker;
            win.LnsAppDevice = appDevice;
            win.LnsSystem = this.LnsSystem;
            win.LnsNetwork = this.LnsNetwork;
            win.LnsObjectServer = this.LnsObjectServer;
            win.LnsEventHandler = this._lnsEventHandler;

            // Runs before the visibility event is subscribed and before Show, so any
            // ChangeSplashWindowVisibility raised during initialization finds no handler from this
            // object.
            win.TryInitialization();
            win.ChangeSplashWindowVisibility += new DevicePlugInWindow.ChangeSplashWindowVisibilityEventHandler(this.ChangeSplashWindowVisibility);
            win.Show();
            Declarations.GlobalTraceSource.TraceEvent(TraceEventType.Verbose, (int)DebugLevel.Debug, "Show DevicePlugInWindow");

            // Closing the window shuts down this thread's dispatcher. That ends Dispatcher.Run
            // below and lets CreateWindow continue to CloseApp.
            win.Closed += delegate(object sender2, EventArgs e2)
            {
                win.Dispatcher.InvokeShutdown();
            };
            
            System.Windows.Threading.Dispatcher.Run();
            // Reached only after the dispatcher loop has ended, so closing the device window
            // always ends the plug-in app.
            CloseApp();

        }

#endregion

    }
#endregion
    
}
