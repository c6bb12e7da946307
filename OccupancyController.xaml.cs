/*
 * A WPF user control that binds configuration properties of one LonMark object, found by base name
 * in a shared LonMarkObjectInfoCollection, to combo boxes, numeric up-down fields and two test
 * buttons. The constructor fills the combo box item texts, and TryInitialize then builds one
 * OpdParameter per property found, reads its value, wires it to a control and stores the resulting
 * lists back on the LonMarkObjectInfo. Pending value changes on a bound parameter go out through
 * ValueChanged. Values from outside come in through ChangeOpdParameterValue, which suppresses that
 * event so they are not sent back. When the control is first loaded, language resources are
 * applied and the group box header is filled in.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;


namespace bravoRix
{
    /// <summary>
    /// Interaction logic for OccupancyController.xaml
    /// </summary>
    public partial class OccupancyController : System.Windows.Controls.UserControl
    {
        #region Konstanten
        /// <summary>
        /// Each key is passed as the name argument to LnsConfigProperty.GetObject in
        /// SetLnsConfigProperties, together with a fixed index from 0 to 9 in the order these
        /// constants are listed.
        /// </summary>
        public const string SCPTholdTimeNameKey = "SCPTholdTime";
        public const string UCPTswitchOnDelayNameKey = "UCPTswitchOnDelay";
        public const string UCPTtestModeNameKey = "UCPTtestMode";
        public const string UCPTadaptiveDelayNameKey = "UCPTadaptiveDelay";
        public const string UCPTonOffBehaviourPrimeNameKey = "UCPTonOffBehaviourPrime";
        public const string UCPTonOffBehaviourSecondNameKey = "UCPTonOffBehaviourSecond";
        public const string UCPTprimeValNameKey = "UCPTprimeVal";
        public const string UCPTscenePrimeOffNameKey = "UCPTscenePrimeOff";
        public const string UCPTscenePrimeOnNameKey = "UCPTscenePrimeOn";
        public const string UCPTsecondValNameKey = "UCPTsecondVal";

        #endregion

        #region Delcaration

        /// <summary>
        /// The key used to look this control's LonMarkObjectInfo up in
        /// _lonMarkObjectInfoCollection, both at initialization and in ChangeOpdParameterValue and
        /// SetHeader.
        /// </summary>
        private string _constLonMarkObjectBaseName = string.Empty;
        /// <summary>
        /// Lets the Loaded handler apply language resources only once, even when Loaded is raised
        /// again for the same control.
        /// </summary>
        private bool _isLanguageSet = false;
        /// <summary>
        /// Raised with the control that got focus or the mouse, so the host can show that
        /// parameter's description.
        /// </summary>
        public event ParameterDescriptionEventHandler ParameterDescription;
        /// <summary>
        /// Copies the delegate check and call as written; a handler removed between the null test
        /// and the call is not guarded against.
        /// </summary>
        internal virtual void OnParameterDescription(object sender)
        {
            if (ParameterDescription != null)
                ParameterDescription(sender);
        }
        /// <summary>
        /// Raised only for pending-value changes of the bound parameters; see
        /// opdParameter_ParameterValueChanged.
        /// </summary>
        public event ValueChangedEventHandler ValueChanged;
        /// <summary>
        /// The sender is always this control, so subscribers can identify the source when several
        /// controllers are shown.
        /// </summary>
        internal virtual void OnValueChanged(ValueChangedEventArgs e)
        {
            if (ValueChanged != null)
                ValueChanged(this, e);
        }
        /// <summary>
        /// Shared collection; this control replaces the LnsConfigProperties and OpdParameters of
        /// its own entry during initialization.
        /// </summary>
        private LonMarkObjectInfoCollection _lonMarkObjectInfoCollection = null;
        /// <summary>
        /// Used for the wait and arrow cursor around button writes; TryInitialize refuses to run
        /// while it is null.
        /// </summary>
        private DevicePlugInWindow _windowBase = null;

        #endregion

        #region Constructor
        /// <summary>
        /// Only stores references and prepares item texts; no parameter is read from the device
        /// until TryInitialize is called.
        /// </summary>
        public OccupancyController(string baseName, ref LonMarkObjectInfoCollection lonMarkObjectInfoCollection, ref DevicePlugInWindow windowBase)
        {
            // Must come first, because the named controls used below are created by
            // InitializeComponent.
            InitializeComponent();

            _constLonMarkObjectBaseName = baseName;
            _lonMarkObjectInfoCollection = lonMarkObjectInfoCollection;
            _windowBase = windowBase;


            // Fills the combo box item texts now, so they exist before TryInitialize passes these
            // boxes to SetValueForInvalidItem and GetComboBoxDefaultContent, and before
            // GetSwitchOffDelayTime and GetAdaptiveState search their Items.
            DevicePlugInWindow.SetContentForComboBoxItems(ref comboBoxSwitchOffDelayTime);
            DevicePlugInWindow.SetContentForComboBoxItems(ref comboBoxSwitchOnDelayTime);
            DevicePlugInWindow.SetContentForComboBoxItems(ref comboBoxTelegramOptions);
            DevicePlugInWindow.SetContentForComboBoxItems(ref comboBoxTelegramOptionsNextArea);
            DevicePlugInWindow.SetContentForComboBoxItems(ref comboBoxAdaptiveSwitchOffDelayTime);

            Declarations.GlobalTraceSource.TraceEvent(System.Diagnostics.TraceEventType.Verbose, Declarations.OccupancyControllerTraceId, "{0} created", baseName);
        }
        #endregion

        #region public Methoden
        /// <summary>
        /// Inidzialisierungsmethode.
        /// </summary>
        public bool TryInitialize()
        {
            Declarations.GlobalTraceSource.TraceEvent(System.Diagnostics.TraceEventType.Verbose, Declarations.OccupancyControllerTraceId, "{0} begin initialization", _constLonMarkObjectBaseName);
            // Returns true only when both references are set and Initialize finishes without
            // throwing. Any exception from the lookup or from building parameters is traced and
            // turned into false.
            try
            {
                // Both references are required: the collection supplies the object, and the window
                // base is used later by Button_Click.
                if (_lonMarkObjectInfoCollection != null && _windowBase != null)
                {
                    Initialize();
                    Declarations.GlobalTraceSource.TraceEvent(System.Diagnostics.TraceEventType.Verbose, Declarations.OccupancyControllerTraceId, "{0} initialization succeed", _constLonMarkObjectBaseName);
                }
                else
                {
                    // Reports false without throwing, so callers must check the result rather than
                    // rely on an exception.
                    Declarations.GlobalTraceSource.TraceEvent(System.Diagnostics.TraceEventType.Error, Declarations.OccupancyControllerTraceId, "{0} initialization failed. Objekt (_lonMarkObjectInfoCollection or _windowBase) not found", _constLonMarkObjectBaseName);
                    return false;
                }
            }
            catch (Exception e)
            {
                // Only the message is traced, not the stack trace; parameters built before the
                // failure keep their event wiring.
                Declarations.GlobalTraceSource.TraceEvent(System.Diagnostics.TraceEventType.Error, Declarations.OccupancyControllerTraceId, "{0} initialization failed. Error message: {1}", _constLonMarkObjectBaseName, e.Message);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Gibt die aktuelle Abschaltverzögerung als Text zurück.
        /// </summary>
        public string GetSwitchOffDelayTime()
        {
            Declarations.GlobalTraceSource.TraceEvent(System.Diagnostics.TraceEventType.Verbose, Declarations.OccupancyControllerTraceId, "{0} GetSwitchOffDelayTime", _constLonMarkObjectBaseName);
            // Stays empty when no parameter is bound, so callers receive an empty string rather
            // than null in that case.
            string returnValue = string.Empty;
            OpdParameter opdParameter = null;
            // For this combo box the parameter lives on the attached numeric up-down field (see
            // SetLnsConfigProperties), not on the combo box itself.
            if (comboBoxSwitchOffDelayTime.ParameterNumUpDown != null && comboBoxSwitchOffDelayTime.ParameterNumUpDown.Parameter != null)
                opdParameter = (OpdParameter)comboBoxSwitchOffDelayTime.ParameterNumUpDown.Parameter;
            if (opdParameter != null)
            {
                // The current value, not a pending one, is turned into text.
                double doubleValue = opdParameter.ValueDoubleCurrent;
                foreach (ParameterComboBoxItem item in comboBoxSwitchOffDelayTime.Items)
                {
                    // Exact double equality: a value only matches an item whose Value is
                    // numerically identical. For example, 600 matches an item with Value 600, but
                    // 600.0001 falls through to the fallback.
                    if (item.Value == doubleValue)
                    {
                        returnValue = item.Content as string;
                        break;
                    }
                }
                // Fallback when no item matched; for example, a current value of 45 yields "45s".
                // An item whose Content is not a string also leaves returnValue at null or empty.
                if (returnValue == string.Empty)
                    returnValue = doubleValue.ToString() + "s";
            }

            return returnValue;
        }

        /// <summary>
        /// Gibt den aktuellen Zustand der adaptiven Abschaltverzögerung als Text zurück.
        /// </summary>
        public string GetAdaptiveState()
        {
            Declarations.GlobalTraceSource.TraceEvent(System.Diagnostics.TraceEventType.Verbose, Declarations.OccupancyControllerTraceId, "{0} GetAdaptiveState", _constLonMarkObjectBaseName);
            string returnValue = string.Empty;
            OpdParameter opdParameter = null;
            // Unlike the switch-off delay, this parameter is assigned directly to the combo box's
            // Parameter.
            if (comboBoxAdaptiveSwitchOffDelayTime.Parameter != null)
                opdParameter = (OpdParameter)comboBoxAdaptiveSwitchOffDelayTime.Parameter;
            if (opdParameter != null)
            {
                // Same item search as GetSwitchOffDelayTime, but the fallback adds no unit, so an
                // unmatched 3 yields "3".
                double doubleValue = opdParameter.ValueDoubleCurrent;
                foreach (ParameterComboBoxItem item in comboBoxAdaptiveSwitchOffDelayTime.Items)
                {
                    if (item.Value == doubleValue)
                    {
                        returnValue = item.Content as string;
                        break;
                    }
                }
                if (returnValue == string.Empty)
                    returnValue = doubleValue.ToString();
            }

            return returnValue;
        }
        /// <summary>
        /// Affects only the two test buttons; the other bound controls keep their enabled state.
        /// </summary>
        public void EnableControls(bool enable)
        {
            buttonOn.IsEnabled = enable;
            buttonOff.IsEnabled = enable;
        }
        #endregion

        #region private Methoden

        /// <summary>
        /// Wrapper kept private; TryInitialize is the entry point that adds the null checks and
        /// exception tracing.
        /// </summary>
        private void Initialize()
        {
            SetLnsConfigProperties();
        }

        /// <summary>
        /// Builds the property lists fresh on every call, so a second initialization replaces the
        /// object's lists instead of appending to them.
        /// </summary>
        private void SetLnsConfigProperties()
        {
            // Configurationproperties aus LonMarkObjectInfoCollection holen
            LnsConfigProperties lnsConfigProperties = new LnsConfigProperties();
            OpdParameters opdParameters = new OpdParameters();
            LonMarkObjectInfo lonMarkObjectInfo = null;
            string opdParameterName = string.Empty;
            LnsConfigProperty lnsConfigProperty = null;
            OpdParameter opdParameter = null;

            // Reused for each of the ten GetObject calls below; each block reads it immediately
            // after its own call.
            bool getObjektResult = false; // Ergebnis einer GetObject-Methode

            try
            {
                // A missing base name is passed on, so TryInitialize traces it and returns false.
                lonMarkObjectInfo = _lonMarkObjectInfoCollection[_constLonMarkObjectBaseName];
            }
            catch
            {
                lonMarkObjectInfo = null;
                // The rethrow keeps the original exception for the catch in TryInitialize; setting
                // the local to null first has no effect after the throw.
                throw;
            }
            // If the indexer returns null instead of throwing, nothing is built,
            // ConditioningControls is not called, and TryInitialize still reports success.
            if (lonMarkObjectInfo != null)
            {
                // Each property follows the same steps: create, look up by index and name, set the
                // localized description, and build and wire a parameter only if the lookup
                // succeeded.
                lnsConfigProperty = new LnsConfigProperty();
                getObjektResult = lnsConfigProperty.GetObject(lonMarkObjectInfo.LnsLonMarkObject, LnsConfigProperty.DataPointScope.LonMarkObject, 0, SCPTholdTimeNameKey, 0, 0);
                // The description is set before the success check, so it is also set on a property
                // that was not found.
                lnsConfigProperty.Description = Declarations.GlobalConfiguration.GetLanguageTextByKey("occupancyController3071.ParameterDescription.SCPTholdTime.Text");
                if (getObjektResult == true)
                {
                    Declarations.GlobalTraceSource.TraceEvent(System.Diagnostics.TraceEventType.Verbose, Declarations.OccupancyControllerTraceId, "Creat CP '{0}' for '{1}'", lnsConfigProperty.Name, _constLonMarkObjectBaseName);
                    opdParameter = new OpdParameter();
                    // The parameter name comes from the label's text key, so
                    // ChangeOpdParameterValue can only find a parameter by that resolved name.
                    opdParameter.Name = Declarations.GetOpdParameterName("occupancyController3071.textBlockSwitchOffDelayTime.Text");
                    opdParameter.ConfigProperty = lnsConfigProperty;
                    opdParameter.StorageFormatType = Configuration.StorageFormatTypes.UnsignedScalar;
                    opdParameter.ConversionCoefficient = 1;
                    opdParameter.ConversionExponent = 1;
                    opdParameter.ConversionOffset = 0;
                    opdParameter.BitPositionStart = 0;
                    opdParameter.BitLength = 16;
                    // The default is 600 and is turned into display text by
                    // GetComboBoxDefaultContent below.
                    opdParameter.ValueDoubleDefault = 600;
                    // 65535 * 0.1 gives 6553.5 as the invalid value.
                    opdParameter.ValueDoubleInvalid = 65535 * 0.1; // Berechnung für Auslesen des ungültigen Wertes
                    // ReadValue runs before the change handler is attached, so any change
                    // notification from this first read does not reach
                    // opdParameter_ParameterValueChanged.
                    opdParameter.ReadValue();
                    opdParameter.ParameterValueChanged += opdParameter_ParameterValueChanged;

                    // The up-down field owns the parameter; the combo box only gets a reference to
                    // the field and to its stack panel.
                    numUpDownSwitchOffDelayTime.Parameter = opdParameter;

                    comboBoxSwitchOffDelayTime.ParameterNumUpDown = numUpDownSwitchOffDelayTime;
                    comboBoxSwitchOffDelayTime.StackPanelNumUpDown = stackPanelNumUpDownSwitchOffDelayTime;
                    // Must follow the two assignments above, because the combo box reaches the
                    // parameter through ParameterNumUpDown.
                    comboBoxSwitchOffDelayTime.SetValueForInvalidItem(); // Wert in den Dictionary für die Combobox aufnehmen
                    // The default text is taken from the combo box items, which is why the
                    // constructor fills them in advance.
                    opdParameter.ValueDefaultString = DevicePlugInWindow.GetComboBoxDefaultContent(comboBoxSwitchOffDelayTime, opdParameter.ValueDoubleDefault);
                    opdParameter.UnitString = "s";
                    opdParameter.WpfControl = comboBoxSwitchOffDelayTime;
                    // Events hinzufügen
                    comboBoxSwitchOffDelayTime.GotFocus += new RoutedEventHandler(GotFocus_Event);
                    numUpDownSwitchOffDelayTime.GotFocus += new RoutedEventHandler(GotFocus_Event);

                    // Only properties that were found are added, so the lists stored on the object
                    // may hold fewer than ten entries.
                    opdParameters.Add(opdParameter);
                    lnsConfigProperties.Add(lnsConfigProperty);
                }
                else
                {
                    // The name traced is that of a property whose lookup failed, and may therefore
                    // be empty.
                    Declarations.GlobalTraceSource.TraceEvent(System.Diagnostics.TraceEventType.Error, Declarations.OccupancyControllerTraceId, "Configuration property '{0}' could not be found and data point could not be created", lnsConfigProperty.Name);
                }

                lnsConfigProperty = new LnsConfigProperty();
                // Same layout as the switch-off delay at index 0, differing only in index 1,
                // controls and a default of 0.
                getObjektResult = lnsConfigProperty.GetObject(lonMarkObjectInfo.LnsLonMarkObject, LnsConfigProperty.DataPointScope.LonMarkObject, 1, UCPTswitchOnDelayNameKey, 0, 0);
                lnsConfigProperty.Description = Declarations.GlobalConfiguration.GetLanguageTextByKey("occupancyController3071.ParameterDescription.UCPTswitchOnDelay.Text");
                if (getObjektResult == true)
                {
                    Declarations.GlobalTraceSource.TraceEvent(System.Diagnostics.TraceEventType.Verbose, Declarations.OccupancyControllerTraceId, "Creat CP '{0}' for '{1}'", lnsConfigProperty.Name, _constLonMarkObjectBaseName);
                    opdParameter = new OpdParameter();
                    opdParameter.Name = Declarations.GetOpdParameterName("occupancyController3071.textBlockSwitchOnDelayTime.Text");
                    opdParameter.ConfigProperty = lnsConfigProperty;
                    opdParameter.StorageFormatType = Configuration.StorageFormatTypes.UnsignedScalar;
                    opdParameter.ConversionCoefficient = 1;
                    opdParameter.ConversionExponent = 1;
                    opdParameter.ConversionOffset = 0;
                    opdParameter.BitPositionStart = 0;
                    opdParameter.BitLength = 16;
                    opdParameter.ValueDoubleDefault = 0;
                    opdParameter.ValueDoubleInvalid = 65535 * 0.1; // Berechnung für Auslesen des ungültigen Wertes
                    opdParameter.ReadValue();
                    opdParameter.ParameterValueChanged += opdParameter_ParameterValueChanged;

                    numUpDownSwitchOnDelayTime.Parameter = opdParameter;

                    comboBoxSwitchOnDelayTime.ParameterNumUpDown = numUpDownSwitchOnDelayTime;
                    comboBoxSwitchOnDelayTime.StackPanelNumUpDown = stackPanelNumUpDownSwitchOnDelayTime;
                    comboBoxSwitchOnDelayTime.SetValueForInvalidItem(); // Wert in den Dictionary für die Combobox aufnehmen
                    opdParameter.ValueDefaultString = DevicePlugInWindow.GetComboBoxDefaultContent(comboBoxSwitchOnDelayTime, opdParameter.ValueDoubleDefault);
                    opdParameter.UnitString = "s";
                    opdParameter.WpfControl = comboBoxSwitchOnDelayTime;
                    // Events hinzufügen
                    comboBoxSwitchOnDelayTime.GotFocus += new RoutedEventHandler(GotFocus_Event);
                    numUpDownSwitchOnDelayTime.GotFocus += new RoutedEventHandler(GotFocus_Event);

                    opdParameters.Add(opdParameter);
                    lnsConfigProperties.Add(lnsConfigProperty);
                }
                else
                {
                    Declarations.GlobalTraceSource.TraceEvent(System.Diagnostics.TraceEventType.Error, Declarations.OccupancyControllerTraceId, "Configuration property '{0}' could not be found and data point could not be created", lnsConfigProperty.Name);
                }

                lnsConfigProperty = new LnsConfigProperty();
                // The test-mode property at index 2 is bound to the two buttons only. It is not
                // added to opdParameters or lnsConfigProperties, so ChangeOpdParameterValue cannot
                // find it by name.
                getObjektResult = lnsConfigProperty.GetObject(lonMarkObjectInfo.LnsLonMarkObject, LnsConfigProperty.DataPointScope.LonMarkObject, 2, UCPTtestModeNameKey, 0, 0);
                lnsConfigProperty.Description = Declarations.GlobalConfiguration.GetLanguageTextByKey("occupancyController3071.ParameterDescription.UCPTtestMode.Text");
                if (getObjektResult == true)
                {
                    Declarations.GlobalTraceSource.TraceEvent(System.Diagnostics.TraceEventType.Verbose, Declarations.OccupancyControllerTraceId, "Creat CP '{0}' for '{1}'", lnsConfigProperty.Name, _constLonMarkObjectBaseName);
                    opdParameter = new OpdParameter();
                    opdParameter.Name = Declarations.GetOpdParameterName("occupancyController3071.textBlockTestPresence.Text");
                    opdParameter.ConfigProperty = lnsConfigProperty;
                    opdParameter.StorageFormatType = Configuration.StorageFormatTypes.SignedScalar;
                    opdParameter.ConversionCoefficient = 1;
                    opdParameter.ConversionExponent = 0;
                    opdParameter.ConversionOffset = 0;
                    // The only field here starting at bit position 8 rather than 0; it is 8 bits
                    // wide like most of the others.
                    opdParameter.BitPositionStart = 8;
                    opdParameter.BitLength = 8;
                    // No numeric default and no ParameterValueChanged subscription are set, so
                    // button writes never raise ValueChanged.
                    opdParameter.ValueDefaultString = "";
                    opdParameter.ReadValue();
                    // Both buttons share one parameter; Button_Click tells them apart by name to
                    // write 1 or 0.
                    buttonOn.Parameter = opdParameter;
                    buttonOff.Parameter = opdParameter;
                    // Events hinzufügen
                    buttonOn.MouseEnter += new System.Windows.Input.MouseEventHandler(button_MouseEnter);
                    buttonOff.MouseEnter += new System.Windows.Input.MouseEventHandler(button_MouseEnter);
                }
                else
                {
                    Declarations.GlobalTraceSource.TraceEvent(System.Diagnostics.TraceEventType.Error, Declarations.OccupancyControllerTraceId, "Configuration property '{0}' could not be found and data point could not be created", lnsConfigProperty.Name);
                }

                lnsConfigProperty = new LnsConfigProperty();
                getObjektResult = lnsConfigProperty.GetObject(lonMarkObjectInfo.LnsLonMarkObject, LnsConfigProperty.DataPointScope.LonMarkObject, 3, UCPTadaptiveDelayNameKey, 0, 0);
                lnsConfigProperty.Description = Declarations.GlobalConfiguration.GetLanguageTextByKey("occupancyController3071.ParameterDescription.UCPTadaptiveDelay.Text");
                if (getObjektResult == true)
                {
                    Declarations.GlobalTraceSource.TraceEvent(System.Diagnostics.TraceEventType.Verbose, Declarations.OccupancyControllerTraceId, "Creat CP '{0}' for '{1}'", lnsConfigProperty.Name, _constLonMarkObjectBaseName);
                    opdParameter = new OpdParameter();
                    opdParameter.Name = Declarations.GetOpdParameterName("occupancyController3071.textBlockAdaptiveSwitchOffDelayTime.Text");
                    opdParameter.ConfigProperty = lnsConfigProperty;
                    opdParameter.StorageFormatType = Configuration.StorageFormatTypes.SignedScalar;
                    opdParameter.ConversionCoefficient = 1;
                    opdParameter.ConversionExponent = 0;
                    opdParameter.ConversionOffset = 0;
                    opdParameter.BitPositionStart = 0;
                    opdParameter.BitLength = 8;
                    // The default 1 is the item shown as "1 - (voll adaptiv)".
                    opdParameter.ValueDoubleDefault = 1;
                    opdParameter.ReadValue();
                    opdParameter.ParameterValueChanged += opdParameter_ParameterValueChanged;

                    // Bound directly to the combo box with no up-down field, which is why
                    // GetAdaptiveState reads comboBoxAdaptiveSwitchOffDelayTime.Parameter.
                    comboBoxAdaptiveSwitchOffDelayTime.Parameter = opdParameter;

                    // Assigned after the parameter is bound, using the default of 1 set above.
                    opdParameter.ValueDefaultString = DevicePlugInWindow.GetComboBoxDefaultContent(comboBoxAdaptiveSwitchOffDelayTime, opdParameter.ValueDoubleDefault);
                    opdParameter.WpfControl = comboBoxAdaptiveSwitchOffDelayTime;
                    // Events hinzufügen
                    comboBoxAdaptiveSwitchOffDelayTime.GotFocus += new RoutedEventHandler(GotFocus_Event);

                    opdParameters.Add(opdParameter);
                    lnsConfigProperties.Add(lnsConfigProperty);
                }
                else
                {
                    Declarations.GlobalTraceSource.TraceEvent(System.Diagnostics.TraceEventType.Error, Declarations.OccupancyControllerTraceId, "Configuration property '{0}' could not be found and data point could not be created", lnsConfigProperty.Name);
                }

                lnsConfigProperty = new LnsConfigProperty();
                // Indices 4 and 5 use identical settings: signed 8-bit, default 0, each bound
                // directly to its own combo box.
                getObjektResult = lnsConfigProperty.GetObject(lonMarkObjectInfo.LnsLonMarkObject, LnsConfigProperty.DataPointScope.LonMarkObject, 4, UCPTonOffBehaviourPrimeNameKey, 0, 0);
                lnsConfigProperty.Description = Declarations.GlobalConfiguration.GetLanguageTextByKey("occupancyController3071.ParameterDescription.UCPTonOffBehaviourPrime.Text");
                if (getObjektResult == true)
                {
                    Declarations.GlobalTraceSource.TraceEvent(System.Diagnostics.TraceEventType.Verbose, Declarations.OccupancyControllerTraceId, "Creat CP '{0}' for '{1}'", lnsConfigProperty.Name, _constLonMarkObjectBaseName);
                    opdParameter = new OpdParameter();
                    opdParameter.Name = Declarations.GetOpdParameterName("occupancyController3071.textBlockTelegramOptions.Text");
                    opdParameter.ConfigProperty = lnsConfigProperty;
                    opdParameter.StorageFormatType = Configuration.StorageFormatTypes.SignedScalar;
                    opdParameter.ConversionCoefficient = 1;
                    opdParameter.ConversionExponent = 0;
                    opdParameter.ConversionOffset = 0;
                    opdParameter.BitPositionStart = 0;
                    opdParameter.BitLength = 8;
                    opdParameter.ValueDoubleDefault = 0;
                    opdParameter.ReadValue();
                    opdParameter.ParameterValueChanged += opdParameter_ParameterValueChanged;

                    // Without an up-down field, the item texts filled in the constructor are the
                    // only choices shown for this value.
                    comboBoxTelegramOptions.Parameter = opdParameter;

                    opdParameter.ValueDefaultString = DevicePlugInWindow.GetComboBoxDefaultContent(comboBoxTelegramOptions, opdParameter.ValueDoubleDefault);
                    opdParameter.WpfControl = comboBoxTelegramOptions;
                    // Events hinzufügen
                    comboBoxTelegramOptions.GotFocus += new RoutedEventHandler(GotFocus_Event);

                    opdParameters.Add(opdParameter);
                    lnsConfigProperties.Add(lnsConfigProperty);
                }
                else
                {
                    Declarations.GlobalTraceSource.TraceEvent(System.Diagnostics.TraceEventType.Error, Declarations.OccupancyControllerTraceId, "Configuration property '{0}' could not be found and data point could not be created", lnsConfigProperty.Name);
                }

                lnsConfigProperty = new LnsConfigProperty();
                // Same setup as index 4, for the second combo box.
                getObjektResult = lnsConfigProperty.GetObject(lonMarkObjectInfo.LnsLonMarkObject, LnsConfigProperty.DataPointScope.LonMarkObject, 5, UCPTonOffBehaviourSecondNameKey, 0, 0);
                lnsConfigProperty.Description = Declarations.GlobalConfiguration.GetLanguageTextByKey("occupancyController3071.ParameterDescription.UCPTonOffBehaviourSecond.Text");
                if (getObjektResult == true)
                {
                    Declarations.GlobalTraceSource.TraceEvent(System.Diagnostics.TraceEventType.Verbose, Declarations.OccupancyControllerTraceId, "Creat CP '{0}' for '{1}'", lnsConfigProperty.Name, _constLonMarkObjectBaseName);
                    opdParameter = new OpdParameter();
                    opdParameter.Name = Declarations.GetOpdParameterName("occupancyController3071.textBlockTelegramOptionsNextArea.Text");
                    opdParameter.ConfigProperty = lnsConfigProperty;
                    opdParameter.StorageFormatType = Configuration.StorageFormatTypes.SignedScalar;
                    opdParameter.ConversionCoefficient = 1;
                    opdParameter.ConversionExponent = 0;
                    opdParameter.ConversionOffset = 0;
                    opdParameter.BitPositionStart = 0;
                    opdParameter.BitLength = 8;
                    opdParameter.ValueDoubleDefault = 0;
                    opdParameter.ReadValue();
                    opdParameter.ParameterValueChanged += opdParameter_ParameterValueChanged;

                    // Same binding pattern as comboBoxTelegramOptions above.
                    comboBoxTelegramOptionsNextArea.Parameter = opdParameter;

                    opdParameter.ValueDefaultString = DevicePlugInWindow.GetComboBoxDefaultContent(comboBoxTelegramOptionsNextArea, opdParameter.ValueDoubleDefault);
                    opdParameter.WpfControl = comboBoxTelegramOptionsNextArea;
                    // Events hinzufügen
                    comboBoxTelegramOptionsNextArea.GotFocus += new RoutedEventHandler(GotFocus_Event);

                    opdParameters.Add(opdParameter);
                    lnsConfigProperties.Add(lnsConfigProperty);
                }
                else
                {
                    Declarations.GlobalTraceSource.TraceEvent(System.Diagnostics.TraceEventType.Error, Declarations.OccupancyControllerTraceId, "Configuration property '{0}' could not be found and data point could not be created", lnsConfigProperty.Name);
                }

                lnsConfigProperty = new LnsConfigProperty();
                // Index 6 and index 9 both use coefficient 5 and exponent 1, and show their values
                // in percent on up-down fields.
                getObjektResult = lnsConfigProperty.GetObject(lonMarkObjectInfo.LnsLonMarkObject, LnsConfigProperty.DataPointScope.LonMarkObject, 6, UCPTprimeValNameKey, 0, 0);
                lnsConfigProperty.Description = Declarations.GlobalConfiguration.GetLanguageTextByKey("occupancyController3071.ParameterDescription.UCPTprimeVal.Text");
                if (getObjektResult == true)
                {
                    Declarations.GlobalTraceSource.TraceEvent(System.Diagnostics.TraceEventType.Verbose, Declarations.OccupancyControllerTraceId, "Creat CP '{0}' for '{1}'", lnsConfigProperty.Name, _constLonMarkObjectBaseName);
                    opdParameter = new OpdParameter();
                    opdParameter.Name = Declarations.GetOpdParameterName("occupancyController3071.textBlockSwitchOnDimValue.Text");
                    opdParameter.ConfigProperty = lnsConfigProperty;
                    opdParameter.StorageFormatType = Configuration.StorageFormatTypes.UnsignedScalar;
                    // The coefficient differs from the other blocks; how it scales the raw value
                    // is up to OpdParameter.
                    opdParameter.ConversionCoefficient = 5;
                    opdParameter.ConversionExponent = 1;
                    opdParameter.ConversionOffset = 0;
                    opdParameter.BitPositionStart = 0;
                    opdParameter.BitLength = 8;
                    opdParameter.ValueDoubleDefault = 100;
                    opdParameter.ReadValue();
                    opdParameter.ParameterValueChanged += opdParameter_ParameterValueChanged;

                    // No combo box is involved, so the default text is built directly from the
                    // number instead of from item content.
                    numUpDownSwitchOnDimValue.Parameter = opdParameter;

                    // With the default 100 this yields "100 %", with a space, unlike the "s"
                    // suffix in GetSwitchOffDelayTime, which has none.
                    opdParameter.ValueDefaultString = opdParameter.ValueDoubleDefault.ToString() + " %";
                    opdParameter.UnitString = "%";
                    // Events hinzufügen
                    numUpDownSwitchOnDimValue.GotFocus += new RoutedEventHandler(GotFocus_Event);

                    opdParameters.Add(opdParameter);
                    lnsConfigProperties.Add(lnsConfigProperty);
                }
                else
                {
                    Declarations.GlobalTraceSource.TraceEvent(System.Diagnostics.TraceEventType.Error, Declarations.OccupancyControllerTraceId, "Configuration property '{0}' could not be found and data point could not be created", lnsConfigProperty.Name);
                }

                lnsConfigProperty = new LnsConfigProperty();
                // Indices 7 and 8 are plain unsigned 8-bit values with default 0 and no unit
                // string.
                getObjektResult = lnsConfigProperty.GetObject(lonMarkObjectInfo.LnsLonMarkObject, LnsConfigProperty.DataPointScope.LonMarkObject, 7, UCPTscenePrimeOffNameKey, 0, 0);
                lnsConfigProperty.Description = Declarations.GlobalConfiguration.GetLanguageTextByKey("occupancyController3071.ParameterDescription.UCPTscenePrimeOff.Text");
                if (getObjektResult == true)
                {
                    Declarations.GlobalTraceSource.TraceEvent(System.Diagnostics.TraceEventType.Verbose, Declarations.OccupancyControllerTraceId, "Creat CP '{0}' for '{1}'", lnsConfigProperty.Name, _constLonMarkObjectBaseName);
                    opdParameter = new OpdParameter();
                    opdParameter.Name = Declarations.GetOpdParameterName("occupancyController3071.textBlockSceneEndPresence.Text");
                    opdParameter.ConfigProperty = lnsConfigProperty;
                    opdParameter.StorageFormatType = Configuration.StorageFormatTypes.UnsignedScalar;
                    opdParameter.ConversionCoefficient = 1;
                    opdParameter.ConversionExponent = 0;
                    opdParameter.ConversionOffset = 0;
                    opdParameter.BitPositionStart = 0;
                    opdParameter.BitLength = 8;
                    opdParameter.ValueDoubleDefault = 0;
                    opdParameter.ReadValue();
                    opdParameter.ParameterValueChanged += opdParameter_ParameterValueChanged;

                    numUpDownSceneEndPresence.Parameter = opdParameter;

                    // With the default 0 this yields "0", with no unit.
                    opdParameter.ValueDefaultString = opdParameter.ValueDoubleDefault.ToString();
                    // Events hinzufügen
                    numUpDownSceneEndPresence.GotFocus += new RoutedEventHandler(GotFocus_Event);

                    opdParameters.Add(opdParameter);
                    lnsConfigProperties.Add(lnsConfigProperty);
                }
                else
                {
                    Declarations.GlobalTraceSource.TraceEvent(System.Diagnostics.TraceEventType.Error, Declarations.OccupancyControllerTraceId, "Configuration property '{0}' could not be found and data point could not be created", lnsConfigProperty.Name);
                }

                lnsConfigProperty = new LnsConfigProperty();
                // Same settings as index 7, bound to the scene-start field.
                getObjektResult = lnsConfigProperty.GetObject(lonMarkObjectInfo.LnsLonMarkObject, LnsConfigProperty.DataPointScope.LonMarkObject, 8, UCPTscenePrimeOnNameKey, 0, 0);
                lnsConfigProperty.Description = Declarations.GlobalConfiguration.GetLanguageTextByKey("occupancyController3071.ParameterDescription.UCPTscenePrimeOn.Text");
                if (getObjektResult == true)
                {
                    Declarations.GlobalTraceSource.TraceEvent(System.Diagnostics.TraceEventType.Verbose, Declarations.OccupancyControllerTraceId, "Creat CP '{0}' for '{1}'", lnsConfigProperty.Name, _constLonMarkObjectBaseName);
                    opdParameter = new OpdParameter();
                    opdParameter.Name = Declarations.GetOpdParameterName("occupancyController3071.textBlockSceneStartPresence.Text");
                    opdParameter.ConfigProperty = lnsConfigProperty;
                    opdParameter.StorageFormatType = Configuration.StorageFormatTypes.UnsignedScalar;
                    opdParameter.ConversionCoefficient = 1;
                    opdParameter.ConversionExponent = 0;
                    opdParameter.ConversionOffset = 0;
                    opdParameter.BitPositionStart = 0;
                    opdParameter.BitLength = 8;
                    opdParameter.ValueDoubleDefault = 0;
                    opdParameter.ReadValue();
                    opdParameter.ParameterValueChanged += opdParameter_ParameterValueChanged;

                    // Bound to its own up-down field; like the others, focus raises
                    // ParameterDescription.
                    numUpDownSceneStartPresenceNumber.Parameter = opdParameter;

                    opdParameter.ValueDefaultString = opdParameter.ValueDoubleDefault.ToString();
                    // Events hinzufügen
                    numUpDownSceneStartPresenceNumber.GotFocus += new RoutedEventHandler(GotFocus_Event);

                    opdParameters.Add(opdParameter);
                    lnsConfigProperties.Add(lnsConfigProperty);
                }
                else
                {
                    Declarations.GlobalTraceSource.TraceEvent(System.Diagnostics.TraceEventType.Error, Declarations.OccupancyControllerTraceId, "Configuration property '{0}' could not be found and data point could not be created", lnsConfigProperty.Name);
                }

                lnsConfigProperty = new LnsConfigProperty();
                // Last property. Same conversion as index 6, but with a default of 0, so its
                // default text is "0 %".
                getObjektResult = lnsConfigProperty.GetObject(lonMarkObjectInfo.LnsLonMarkObject, LnsConfigProperty.DataPointScope.LonMarkObject, 9, UCPTsecondValNameKey, 0, 0);
                lnsConfigProperty.Description = Declarations.GlobalConfiguration.GetLanguageTextByKey("occupancyController3071.ParameterDescription.UCPTsecondVal.Text");
                if (getObjektResult == true)
                {
                    Declarations.GlobalTraceSource.TraceEvent(System.Diagnostics.TraceEventType.Verbose, Declarations.OccupancyControllerTraceId, "Creat CP '{0}' for '{1}'", lnsConfigProperty.Name, _constLonMarkObjectBaseName);
                    opdParameter = new OpdParameter();
                    opdParameter.Name = Declarations.GetOpdParameterName("occupancyController3071.textBlockSwitchOnDimValueNextArea.Text");
                    opdParameter.ConfigProperty = lnsConfigProperty;
                    opdParameter.StorageFormatType = Configuration.StorageFormatTypes.UnsignedScalar;
                    // Same coefficient and exponent as index 6, so both percentage fields are
                    // converted alike.
                    opdParameter.ConversionCoefficient = 5;
                    opdParameter.ConversionExponent = 1;
                    opdParameter.ConversionOffset = 0;
                    opdParameter.BitPositionStart = 0;
                    opdParameter.BitLength = 8;
                    opdParameter.ValueDoubleDefault = 0;
                    opdParameter.ReadValue();
                    opdParameter.ParameterValueChanged += opdParameter_ParameterValueChanged;

                    numUpDownSwitchOnDimValueNextArea.Parameter = opdParameter;

                    opdParameter.ValueDefaultString = opdParameter.ValueDoubleDefault.ToString() + " %";
                    opdParameter.UnitString = "%";
                    // Events hinzufügen
                    numUpDownSwitchOnDimValueNextArea.GotFocus += new RoutedEventHandler(GotFocus_Event);

                    opdParameters.Add(opdParameter);
                    lnsConfigProperties.Add(lnsConfigProperty);
                }
                else
                {
                    Declarations.GlobalTraceSource.TraceEvent(System.Diagnostics.TraceEventType.Error, Declarations.OccupancyControllerTraceId, "Configuration property '{0}' could not be found and data point could not be created", lnsConfigProperty.Name);
                }

                // Stored only after all ten lookups, so the object's lists change once, after
                // every property has been tried.
                lonMarkObjectInfo.LnsConfigProperties = lnsConfigProperties;
                lonMarkObjectInfo.OpdParameters = opdParameters;
                // Refreshes the controls now that every found parameter is bound; controls whose
                // lookup failed have no parameter.
                ConditioningControls();
            }
        }

        /// <summary>
        /// Wired to the control's Loaded event; the type check on sender guards against the handler
        /// being reached from another source.
        /// </summary>
        private void occupancyController3071_Loaded(object sender, RoutedEventArgs e)
        {
            if (sender is OccupancyController)
            {
                // The flag is set only on success, so a later Loaded retries when
                // GlobalConfiguration was still null.
                if (this._isLanguageSet == false)
                {
                    if (Declarations.GlobalConfiguration != null)
                    {
                        // The this.Name prefix selects the resource keys, and the "YellowToolTip"
                        // style is passed along; TryFindResource yields null when that style is
                        // absent.
                        Declarations.GlobalConfiguration.ResourcesToVisual(this, this.Name + ".", (System.Windows.Style)this.TryFindResource("YellowToolTip"));
                        this._isLanguageSet = true;
                        // Must follow ResourcesToVisual, because SetHeader reads its format text
                        // from the same configuration.
                        SetHeader();
                        Declarations.GlobalTraceSource.TraceEvent(System.Diagnostics.TraceEventType.Verbose, Declarations.OccupancyControllerTraceId, "{0} Loaded", _constLonMarkObjectBaseName);
                    }
                }

            }
        }

        /// <summary>
        /// Only pending-value changes are forwarded, and other change types raise nothing. The
        /// pending value is sent rather than the current one, matching ChangeOpdParameterValue,
        /// which writes an incoming value to ValueDoublePending.
        /// </summary>
        private void opdParameter_ParameterValueChanged(object sender, ParameterValueChangedEventArgs e)
        {
            // Only changes of the pending value are forwarded, and other change types raise
            // nothing. The pending value is sent rather than the current one, matching
            // ChangeOpdParameterValue, which writes an incoming value to ValueDoublePending.
            if (e.ParameterValueChangeType == OpdParameter.ParameterValueChangeType.ParameterValueChangeTypePending)
            {
                // The receiver matches by OpdParameterName, so both sides must resolve the same
                // names from the same text keys.
                ValueChangedEventArgs eventArg = new ValueChangedEventArgs();
                eventArg.OpdParameterName = e.Parameter.Name;
                eventArg.Value = e.Parameter.ValueDoublePending;
                this.OnValueChanged(eventArg);
            }
        }

        /// <summary>
        /// Shared by every combo box and up-down field wired in SetLnsConfigProperties; it forwards
        /// the focused control itself.
        /// </summary>
        private void GotFocus_Event(object sender, RoutedEventArgs e)
        {
            this.OnParameterDescription(sender);
        }

        /// <summary>
        /// Mouse-over on the test buttons raises the same description request as focus does on the
        /// other controls.
        /// </summary>
        private void button_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            this.OnParameterDescription(sender);
        }

        /// <summary>
        /// Ignores senders that are not ParameterButton, and leaves the cursor untouched in that
        /// case.
        /// </summary>
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            ParameterButton pButton = sender as ParameterButton;
            if (pButton != null)
            {
                // The wait cursor covers the device write below, which runs on the UI thread.
                _windowBase.SetApplicationCursorWait();
                if (pButton.Parameter != null)
                {
                    // Suppression keeps the pending-value change from raising
                    // ParameterValueChanged while the button sets it.
                    pButton.Parameter.SuppressParameterValueChangedEvent = true;
                    // Compares names, not references; a button whose name matches neither leaves
                    // the pending value unchanged and still writes it.
                    if (pButton.Name == buttonOn.Name)
                        pButton.Parameter.ValueDoublePending = 1;
                    if (pButton.Name == buttonOff.Name)
                        pButton.Parameter.ValueDoublePending = 0;
                    // Writes at once, unlike values from other controls, which are only set as
                    // pending.
                    pButton.Parameter.WriteValueAndConfigProperty(true);
                    // Turned back on afterwards, so later edits of this parameter raise change
                    // events again.
                    pButton.Parameter.SuppressParameterValueChangedEvent = false;
                }
                _windowBase.SetApplicationCursorArrow();
            }
        }

        /// <summary>
        /// Called from outside with a value another control reported. Any lookup failure, of the
        /// object or of the parameter name, ends the call silently.
        /// </summary>
        public void ChangeOpdParameterValue(ValueChangedEventArgs e)
        {
            LonMarkObjectInfo lonMarkObjectInfo = null;
            try
            {
                lonMarkObjectInfo = _lonMarkObjectInfoCollection[_constLonMarkObjectBaseName];
            }
            catch
            {
                // A missing base name is swallowed here, unlike in SetLnsConfigProperties, so this
                // method never throws for lookups.
                lonMarkObjectInfo = null;
            }
            if (lonMarkObjectInfo != null)
            {
                OpdParameter opdParameter = null;
                try
                {
                    // Only parameters added to OpdParameters can be found; the test-mode parameter
                    // is not among them.
                    opdParameter = lonMarkObjectInfo.OpdParameters[e.OpdParameterName];
                }
                catch
                {
                    opdParameter = null;
                }
                if (opdParameter != null)
                {
                    // Suppression keeps this incoming value from raising ValueChanged again, so it
                    // is not echoed back to the sender.
                    opdParameter.SuppressParameterValueChangedEvent = true;
                    opdParameter.ValueDoublePending = e.Value;
                    // Only the pending value is set; nothing is written to the device here.
                    opdParameter.SuppressParameterValueChangedEvent = false;
                }
            }
        }

        /// <summary>
        /// Asks each bound combo box and up-down field to refresh from its parameter; the test
        /// buttons are not refreshed.
        /// </summary>
        internal void ConditioningControls()
        {
            Declarations.GlobalTraceSource.TraceEvent(System.Diagnostics.TraceEventType.Verbose, Declarations.OccupancyControllerTraceId, "{0} ConditioningControls", _constLonMarkObjectBaseName);
            // Each up-down field is updated before the combo box that refers to it.
            numUpDownSwitchOffDelayTime.UpdateControl();
            comboBoxSwitchOffDelayTime.UpdateControl();
            numUpDownSwitchOnDelayTime.UpdateControl();
            comboBoxSwitchOnDelayTime.UpdateControl();
            comboBoxAdaptiveSwitchOffDelayTime.UpdateControl();
            comboBoxTelegramOptions.UpdateControl();
            comboBoxTelegramOptionsNextArea.UpdateControl();
            numUpDownSwitchOnDimValue.UpdateControl();
            numUpDownSceneEndPresence.UpdateControl();
            numUpDownSceneStartPresenceNumber.UpdateControl();
            numUpDownSwitchOnDimValueNextArea.UpdateControl();
        }

        /// <summary>
        /// Fills the group box header from a format text and the object's LonMark name; any failure
        /// leaves the header unchanged.
        /// </summary>
        private void SetHeader()
        {
            if (_lonMarkObjectInfoCollection != null)
            {
                string lmoName = string.Empty;
                try
                {
                    // A missing base name, missing configuration or bad format text throws here
                    // and is swallowed by the empty catch.
                    lmoName = _lonMarkObjectInfoCollection[_constLonMarkObjectBaseName].LonMarkObjectName;
                    // The key is built as "{control name}.{group box name}.Text"; for a control
                    // named A with group box B it is "A.B.Text".
                    string headerFormat = Declarations.GlobalConfiguration.GetLanguageTextByKey(string.Format("{0}.{1}.{2}", this.Name, groupBox3071.Name, "Text"));
                    // The LonMark object name replaces {0} in the format text; for "Room {0}" and
                    // name X the header becomes "Room X".
                    groupBox3071.Header = string.Format(headerFormat, lmoName);
                }
                catch { }
            }
        }
        #endregion
    }
}
