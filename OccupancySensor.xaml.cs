using System;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using Echelon.LNS.Interop;

namespace bravoRix
{
    /// <summary>
    /// Block of the LonMark object "Occupancy Sensor (1060)". It has no configuration property,
    /// so it only shows its header and the device's live occupancy output (nvoOccup), read the
    /// way LightSensor reads nvoLuxLevel.
    /// </summary>
    public partial class OccupancySensor : UserControl
    {
        #region Declarations

        //strings
        private string _constLonMarkObjectBaseName = string.Empty;
        private bool _isLanguageSet;

        //Objekte
        private LonMarkObjectInfoCollection _lonMarkObjectInfoCollection;
        private DevicePlugInWindow _windowBase;

        /// <summary>
        /// Stays null until GetNvoOccup finds the occupancy output of this device layout.
        /// </summary>
        private LcaDataPoint _dataPointNvoOccup;

        //Delegaten
        public event ParameterDescriptionEventHandler ParameterDescription;
        public event ValueChangedEventHandler ValueChanged;

        #endregion

        /// <summary>
        /// baseName is the key into the LonMarkObjectInfoCollection. Nothing is read here;
        /// TryInitialize looks up the network variable.
        /// </summary>
        public OccupancySensor(string baseName, ref LonMarkObjectInfoCollection lonMarkObjectInfoCollection, ref DevicePlugInWindow windowBase)
        {
            this.InitializeComponent();

            _constLonMarkObjectBaseName = baseName;
            _lonMarkObjectInfoCollection = lonMarkObjectInfoCollection;
            _windowBase = windowBase;

            // No combo boxes, so no SetContentForComboBoxItems here.
            Declarations.GlobalTraceSource.TraceEvent(TraceEventType.Verbose, Declarations.OccupancySensorTraceId, "{0} created", baseName);
        }

        #region Funktionen & Prozeduren

        #region eventhandling

        internal virtual void OnParameterDescription(object sender)
        {
            // Declared for DeviceSettings; the block has no parameter control that could raise it.
            if (this.ParameterDescription != null) { this.ParameterDescription(sender); }
        }

        internal virtual void OnValueChanged(ValueChangedEventArgs e)
        {
            // Declared for DeviceSettings; the block has no parameter whose value could change.
            if (this.ValueChanged != null) { this.ValueChanged(this, e); }
        }

        #endregion

        /// <summary>
        /// Versucht LMO zu initialisieren.
        /// </summary>
        /// <returns>true: initialisiert; false: failed</returns>
        public bool TryInitialize()
        {
            Declarations.GlobalTraceSource.TraceEvent(TraceEventType.Verbose, Declarations.OccupancySensorTraceId, "{0} begin initialization", _constLonMarkObjectBaseName);

            try
            {
                if (_lonMarkObjectInfoCollection != null && _windowBase != null)
                {
                    Initialize();
                    Declarations.GlobalTraceSource.TraceEvent(TraceEventType.Verbose, Declarations.OccupancySensorTraceId, "{0} initialization succeed", _constLonMarkObjectBaseName);
                }
                else
                {
                    Declarations.GlobalTraceSource.TraceEvent(TraceEventType.Error, Declarations.OccupancySensorTraceId, "{0} initialization failed. Objekt (_lonMarkObjectInfoCollection or _windowBase) not found", _constLonMarkObjectBaseName);
                    return false;
                }
            }
            catch (Exception ex)
            {
                Declarations.GlobalTraceSource.TraceEvent(TraceEventType.Error, Declarations.OccupancySensorTraceId, "{0} initialization failed. Error message: {1}", _constLonMarkObjectBaseName, ex.Message);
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
        /// Gives the LonMark object empty collections (DeviceSettings and the window iterate them)
        /// and looks up the occupancy output.
        /// </summary>
        private void SetLnsConfigProperties()
        {
            LonMarkObjectInfo lmoInfo = null;

            //LMO holen
            // A missing LonMark object fails TryInitialize.
            try { lmoInfo = _lonMarkObjectInfoCollection[_constLonMarkObjectBaseName]; }
            catch { lmoInfo = null; throw; }

            if (lmoInfo != null)
            {
                // This block has no configuration property.
                lmoInfo.LnsConfigProperties = new LnsConfigProperties();
                lmoInfo.OpdParameters = new OpdParameters();

                GetNvoOccup();

                ConditioningControls();
            }
        }

        private void occupancySensor1060_Loaded(object sender, RoutedEventArgs e)
        {
            if (!(sender is OccupancySensor)) { return; }
            // Loaded fires again each time the control re-enters the visual tree.
            if (_isLanguageSet) { return; }
            if (Declarations.GlobalConfiguration == null) { return; }

            //Texte mehrsprachig füllen
            Declarations.GlobalConfiguration.ResourcesToVisual(this, this.Name + ".", (Style)TryFindResource("YellowToolTip"));
            _isLanguageSet = true;

            SetHeader();

            Declarations.GlobalTraceSource.TraceEvent(TraceEventType.Verbose, Declarations.OccupancySensorTraceId, "{0} Loaded", _constLonMarkObjectBaseName);
        }

        /// <summary>
        /// Shows the current value of nvoOccup. Empty when the network variable was not found or
        /// its value is not a number.
        /// </summary>
        internal void ConditioningControls()
        {
            Declarations.GlobalTraceSource.TraceEvent(TraceEventType.Verbose, Declarations.OccupancySensorTraceId, "{0} ConditioningControls", _constLonMarkObjectBaseName);

            string text = string.Empty;
            if (this._dataPointNvoOccup != null)
            {
                // Value is a boxed double; anything else, or a failed read, leaves the text empty.
                try { text = ((double)this._dataPointNvoOccup.Value).ToString(); }
                catch { text = string.Empty; }
            }
            this.textBlockOccupancyValue.Text = text;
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
                    string currentText = Declarations.GlobalConfiguration.GetLanguageTextByKey(string.Format("{0}.{1}.{2}", this.Name, this.groupBox1060.Name, "Text"));
                    // {0} of the translated header is the LonMark object name.
                    this.groupBox1060.Header = string.Format(currentText, lonMarkObjectName);
                }
                catch
                {
                    //Header bleibt wie er ist
                }
            }
        }

        #endregion

        /// <summary>
        /// Looks up nvoOccup by the NV index of the device layout: PCLON and PSLON use
        /// NvoOccup_OccupancySensor_PlanoCentroLon, the PresenceLight models
        /// NvoOccup_OccupancySensor_PresentLight180360.
        /// </summary>
        private void GetNvoOccup()
        {
            try
            {
                LcaLonMarkObject lnsLmo = _lonMarkObjectInfoCollection.GetLnsLonMarkObjectByName(this._constLonMarkObjectBaseName);
                if (lnsLmo != null)
                {
                    LcaNetworkVariables cNetVar = (LcaNetworkVariables)lnsLmo.NetworkVariables;
                    string programId = Declarations.GlobalConfiguration != null ? Declarations.GlobalConfiguration.DeviceProgramID : string.Empty;
                    short nvIndex = (programId == Declarations.ProgramIdPlanoCentroLon || programId == Declarations.ProgramIdPlanoSpot360)
                        ? Declarations.NvoOccup_OccupancySensor_PlanoCentroLon
                        : Declarations.NvoOccup_OccupancySensor_PresentLight180360;

                    LcaNetworkVariable nv = (LcaNetworkVariable)cNetVar.get_ItemByIndex(nvIndex);
                    if (nv != null)
                    {
                        this._dataPointNvoOccup = (LcaDataPoint)nv.get_GetDataPoint(0);
                    }
                    else
                    {
                        Declarations.GlobalTraceSource.TraceEvent(TraceEventType.Error, Declarations.OccupancySensorTraceId, "{0}: GetNvoOccup: no networkVariable found", this._constLonMarkObjectBaseName);
                    }
                }
            }
            catch
            {
                Declarations.GlobalTraceSource.TraceEvent(TraceEventType.Error, Declarations.OccupancySensorTraceId, "{0}: GetNvoOccup: failed", this._constLonMarkObjectBaseName);
            }
        }
    }
}
