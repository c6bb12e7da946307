using System;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;

using static bravoRix.Configuration;

namespace bravoRix
{
    /// <summary>
    /// Block of the LonMark objects "Remote Control 1/2 (3200)". The configuration property
    /// UCPTremotecontrollerConfig is an array with one element per key and event, and each element
    /// holds SceneController's scene record without the scene number.
    /// </summary>
    public partial class RemoteControl : UserControl
    {
        #region Konstanten

        /// <summary>
        /// Base of the configuration property names. The element number is appended
        /// ("UCPTremotecontrollerConfig0" to "UCPTremotecontrollerConfig5"), because the name is
        /// the key of the block's LnsConfigProperties and of parameter files, as with
        /// SceneController's UCPTsceneConfig0 to 7.
        /// </summary>
        public const string UCPTremotecontrollerConfigNameKey = "UCPTremotecontrollerConfig";

        /// <summary>
        /// Array elements of UCPTremotecontrollerConfig: 0-2 = key up short/long/release,
        /// 3-5 = key down short/long/release.
        /// </summary>
        private const int ElementCount = 6;
        private const int EventCount = 3;

        /// <summary>
        /// The combo boxes list the raw values 0 to this value as plain numbers. 2 and 6 are the
        /// largest values SceneController's defaults use, and its scene combo boxes list the same
        /// values.
        /// </summary>
        internal const int SwitchStateMaxItemValue = 2;
        internal const int RcSettingFunctionMaxItemValue = 6;

        private static readonly string[] KeyNameKeys =
        {
            Declarations.OpdParameterNameKeyRemoteControllerKeyUp,
            Declarations.OpdParameterNameKeyRemoteControllerKeyDown
        };

        private static readonly string[] EventNameKeys =
        {
            Declarations.OpdParameterNameKeyRemoteControllerShortPressEvent,
            Declarations.OpdParameterNameKeyRemoteControllerLongPressEvent,
            Declarations.OpdParameterNameKeyRemoteControllerReleasePressEvent
        };

        #endregion

        #region Declarations

        //strings
        private string _constLonMarkObjectBaseName = string.Empty;
        private bool _isLanguageSet;

        //Objekte
        private LonMarkObjectInfoCollection _lonMarkObjectInfoCollection;
        private DevicePlugInWindow _windowBase;

        // The controls of each array element, indexed by the element number.
        private ParameterNumUpDown[] _numUpDownSwitchValue;
        private InvalidCheckBox[] _checkBoxSwitchValue;
        private ParameterComboBox[] _comboBoxSwitchState;
        private ParameterComboBox[] _comboBoxRcSettingFunction;
        private ParameterNumUpDown[] _numUpDownRcSettingValue;
        private InvalidCheckBox[] _checkBoxRcSettingValue;
        private ParameterNumUpDown[] _numUpDownRcSettingRotationValue;
        private InvalidCheckBox[] _checkBoxRcSettingRotationValue;

        //Delegaten
        public event ParameterDescriptionEventHandler ParameterDescription;
        public event ValueChangedEventHandler ValueChanged;

        #endregion

        /// <summary>
        /// baseName is the key into the LonMarkObjectInfoCollection. Nothing is read here;
        /// TryInitialize binds the parameters.
        /// </summary>
        public RemoteControl(string baseName, ref LonMarkObjectInfoCollection lonMarkObjectInfoCollection, ref DevicePlugInWindow windowBase)
        {
            this.InitializeComponent();

            _constLonMarkObjectBaseName = baseName;
            _lonMarkObjectInfoCollection = lonMarkObjectInfoCollection;
            _windowBase = windowBase;

            _numUpDownSwitchValue = new ParameterNumUpDown[] { numUpDownKeyUpShortSwitchValue, numUpDownKeyUpLongSwitchValue, numUpDownKeyUpReleaseSwitchValue, numUpDownKeyDownShortSwitchValue, numUpDownKeyDownLongSwitchValue, numUpDownKeyDownReleaseSwitchValue };
            _checkBoxSwitchValue = new InvalidCheckBox[] { checkBoxKeyUpShortSwitchValue, checkBoxKeyUpLongSwitchValue, checkBoxKeyUpReleaseSwitchValue, checkBoxKeyDownShortSwitchValue, checkBoxKeyDownLongSwitchValue, checkBoxKeyDownReleaseSwitchValue };
            _comboBoxSwitchState = new ParameterComboBox[] { comboBoxKeyUpShortSwitchState, comboBoxKeyUpLongSwitchState, comboBoxKeyUpReleaseSwitchState, comboBoxKeyDownShortSwitchState, comboBoxKeyDownLongSwitchState, comboBoxKeyDownReleaseSwitchState };
            _comboBoxRcSettingFunction = new ParameterComboBox[] { comboBoxKeyUpShortRcSettingFunction, comboBoxKeyUpLongRcSettingFunction, comboBoxKeyUpReleaseRcSettingFunction, comboBoxKeyDownShortRcSettingFunction, comboBoxKeyDownLongRcSettingFunction, comboBoxKeyDownReleaseRcSettingFunction };
            _numUpDownRcSettingValue = new ParameterNumUpDown[] { numUpDownKeyUpShortRcSettingValue, numUpDownKeyUpLongRcSettingValue, numUpDownKeyUpReleaseRcSettingValue, numUpDownKeyDownShortRcSettingValue, numUpDownKeyDownLongRcSettingValue, numUpDownKeyDownReleaseRcSettingValue };
            _checkBoxRcSettingValue = new InvalidCheckBox[] { checkBoxKeyUpShortRcSettingValue, checkBoxKeyUpLongRcSettingValue, checkBoxKeyUpReleaseRcSettingValue, checkBoxKeyDownShortRcSettingValue, checkBoxKeyDownLongRcSettingValue, checkBoxKeyDownReleaseRcSettingValue };
            _numUpDownRcSettingRotationValue = new ParameterNumUpDown[] { numUpDownKeyUpShortRcSettingRotationValue, numUpDownKeyUpLongRcSettingRotationValue, numUpDownKeyUpReleaseRcSettingRotationValue, numUpDownKeyDownShortRcSettingRotationValue, numUpDownKeyDownLongRcSettingRotationValue, numUpDownKeyDownReleaseRcSettingRotationValue };
            _checkBoxRcSettingRotationValue = new InvalidCheckBox[] { checkBoxKeyUpShortRcSettingRotationValue, checkBoxKeyUpLongRcSettingRotationValue, checkBoxKeyUpReleaseRcSettingRotationValue, checkBoxKeyDownShortRcSettingRotationValue, checkBoxKeyDownLongRcSettingRotationValue, checkBoxKeyDownReleaseRcSettingRotationValue };

            // The items are added and their texts set ahead of TryInitialize, which derives the
            // default texts from them.
            for (int element = 0; element < ElementCount; element++)
            {
                DevicePlugInWindow.AddValueItems(_comboBoxSwitchState[element], SwitchStateMaxItemValue);
                DevicePlugInWindow.AddValueItems(_comboBoxRcSettingFunction[element], RcSettingFunctionMaxItemValue);
                DevicePlugInWindow.SetContentForComboBoxItems(ref _comboBoxSwitchState[element]);
                DevicePlugInWindow.SetContentForComboBoxItems(ref _comboBoxRcSettingFunction[element]);
            }

            Declarations.GlobalTraceSource.TraceEvent(TraceEventType.Verbose, Declarations.RemoteControlTraceId, "{0} created", baseName);
        }

        #region Funktionen & Prozeduren

        #region eventhandling

        internal virtual void OnParameterDescription(object sender)
        {
            // sender is the control that got focus, so the host can describe its parameter.
            if (this.ParameterDescription != null) { this.ParameterDescription(sender); }
        }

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
            Declarations.GlobalTraceSource.TraceEvent(TraceEventType.Verbose, Declarations.RemoteControlTraceId, "{0} begin initialization", _constLonMarkObjectBaseName);

            try
            {
                if (_lonMarkObjectInfoCollection != null && _windowBase != null)
                {
                    Initialize();
                    Declarations.GlobalTraceSource.TraceEvent(TraceEventType.Verbose, Declarations.RemoteControlTraceId, "{0} initialization succeed", _constLonMarkObjectBaseName);
                }
                else
                {
                    Declarations.GlobalTraceSource.TraceEvent(TraceEventType.Error, Declarations.RemoteControlTraceId, "{0} initialization failed. Objekt (_lonMarkObjectInfoCollection or _windowBase) not found", _constLonMarkObjectBaseName);
                    return false;
                }
            }
            catch (Exception ex)
            {
                Declarations.GlobalTraceSource.TraceEvent(TraceEventType.Error, Declarations.RemoteControlTraceId, "{0} initialization failed. Error message: {1}", _constLonMarkObjectBaseName, ex.Message);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Initialisieren des LMO
        /// </summary>
        private void Initialize()
        {
            SetLnsConfigProperties();
        }

        /// <summary>
        /// Builds one LnsConfigProperty per array element with five OpdParameters on it and binds
        /// them to that element's controls. Layout and scaling are SceneController's scene record
        /// without the scene number: switch value 0-7, switch state 8-15, setting function 16-23,
        /// setting value 24-31, rotation value 32-47. The defaults are those of SceneController's
        /// unset scenes 3 to 8.
        /// </summary>
        private void SetLnsConfigProperties()
        {
            LnsConfigProperties lnsConfigProperties = new LnsConfigProperties();
            OpdParameters opdParameters = new OpdParameters();
            LonMarkObjectInfo lmoInfo = null;

            //LMO holen
            // A missing LonMark object fails TryInitialize.
            try { lmoInfo = _lonMarkObjectInfoCollection[_constLonMarkObjectBaseName]; }
            catch { lmoInfo = null; throw; }

            if (lmoInfo != null)
            {
                string description = Declarations.GlobalConfiguration.GetLanguageTextByKey("remoteControl3200.ParameterDescription.UCPTremotecontrollerConfig.Text");

                for (int element = 0; element < ElementCount; element++)
                {
                    LnsConfigProperty lnsConfigProperty = new LnsConfigProperty();
                    // The name and the array index must name the same element.
                    bool ret = lnsConfigProperty.GetObject(lmoInfo.LnsLonMarkObject, LnsConfigProperty.DataPointScope.LonMarkObject, 0, UCPTremotecontrollerConfigNameKey + element, 0, (short)element);
                    lnsConfigProperty.Description = description;
                    if (ret == true)
                    {
                        Declarations.GlobalTraceSource.TraceEvent(TraceEventType.Verbose, Declarations.RemoteControlTraceId, "Creat CP '{0}' for '{1}'", lnsConfigProperty.Name, _constLonMarkObjectBaseName);

                        // {0} of the parameter names is the key text, {1} the event text.
                        string keyText = Declarations.GetOpdParameterName(KeyNameKeys[element / EventCount]);
                        string eventText = Declarations.GetOpdParameterName(EventNameKeys[element % EventCount]);
                        OpdParameter opdParameter;

                        //SwitchValue
                        opdParameter = CreateOpdParameter(lnsConfigProperty, Declarations.OpdParameterNameKeyRemoteControllerSwitchValue, keyText, eventText, 0, 8, 5, 1, 127.5, 127.5);
                        BindNumUpDown(opdParameter, _numUpDownSwitchValue[element], _checkBoxSwitchValue[element], "%");
                        opdParameters.Add(opdParameter);

                        //SwitchState (no invalid value, as in SceneController)
                        opdParameter = CreateOpdParameter(lnsConfigProperty, Declarations.OpdParameterNameKeyRemoteControllerSwitchState, keyText, eventText, 8, 8, 1, 0, 2, double.NaN);
                        BindComboBox(opdParameter, _comboBoxSwitchState[element]);
                        opdParameters.Add(opdParameter);

                        //RcSettingFunction (no invalid value, as in SceneController)
                        opdParameter = CreateOpdParameter(lnsConfigProperty, Declarations.OpdParameterNameKeyRemoteControllerRcSettingFunction, keyText, eventText, 16, 8, 1, 0, 6, double.NaN);
                        BindComboBox(opdParameter, _comboBoxRcSettingFunction[element]);
                        opdParameters.Add(opdParameter);

                        //RcSettingValue
                        opdParameter = CreateOpdParameter(lnsConfigProperty, Declarations.OpdParameterNameKeyRemoteControllerRcSettingValue, keyText, eventText, 24, 8, 5, 1, 127.5, 127.5);
                        BindNumUpDown(opdParameter, _numUpDownRcSettingValue[element], _checkBoxRcSettingValue[element], "%");
                        opdParameters.Add(opdParameter);

                        //RcSettingRotationValue
                        opdParameter = CreateOpdParameter(lnsConfigProperty, Declarations.OpdParameterNameKeyRemoteControllerRcSettingRotationValue, keyText, eventText, 32, 16, 2, 2, 655.34, 655.34);
                        BindNumUpDown(opdParameter, _numUpDownRcSettingRotationValue[element], _checkBoxRcSettingRotationValue[element], "°");
                        opdParameters.Add(opdParameter);

                        lnsConfigProperties.Add(lnsConfigProperty);
                    }
                    else
                    {
                        // This element's controls stay unbound; the other elements are still set up.
                        Declarations.GlobalTraceSource.TraceEvent(TraceEventType.Error, Declarations.RemoteControlTraceId, "Configuration property '{0}' could not be found and data point could not be created", lnsConfigProperty.Name);
                    }
                }

                //Config-Properties und OpdParameter im LMO speichern
                lmoInfo.LnsConfigProperties = lnsConfigProperties;
                lmoInfo.OpdParameters = opdParameters;

                ConditioningControls();
            }
        }

        /// <summary>
        /// Creates and reads one unsigned field of an element. invalidValue NaN means the field has
        /// no invalid value.
        /// </summary>
        private OpdParameter CreateOpdParameter(LnsConfigProperty lnsConfigProperty, string nameKey, string keyText, string eventText,
            ushort bitPositionStart, ushort bitLength, double conversionCoefficient, short conversionExponent, double defaultValue, double invalidValue)
        {
            OpdParameter opdParameter = new OpdParameter();
            opdParameter.Name = Declarations.GetOpdParameterName(nameKey, keyText, eventText);
            opdParameter.ConfigProperty = lnsConfigProperty;
            opdParameter.StorageFormatType = StorageFormatTypes.UnsignedScalar;
            opdParameter.ConversionCoefficient = conversionCoefficient;
            opdParameter.ConversionExponent = conversionExponent;
            opdParameter.ConversionOffset = 0.0;
            opdParameter.BitPositionStart = bitPositionStart;
            opdParameter.BitLength = bitLength;
            opdParameter.ValueDoubleDefault = defaultValue;
            if (!double.IsNaN(invalidValue))
            {
                opdParameter.ValueDoubleInvalid = invalidValue;
            }
            // ReadValue runs before the parameter is handed to a control, and the handler is
            // attached after it, so the initial read raises nothing.
            opdParameter.ReadValue();
            opdParameter.ParameterValueChanged += new OpdParameter.ParameterValueChangedEventHandler(opdParameter_ParameterValueChanged);
            return opdParameter;
        }

        /// <summary>
        /// Binds a field shown as number with an invalid check box.
        /// </summary>
        private void BindNumUpDown(OpdParameter opdParameter, ParameterNumUpDown numUpDown, InvalidCheckBox checkBox, string unit)
        {
            numUpDown.Parameter = opdParameter;
            checkBox.ParameterNumUpDown = numUpDown;
            // A default equal to the invalid value is shown as the "invalid" text.
            opdParameter.ValueDefaultString = opdParameter.ValueDoubleDefault == opdParameter.ValueDoubleInvalid
                ? Declarations.GlobalConfiguration.GetLanguageTextByKey(Declarations.InvalidStringKey)
                : opdParameter.ValueDoubleDefault.ToString();
            opdParameter.UnitString = unit;

            numUpDown.GotFocus += new RoutedEventHandler(GotFocus_Event);
            checkBox.GotFocus += new RoutedEventHandler(GotFocus_Event);
        }

        /// <summary>
        /// Binds a field shown as combo box.
        /// </summary>
        private void BindComboBox(OpdParameter opdParameter, ParameterComboBox comboBox)
        {
            comboBox.Parameter = opdParameter;
            opdParameter.ValueDefaultString = DevicePlugInWindow.GetComboBoxDefaultContent(comboBox, opdParameter.ValueDoubleDefault);
            //für das Holen der Default-Werte für die Combobox notwendig (mehrsprachigkeit)
            opdParameter.WpfControl = comboBox;

            comboBox.GotFocus += new RoutedEventHandler(GotFocus_Event);
        }

        private void remoteControl3200_Loaded(object sender, RoutedEventArgs e)
        {
            if (!(sender is RemoteControl)) { return; }
            // Loaded fires again each time the control re-enters the visual tree.
            if (_isLanguageSet) { return; }
            if (Declarations.GlobalConfiguration == null) { return; }

            //Texte mehrsprachig füllen
            Declarations.GlobalConfiguration.ResourcesToVisual(this, this.Name + ".", (Style)TryFindResource("YellowToolTip"));
            _isLanguageSet = true;

            SetHeader();

            string invalid = Declarations.GlobalConfiguration.GetLanguageTextByKey(Declarations.InvalidStringKey);
            for (int element = 0; element < ElementCount; element++)
            {
                _checkBoxSwitchValue[element].Content = invalid;
                _checkBoxRcSettingValue[element].Content = invalid;
                _checkBoxRcSettingRotationValue[element].Content = invalid;
            }

            Declarations.GlobalTraceSource.TraceEvent(TraceEventType.Verbose, Declarations.RemoteControlTraceId, "{0} Loaded", _constLonMarkObjectBaseName);
        }

        private void GotFocus_Event(object sender, RoutedEventArgs e)
        {
            this.OnParameterDescription(sender);
        }

        /// <summary>
        /// fängt das Signal ab, wenn der Wert sich geändert
        /// </summary>
        private void opdParameter_ParameterValueChanged(object sender, ParameterValueChangedEventArgs e)
        {
            // Only user edits are reported, with the pending value, so DeviceSettings can copy
            // them to the other remote control.
            if (e.ParameterValueChangeType == OpdParameter.ParameterValueChangeType.ParameterValueChangeTypePending)
            {
                ValueChangedEventArgs eventArg = new ValueChangedEventArgs();
                eventArg.OpdParameterName = e.Parameter.Name;
                eventArg.Value = e.Parameter.ValueDoublePending;
                this.OnValueChanged(eventArg);
            }
        }

        /// <summary>
        /// Takes over a value changed in the other remote control; the parameter is found by name,
        /// which is the same in both blocks.
        /// </summary>
        /// <param name="e">Übergabe-Argumente</param>
        public void ChangeOpdParameterValue(ValueChangedEventArgs e)
        {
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

                if (opdParameter != null)
                {
                    // Suppression keeps the taken-over value from being reported back and looping.
                    opdParameter.SuppressParameterValueChangedEvent = true;
                    opdParameter.ValueDoublePending = e.Value;
                    opdParameter.SuppressParameterValueChangedEvent = false;
                }
            }
        }

        /// <summary>
        /// Refreshes every control of all six elements, including unbound ones. Each check box
        /// follows the number control it is linked to.
        /// </summary>
        internal void ConditioningControls()
        {
            Declarations.GlobalTraceSource.TraceEvent(TraceEventType.Verbose, Declarations.RemoteControlTraceId, "{0} ConditioningControls", _constLonMarkObjectBaseName);

            for (int element = 0; element < ElementCount; element++)
            {
                _numUpDownSwitchValue[element].UpdateControl();
                _checkBoxSwitchValue[element].UpdateControl();
                _comboBoxSwitchState[element].UpdateControl();
                _comboBoxRcSettingFunction[element].UpdateControl();
                _numUpDownRcSettingValue[element].UpdateControl();
                _checkBoxRcSettingValue[element].UpdateControl();
                _numUpDownRcSettingRotationValue[element].UpdateControl();
                _checkBoxRcSettingRotationValue[element].UpdateControl();
            }
        }

        /// <summary>
        /// Sets the block header ({0} = LonMark object name), the key group box headers and the
        /// event column headers; the last two take the texts used in the parameter names.
        /// </summary>
        private void SetHeader()
        {
            if (this._lonMarkObjectInfoCollection != null)
            {
                try
                {
                    string lonMarkObjectName = this._lonMarkObjectInfoCollection[this._constLonMarkObjectBaseName].LonMarkObjectName;
                    string currentText = Declarations.GlobalConfiguration.GetLanguageTextByKey(string.Format("{0}.{1}.{2}", this.Name, this.groupBox3200.Name, "Text"));
                    this.groupBox3200.Header = string.Format(currentText, lonMarkObjectName);
                }
                catch
                {
                    //Header bleibt wie er ist
                }
            }

            this.groupBoxKeyUp.Header = Declarations.GetOpdParameterName(KeyNameKeys[0]);
            this.groupBoxKeyDown.Header = Declarations.GetOpdParameterName(KeyNameKeys[1]);
            TextBlock[] eventHeaders =
            {
                textBlockKeyUpShortPress, textBlockKeyUpLongPress, textBlockKeyUpReleasePress,
                textBlockKeyDownShortPress, textBlockKeyDownLongPress, textBlockKeyDownReleasePress
            };
            for (int i = 0; i < eventHeaders.Length; i++)
            {
                eventHeaders[i].Text = Declarations.GetOpdParameterName(EventNameKeys[i % EventCount]);
            }
        }

        #endregion
    }
}
