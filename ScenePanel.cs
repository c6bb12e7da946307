/*
 * A WPF user control that binds three configuration properties of one LonMark object (two scene
 * numbers and a scene group address) to number editors, a check box per scene and a combo box. The
 * constructor only stores the object's base name, the shared object-info collection and the
 * window. TryInitialize must be called afterwards to look up the object info, create an
 * LnsConfigProperty and OpdParameter per property, attach them to the controls and store both
 * lists back on the object info. Parameter changes flow to the ValueChanged event, and focus on
 * any bound control raises ParameterDescription with that control as sender.
 */
using System;
using System.ComponentModel;
using System.Windows;
using static bravoRix.Configuration;
using System.Windows.Media.Animation;
using System.Windows.Controls.Primitives;
using System.Windows.Controls;

namespace bravoRix
{
    /// <summary>
    /// Signature of ParameterDescription; the sender is the control that received focus, not the
    /// panel.
    /// </summary>
    public delegate void ParameterDescriptionEventHandler(Object sender);
    /// <summary>
    /// Signature of ValueChanged; the sender is always the panel itself.
    /// </summary>
    public delegate void ValueChangedEventHandler(Object sender, ValueChangedEventArgs e);

    /// <summary>
    /// Interaktionslogik für 'ScenePanel.xaml'
    /// </summary>
    public partial class ScenePanel : UserControl
    {

        #region Declarations

        /// <summary>
        /// Set only after texts were applied in the Loaded handler, so later Loaded events do not
        /// localize the controls again; while the global configuration is missing it stays false
        /// and the next Loaded event tries again.
        /// </summary>
        private bool _isLanguageSet;
        /// <summary>
        /// Key for looking up this panel's object info in the collection, in both
        /// SetLnsConfigProperties and SetHeader; also used to tag every trace message.
        /// </summary>
        private string _constLonMarkObjectBaseName = string.Empty;
        /// <summary>
        /// Holds the caller's collection reference; the ref parameter only supplies the reference,
        /// so later reassigning the caller's variable does not change this field.
        /// </summary>
        private LonMarkObjectInfoCollection _lonMarkObjectInfoCollection;
        /// <summary>
        /// In the shown code this is only checked for null in TryInitialize.
        /// </summary>
        private DevicePlugInWindow _windowBase;

        /// <summary>
        /// Name keys passed to GetObject to find each configuration property on the LonMark object.
        /// </summary>
        public const string UCPTsceneNumber1NameKey = "UCPTsceneNumber1";
        public const string UCPTsceneNumber2NameKey = "UCPTsceneNumber2";
        public const string UCPTsceneGroupAdressNameKey = "UCPTsceneGroupAdress";

        #endregion

        #region constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="ScenePanel"/> class.
        /// </summary>
        public ScenePanel(string baseName, ref LonMarkObjectInfoCollection lonMarkObjectInfoCollection, ref DevicePlugInWindow windowBase)
        {
            // Must run first, because every named control used below and in TryInitialize is
            // created here.
            InitializeComponent();

            // Only references are stored here; nothing is read from the collection until
            // TryInitialize.
            _constLonMarkObjectBaseName = baseName;
            _lonMarkObjectInfoCollection = lonMarkObjectInfoCollection;
            _windowBase = windowBase;

            // Fills the combo box items now, because SetLnsConfigProperties later relies on them
            // in SetValueForInvalidItem and GetComboBoxDefaultContent.
            DevicePlugInWindow.SetContentForComboBoxItems(ref comboBoxScenePanelIRGroupAdress);

            Declarations.GlobalTraceSource.TraceEvent(
                System.Diagnostics.TraceEventType.Verbose,
                Declarations.ScenePanelTraceId,
                "{0} created",
                baseName);
        }

        #endregion

        #region public delegate event handlers

        /// <summary>
        /// Parameters the description event handler.
        /// </summary>
        public event ParameterDescriptionEventHandler ParameterDescription;

        /// <summary>
        /// Tritt auf, sobald ein Control den Fokus erhält
        /// </summary>
        /// <param name="sender"></param>
        internal virtual void OnParameterDescription(Object sender)
        {
            // With no subscribers the focus notification is simply dropped.
            if (ParameterDescription != null)
            {
                ParameterDescription(sender);
            }
        }

        #endregion

        #region public event handlers

        /// <summary>
        /// Occurs when [value changed].
        /// </summary>
        public event ValueChangedEventHandler ValueChanged;

        /// <summary>
        /// Tritt auf, sobald sich OpdParameter wirklich ändern
        /// </summary>
        /// <param name="e">The <see cref="ValueChangedEventArgs"/> instance containing the event data.</param>
        internal virtual void OnValueChanged(ValueChangedEventArgs e)
        {
            // With no subscribers the change is dropped; the panel, not the parameter, is passed
            // as sender.
            if (ValueChanged != null)
            {
                ValueChanged(this, e);
            }
        }

        #endregion

        #region initialization

        /// <summary>
        /// Gibt das Ergebnis des Versuch aus, ScenePanel mit Hilfe der
        /// LnsConfigProperty '_constLonMarkObjectBaseName' zu initialisieren
        /// </summary>
        /// <returns></returns>
        public bool TryInitialize()
        {
            Declarations.GlobalTraceSource.TraceEvent(
                System.Diagnostics.TraceEventType.Verbose,
                Declarations.ScenePanelTraceId,
                "{0} begin initialization",
                _constLonMarkObjectBaseName);

            try
            {
                // Both references are required; if either is null no control is touched and the
                // method returns false.
                if (_lonMarkObjectInfoCollection != null && _windowBase != null)
                {
                    Initialize();

                    Declarations.GlobalTraceSource.TraceEvent(
                        System.Diagnostics.TraceEventType.Verbose,
                        Declarations.ScenePanelTraceId,
                        "{0} initialization succeed",
                        _constLonMarkObjectBaseName);
                }
                else
                {
                    Declarations.GlobalTraceSource.TraceEvent(
                        System.Diagnostics.TraceEventType.Error,
                        Declarations.ScenePanelTraceId,
                        "{0} initialization failed. Objekt (_lonMarkObjectInfoCollection or _windowBase) not found",
                        _constLonMarkObjectBaseName);

                    return false;
                }
            }
            catch (Exception ex)
            {
                Declarations.GlobalTraceSource.TraceEvent(
                    System.Diagnostics.TraceEventType.Error,
                    Declarations.ScenePanelTraceId,
                    "{0} initialization failed. Error message: {1}",
                    _constLonMarkObjectBaseName,
                    ex.Message);

                return false;
            }

            // Also reached when the collection lookup returned null, because
            // SetLnsConfigProperties then does nothing and throws nothing.
            return true;
        }

        /// <summary>
        /// Versucht das ScenePanel anhand der im LOI in lonMarkObjects gespeicherten LnsConfigProperties 'zu füllen'
        /// </summary>
        private void Initialize()
        {
            SetLnsConfigProperties();
        }

        /// <summary>
        /// Runs the same sequence three times, for indexes 0, 1 and 2: create the property, look it
        /// up, set its description, and if found build an 8-bit parameter, bind it to its controls
        /// and add both to the local lists. A property that is not found is traced as an error and
        /// skipped, so the lists hold only the found ones.
        /// </summary>
        private void SetLnsConfigProperties()
        {
            // hier wurden die einzelnen Funktionen zum Füllen des ScenePanel zugeordnet
            // -> es wird gesucht, ob die ihre zugeordnet LnsConfigProperty vorhanden ist
            //  -> ist die LnsConfigProperty vorhanden, wird die ConfigurationProperty ausgelesen und deren Daten einem
            //      OpdParameter für die Verwendung in der Oberfläche zugeordnet. In der Oberfläche wird dieser dann mit Hilfe eines
            //      NumUpDowns zur Verwendung (z.B. Hochsetzen eines Wertes) zugeordnet
            //  -> ist die Config nicht vorhanden, wird ein Fehler protokolliert

            LnsConfigProperties lnsConfigProperties = new LnsConfigProperties();
            // Both lists are built locally and assigned to the object info only at the end,
            // replacing whatever it held before.
            OpdParameters opdParameters = new OpdParameters();

            LonMarkObjectInfo iLonMarkObjectInfo = null;

            LnsConfigProperty iLnsConfigProperty = null;
            OpdParameter iOpdParameter = null;
            bool check = false;

            // A failed lookup by base name is passed on, so TryInitialize traces it and returns
            // false.
            try
            {
                iLonMarkObjectInfo = _lonMarkObjectInfoCollection[_constLonMarkObjectBaseName];
            }
            catch
            {
                iLonMarkObjectInfo = null;
                throw;
            }

            // A null entry from the indexer skips all binding, and ConditioningControls is not
            // called.
            if (iLonMarkObjectInfo != null)
            {

                //--- Scene #1 ---
                iLnsConfigProperty = new LnsConfigProperty();

                // ACHTUNG: Änderungen im Parameter '.xml' auch in der Datei 'Declarations.cs' ändern!!!!!!!!!!!
                // Einlesen der ConfigurationProperty 'UCPTsceneNumber1' und Erzeugung eines LnsConfigProperty
                // z.B. _lonMarkObjects.Position_0.DeviceObject.ConfigProperty_0

                check = iLnsConfigProperty.GetObject(
                    iLonMarkObjectInfo.LnsLonMarkObject,
                    LnsConfigProperty.DataPointScope.LonMarkObject_NetworkVariable,
                    0,
                    UCPTsceneNumber1NameKey,
                    0,
                    0);

                // The description is assigned before the check, so it is set whether or not the
                // property was found.
                iLnsConfigProperty.Description = Declarations.GlobalConfiguration.GetLanguageTextByKey("scenePanel3250.ParameterDescription.UCPTsceneNumber1.Text");

                if (check) // ConfigurationProperty wurde gefunden UND Anzahl an LON-Punkten stimmen überein UND Datentypen der Network Variables stimmen
                {
                    Declarations.GlobalTraceSource.TraceEvent(
                       System.Diagnostics.TraceEventType.Verbose,
                       Declarations.ScenePanelTraceId,
                       "Creat CP '{0}' for '{1}'",
                       iLnsConfigProperty.Name,
                       _constLonMarkObjectBaseName);

                    // A fresh parameter per property; each is tied to exactly one
                    // LnsConfigProperty and one editor.
                    iOpdParameter = new OpdParameter();
                    iOpdParameter.Name = Declarations.GetOpdParameterName("scenePanel3250.textBlockKeyScene1.Text");
                    iOpdParameter.ConfigProperty = iLnsConfigProperty;
                    // Coefficient 1, exponent 0 and offset 0 configure no scaling, and with 8 bits
                    // from bit 0 as an unsigned scalar the value covers 0 to 255.
                    iOpdParameter.StorageFormatType = StorageFormatTypes.UnsignedScalar;
                    iOpdParameter.ConversionCoefficient = 1d;
                    iOpdParameter.ConversionExponent = 0;
                    iOpdParameter.ConversionOffset = 0d;
                    iOpdParameter.BitPositionStart = 0;
                    iOpdParameter.BitLength = 8;
                    // Default 1 and invalid marker 0 for scene 1; scene 2 below uses default 2
                    // instead.
                    iOpdParameter.ValueDoubleDefault = 1d;
                    iOpdParameter.ValueDoubleInvalid = 0d;
                    // Reads before the change handler is attached on the next line, so any change
                    // events from this initial read never reach ValueChanged.
                    iOpdParameter.ReadValue();
                    iOpdParameter.ParameterValueChanged += new OpdParameter.ParameterValueChangedEventHandler(opdParameter_ParameterValueChanged);

                    this.numUpDownKeyScene1.Parameter = iOpdParameter;
                    // The check box works through the number editor rather than holding the
                    // parameter itself.
                    this.checkBoxKeyScene1.ParameterNumUpDown = this.numUpDownKeyScene1;

                    // Default text is the double formatted with the current culture, for example
                    // 1d gives "1".
                    iOpdParameter.ValueDefaultString = iOpdParameter.ValueDoubleDefault.ToString();
                    // Both controls of a pair raise ParameterDescription, so focusing either shows
                    // the same property's help.
                    this.numUpDownKeyScene1.GotFocus += new RoutedEventHandler(GotFocus_Event);
                    this.checkBoxKeyScene1.GotFocus += new RoutedEventHandler(GotFocus_Event);
                    opdParameters.Add(iOpdParameter);
                    lnsConfigProperties.Add(iLnsConfigProperty);
                }
                else // die Configuration property ist NICHT vorhanden(check == false) ODER es wurden zu viele/zu wenig LON-Punkte gefunden ODER die Datentypen der Network Variables stimmen nicht überein
                {
                    Declarations.GlobalTraceSource.TraceEvent(
                       System.Diagnostics.TraceEventType.Error,
                       Declarations.ScenePanelTraceId,
                       "Configuration property '{0}' could not be found and data point could not be created",
                       iLnsConfigProperty.Name);
                }

                //--- Scene #2 ---
                iLnsConfigProperty = new LnsConfigProperty();

                // Index 1 selects the second point; every other argument matches scene 1 except
                // the name key.
                check = iLnsConfigProperty.GetObject(
                    iLonMarkObjectInfo.LnsLonMarkObject,
                    LnsConfigProperty.DataPointScope.LonMarkObject_NetworkVariable,
                    1,
                    UCPTsceneNumber2NameKey,
                    0,
                    0);

                iLnsConfigProperty.Description = Declarations.GlobalConfiguration.GetLanguageTextByKey("scenePanel3250.ParameterDescription.UCPTsceneNumber2.Text");

                if (check) // ConfigurationProperty wurde gefunden UND Anzahl an LON-Punkten stimmen überein UND Datentypen der Network Variables stimmen
                {
                    Declarations.GlobalTraceSource.TraceEvent(
                       System.Diagnostics.TraceEventType.Verbose,
                       Declarations.ScenePanelTraceId,
                       "Creat CP '{0}' for '{1}'",
                       iLnsConfigProperty.Name,
                       _constLonMarkObjectBaseName);

                    iOpdParameter = new OpdParameter();
                    iOpdParameter.Name = Declarations.GetOpdParameterName("scenePanel3250.textBlockKeyScene2.Text");
                    iOpdParameter.ConfigProperty = iLnsConfigProperty;
                    iOpdParameter.StorageFormatType = StorageFormatTypes.UnsignedScalar;
                    iOpdParameter.ConversionCoefficient = 1d;
                    iOpdParameter.ConversionExponent = 0;
                    iOpdParameter.ConversionOffset = 0d;
                    iOpdParameter.BitPositionStart = 0;
                    iOpdParameter.BitLength = 8;
                    // Scene 2 defaults to 2 where scene 1 and the group address default to 1.
                    iOpdParameter.ValueDoubleDefault = 2d;
                    iOpdParameter.ValueDoubleInvalid = 0d;
                    iOpdParameter.ReadValue();
                    iOpdParameter.ParameterValueChanged += new OpdParameter.ParameterValueChangedEventHandler(opdParameter_ParameterValueChanged);

                    this.numUpDownKeyScene2.Parameter = iOpdParameter;
                    this.checkBoxKeyScene2.ParameterNumUpDown = this.numUpDownKeyScene2;

                    iOpdParameter.ValueDefaultString = iOpdParameter.ValueDoubleDefault.ToString();
                    this.numUpDownKeyScene2.GotFocus += new RoutedEventHandler(GotFocus_Event);
                    this.checkBoxKeyScene2.GotFocus += new RoutedEventHandler(GotFocus_Event);
                    opdParameters.Add(iOpdParameter);
                    lnsConfigProperties.Add(iLnsConfigProperty);
                }
                else // die Configuration property ist NICHT vorhanden(check == false) ODER es wurden zu viele/zu wenig LON-Punkte gefunden ODER die Datentypen der Network Variables stimmen nicht überein
                {
                    Declarations.GlobalTraceSource.TraceEvent(
                       System.Diagnostics.TraceEventType.Error,
                       Declarations.ScenePanelTraceId,
                       "Configuration property '{0}' could not be found and data point could not be created",
                       iLnsConfigProperty.Name);
                }


                //--- Scene groupAdress ---
                iLnsConfigProperty = new LnsConfigProperty();

                // Index 2 with the group-address key; the result is bound to the combo box pair
                // rather than a check box.
                check = iLnsConfigProperty.GetObject(
                    iLonMarkObjectInfo.LnsLonMarkObject,
                    LnsConfigProperty.DataPointScope.LonMarkObject_NetworkVariable,
                    2,
                    UCPTsceneGroupAdressNameKey,
                    0,
                    0);

                iLnsConfigProperty.Description = Declarations.GlobalConfiguration.GetLanguageTextByKey("scenePanel3250.ParameterDescription.UCPTsceneGroupAdress.Text");

                if (check) // ConfigurationProperty wurde gefunden UND Anzahl an LON-Punkten stimmen überein UND Datentypen der Network Variables stimmen
                {
                    Declarations.GlobalTraceSource.TraceEvent(
                       System.Diagnostics.TraceEventType.Verbose,
                       Declarations.ScenePanelTraceId,
                       "Creat CP '{0}' for '{1}'",
                       iLnsConfigProperty.Name,
                       _constLonMarkObjectBaseName);

                    iOpdParameter = new OpdParameter();
                    iOpdParameter.Name = Declarations.GetOpdParameterName("scenePanel3250.textBlockIRGroupAdress.Text");
                    iOpdParameter.ConfigProperty = iLnsConfigProperty;
                    iOpdParameter.StorageFormatType = StorageFormatTypes.UnsignedScalar;
                    iOpdParameter.ConversionCoefficient = 1d;
                    iOpdParameter.ConversionExponent = 0;
                    iOpdParameter.ConversionOffset = 0d;
                    iOpdParameter.BitPositionStart = 0;
                    iOpdParameter.BitLength = 8;
                    iOpdParameter.ValueDoubleDefault = 1d;
                    iOpdParameter.ValueDoubleInvalid = 0d;
                    iOpdParameter.ReadValue();
                    iOpdParameter.ParameterValueChanged += new OpdParameter.ParameterValueChangedEventHandler(opdParameter_ParameterValueChanged);

                    this.numUpDownScenePanelIRGroupAdress.Parameter = iOpdParameter;
                    // The combo box is linked to the editor first, so SetValueForInvalidItem on
                    // the next step can act on the bound parameter.
                    this.comboBoxScenePanelIRGroupAdress.ParameterNumUpDown = this.numUpDownScenePanelIRGroupAdress;

                    this.comboBoxScenePanelIRGroupAdress.SetValueForInvalidItem();
                    // Unlike the scenes, the default text is the combo box entry matching the
                    // default value 1, not the plain number.
                    iOpdParameter.ValueDefaultString = DevicePlugInWindow.GetComboBoxDefaultContent(this.comboBoxScenePanelIRGroupAdress, iOpdParameter.ValueDoubleDefault);
                    this.numUpDownScenePanelIRGroupAdress.GotFocus += new RoutedEventHandler(GotFocus_Event);
                    this.comboBoxScenePanelIRGroupAdress.GotFocus += new RoutedEventHandler(GotFocus_Event);
                    opdParameters.Add(iOpdParameter);
                    lnsConfigProperties.Add(iLnsConfigProperty);
                }
                else // die Configuration property ist NICHT vorhanden(check == false) ODER es wurden zu viele/zu wenig LON-Punkte gefunden ODER die Datentypen der Network Variables stimmen nicht überein
                {
                    Declarations.GlobalTraceSource.TraceEvent(
                       System.Diagnostics.TraceEventType.Error,
                       Declarations.ScenePanelTraceId,
                       "Configuration property '{0}' could not be found and data point could not be created",
                       iLnsConfigProperty.Name);
                }


                // Written back even if some or all lookups failed, in which case the lists are
                // shorter or empty.
                iLonMarkObjectInfo.LnsConfigProperties = lnsConfigProperties;
                iLonMarkObjectInfo.OpdParameters = opdParameters;

                // Refreshes all editors once binding is complete, so the values read above become
                // visible.
                ConditioningControls();
            }
        }

        #endregion

        #region event handlers

        private void scenePanel3250_Loaded(object sender, RoutedEventArgs e)
        {
            // Runs at most once per panel while localization succeeds; the type check skips any
            // other sender.
            if (sender is ScenePanel && !_isLanguageSet)
            {
                if (Declarations.GlobalConfiguration != null)
                {
                    // Anzeige der Texte der einzelnen Controls (alle Controls die vom Typ TextBlock, Button, Label oder GroupBox sind, siehe durchsuchende Funktion 'FrameworkElement')
                    Declarations.GlobalConfiguration.ResourcesToVisual(this, this.Name + ".", (Style)this.TryFindResource("YellowToolTip"));
                    // Set before SetHeader so that, even if header setup throws nothing, repeated
                    // Loaded events skip this block.
                    _isLanguageSet = true;
                    // Needs the localized resources just applied, so it is called after
                    // ResourcesToVisual and not in the constructor.
                    SetHeader();

                    // Both scene check boxes show the same localized text under the key for the
                    // invalid combo box item.
                    string invalidString = Declarations.GlobalConfiguration.GetLanguageTextByKey("comboBoxItem.Content.Invalid");
                    this.checkBoxKeyScene1.Content = invalidString;
                    this.checkBoxKeyScene2.Content = invalidString;

                    Declarations.GlobalTraceSource.TraceEvent(
                       System.Diagnostics.TraceEventType.Verbose,
                       Declarations.ScenePanelTraceId,
                       "{0} Loaded",
                       _constLonMarkObjectBaseName);
                }
            }
        }

        // ----------------
        // Event handler
        // ----------------

        private void GotFocus_Event(object sender, RoutedEventArgs e)
        {
            // Forwards every focus event from the bound controls, without filtering by control
            // type.
            OnParameterDescription(sender);
        }

        private void opdParameter_ParameterValueChanged(object sender, ParameterValueChangedEventArgs e)
        {
            // Only changes of the pending value are reported. All other change types are
            // dropped.
            if (e.ParameterValueChangeType == OpdParameter.ParameterValueChangeType.ParameterValueChangeTypePending)
            {
                // Carries only the parameter's name and one value, so subscribers tell the three
                // properties apart by name.
                ValueChangedEventArgs eventArg = new ValueChangedEventArgs();
                eventArg.OpdParameterName = e.Parameter.Name;
                // The pending value is what gets reported.
                eventArg.Value = e.Parameter.ValueDoublePending;
                OnValueChanged(eventArg);
            }
        }

        #endregion

        /// <summary>
        /// Ruft für alle enthaltenen Controls die Methode '.UpdateControl' auf
        /// </summary>
        internal void ConditioningControls()
        {
            // Refreshes all six editor controls in pairs, number editor first, whether or not
            // their property was found.
            Declarations.GlobalTraceSource.TraceEvent(
                  System.Diagnostics.TraceEventType.Verbose,
                  Declarations.ScenePanelTraceId,
                  "{0} ConditioningControls",
                  _constLonMarkObjectBaseName);

            this.numUpDownKeyScene1.UpdateControl();
            this.checkBoxKeyScene1.UpdateControl();

            this.numUpDownKeyScene2.UpdateControl();
            this.checkBoxKeyScene2.UpdateControl();


            this.numUpDownScenePanelIRGroupAdress.UpdateControl();
            this.comboBoxScenePanelIRGroupAdress.UpdateControl();

        }

        /// <summary>
        /// Builds the key "&lt;panel name&gt;.&lt;group box name&gt;.Text", uses the localized text
        /// as a format string and puts the object's name into {0}; for example the text "Scene {0}"
        /// and the name "Scene_1" give the header "Scene Scene_1".
        /// </summary>
        private void SetHeader()
        {
            if (_lonMarkObjectInfoCollection != null)
            {
                string lonMarkName = string.Empty;
                try
                {
                    // The same base-name lookup as in SetLnsConfigProperties; any exception here,
                    // from the text lookup or from the format is swallowed and the header stays
                    // unchanged.
                    lonMarkName = _lonMarkObjectInfoCollection[_constLonMarkObjectBaseName].LonMarkObjectName;

                    string header = Declarations.GlobalConfiguration.GetLanguageTextByKey(
                        String.Format("{0}.{1}.{2}",
                        this.Name,
                        this.groupBox3250.Name,
                        "Text"));

                    this.groupBox3250.Header = String.Format(header, lonMarkName);
                }
                catch
                {
                }
            }
        }
    }
}
