/*
 * Holds the configuration window for one LNS application device. The host sets the LNS objects,
 * then TryInitialization identifies the device by program id, builds its LonMark object list,
 * reads the device state and initializes DeviceSettings, whose blocks fill each object's
 * OpdParameters and LnsConfigProperties. UpdateDeviceState keeps the online flag that enables the
 * compare command and the device controls; LNS events raised on other threads are passed to the
 * window's dispatcher to run it. The write, compare, save and open commands act on all parameters
 * and config properties gathered across the LonMark objects. Static combo box helpers set item
 * texts and default texts for blocks such as ConstantLightController.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using Echelon.LNS.Interop;

namespace bravoRix
{
    /// <summary>
    /// Configuration window for one device. It hosts DeviceSettings, owns the LNS objects and the
    /// device state, and offers the write, compare, save and open commands.
    /// </summary>
    public partial class DevicePlugInWindow : Window
    {
        #region Declarations

        /// <summary>
        /// Comes from the constructor argument or the global configuration; TryInitialization,
        /// Loaded and the file commands check it for null.
        /// </summary>
        private Configuration _configuration;

        // LNS objects set by NewPlugInObject before TryInitialization. Fields, because
        // SetDeviceInfos and DeviceSettings.TryInitialize take them by ref.
        private LcaAppDevice _lnsAppDevice;
        /// <summary>
        /// Stays null until TryInitialization has built a valid list; while null, the commands
        /// return at once and the helpers return empty sequences.
        /// </summary>
        private LonMarkObjectInfoCollection _lonMarkObjectInfoCollection;
        private LnsEventHandler _lnsEventHandler;

        /// <summary>
        /// Written only by UpdateDeviceState and copied there to the static
        /// LnsConfigProperty.IsDeviceOnline.
        /// </summary>
        private bool _isDeviceOnline = false;
        /// <summary>
        /// True only after DeviceSettings.TryInitialize succeeded; until then UpdateDeviceState
        /// leaves the block controls alone and Loaded schedules no compare.
        /// </summary>
        private bool _isDeviceSettingsInitialized = false;
        /// <summary>
        /// Keeps subscribing and unsubscribing paired, so a second SubscribeLnsEvents adds no
        /// duplicate handlers and a close without subscription removes nothing.
        /// </summary>
        private bool _isLnsEventsSubscribed = false;
        /// <summary>
        /// Set after the first attempt even when ResourcesToVisual throws, so the texts are not
        /// applied again when Loaded fires again.
        /// </summary>
        private bool _isLanguageSet = false;

        /// <summary>
        /// Last directory of the save and open dialogs.
        /// </summary>
        private string _parameterFileDirectory = string.Empty;

        /// <summary>
        /// Takes the visibility of the start window; it has no sender.
        /// </summary>
        public delegate void ChangeSplashWindowVisibilityEventHandler(VisibilityEventArgs e);

        /// <summary>
        /// Raised with false when the window is shown (hide the start window) and with true when
        /// it is closed (show it again).
        /// </summary>
        public event ChangeSplashWindowVisibilityEventHandler ChangeSplashWindowVisibility;

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="DevicePlugInWindow" /> class.
        /// </summary>
        public DevicePlugInWindow(Configuration configuration)
        {
            InitializeComponent();

            // A null argument falls back to the global configuration; if both are null the field
            // stays null and TryInitialization fails.
            _configuration = (configuration != null) ? configuration : Declarations.GlobalConfiguration;

            Declarations.GlobalTraceSource.TraceEvent(TraceEventType.Verbose, Declarations.DevicePlugInWindowTraceId, "DevicePlugInWindow created");
        }

        #endregion

        #region Properties

        public bool PlugInStartByLonMaker { get; set; }

        public LcaAppDevice LnsAppDevice
        {
            get { return _lnsAppDevice; }
            set { _lnsAppDevice = value; }
        }

        public LcaSystem LnsSystem { get; set; }

        public LcaNetwork LnsNetwork { get; set; }

        public Echelon.LNS.Plugin.LcaClass LnsObjectServer { get; set; }

        /// <summary>
        /// Source of the LNS events; TryInitialization subscribes to it.
        /// </summary>
        public LnsEventHandler LnsEventHandler
        {
            get { return _lnsEventHandler; }
            set { _lnsEventHandler = value; }
        }

        /// <summary>
        /// True while the device is configured and online. Set by UpdateDeviceState.
        /// </summary>
        public bool IsDeviceOnline
        {
            get { return _isDeviceOnline; }
        }

        #endregion

        #region Initialization

        /// <summary>
        /// Identifies the device, builds its LonMark object list and initializes DeviceSettings.
        /// </summary>
        /// <returns>true: initialized; false: failed (the window then stays empty)</returns>
        public bool TryInitialization()
        {
            Declarations.GlobalTraceSource.TraceEvent(TraceEventType.Verbose, Declarations.DevicePlugInWindowTraceId, "DevicePlugInWindow begin initialization");

            try
            {
                // Both are needed before anything else: the device for its program id and
                // interface, the configuration to recognise the device.
                if ((_lnsAppDevice == null) || (_configuration == null))
                {
                    Declarations.GlobalTraceSource.TraceEvent(TraceEventType.Error, Declarations.DevicePlugInWindowTraceId, "DevicePlugInWindow initialization failed. Objekt (LnsAppDevice or Configuration) not found");
                    return false;
                }

                // Note the inverted result: false means the device was recognised.
                if (_configuration.SetDeviceInfos(ref _lnsAppDevice) == true)
                {
                    Declarations.GlobalTraceSource.TraceEvent(TraceEventType.Error, Declarations.DevicePlugInWindowTraceId, "DevicePlugInWindow initialization failed. Unknown program id '{0}'", _lnsAppDevice.ProgramId);
                    return false;
                }

                // LonMark object list by program id; again false means success.
                LcaInterface lnsInterface = _lnsAppDevice.Interface;
                // Stays null for program ids the switch does not handle.
                LonMarkObjectInfoCollection lonMarkObjectInfoCollection = null;
                // Starts as true, so a program id that SetDeviceInfos accepts but the switch does
                // not list falls through and fails the check below.
                bool error = true;
                switch (_lnsAppDevice.ProgramId)
                {
                    case Declarations.ProgramIdPlanoCentroLon:
                    case Declarations.ProgramIdPlanoSpot360:
                        // Both program ids share one builder; it reports errors the same inverted
                        // way as SetDeviceInfos.
                        error = Declarations.DeviceInfoPclonAndPslon(ref lnsInterface, out lonMarkObjectInfoCollection);
                        break;
                    case Declarations.ProgramIdPresenceLight180:
                    case Declarations.ProgramIdPresenceLight360:
                        error = Declarations.DeviceInfoPresentLight180And360(ref lnsInterface, out lonMarkObjectInfoCollection);
                        break;
                }
                // A builder that reports no error but returns no list is treated as a failure too.
                if (error || (lonMarkObjectInfoCollection == null))
                {
                    Declarations.GlobalTraceSource.TraceEvent(TraceEventType.Error, Declarations.DevicePlugInWindowTraceId, "DevicePlugInWindow initialization failed. LonMark objects of '{0}' not found", _lnsAppDevice.Name);
                    return false;
                }
                // Assigned only after all checks, so a failed identification leaves the field null
                // and the commands disabled.
                _lonMarkObjectInfoCollection = lonMarkObjectInfoCollection;

                // The state must be known before the blocks read their config properties, since
                // online-only properties are read only while the device is online.
                UpdateDeviceState();

                // The window passes itself so the blocks can reach its static and instance
                // helpers; the fields go by ref, so the blocks share these same objects.
                if (this.deviceSettings.TryInitialize(ref _lnsAppDevice, ref _lonMarkObjectInfoCollection, this) == false)
                {
                    Declarations.GlobalTraceSource.TraceEvent(TraceEventType.Error, Declarations.DevicePlugInWindowTraceId, "DevicePlugInWindow initialization failed. DeviceSettings not initialized");
                    return false;
                }
                // From here UpdateDeviceState also enables or disables the block controls.
                _isDeviceSettingsInitialized = true;

                // Subscribed only after a successful initialization, so a failed one leaves no
                // handlers behind.
                SubscribeLnsEvents();

                // Now the blocks exist: enable their device controls and the commands.
                UpdateDeviceState();
                // Save and open are enabled only here; compare is set by UpdateDeviceState and
                // write by CheckUpdateRequired.
                this.menuButtonSave.IsEnabled = true;
                this.menuButtonOpen.IsEnabled = true;
                // Sets the write button from the pending changes the blocks hold right after
                // initialization.
                CheckUpdateRequired();
            }
            catch (Exception ex)
            {
                // Any exception fails the initialization; fields assigned before it keep their
                // values.
                Declarations.GlobalTraceSource.TraceEvent(TraceEventType.Error, Declarations.DevicePlugInWindowTraceId, "DevicePlugInWindow initialization failed. Error message: {0}", ex.Message);
                return false;
            }

            Declarations.GlobalTraceSource.TraceEvent(TraceEventType.Verbose, Declarations.DevicePlugInWindowTraceId, "DevicePlugInWindow initialization succeed");
            return true;
        }

        #endregion

        #region Window events

        private void devicePlugInWindow_Loaded(object sender, RoutedEventArgs e)
        {
            // The texts are applied only once per window, and only when a configuration is
            // present.
            if (!_isLanguageSet && (_configuration != null))
            {
                try
                {
                    _configuration.ResourcesToVisual(this, this.Name + ".", (Style)this.TryFindResource("YellowToolTip"));
                }
                catch (Exception ex)
                {
                    // e.g. no language loaded; the window keeps its XAML texts
                    Declarations.GlobalTraceSource.TraceEvent(TraceEventType.Error, Declarations.DevicePlugInWindowTraceId, "ResourcesToVisual failed. Error message: {0}", ex.Message);
                }
                _isLanguageSet = true;

                // ResourcesToVisual has set the raw title text; format it with the device names.
                // {0} = device name in LNS, {1} = device model.
                string titleKey = this.Name + "." + this.Name + ".Text";
                // For a window named w the key is "w.w.Text"; without that key the title keeps the
                // text ResourcesToVisual gave it.
                if (_configuration.ExistKeyInLanguageCollection(titleKey))
                {
                    try
                    {
                        string deviceName = (_lnsAppDevice != null) ? _lnsAppDevice.Name : string.Empty;
                        // A translated text with placeholders beyond {1} makes string.Format
                        // throw, which the catch below absorbs.
                        this.Title = string.Format(_configuration.GetLanguageTextByKey(titleKey), deviceName, _configuration.DeviceName);
                    }
                    catch
                    {
                        // the title keeps its text
                    }
                }
            }

            // The window is up now: hide the start window.
            OnChangeSplashWindowVisibility(new VisibilityEventArgs(false));

            // Once the window has rendered, compare the device with the LNS database.
            if (_isDeviceSettingsInitialized && _isDeviceOnline)
            {
                // ApplicationIdle queues the compare behind rendering and input; false keeps it
                // silent when nothing differs, so opening an unchanged device shows no message.
                this.Dispatcher.BeginInvoke(DispatcherPriority.ApplicationIdle, new Action(() => CompareValues(false)));
            }

            Declarations.GlobalTraceSource.TraceEvent(TraceEventType.Verbose, Declarations.DevicePlugInWindowTraceId, "DevicePlugInWindow Loaded");
        }

        private void devicePlugInWindow_Closed(object sender, EventArgs e)
        {
            // Without this, LNS events after closing would keep queuing updates for a closed
            // window.
            UnsubscribeLnsEvents();
            // Clears a wait cursor left over from a command still running when the window closed.
            Mouse.OverrideCursor = null;

            // Show the start window again.
            OnChangeSplashWindowVisibility(new VisibilityEventArgs(true));

            Declarations.GlobalTraceSource.TraceEvent(TraceEventType.Verbose, Declarations.DevicePlugInWindowTraceId, "DevicePlugInWindow Closed");
        }

        private void OnChangeSplashWindowVisibility(VisibilityEventArgs e)
        {
            // Copied to a local so a handler removed between the check and the call cannot leave a
            // null delegate.
            ChangeSplashWindowVisibilityEventHandler handler = this.ChangeSplashWindowVisibility;
            if (handler != null)
            {
                // A failing host handler is only logged, so Loaded and Closed go on.
                try { handler(e); }
                catch (Exception ex)
                {
                    Declarations.GlobalTraceSource.TraceEvent(TraceEventType.Error, Declarations.DevicePlugInWindowTraceId, "ChangeSplashWindowVisibility failed. Error message: {0}", ex.Message);
                }
            }
        }

        private void MenuButton_Click(object sender, RoutedEventArgs e)
        {
            // Senders other than MenuButton are ignored; the buttons are told apart by Name, so
            // their names must differ.
            MenuButton menuButton = sender as MenuButton;
            if (menuButton == null) { return; }

            if (menuButton.Name == this.menuButtonWrite.Name)
            {
                WriteValues();
            }
            else if (menuButton.Name == this.menuButtonCompare.Name)
            {
                // true: a compare the user asked for reports that nothing differs, unlike the
                // automatic one after Loaded.
                CompareValues(true);
            }
            else if (menuButton.Name == this.menuButtonSave.Name)
            {
                SaveParameterFile();
            }
            else if (menuButton.Name == this.menuButtonOpen.Name)
            {
                OpenParameterFile();
            }
        }

        #endregion

        #region Device state and LNS events

        /// <summary>
        /// Reads the device state from LNS and updates everything that depends on it.
        /// </summary>
        public void UpdateDeviceState()
        {
            // Any missing device or failed state read counts as offline.
            bool isOnline = false;
            try
            {
                if (_lnsAppDevice != null)
                {
                    LnsConvert.LnsConstDeviceStates state = LnsConvert.ToConstDeviceStates(_lnsAppDevice.State);
                    // Only the configured-online state counts; every other state gives false.
                    isOnline = (state == LnsConvert.LnsConstDeviceStates.lcaStateCnfgOnline);
                }
            }
            catch (Exception ex)
            {
                Declarations.GlobalTraceSource.TraceEvent(TraceEventType.Error, Declarations.DevicePlugInWindowTraceId, "UpdateDeviceState failed. Error message: {0}", ex.Message);
                isOnline = false;
            }

            // Only changes are logged, but the flags and controls below are set on every call.
            if (isOnline != _isDeviceOnline)
            {
                Declarations.GlobalTraceSource.TraceEvent(TraceEventType.Information, Declarations.DevicePlugInWindowTraceId, "Device online: {0}", isOnline);
            }
            _isDeviceOnline = isOnline;
            // Static, so it holds for every LnsConfigProperty in the process, not just those of
            // this window.
            LnsConfigProperty.IsDeviceOnline = isOnline;

            if (_isDeviceSettingsInitialized)
            {
                this.deviceSettings.EnableControls(isOnline);
            }
            // Compare needs both initialized blocks and an online device.
            this.menuButtonCompare.IsEnabled = _isDeviceSettingsInitialized && isOnline;
        }

        private void SubscribeLnsEvents()
        {
            // Subscribes only with an event source set and not already subscribed.
            if ((_lnsEventHandler != null) && !_isLnsEventsSubscribed)
            {
                _lnsEventHandler.SystemMgmtModeChange += LnsEventHandler_SystemMgmtModeChange;
                _lnsEventHandler.OnAttachment += LnsEventHandler_OnAttachment;
                _lnsEventHandler.OnChange += LnsEventHandler_OnChange;
                _lnsEventHandler.OnCommission += LnsEventHandler_OnCommission;
                _isLnsEventsSubscribed = true;
            }
        }

        private void UnsubscribeLnsEvents()
        {
            if ((_lnsEventHandler != null) && _isLnsEventsSubscribed)
            {
                // The same method groups are removed, so the delegates match those added in
                // SubscribeLnsEvents.
                _lnsEventHandler.SystemMgmtModeChange -= LnsEventHandler_SystemMgmtModeChange;
                _lnsEventHandler.OnAttachment -= LnsEventHandler_OnAttachment;
                _lnsEventHandler.OnChange -= LnsEventHandler_OnChange;
                _lnsEventHandler.OnCommission -= LnsEventHandler_OnCommission;
                _isLnsEventsSubscribed = false;
            }
        }

        // The LNS events arrive on another thread; the update runs on the window's thread.
        private void LnsEventHandler_SystemMgmtModeChange(object sender, LnsSystemMgmtModeChangeEventArgs e) { BeginUpdateDeviceState(); }

        private void LnsEventHandler_OnAttachment(object sender, LnsOnAttachmentEventArgs e) { BeginUpdateDeviceState(); }

        private void LnsEventHandler_OnChange(object sender, LnsOnChangeEventArgs e) { BeginUpdateDeviceState(); }

        private void LnsEventHandler_OnCommission(object sender, LnsOnCommissionEventArgs e) { BeginUpdateDeviceState(); }

        private void BeginUpdateDeviceState()
        {
            // Skips queuing once the dispatcher is shutting down; BeginInvoke returns at once, so
            // the LNS event thread does not wait for the update.
            if (!this.Dispatcher.HasShutdownStarted)
            {
                this.Dispatcher.BeginInvoke(new Action(UpdateDeviceState));
            }
        }

        #endregion

        #region Cursor and update state

        public void SetApplicationCursorWait()
        {
            // Mouse.OverrideCursor applies to the whole application until it is reset to null.
            Mouse.OverrideCursor = Cursors.Wait;
        }

        public void SetApplicationCursorArrow()
        {
            Mouse.OverrideCursor = null;
        }

        /// <summary>
        /// Enables the write command while any parameter or config property has a pending change.
        /// </summary>
        public void CheckUpdateRequired()
        {
            // Any stops at the first pending change; both sequences span all LonMark objects.
            this.menuButtonWrite.IsEnabled = GetOpdParameters().Any(opd => opd.UpdateRequired) || GetConfigProperties().Any(cp => cp.UpdateRequired);
        }

        #endregion

        #region Commands

        /// <summary>
        /// Writes the pending values of all blocks to LNS and reads them back.
        /// </summary>
        private void WriteValues()
        {
            // Nothing to write before a successful initialization.
            if (_lonMarkObjectInfoCollection == null) { return; }

            Declarations.GlobalTraceSource.TraceEvent(TraceEventType.Verbose, Declarations.DevicePlugInWindowTraceId, "WriteValues");
            // Counts config properties whose read-back differs from what was written, plus one for
            // an exception.
            int failedCount = 0;
            SetApplicationCursorWait();
            try
            {
                // Merge the parameters' bits into their config properties first, because several
                // parameters can share one config property.
                foreach (OpdParameter opdParameter in GetOpdParameters())
                {
                    opdParameter.WriteValue();
                }

                foreach (LnsConfigProperty configProperty in GetConfigProperties())
                {
                    // Taken before writing, so unchanged properties are written and read back but
                    // never counted as failures.
                    bool changed = configProperty.UpdateRequired;
                    // Clone copies the bytes, so later changes to ValuePending by the write or
                    // read do not alter the comparison.
                    byte[] written = (byte[])configProperty.ValuePending.Clone();

                    configProperty.WriteValue(true, false);
                    configProperty.IsValueReadPending = true;
                    configProperty.ReadValue();

                    // What LNS holds now must be what was written.
                    if (changed && !written.SequenceEqual(configProperty.ValueCurrent))
                    {
                        // Example: two of five changed properties reading back different bytes
                        // give failedCount 2, yet the user sees one warning.
                        failedCount++;
                        Declarations.GlobalTraceSource.TraceEvent(TraceEventType.Error, Declarations.DevicePlugInWindowTraceId, "Config property '{0}' not written", configProperty.Name);
                    }
                }

                // Parameters are read after all config properties, so they take their bits from
                // the read-back values.
                foreach (OpdParameter opdParameter in GetOpdParameters())
                {
                    opdParameter.ReadValue();
                }

                // Refreshes every block's controls with the values just read.
                this.deviceSettings.ConditioningControls();
            }
            catch (Exception ex)
            {
                failedCount++;
                Declarations.GlobalTraceSource.TraceEvent(TraceEventType.Error, Declarations.DevicePlugInWindowTraceId, "WriteValues failed. Error message: {0}", ex.Message);
            }
            finally
            {
                // In finally, so the write button and the cursor are restored even after an
                // exception.
                CheckUpdateRequired();
                SetApplicationCursorArrow();
            }

            if (failedCount > 0)
            {
                // Shown after the cursor is restored; one message whatever the count.
                ShowMessage("devicePlugInWindow.Message.WriteFailed.Text", MessageBoxImage.Warning);
            }
        }

        /// <summary>
        /// Reads the values from the device, lists those that differ from the LNS database in
        /// CompareValuesDialog and applies the side the user picks.
        /// </summary>
        /// <param name="showNoDifferences">true: tell the user when nothing differs</param>
        private void CompareValues(bool showNoDifferences)
        {
            // Nothing to compare before a successful initialization.
            if (_lonMarkObjectInfoCollection == null) { return; }
            // The state is read fresh, so a device that went offline since the last event is
            // caught here and the compare ends silently.
            UpdateDeviceState();
            if (!_isDeviceOnline) { return; }

            Declarations.GlobalTraceSource.TraceEvent(TraceEventType.Verbose, Declarations.DevicePlugInWindowTraceId, "CompareValues");
            ObservableCollection<CompareValueInfo> compareValueInfos = new ObservableCollection<CompareValueInfo>();
            List<LnsConfigProperty> differentConfigProperties = new List<LnsConfigProperty>();

            SetApplicationCursorWait();
            try
            {
                // Once per config property; several parameters can share one.
                foreach (LnsConfigProperty configProperty in GetConfigProperties())
                {
                    // Each config property is read from the device once before its parameters
                    // extract their bits.
                    configProperty.ReadValueFromDevice();
                }

                foreach (LonMarkObjectInfo lonMarkObjectInfo in _lonMarkObjectInfoCollection)
                {
                    // LonMark objects whose blocks created no parameters are skipped.
                    if (lonMarkObjectInfo.OpdParameters == null) { continue; }
                    foreach (OpdParameter opdParameter in lonMarkObjectInfo.OpdParameters)
                    {
                        // A parameter with no config property has no device value to compare.
                        if (opdParameter.ConfigProperty == null) { continue; }
                        opdParameter.ReadValueFromDevice();

                        // Example: LNS bytes {3} and device bytes {5} make a row; parameters whose
                        // device value could not be read are left out.
                        if (opdParameter.IsValueDeviceAvailable && !opdParameter.ValueCurrent.SequenceEqual(opdParameter.ValueCurrentDevice))
                        {
                            // The row shows the LonMark object name, or the internal Name when
                            // that is empty.
                            compareValueInfos.Add(new CompareValueInfo
                            {
                                LonMarkObject = string.IsNullOrEmpty(lonMarkObjectInfo.LonMarkObjectName) ? lonMarkObjectInfo.Name : lonMarkObjectInfo.LonMarkObjectName,
                                Parameter = opdParameter.Name,
                                ValueLns = opdParameter.ValueCurrentString,
                                ValueDevice = opdParameter.ValueCurrentDeviceString
                            });
                            // Each config property is kept once even when several of its
                            // parameters differ, so ApplyCompareResult writes it once.
                            if (!differentConfigProperties.Contains(opdParameter.ConfigProperty))
                            {
                                differentConfigProperties.Add(opdParameter.ConfigProperty);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // On an exception the rows collected so far are still shown.
                Declarations.GlobalTraceSource.TraceEvent(TraceEventType.Error, Declarations.DevicePlugInWindowTraceId, "CompareValues failed. Error message: {0}", ex.Message);
            }
            finally
            {
                SetApplicationCursorArrow();
            }

            // With no differences neither side changes; only the compare the user asked for tells
            // them so.
            if (compareValueInfos.Count == 0)
            {
                if (showNoDifferences)
                {
                    ShowMessage("devicePlugInWindow.Message.NoDifferences.Text", MessageBoxImage.Information);
                }
                return;
            }

            CompareValuesDialog compareValuesDialog = new CompareValuesDialog(compareValueInfos);
            compareValuesDialog.Owner = this;
            // Only an accepted dialog applies anything; cancelling or closing leaves both LNS and
            // the device unchanged.
            if (compareValuesDialog.ShowDialog() == true)
            {
                // Only the config properties found different are copied, in the direction the user
                // picked.
                ApplyCompareResult(differentConfigProperties, compareValuesDialog.WasDeviceValuesSelected);
            }
        }

        /// <summary>
        /// Copies the device values to LNS, or the LNS values to the device, for the given config
        /// properties, and refreshes their parameters and the controls.
        /// </summary>
        private void ApplyCompareResult(List<LnsConfigProperty> configProperties, bool useDeviceValues)
        {
            Declarations.GlobalTraceSource.TraceEvent(TraceEventType.Verbose, Declarations.DevicePlugInWindowTraceId, "ApplyCompareResult: device values {0}", useDeviceValues);
            SetApplicationCursorWait();
            try
            {
                foreach (LnsConfigProperty configProperty in configProperties)
                {
                    if (useDeviceValues)
                    {
                        // Device -> LNS, as the light sensor calibration does.
                        configProperty.ValuePending = (byte[])configProperty.ValueCurrentDevice.Clone();
                        configProperty.WriteValue(false, false);
                        configProperty.IsValueReadPending = true;
                        configProperty.ReadValue();
                    }
                    else if (configProperty.IsLnsValueAvailable && configProperty.DeviceAvailable)
                    {
                        // LNS -> device: the normal data point writes the database and the device.
                        configProperty.ValuePending = (byte[])configProperty.ValueCurrent.Clone();
                        configProperty.WriteValue(false, false);
                        configProperty.ReadValueFromDevice();
                    }
                }

                // Only parameters of the copied config properties are refreshed: from LNS when
                // device values were taken, otherwise from the device.
                foreach (OpdParameter opdParameter in GetOpdParameters().Where(opd => configProperties.Contains(opd.ConfigProperty)))
                {
                    if (useDeviceValues)
                    {
                        opdParameter.ReadValue();
                    }
                    else
                    {
                        opdParameter.ReadValueFromDevice();
                    }
                }

                // Refreshes the controls with the values now on both sides.
                this.deviceSettings.ConditioningControls();
            }
            catch (Exception ex)
            {
                Declarations.GlobalTraceSource.TraceEvent(TraceEventType.Error, Declarations.DevicePlugInWindowTraceId, "ApplyCompareResult failed. Error message: {0}", ex.Message);
            }
            finally
            {
                // In finally, so the write button and the cursor are restored even after an
                // exception.
                CheckUpdateRequired();
                SetApplicationCursorArrow();
            }
        }

        /// <summary>
        /// Saves the config property values of all LonMark objects to a file the user picks.
        /// </summary>
        private void SaveParameterFile()
        {
            // Saving needs the object list and the configuration.
            if ((_lonMarkObjectInfoCollection == null) || (_configuration == null)) { return; }

            string fileName;
            DialogSupport dialogSupport = new DialogSupport(_configuration);
            // false means the user cancelled; the directory is updated by ref and shared with the
            // open dialog.
            if (!dialogSupport.SaveFileDialog(this, ref _parameterFileDirectory, out fileName)) { return; }

            Declarations.GlobalTraceSource.TraceEvent(TraceEventType.Verbose, Declarations.DevicePlugInWindowTraceId, "Save parameter file '{0}'", fileName);
            // Stays false on an exception, so the failure message is shown then too.
            bool saved = false;
            SetApplicationCursorWait();
            try
            {
                saved = _configuration.SaveParameterFile(fileName, _lonMarkObjectInfoCollection);
            }
            catch (Exception ex)
            {
                Declarations.GlobalTraceSource.TraceEvent(TraceEventType.Error, Declarations.DevicePlugInWindowTraceId, "Save parameter file failed. Error message: {0}", ex.Message);
            }
            finally
            {
                SetApplicationCursorArrow();
            }

            if (!saved)
            {
                ShowMessage("devicePlugInWindow.Message.SaveFailed.Text", MessageBoxImage.Warning);
            }
        }

        /// <summary>
        /// Loads a file the user picks and applies its values as pending values.
        /// </summary>
        private void OpenParameterFile()
        {
            // Opening needs the object list and the configuration.
            if ((_lonMarkObjectInfoCollection == null) || (_configuration == null)) { return; }

            string fileName;
            DialogSupport dialogSupport = new DialogSupport(_configuration);
            if (!dialogSupport.OpenFileDialog(this, ref _parameterFileDirectory, out fileName)) { return; }

            Declarations.GlobalTraceSource.TraceEvent(TraceEventType.Verbose, Declarations.DevicePlugInWindowTraceId, "Open parameter file '{0}'", fileName);
            bool loaded = false;
            SetApplicationCursorWait();
            try
            {
                // The file fills the config properties; each parameter then takes its values from
                // its config property.
                loaded = _configuration.LoadParameterFile(fileName, _lonMarkObjectInfoCollection);
                if (loaded)
                {
                    foreach (OpdParameter opdParameter in GetOpdParameters())
                    {
                        opdParameter.LoadValuesFromCP();
                    }
                    this.deviceSettings.ConditioningControls();
                }
            }
            catch (Exception ex)
            {
                // Reset, because the exception may come after a successful load, while the
                // parameters take their values.
                loaded = false;
                Declarations.GlobalTraceSource.TraceEvent(TraceEventType.Error, Declarations.DevicePlugInWindowTraceId, "Open parameter file failed. Error message: {0}", ex.Message);
            }
            finally
            {
                // The write button then shows whether the loaded file left pending changes.
                CheckUpdateRequired();
                SetApplicationCursorArrow();
            }

            if (!loaded)
            {
                ShowMessage("devicePlugInWindow.Message.LoadFailed.Text", MessageBoxImage.Warning);
            }
        }

        #endregion

        #region Helpers

        /// <summary>
        /// The parameters of all LonMark objects.
        /// </summary>
        private IEnumerable<OpdParameter> GetOpdParameters()
        {
            // Before initialization there are no parameters.
            if (_lonMarkObjectInfoCollection == null)
            {
                return Enumerable.Empty<OpdParameter>();
            }
            // Lazy: each enumeration walks the collection again, so it sees parameters added
            // since.
            return _lonMarkObjectInfoCollection.Where(lmo => lmo.OpdParameters != null).SelectMany(lmo => lmo.OpdParameters);
        }

        /// <summary>
        /// The config properties of all LonMark objects, each once: those of their collections
        /// and those the parameters point to.
        /// </summary>
        private List<LnsConfigProperty> GetConfigProperties()
        {
            // A config property can be both in an object's collection and referenced by
            // parameters.
            List<LnsConfigProperty> configProperties = new List<LnsConfigProperty>();
            if (_lonMarkObjectInfoCollection != null)
            {
                configProperties.AddRange(_lonMarkObjectInfoCollection.Where(lmo => lmo.LnsConfigProperties != null).SelectMany(lmo => lmo.LnsConfigProperties));
            }
            configProperties.AddRange(GetOpdParameters().Select(opd => opd.ConfigProperty).Where(cp => cp != null));
            // Example: one property in LnsConfigProperties and referenced by two parameters
            // appears three times before Distinct and once after; Distinct uses the type's default
            // equality.
            return configProperties.Distinct().ToList();
        }

        private void ShowMessage(string key, MessageBoxImage image)
        {
            // Without a configuration the key itself is shown.
            string text = (_configuration != null) ? _configuration.GetLanguageTextByKey(key, true) : key;
            // The window is the owner, so the message box is modal to it.
            MessageBox.Show(this, text, this.Title, MessageBoxButton.OK, image);
        }

        #endregion

        #region Combo box helpers

        /// <summary>
        /// Adds the raw values 0 to maxValue as plain-number items.
        /// </summary>
        internal static void AddValueItems(ParameterComboBox comboBox, int maxValue)
        {
            // Example: maxValue 3 adds four items, 0 to 3; a negative maxValue adds none.
            for (int value = 0; value <= maxValue; value++)
            {
                ParameterComboBoxItem item = new ParameterComboBoxItem();
                item.Value = value;
                // These items show only their number, formatted by SetContentForComboBoxItems.
                item.ContentDesign = ParameterComboBoxItem.ContentDesignTypes.OnlyFormattedValue;
                comboBox.Items.Add(item);
            }
        }

        /// <summary>
        /// Sets the Content of each item from its LanguageKey, ContentDesign and Value, the
        /// combo box's DecimalPlaces and the item type. Items without a key keep their text.
        /// </summary>
        public static void SetContentForComboBoxItems(ref ParameterComboBox comboBox)
        {
            if (comboBox == null) { return; }

            Configuration configuration = Declarations.GlobalConfiguration;
            // A negative DecimalPlaces is clamped to 0; example: 2 gives "F2", so the value 1.5
            // shows as "1.50" in the current culture.
            string format = "F" + Math.Max(0, comboBox.DecimalPlaces).ToString(CultureInfo.InvariantCulture);

            foreach (object item in comboBox.Items)
            {
                ParameterComboBoxItem comboBoxItem = item as ParameterComboBoxItem;
                if (comboBoxItem == null) { continue; }

                // Invalid items take the translated invalid text and keep their text when that key
                // is missing; their ContentDesign is not used.
                if (comboBoxItem.ItemType == ParameterComboBoxItem.ParameterComboBoxItemTypes.Invalid)
                {
                    if ((configuration != null) && configuration.ExistKeyInLanguageCollection(Declarations.InvalidStringKey))
                    {
                        comboBoxItem.Content = configuration.GetLanguageTextByKey(Declarations.InvalidStringKey);
                    }
                    continue;
                }

                string text = null;
                // text stays null without a configuration, without a key on the item or when the
                // key is missing.
                if ((configuration != null) && !string.IsNullOrEmpty(comboBoxItem.LanguageKey) && configuration.ExistKeyInLanguageCollection(comboBoxItem.LanguageKey))
                {
                    text = configuration.GetLanguageTextByKey(comboBoxItem.LanguageKey);
                }

                switch (comboBoxItem.ContentDesign)
                {
                    case ParameterComboBoxItem.ContentDesignTypes.OnlyText:
                        // Without a text the item keeps its Content.
                        if (text != null)
                        {
                            comboBoxItem.Content = text;
                        }
                        break;
                    case ParameterComboBoxItem.ContentDesignTypes.OnlyFormattedValue:
                        // Formatted whether or not a text was found.
                        comboBoxItem.Content = comboBoxItem.Value.ToString(format, CultureInfo.CurrentCulture);
                        break;
                    case ParameterComboBoxItem.ContentDesignTypes.TextAndValue:
                        if (text != null)
                        {
                            // Without a text the item keeps its Content.
                            comboBoxItem.Content = comboBoxItem.Value.ToString(format, CultureInfo.CurrentCulture) + " " + text;
                        }
                        break;
                    case ParameterComboBoxItem.ContentDesignTypes.TextAndValueToMinute:
                        // The value is in seconds and is shown in minutes.
                        if (text != null)
                        {
                            // Example: 90 seconds with "F1" shows "1.5" followed by the text.
                            comboBoxItem.Content = (comboBoxItem.Value / 60D).ToString(format, CultureInfo.CurrentCulture) + " " + text;
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Text of the item whose Value equals the given value; the value itself when no item
        /// matches.
        /// </summary>
        public static string GetComboBoxDefaultContent(ParameterComboBox comboBox, double value)
        {
            string content = null;
            if (comboBox != null)
            {
                try
                {
                    // The fast path; the catch below handles the items it cannot read.
                    content = comboBox.GetContentByItemValue(value);
                }
                catch
                {
                    // GetContentByItemValue throws on items of another type; look them up here.
                    foreach (object item in comboBox.Items)
                    {
                        ParameterComboBoxItem comboBoxItem = item as ParameterComboBoxItem;
                        if ((comboBoxItem != null) && (comboBoxItem.Value == value))
                        {
                            // Non-string Content gives null here, which falls through to the plain
                            // value below.
                            content = comboBoxItem.Content as string;
                            break;
                        }
                    }
                }
            }
            // Example: value 2 with no matching item gives "2" in the current culture.
            if (string.IsNullOrEmpty(content))
            {
                content = value.ToString(CultureInfo.CurrentCulture);
            }
            return content;
        }

        #endregion
    }
}
