/*
 * Builds the configuration page for one LonMark light-sensor object and keeps it in step with the
 * device. The constructor stores the object's name, the shared object collection and the host
 * window. TryInitialize then looks the object up and binds each configuration property it finds to
 * an OpdParameter and to the page's number boxes and combo boxes. Pending edits leave the control
 * through ValueChanged, and ChangeOpdParameterValue feeds outside values back in without echoing
 * them. The calibration button writes the reference lux value and re-reads the room correction
 * factor and the live lux level.
 */
using System;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using Echelon.LNS.Interop;
using Ech = Echelon.LNS.Interop;

namespace bravoRix
{
    /// <summary>
    /// Interaktionslogik für LightSensor.xaml
    /// </summary>
    public partial class LightSensor : UserControl
    {
        #region Declarations

        //konstante Strings
        public const string SCPTfieldCalibNameKey = "SCPTfieldCalib";
        /// <summary>
        /// Each of these name keys is passed to LnsConfigProperty.GetObject to find one
        /// configuration property of the LonMark object.
        /// </summary>
        public const string UCPTreflectionNameKey = "UCPTreflection";
        public const string SCPTmaxSendTimeNameKey = "SCPTmaxSendTime";
        public const string SCPTminDeltaLevelNameKey = "SCPTminDeltaLevel";
        public const string SCPTminSendTimeNameKey = "SCPTminSendTime";

        //strings
        private string _constLonMarkObjectBaseName = string.Empty;
        /// <summary>
        /// Set by the Loaded handler once localized texts are applied, so later Loaded events do
        /// not localize and reformat the texts again.
        /// </summary>
        private bool _isLanguageSet;

        //Objekte
        private LonMarkObjectInfoCollection _lonMarkObjectInfoCollection;
        /// <summary>
        /// Host window that supplies device state, online status and the wait/arrow cursor used
        /// during calibration.
        /// </summary>
        private DevicePlugInWindow _windowBase;
        /// <summary>
        /// Data point of the lux-level output network variable, filled by GetNvoLuxLevel. It stays
        /// null when no matching variable is found, and the calibration handler then skips the live
        /// lux refresh.
        /// </summary>
        private Echelon.LNS.Interop.LcaDataPoint _dataPointNvoLuxLevel;

        //Delegaten
        public event ParameterDescriptionEventHandler ParameterDescription;
        /// <summary>
        /// Raised only for pending value changes of the bound parameters, carrying the parameter
        /// name and its pending value.
        /// </summary>
        public event ValueChangedEventHandler ValueChanged;

        #endregion

        /// <summary>
        /// The ref parameters are only read here. The fields keep the objects themselves, so later
        /// reassigning the caller's variables does not affect this control.
        /// </summary>
        public LightSensor(string baseName, ref LonMarkObjectInfoCollection lonMarkObjectInfoCollection, ref DevicePlugInWindow windowBase)
        {
            // Must run first so the named XAML controls used below exist.
            this.InitializeComponent();
            
            _constLonMarkObjectBaseName = baseName;
            _lonMarkObjectInfoCollection = lonMarkObjectInfoCollection;
            _windowBase = windowBase;

            //Setzen der String für die DropDown Boxen für den aktuellen Wert
            DevicePlugInWindow.SetContentForComboBoxItems(ref this.comboBoxRoomCorrectionFactor);
            DevicePlugInWindow.SetContentForComboBoxItems(ref this.comboBoxMinInterval);
            DevicePlugInWindow.SetContentForComboBoxItems(ref this.comboBoxHeartbeat);

            Declarations.GlobalTraceSource.TraceEvent(TraceEventType.Verbose, Declarations.LightSensorTraceId, "{0} created", baseName);
        }

        #region Funktionen & Prozeduren

        #region eventhandling

        /// <summary>
        /// Forwards to ParameterDescription subscribers if there are any. With no subscriber the
        /// call does nothing.
        /// </summary>
        internal virtual void OnParameterDescription(object sender)
        {
            if (this.ParameterDescription != null) { this.ParameterDescription(sender); }
        }

        /// <summary>
        /// Raises ValueChanged with this control as sender. Nothing happens when no handler is
        /// attached.
        /// </summary>
        internal virtual void OnValueChanged(ValueChangedEventArgs e)
        {
            if (this.ValueChanged != null) { this.ValueChanged(this, e); }
        }

        #endregion

        /// <summary>
        /// Versucht LMO zu initialisieren.
        /// </summary>
        /// <returns>true: initialisiert; false: failed</returns>
        public bool TryInitialize()
        {
            // Returns false when the collection or window is missing, or when any exception
            // escapes Initialize. A lookup failure for the object name also ends up here, because
            // SetLnsConfigProperties rethrows it.
            Declarations.GlobalTraceSource.TraceEvent(TraceEventType.Verbose, Declarations.LightSensorTraceId, "{0} begin initialization", _constLonMarkObjectBaseName);
            
            try
            {
                // Both references are needed: the collection for the object lookup and the window
                // for calibration. A null one fails without touching the controls.
                if (_lonMarkObjectInfoCollection != null && _windowBase != null)
                {
                    //LMO initialiseren
                    Initialize();
                    
                    //Erfolg loggen
                    Declarations.GlobalTraceSource.TraceEvent(TraceEventType.Verbose, Declarations.LightSensorTraceId, "{0} initialization succeed", _constLonMarkObjectBaseName);
                }
                else
                {
                    //Fehler loggen
                    Declarations.GlobalTraceSource.TraceEvent(TraceEventType.Error, Declarations.LightSensorTraceId, "{0} initialization failed. Objekt (_lonMarkObjectInfoCollection or _windowBase) not found", _constLonMarkObjectBaseName);
                    // The failure is reported only through the trace and the return value.
                    return false;
                }
            }
            catch (Exception ex)
            {
                // Only the exception message is traced. The page can be left partly bound if the
                // failure happened midway through SetLnsConfigProperties.
                Declarations.GlobalTraceSource.TraceEvent(TraceEventType.Error, Declarations.LightSensorTraceId, "{0} initialization failed. Error message: {1}", _constLonMarkObjectBaseName, ex.Message);
                return false;
            }

            // Also reached when the object lookup yields null, in which case no property was bound
            // even though the result is true.
            return true;
        }

        /// <summary>
        /// Initialisieren des LMO
        /// </summary>
        private void Initialize()
        {
            // Initialization consists only of building the configuration properties and
            // parameters.
            SetLnsConfigProperties();
        }

        /// <summary>
        /// Erzeugen der Config-Properties und der OpdParameters für ein LMO
        /// </summary>
        private void SetLnsConfigProperties()
        {
            //Temporäre Variable anlegen, bzw. Instanz erzeugen
            LnsConfigProperties lnsConfigProperties = new LnsConfigProperties();
            // Collects the parameters that are stored on the LonMark object at the end and later
            // found by name in ChangeOpdParameterValue.
            OpdParameters opdParameters = new OpdParameters();
            LonMarkObjectInfo lmoInfo = null;
            LnsConfigProperty lnsConfigProperty = null;
            OpdParameter opdParameter = null;
            string opdParameterName = string.Empty;
            // Reused for each GetObject call. Only a true result leads to an OpdParameter being
            // built and bound.
            bool ret = false;

            //LMO holen
            // A missing LonMark object fails TryInitialize.
            try { lmoInfo = _lonMarkObjectInfoCollection[_constLonMarkObjectBaseName]; }
            catch { lmoInfo = null; throw; }

            // A null result skips all binding silently, so TryInitialize still reports success.
            if (lmoInfo != null)
            {
                //LMO gefunden -> also Config-Properties und OpdParameter holen

                #region Config-Property "field calibration" Kanal 0
                //Configuration-Property "field calibration" Kanal 0
                lnsConfigProperty = new LnsConfigProperty();
                // Field calibration is looked up at object scope with index 0. The two
                // object-scope properties use indices 0 and 1, and the three
                // network-variable-scope ones use 0, 1 and 2.
                ret = lnsConfigProperty.GetObject(lmoInfo.LnsLonMarkObject, LnsConfigProperty.DataPointScope.LonMarkObject, 0, SCPTfieldCalibNameKey, 0, 0);
                // The description is set whether or not the property was found.
                lnsConfigProperty.Description = Declarations.GlobalConfiguration.GetLanguageTextByKey("lightSensor1010.ParameterDescription.SCPTfieldCalib.Text");
                if (ret == true)
                {
                    // Success path: the property exists on the device object, so a parameter can
                    // be bound to it.
                    Declarations.GlobalTraceSource.TraceEvent(TraceEventType.Verbose, Declarations.LightSensorTraceId, "Creat CP '{0}' for '{1}'", lnsConfigProperty.Name, _constLonMarkObjectBaseName);

                    #region OpdParameter
                    //OpdParameter für die Config-Property "field calibration" Kanal 0
                    opdParameter = new OpdParameter();
                    // This parameter keeps a fixed name and is bound only to numUpDownLuxValue. It
                    // is not added to opdParameters or lnsConfigProperties and has no ValueChanged
                    // subscription, so ChangeOpdParameterValue cannot reach it and its edits raise
                    // no ValueChanged.
                    opdParameter.Name = "Parameter für SCPTfieldCalib";
                    opdParameter.ConfigProperty = lnsConfigProperty;
                    opdParameter.StorageFormatType = Configuration.StorageFormatTypes.UnsignedScalar;
                    opdParameter.ConversionCoefficient = 1D;
                    opdParameter.ConversionExponent = 0;
                    opdParameter.ConversionOffset = 0D;
                    opdParameter.BitPositionStart = 0;
                    // 16 data bits starting at bit 0 with coefficient 1 and exponent 0, so the raw
                    // value is used unscaled.
                    opdParameter.BitLength = 16;             //Anzahl der Datenbits
                    opdParameter.ValueDoubleDefault = 0D;   //Wird verwendet falls der Device-Wert nicht ausgelesen werden kann
                    opdParameter.ReadValue();                //Wert, Wertebereich usw setzen
                    numUpDownLuxValue.Parameter = opdParameter;
                    // Each run of SetLnsConfigProperties adds another focus subscription like this
                    // one. A second TryInitialize would therefore raise ParameterDescription twice
                    // per focus.
                    numUpDownLuxValue.GotFocus += new RoutedEventHandler(GotFocus_Event);
                    #endregion OpdParameter
                }
                else { Declarations.GlobalTraceSource.TraceEvent(TraceEventType.Error, Declarations.LightSensorTraceId, "Configuration property '{0}' could not be found and data point could not be created", lnsConfigProperty.Name); }
                #endregion Config-Property "field calibration" Kanal 0

                #region Config-Property "Reflectivity room"
                //Config-Property "Reflectivity room"
                lnsConfigProperty = new LnsConfigProperty();
                // Room reflection is the second object-scope property, index 1.
                ret = lnsConfigProperty.GetObject(lmoInfo.LnsLonMarkObject, LnsConfigProperty.DataPointScope.LonMarkObject, 1, UCPTreflectionNameKey, 0, 0);
                lnsConfigProperty.Description = Declarations.GlobalConfiguration.GetLanguageTextByKey("lightSensor1010.ParameterDescription.UCPTreflection.Text");
                if (ret == true)
                {
                    Declarations.GlobalTraceSource.TraceEvent(TraceEventType.Verbose, Declarations.LightSensorTraceId, "Creat CP '{0}' for '{1}'", lnsConfigProperty.Name, _constLonMarkObjectBaseName);

                    #region OpdParameter Reflection Room
                    //OpdParameter für die Config-Property 
                    opdParameter = new OpdParameter();
                    // The parameter's name comes from the label's language key, and this name is
                    // what ValueChanged carries and what ChangeOpdParameterValue looks up.
                    opdParameter.Name = Declarations.GetOpdParameterName("lightSensor1010.textBlockRoomCorrectionFactor.Text");
                    opdParameter.ConfigProperty = lnsConfigProperty;
                    opdParameter.StorageFormatType = Configuration.StorageFormatTypes.UnsignedScalar;
                    opdParameter.ConversionCoefficient = 1D;
                    // With 8 bits and exponent 2, the invalid marker 2.55 set below is the largest
                    // 8-bit raw value, 255, with two decimal places.
                    opdParameter.ConversionExponent = 2;
                    opdParameter.ConversionOffset = 0D;
                    opdParameter.BitPositionStart = 0;
                    opdParameter.BitLength = 8;             //Anzahl der Datenbits
                    // A default of 0.3 is shown when the device value cannot be read.
                    opdParameter.ValueDoubleDefault = 0.3D;   //Wird verwendet falls der Device-Wert nicht ausgelesen werden kann
                    opdParameter.ValueDoubleInvalid = 2.55;  //Wird bei diesem Wert im NumUpDown ein invalid angezeigt
                    // ReadValue runs before the event subscription below, so the initial read does
                    // not raise ValueChanged through this handler.
                    opdParameter.ReadValue();                //Wert, Wertebereich usw setzen
                    // Forwards only pending edits of this parameter as ValueChanged.
                    opdParameter.ParameterValueChanged += new OpdParameter.ParameterValueChangedEventHandler(opdParameter_ParameterValueChanged);

                    numUpDownRoomCorrectionFactor.Parameter = opdParameter;

                    // The combo box gets its number box and the panel holding it before
                    // SetValueForInvalidItem is called.
                    comboBoxRoomCorrectionFactor.ParameterNumUpDown = numUpDownRoomCorrectionFactor;
                    comboBoxRoomCorrectionFactor.StackPanelNumUpDown = stackPanelNumUpDownRoomCorrectionFactor;
                    comboBoxRoomCorrectionFactor.SetValueForInvalidItem();
                    
                    // The default text is taken from the combo box item matching the default
                    // value, which relies on the items filled in the constructor.
                    opdParameter.ValueDefaultString = DevicePlugInWindow.GetComboBoxDefaultContent(this.comboBoxRoomCorrectionFactor, opdParameter.ValueDoubleDefault);
                    // Links the parameter back to the combo box that represents it.
                    opdParameter.WpfControl = this.comboBoxRoomCorrectionFactor;

                    comboBoxRoomCorrectionFactor.GotFocus += new RoutedEventHandler(GotFocus_Event);
                    numUpDownRoomCorrectionFactor.GotFocus += new RoutedEventHandler(GotFocus_Event);

                    // Only found properties reach the collections, so a missing property leaves
                    // its controls unbound and absent from lmoInfo.
                    opdParameters.Add(opdParameter);
                    #endregion OpdParameter
                    lnsConfigProperties.Add(lnsConfigProperty);
                }
                else { Declarations.GlobalTraceSource.TraceEvent(TraceEventType.Error, Declarations.LightSensorTraceId, "Configuration property '{0}' could not be found and data point could not be created", lnsConfigProperty.Name); }
                #endregion Config-Property "Reflectivity room"

                #region Config-Property "max send heartbeat"
                //Config-Property "max send heartbeat"
                lnsConfigProperty = new LnsConfigProperty();
                // The heartbeat, min delta and min send time properties are looked up with
                // network-variable scope and indices 0, 1 and 2.
                ret = lnsConfigProperty.GetObject(lmoInfo.LnsLonMarkObject, LnsConfigProperty.DataPointScope.LonMarkObject_NetworkVariable, 0, SCPTmaxSendTimeNameKey, 0, 0);
                lnsConfigProperty.Description = Declarations.GlobalConfiguration.GetLanguageTextByKey("lightSensor1010.ParameterDescription.SCPTmaxSendTime.Text");
                if (ret == true)
                {
                    Declarations.GlobalTraceSource.TraceEvent(TraceEventType.Verbose, Declarations.LightSensorTraceId, "Creat CP '{0}' for '{1}'", lnsConfigProperty.Name, _constLonMarkObjectBaseName);

                    #region OpdParameter max send heartbeat
                    //OpdParameter für die Config-Property 
                    opdParameter = new OpdParameter();
                    opdParameter.Name = Declarations.GetOpdParameterName("lightSensor1010.textBlockHeartbeat.Text");
                    opdParameter.ConfigProperty = lnsConfigProperty;
                    opdParameter.StorageFormatType = Configuration.StorageFormatTypes.UnsignedScalar;
                    opdParameter.ConversionCoefficient = 1D;
                    // Exponent 1 with 16 bits gives the invalid marker 6553.5, which is 65535 with
                    // one decimal place. The default of 60 shown below is in seconds, per the unit
                    // string.
                    opdParameter.ConversionExponent = 1;
                    opdParameter.ConversionOffset = 0D;
                    opdParameter.BitPositionStart = 0;
                    opdParameter.BitLength = 16;             //Anzahl der Datenbits
                    opdParameter.ValueDoubleDefault = 60D;   //Wird verwendet falls der Device-Wert nicht ausgelesen werden kann
                    opdParameter.ValueDoubleInvalid = 6553.5;  //Wird bei diesem Wert im NumUpDown ein invalid angezeigt
                    opdParameter.ReadValue();                //Wert, Wertebereich usw setzen
                    opdParameter.ParameterValueChanged += new OpdParameter.ParameterValueChangedEventHandler(opdParameter_ParameterValueChanged);

                    numUpDownHeartbeat.Parameter = opdParameter;
                    comboBoxHeartbeat.ParameterNumUpDown = numUpDownHeartbeat;
                    comboBoxHeartbeat.StackPanelNumUpDown = stackPanelNumUpDownHeartbeat;
                    comboBoxHeartbeat.SetValueForInvalidItem();

                    opdParameter.ValueDefaultString = DevicePlugInWindow.GetComboBoxDefaultContent(this.comboBoxHeartbeat, opdParameter.ValueDoubleDefault);
                    // The unit string is set after the default string. The combo box text supplies
                    // the default display here, not this unit.
                    opdParameter.UnitString = "s";
                    opdParameter.WpfControl = this.comboBoxHeartbeat;
                    
                    comboBoxHeartbeat.GotFocus += new RoutedEventHandler(GotFocus_Event);
                    numUpDownHeartbeat.GotFocus += new RoutedEventHandler(GotFocus_Event);

                    opdParameters.Add(opdParameter);
                    #endregion OpdParameter
                    lnsConfigProperties.Add(lnsConfigProperty);
                }
                else { Declarations.GlobalTraceSource.TraceEvent(TraceEventType.Error, Declarations.LightSensorTraceId, "Configuration property '{0}' could not be found and data point could not be created", lnsConfigProperty.Name); }
                #endregion Config-Property "max send heartbeat"

                #region Config-Property "min delta level"
                //Config-Property "min delta level"
                lnsConfigProperty = new LnsConfigProperty();
                // Minimum change level. It is the only bound property without a combo box.
                ret = lnsConfigProperty.GetObject(lmoInfo.LnsLonMarkObject, LnsConfigProperty.DataPointScope.LonMarkObject_NetworkVariable, 1, SCPTminDeltaLevelNameKey, 0, 0);
                lnsConfigProperty.Description = Declarations.GlobalConfiguration.GetLanguageTextByKey("lightSensor1010.ParameterDescription.SCPTminDeltaLevel.Text");
                if (ret == true)
                {
                    Declarations.GlobalTraceSource.TraceEvent(TraceEventType.Verbose, Declarations.LightSensorTraceId, "Creat CP '{0}' for '{1}'", lnsConfigProperty.Name, _constLonMarkObjectBaseName);

                    #region OpdParameter min delta level
                    //OpdParameter für die Config-Property 
                    opdParameter = new OpdParameter();
                    opdParameter.Name = Declarations.GetOpdParameterName("lightSensor1010.textBlockMinValueChange.Text");
                    opdParameter.ConfigProperty = lnsConfigProperty;
                    opdParameter.StorageFormatType = Configuration.StorageFormatTypes.UnsignedScalar;
                    // This parameter alone uses coefficient 5. There is no invalid value, so every
                    // raw 8-bit value is shown as a number.
                    opdParameter.ConversionCoefficient = 5D;
                    opdParameter.ConversionExponent = 1;
                    opdParameter.ConversionOffset = 0D;
                    opdParameter.BitPositionStart = 0;
                    opdParameter.BitLength = 8;             //Anzahl der Datenbits
                    opdParameter.ValueDoubleDefault = 5D;   //Wird verwendet falls der Device-Wert nicht ausgelesen werden kann
                    opdParameter.ReadValue();                //Wert, Wertebereich usw setzen
                    opdParameter.ParameterValueChanged += new OpdParameter.ParameterValueChangedEventHandler(opdParameter_ParameterValueChanged);

                    numUpDownMinValueChange.Parameter = opdParameter;

                    // With no combo box, the default text is built directly. A default of 5 gives
                    // "5 %".
                    opdParameter.ValueDefaultString = opdParameter.ValueDoubleDefault + " %";
                    opdParameter.UnitString = "%";

                    numUpDownMinValueChange.GotFocus += new RoutedEventHandler(GotFocus_Event);

                    opdParameters.Add(opdParameter);
                    #endregion OpdParameter
                    lnsConfigProperties.Add(lnsConfigProperty);
                }
                else { Declarations.GlobalTraceSource.TraceEvent(TraceEventType.Error, Declarations.LightSensorTraceId, "Configuration property '{0}' could not be found and data point could not be created", lnsConfigProperty.Name); }
                #endregion Config-Property "min delta level"

                #region Config-Property "min send time"
                //Config-Property "min send time"
                lnsConfigProperty = new LnsConfigProperty();
                // Minimum send interval, handled like the heartbeat with the same 16-bit layout,
                // exponent and invalid marker 6553.5, but with a default of 1.
                ret = lnsConfigProperty.GetObject(lmoInfo.LnsLonMarkObject, LnsConfigProperty.DataPointScope.LonMarkObject_NetworkVariable, 2, SCPTminSendTimeNameKey, 0, 0);
                lnsConfigProperty.Description = Declarations.GlobalConfiguration.GetLanguageTextByKey("lightSensor1010.ParameterDescription.SCPTminSendTime.Text");
                if (ret == true)
                {
                    Declarations.GlobalTraceSource.TraceEvent(TraceEventType.Verbose, Declarations.LightSensorTraceId, "Creat CP '{0}' for '{1}'", lnsConfigProperty.Name, _constLonMarkObjectBaseName);

                    #region OpdParameter min send time
                    //OpdParameter für die Config-Property 
                    opdParameter = new OpdParameter();
                    opdParameter.Name = Declarations.GetOpdParameterName("lightSensor1010.textBlockMinInterval.Text");
                    opdParameter.ConfigProperty = lnsConfigProperty;
                    opdParameter.StorageFormatType = Configuration.StorageFormatTypes.UnsignedScalar;
                    opdParameter.ConversionCoefficient = 1D;
                    opdParameter.ConversionExponent = 1;
                    opdParameter.ConversionOffset = 0D;
                    opdParameter.BitPositionStart = 0;
                    opdParameter.BitLength = 16;             //Anzahl der Datenbits
                    opdParameter.ValueDoubleDefault = 1D;   //Wird verwendet falls der Device-Wert nicht ausgelesen werden kann
                    opdParameter.ValueDoubleInvalid = 6553.5;  //Wird bei diesem Wert im NumUpDown ein invalid angezeigt
                    opdParameter.ReadValue();                //Wert, Wertebereich usw setzen
                    opdParameter.ParameterValueChanged += new OpdParameter.ParameterValueChangedEventHandler(opdParameter_ParameterValueChanged);

                    numUpDownMinInterval.Parameter = opdParameter;
                    comboBoxMinInterval.ParameterNumUpDown = numUpDownMinInterval;
                    comboBoxMinInterval.StackPanelNumUpDown = stackPanelNumUpDownMinInterval;
                    comboBoxMinInterval.SetValueForInvalidItem();

                    opdParameter.ValueDefaultString = DevicePlugInWindow.GetComboBoxDefaultContent(this.comboBoxMinInterval, opdParameter.ValueDoubleDefault);
                    opdParameter.UnitString = "s";
                    opdParameter.WpfControl = this.comboBoxMinInterval;

                    comboBoxMinInterval.GotFocus += new RoutedEventHandler(GotFocus_Event);
                    numUpDownMinInterval.GotFocus += new RoutedEventHandler(GotFocus_Event);

                    opdParameters.Add(opdParameter);
                    #endregion OpdParameter
                    lnsConfigProperties.Add(lnsConfigProperty);
                }
                else { Declarations.GlobalTraceSource.TraceEvent(TraceEventType.Error, Declarations.LightSensorTraceId, "Configuration property '{0}' could not be found and data point could not be created", lnsConfigProperty.Name); }
                #endregion Config-Property "min send time"
                
                //aktuellen LuxWert holen
                GetNvoLuxLevel();

                //Config-Properties und OpdParameter im LMO speichern
                lmoInfo.LnsConfigProperties = lnsConfigProperties;
                lmoInfo.OpdParameters = opdParameters;

                // Runs last so every bound control refreshes from its parameter.
                ConditioningControls();
            }
        }

        /// <summary>
        /// Guards: the sender must be this control type, localization must not have run yet, and
        /// the global configuration must exist. If the configuration is null, the flag stays false
        /// and a later Loaded tries again.
        /// </summary>
        private void LightSensor1010_Loaded(object sender, RoutedEventArgs e)
        {
            if (!(sender is LightSensor)) { return; }
            // Without this guard a second Loaded would reformat the already-substituted text
            // below.
            if (_isLanguageSet) { return; }
            // Nothing is localized while the configuration is missing, and nothing is marked done.
            if (Declarations.GlobalConfiguration == null) { return; }

            //Texte mehrsprachig füllen
            Declarations.GlobalConfiguration.ResourcesToVisual(this, this.Name + ".", (Style)TryFindResource("YellowToolTip"));
            // Set right after localization, so a failure in SetHeader or the formatting below does
            // not make Loaded repeat it.
            _isLanguageSet = true;

            //Setzen der Header mit ggf. der Application-Number

            SetHeader();

            //textblock -> Zusammensetzen für Settext
            try
            {
                // After localization, the text block holds a format string. Its {0} is replaced by
                // the calibration button's caption.
                string labelFormat = this.textBlockMeasuredLuxValue.Text; //Der aktuelle Wert ist fest
                // The cast throws if the button content is not a string. The empty catch then
                // leaves the text as it was.
                string buttonText = (string)this.buttonCalibration.Content;

                this.textBlockMeasuredLuxValue.Text = String.Format(labelFormat, buttonText );
            }
            catch
            {
                //läuft nur einmal durch
            }


            Declarations.GlobalTraceSource.TraceEvent(TraceEventType.Verbose, Declarations.LightSensorTraceId, "{0} Loaded", _constLonMarkObjectBaseName);
        }

        private void GotFocus_Event(object sender, RoutedEventArgs e)
        {
            // Passes the focused control itself, not its parameter, to ParameterDescription.
            this.OnParameterDescription(sender);
        }

        /// <summary>
        /// fängt das Signal ab, wenn der Wert sich geändert
        /// </summary>
        /// <param name="sender">Element, das den Wert ändert</param>
        /// <param name="e">ParameterValueChangedEventArgs</param>
        private void opdParameter_ParameterValueChanged(object sender, ParameterValueChangedEventArgs e)
        {
            // Only pending changes are forwarded. Other change types reported by the parameter are
            // ignored here.
            if (e.ParameterValueChangeType == OpdParameter.ParameterValueChangeType.ParameterValueChangeTypePending)
            {
                ValueChangedEventArgs eventArg = new ValueChangedEventArgs();
                eventArg.OpdParameterName = e.Parameter.Name;
                // The event carries the pending value, not the current device value.
                eventArg.Value = e.Parameter.ValueDoublePending;
                this.OnValueChanged(eventArg);
            }
        }


        /// <summary>
        /// Acts only for the calibration button and only when the lux parameter is bound. Anything
        /// else makes the click a no-op.
        /// </summary>
        private void buttonCalibration_Click(object sender, RoutedEventArgs e)
        {
            ParameterButton pb = sender as ParameterButton;
            if (pb != null && pb.Name == buttonCalibration.Name && numUpDownLuxValue.Parameter != null)
            {
                // The finally block below restores the arrow cursor and clears event suppression
                // on every exit from the try.
                _windowBase.SetApplicationCursorWait();

                try
                {
                    // The device state is refreshed first so the online check below is current.
                    // Offline, nothing is written and only the cleanup runs.
                    _windowBase.UpdateDeviceState();

                    if (_windowBase.IsDeviceOnline == true)
                    {
                        // Suppression keeps the write of the lux value from raising ValueChanged
                        // through this control.
                        numUpDownLuxValue.Parameter.SuppressParameterValueChangedEvent = true;
                        // Writes the reference lux value and its configuration property to the
                        // device.
                        numUpDownLuxValue.Parameter.WriteValueAndConfigProperty(true);
                        numUpDownLuxValue.Parameter.SuppressParameterValueChangedEvent = false;

                        // Blocks the calling thread for 1.5 seconds between writing the reference
                        // lux value and reading the room correction factor back.
                        System.Threading.Thread.Sleep(1500);

                        if (numUpDownRoomCorrectionFactor.Parameter != null)
                        {
                            // The room correction parameter is re-read only if it is an
                            // OpdParameter with a configuration property. Otherwise calibration
                            // ends after the lux write.
                            OpdParameter opdParam = numUpDownRoomCorrectionFactor.Parameter as OpdParameter;
                            if (opdParam != null && opdParam.ConfigProperty != null)
                            {
                                opdParam.SuppressParameterValueChangedEvent = true;
                                //ValuePending auf den aktuellen Wert setzen, da beim Schreiben von NetworkVariable dieser sonst
                                //wieder in das ConfigProperty geschrieben wird

                                opdParam.ConfigProperty.ReadValueFromDevice();
                                // All follow-up steps are skipped when the device value could not
                                // be read.
                                if (opdParam.IsValueDeviceAvailable)
                                {
                                    opdParam.ConfigProperty.ValuePending = opdParam.ConfigProperty.ValueCurrentDevice;
                                    opdParam.ConfigProperty.WriteValue(false, false);

                                    // Marks the property for reading, then the property and
                                    // parameter are reread so the parameter holds the device's
                                    // current value.
                                    opdParam.ConfigProperty.IsValueReadPending = true;
                                    opdParam.ConfigProperty.ReadValue();
                                    opdParam.ReadValue();

                                    // Shows the factor as read back from the device after
                                    // calibration.
                                    cbiCalibrated.Value = opdParam.ValueDoubleCurrent;
                                    
                                    //aktuellen Luxwert holen
                                    if (this._dataPointNvoLuxLevel != null)
                                    {
                                        // The boxed value must unbox to double exactly. Any other
                                        // type, or a null, throws and the current value is shown
                                        // as 0.
                                        try { this.numUpDownCurrentValue.Value = (decimal)(double)this._dataPointNvoLuxLevel.Value; }
                                        catch { this.numUpDownCurrentValue.Value = 0; }
                                    }

                                    // Refreshes the controls that show the values changed by
                                    // calibration.
                                    this.numUpDownRoomCorrectionFactor.UpdateControl();
                                    this.comboBoxRoomCorrectionFactor.UpdateControl();
                                    this.numUpDownCurrentValue.UpdateControl();
                                }

                                // Turned off here on the normal path. The finally block repeats
                                // this for the error paths.
                                opdParam.SuppressParameterValueChangedEvent = false;
                            }

                            
                        }
                    }

                }
                catch (Exception)
                {
                    // Rethrows unchanged, so the caller sees the exception after the finally block
                    // runs.
                    throw;
                }
                finally
                {
                    // A failed write or read must not leave the wait cursor or the suppression on.
                    numUpDownLuxValue.Parameter.SuppressParameterValueChangedEvent = false;
                    // Dereferences the room correction parameter only when it is bound, which
                    // holds even when calibration stopped early.
                    if (numUpDownRoomCorrectionFactor.Parameter != null)
                    {
                        numUpDownRoomCorrectionFactor.Parameter.SuppressParameterValueChangedEvent = false;
                    }
                    // The cursor is restored last on every path out of the handler.
                    _windowBase.SetApplicationCursorArrow();
                }
            }
        }

        /// <summary>
        /// Methode um OpdParameter auf Kanal-Ebene zu updaten
        /// </summary>
        /// <param name="e">Übergabe-Argumente</param>
        public void ChangeOpdParameterValue(ValueChangedEventArgs e)
        {
            // Failed lookups are ignored: a missing object or unknown parameter name leaves
            // everything unchanged without a trace.
            LonMarkObjectInfo lmoInfo = null;

            //LMO holen
            try { lmoInfo = _lonMarkObjectInfoCollection[_constLonMarkObjectBaseName]; }
            catch { lmoInfo = null; }

            if (lmoInfo != null)
            {
                OpdParameter opdParameter = null;

                //OPD-Parameter herausholen
                try { opdParameter = lmoInfo.OpdParameters[e.OpdParameterName]; }
                catch { opdParameter = null; }

                // Only parameters stored in lmoInfo.OpdParameters are found, so the field
                // calibration parameter never matches here.
                if (opdParameter != null)
                {
                    //OPD-Parameter gefunden, also Wert updaten

                    //localen Ereignissbehandlung für ValueChanged verhindern
                    opdParameter.SuppressParameterValueChangedEvent = true;

                    // Sets the pending value under suppression, so this control does not raise
                    // ValueChanged for a value it was handed.
                    opdParameter.ValueDoublePending = e.Value;

                    opdParameter.SuppressParameterValueChangedEvent = false;
                }
            }
        }
        

        /// <summary>
        /// Setzen der Wertebereiche, Anzeigen visible...von Controls
        /// </summary>
        internal void ConditioningControls()
        {
            // Refreshes the seven bound number boxes and combo boxes. The lux entry and
            // current-value boxes are not included.
            Declarations.GlobalTraceSource.TraceEvent(TraceEventType.Verbose, Declarations.LightSensorTraceId, "{0} ConditioningControls", _constLonMarkObjectBaseName);

            numUpDownRoomCorrectionFactor.UpdateControl();
            comboBoxRoomCorrectionFactor.UpdateControl();
            numUpDownHeartbeat.UpdateControl();
            comboBoxHeartbeat.UpdateControl();
            numUpDownMinValueChange.UpdateControl();
            numUpDownMinInterval.UpdateControl();
            comboBoxMinInterval.UpdateControl();
        }

        /// <summary>
        /// Setzen der Header mit ggf. der Application-Number
        /// </summary>
        private void SetHeader()
        {
            // The header is only changed when the collection exists. Any failure in the lookup or
            // formatting leaves the existing header unchanged.
            if(this._lonMarkObjectInfoCollection != null)
            { 
                string lonmarkobjectname = string.Empty;

                try 
	            {	        
                    //auslesen der Application Number
                    lonmarkobjectname = this._lonMarkObjectInfoCollection[this._constLonMarkObjectBaseName].LonMarkObjectName;

                    //neuen Header setzen
                    string currentText = Declarations.GlobalConfiguration.GetLanguageTextByKey(string.Format("{0}.{1}.{2}", this.Name, this.groupBox1010.Name, "Text"));
                    // The localized header text keyed by control name and group box name must
                    // contain {0}, which is replaced by the LonMark object's name.
                    this.groupBox1010.Header = string.Format(currentText, lonmarkobjectname);
	            }
	            catch
	            {
                   //nicht weiter tun
	            }
            }
        }

        /// <summary>
        /// Returns the room correction factor as a string, using the current value.
        /// </summary>
        public string GetRoomCorrectionFactor()
        {
            Declarations.GlobalTraceSource.TraceEvent(TraceEventType.Verbose, Declarations.LightSensorTraceId, "{0} GetRoomCorrectionFactor", _constLonMarkObjectBaseName);

            string roomCorrectionFactor = string.Empty;

            // Without a bound room correction property the factor stays empty.
            if (this.numUpDownRoomCorrectionFactor.Parameter != null)
            {
                // Uses the current value, not a pending one, formatted with the thread's current
                // culture.
                roomCorrectionFactor = this.numUpDownRoomCorrectionFactor.Parameter.ValueDoubleCurrent.ToString();
            }

            return roomCorrectionFactor;
        }

        /// <summary>
        /// Returns the entered reference lux value as text, or an empty string when it is zero,
        /// negative or cannot be read.
        /// </summary>
        public string GetReferenceLuxValue()
        {
            Declarations.GlobalTraceSource.TraceEvent(TraceEventType.Verbose, Declarations.LightSensorTraceId, "{0} GetReferenceLuxValue", _constLonMarkObjectBaseName);

            string refLuxValue = string.Empty;
            try
            {
                decimal value =  numUpDownLuxValue.Value;
                // Only a positive value counts as a reference. A value of 0 yields an empty
                // string.
                if (value > 0)
                {
                    refLuxValue = value.ToString();
                }
                else
                {
                    refLuxValue = "";
                }

            }
            catch
            {
                refLuxValue = "";
            }
            
            return refLuxValue;
        }

        public string GetCurrentLuxValue()
        {
            Declarations.GlobalTraceSource.TraceEvent(TraceEventType.Verbose, Declarations.LightSensorTraceId, "{0} GetCurrentLuxValue", _constLonMarkObjectBaseName);

            // Always returns a number string. Before any calibration this is the box's initial
            // value, for example "0" after a failed lux read.
            return this.numUpDownCurrentValue.Value.ToString();
        }

        /// <summary>
        /// Enable/Disable Controls
        /// </summary>
        /// <param name="enable">Enable oder Disable</param>
        public void EnableControls(bool enable)
        {
            // Only the reference entry and calibration button are switched. The other parameter
            // controls keep their state.
            numUpDownLuxValue.IsEnabled = enable;
            buttonCalibration.IsEnabled = enable;
        }

        #endregion

        /// <summary>
        /// Finds the lux-level output network variable for this object and keeps its first data
        /// point. Failures are traced only, and any earlier data point is kept in that case.
        /// </summary>
        private void GetNvoLuxLevel()
        {
            try
            {
                 // A null object from the lookup skips everything without a trace.
                 Echelon.LNS.Interop.LcaLonMarkObject lnsLmo = _lonMarkObjectInfoCollection.GetLnsLonMarkObjectByName(this._constLonMarkObjectBaseName);
                if(lnsLmo != null)
                {
                    Echelon.LNS.Interop.LcaNetworkVariables cNetVar = (Echelon.LNS.Interop.LcaNetworkVariables)lnsLmo.NetworkVariables;
                    Echelon.LNS.Interop.LcaNetworkVariable nv = null;

                    // Exact, case-sensitive matches on four object names select the network
                    // variable index. Any other name leaves nv null and logs an error.
                    if (this._constLonMarkObjectBaseName == "LightSensor Window (1010)")
                    {
                        nv = (Echelon.LNS.Interop.LcaNetworkVariable)cNetVar.get_ItemByIndex(Declarations.NvoLuxLevel_LightSensorWindow_PlanoCentroLon);
                    }
                    else if (this._constLonMarkObjectBaseName == "LightSensor Inner (1010)")
                    {
                        nv = (Echelon.LNS.Interop.LcaNetworkVariable)cNetVar.get_ItemByIndex(Declarations.NvoLuxLevel_LightSensorInner_PlanoCentroLon);
                    }
                    else if (this._constLonMarkObjectBaseName == "LightSensor Mid (1010)")
                    {
                        nv = (Echelon.LNS.Interop.LcaNetworkVariable)cNetVar.get_ItemByIndex(Declarations.NvoLuxLevel_LightSensorMid_PlanoCentroLon);
                    }
                    else if (this._constLonMarkObjectBaseName == "Light Sensor (1010)")
                    {
                        nv = (Echelon.LNS.Interop.LcaNetworkVariable)cNetVar.get_ItemByIndex(Declarations.NvoLuxLevel_LightSensor_PresentLight180360);
                    }

                    if (nv != null)
                    {
                        // Data point index 0 of the chosen variable is the one read during
                        // calibration.
                        this._dataPointNvoLuxLevel = (Echelon.LNS.Interop.LcaDataPoint)nv.get_GetDataPoint(0);
                    }
                    else
                    {
                        Declarations.GlobalTraceSource.TraceEvent(TraceEventType.Error, Declarations.LightSensorTraceId, "{0}: GetNvoLuxLevel: no networkVariable found", this._constLonMarkObjectBaseName);
                    }
                }
                
            }
            catch
            {
                // Any exception, including a failed cast of the interop objects, is traced without
                // its message, and _dataPointNvoLuxLevel is left unchanged.
                Declarations.GlobalTraceSource.TraceEvent(TraceEventType.Error, Declarations.LightSensorTraceId, "{0}: GetNvoLuxLevel: failed", this._constLonMarkObjectBaseName);
                
            }
        }
    }
}
