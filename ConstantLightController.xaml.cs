using System;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;

namespace bravoRix
{
    /// <summary>
    /// Block of the LonMark objects "Constant Light Controller 1/2 (3050)". Its one configuration
    /// property, UCPTcontrolMode, is shown in comboBoxControlType.
    /// </summary>
    public partial class ConstantLightController : UserControl
    {
        #region Konstanten

        /// <summary>
        /// The configuration property name passed to GetObject; it is also the key of the property
        /// in the block's LnsConfigProperties and in parameter files.
        /// </summary>
        public const string UCPTcontrolModeNameKey = "UCPTcontrolMode";

        #endregion

        #region Declarations

        //strings
        private string _constLonMarkObjectBaseName = string.Empty;
        private bool _isLanguageSet;

        //Objekte
        private LonMarkObjectInfoCollection _lonMarkObjectInfoCollection;
        private DevicePlugInWindow _windowBase;

        //Delegaten
        public event ParameterDescriptionEventHandler ParameterDescription;
        public event ValueChangedEventHandler ValueChanged;

        #endregion

        /// <summary>
        /// baseName is the key into the LonMarkObjectInfoCollection. Nothing is read here;
        /// TryInitialize binds the parameter.
        /// </summary>
        public ConstantLightController(string baseName, ref LonMarkObjectInfoCollection lonMarkObjectInfoCollection, ref DevicePlugInWindow windowBase)
        {
            this.InitializeComponent();

            _constLonMarkObjectBaseName = baseName;
            _lonMarkObjectInfoCollection = lonMarkObjectInfoCollection;
            _windowBase = windowBase;

            // The item texts are set ahead of TryInitialize, which derives the default text from
            // them.
            DevicePlugInWindow.SetContentForComboBoxItems(ref this.comboBoxControlType);

            Declarations.GlobalTraceSource.TraceEvent(TraceEventType.Verbose, Declarations.ConstantLightControllerTraceId, "{0} created", baseName);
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
            Declarations.GlobalTraceSource.TraceEvent(TraceEventType.Verbose, Declarations.ConstantLightControllerTraceId, "{0} begin initialization", _constLonMarkObjectBaseName);

            try
            {
                if (_lonMarkObjectInfoCollection != null && _windowBase != null)
                {
                    Initialize();
                    Declarations.GlobalTraceSource.TraceEvent(TraceEventType.Verbose, Declarations.ConstantLightControllerTraceId, "{0} initialization succeed", _constLonMarkObjectBaseName);
                }
                else
                {
                    Declarations.GlobalTraceSource.TraceEvent(TraceEventType.Error, Declarations.ConstantLightControllerTraceId, "{0} initialization failed. Objekt (_lonMarkObjectInfoCollection or _windowBase) not found", _constLonMarkObjectBaseName);
                    return false;
                }
            }
            catch (Exception ex)
            {
                Declarations.GlobalTraceSource.TraceEvent(TraceEventType.Error, Declarations.ConstantLightControllerTraceId, "{0} initialization failed. Error message: {1}", _constLonMarkObjectBaseName, ex.Message);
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
        /// Erzeugen der Config-Properties und der OpdParameters für ein LMO
        /// </summary>
        private void SetLnsConfigProperties()
        {
            LnsConfigProperties lnsConfigProperties = new LnsConfigProperties();
            OpdParameters opdParameters = new OpdParameters();
            LonMarkObjectInfo lmoInfo = null;
            LnsConfigProperty lnsConfigProperty = null;
            OpdParameter opdParameter = null;
            bool ret = false;

            //LMO holen
            // A missing LonMark object fails TryInitialize.
            try { lmoInfo = _lonMarkObjectInfoCollection[_constLonMarkObjectBaseName]; }
            catch { lmoInfo = null; throw; }

            if (lmoInfo != null)
            {
                #region Config-Property "control mode"
                lnsConfigProperty = new LnsConfigProperty();
                ret = lnsConfigProperty.GetObject(lmoInfo.LnsLonMarkObject, LnsConfigProperty.DataPointScope.LonMarkObject, 0, UCPTcontrolModeNameKey, 0, 0);
                lnsConfigProperty.Description = Declarations.GlobalConfiguration.GetLanguageTextByKey("constantLightController3050.ParameterDescription.UCPTcontrolMode.Text");
                if (ret == true)
                {
                    Declarations.GlobalTraceSource.TraceEvent(TraceEventType.Verbose, Declarations.ConstantLightControllerTraceId, "Creat CP '{0}' for '{1}'", lnsConfigProperty.Name, _constLonMarkObjectBaseName);

                    opdParameter = new OpdParameter();
                    opdParameter.Name = Declarations.GetOpdParameterName(Declarations.OpdParameterNameKeyConstantLightControllerUCPTcontrolModeComboBoxControlType);
                    opdParameter.ConfigProperty = lnsConfigProperty;
                    opdParameter.StorageFormatType = Configuration.StorageFormatTypes.UnsignedScalar;
                    opdParameter.ConversionCoefficient = 1D;
                    opdParameter.ConversionExponent = 0;
                    opdParameter.ConversionOffset = 0D;
                    opdParameter.BitPositionStart = 0;
                    opdParameter.BitLength = 8;             //Anzahl der Datenbits
                    opdParameter.ValueDoubleDefault = 0D;   //Wird verwendet falls der Device-Wert nicht ausgelesen werden kann
                    opdParameter.ReadValue();                //Wert, Wertebereich usw setzen
                    opdParameter.ParameterValueChanged += new OpdParameter.ParameterValueChangedEventHandler(opdParameter_ParameterValueChanged);

                    comboBoxControlType.Parameter = opdParameter;

                    // The default text is the content of the item with the default value.
                    opdParameter.ValueDefaultString = DevicePlugInWindow.GetComboBoxDefaultContent(this.comboBoxControlType, opdParameter.ValueDoubleDefault);
                    opdParameter.WpfControl = this.comboBoxControlType;

                    comboBoxControlType.GotFocus += new RoutedEventHandler(GotFocus_Event);

                    opdParameters.Add(opdParameter);
                    lnsConfigProperties.Add(lnsConfigProperty);
                }
                else { Declarations.GlobalTraceSource.TraceEvent(TraceEventType.Error, Declarations.ConstantLightControllerTraceId, "Configuration property '{0}' could not be found and data point could not be created", lnsConfigProperty.Name); }
                #endregion Config-Property "control mode"

                //Config-Properties und OpdParameter im LMO speichern
                lmoInfo.LnsConfigProperties = lnsConfigProperties;
                lmoInfo.OpdParameters = opdParameters;

                ConditioningControls();
            }
        }

        private void constantLightController3050_Loaded(object sender, RoutedEventArgs e)
        {
            if (!(sender is ConstantLightController)) { return; }
            // Loaded fires again each time the control re-enters the visual tree.
            if (_isLanguageSet) { return; }
            if (Declarations.GlobalConfiguration == null) { return; }

            //Texte mehrsprachig füllen
            Declarations.GlobalConfiguration.ResourcesToVisual(this, this.Name + ".", (Style)TryFindResource("YellowToolTip"));
            _isLanguageSet = true;

            SetHeader();

            Declarations.GlobalTraceSource.TraceEvent(TraceEventType.Verbose, Declarations.ConstantLightControllerTraceId, "{0} Loaded", _constLonMarkObjectBaseName);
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
            // them to the other constant light controller.
            if (e.ParameterValueChangeType == OpdParameter.ParameterValueChangeType.ParameterValueChangeTypePending)
            {
                ValueChangedEventArgs eventArg = new ValueChangedEventArgs();
                eventArg.OpdParameterName = e.Parameter.Name;
                eventArg.Value = e.Parameter.ValueDoublePending;
                this.OnValueChanged(eventArg);
            }
        }

        /// <summary>
        /// Takes over a value changed in the other constant light controller; the parameter is
        /// found by name.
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
        /// Setzen der Wertebereiche, Anzeigen visible...von Controls
        /// </summary>
        internal void ConditioningControls()
        {
            Declarations.GlobalTraceSource.TraceEvent(TraceEventType.Verbose, Declarations.ConstantLightControllerTraceId, "{0} ConditioningControls", _constLonMarkObjectBaseName);

            comboBoxControlType.UpdateControl();
        }

        /// <summary>
        /// Setzen der Header mit ggf. der Application-Number
        /// </summary>
        private void SetHeader()
        {
            if (this._lonMarkObjectInfoCollection != null)
            {
                try
                {
                    string lonMarkObjectName = this._lonMarkObjectInfoCollection[this._constLonMarkObjectBaseName].LonMarkObjectName;
                    string currentText = Declarations.GlobalConfiguration.GetLanguageTextByKey(string.Format("{0}.{1}.{2}", this.Name, this.groupBox3050.Name, "Text"));
                    // {0} of the translated header is the LonMark object name.
                    this.groupBox3050.Header = string.Format(currentText, lonMarkObjectName);
                }
                catch
                {
                    //Header bleibt wie er ist
                }
            }
        }

        /// <summary>
        /// Enable/Disable Controls
        /// </summary>
        /// <param name="enable">Enable oder Disable</param>
        public void EnableControls(bool enable)
        {
            comboBoxControlType.IsEnabled = enable;
        }

        #endregion
    }
}
