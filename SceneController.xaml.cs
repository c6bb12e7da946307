/*
 * Binds eight scene configuration properties of one LonMark object to a WPF page of number boxes,
 * check boxes and combo boxes, and passes focus and pending edits on to whoever listens. The
 * constructor fills the combo box items and keeps the base name, the collection and the window.
 * TryInitialize must run next: it finds the LonMark object by base name and, for each scene
 * property found, splits its bits into six OpdParameters that are read, bound to controls and
 * collected. Those collections replace the ones on the LonMark object, and then every control is
 * refreshed. On the first Loaded with a global configuration, tooltips, tab headers and scene
 * captions are localized once.
 */
using System;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;

using static bravoRix.Configuration;

namespace bravoRix
{
    /// <summary>
    /// Interaktionslogik für sceneController3251.xaml
    /// </summary>
    public partial class SceneController : UserControl
    {
        #region Konstanten

        /// <summary>
        /// Names of the eight scene configuration properties. Suffix 0 is looked up for scene 1 and
        /// suffix 7 for scene 8, and each is passed to GetObject with the same number as its last
        /// argument, so key suffix and index must move together.
        /// </summary>
        public const String UCPTsceneConfig0NameKey = "UCPTsceneConfig0";
        public const String UCPTsceneConfig1NameKey = "UCPTsceneConfig1";
        public const String UCPTsceneConfig2NameKey = "UCPTsceneConfig2";
        public const String UCPTsceneConfig3NameKey = "UCPTsceneConfig3";
        public const String UCPTsceneConfig4NameKey = "UCPTsceneConfig4";
        public const String UCPTsceneConfig5NameKey = "UCPTsceneConfig5";
        public const String UCPTsceneConfig6NameKey = "UCPTsceneConfig6";
        /// <summary>
        /// Scene 8's key. No code loops over these keys, so a ninth scene would need its own block
        /// in SetLnsConfigProperties and its own lines in ConditioningControls and
        /// SetContentForAllTextBlock.
        /// </summary>
        public const String UCPTsceneConfig7NameKey = "UCPTsceneConfig7";

        #endregion

        #region Felder

        //Felder, die bei der Erstellung der Controls mitgegeben werden
        private String _constLonMarkObjectBaseName = String.Empty;

        //Das LonMarkObject, um alle Daten auszulesen
        private LonMarkObjectInfoCollection _lonMarkObjectInfoCollection;

        //das DevicePlugInWindow um diverse Informationen aus dem Fenster auszulesen
        private DevicePlugInWindow _windowBase;

        //bool, ob die Sprachenressourcen gesetzt wurden, dies kann erst erfolgen nachdem das "Root(Application)"-Window 
        //instanziiert wurde und auf alle ResourcesDictionaries der ControlHierarchie zugegriffen werden kann
        private bool _isLanguageSet = false;

        #endregion

        /// <summary>
        /// Only stores the three values and fills the combo boxes; no lookup happens here, so a
        /// wrong base name or a missing LonMark object only shows up in TryInitialize. The fields
        /// copy the references as they are at this call, so if the caller later reassigns its
        /// variables the fields do not follow.
        /// </summary>
        public SceneController(String baseName, ref LonMarkObjectInfoCollection lonMarkObjectInfoCollection, ref DevicePlugInWindow windowBase)
            : base()
        {
            // Must run first: it creates the named controls that the two arrays below collect, and
            // before it those fields are null.
            this.InitializeComponent();

            // The switch state and RC setting function boxes list the same raw values as
            // RemoteControl's keys. The items and their texts are set ahead of TryInitialize,
            // which derives the default texts from them.
            ParameterComboBox[] switchStates = { comboBoxSzene1SwitchState, comboBoxSzene2SwitchState, comboBoxSzene3SwitchState, comboBoxSzene4SwitchState, comboBoxSzene5SwitchState, comboBoxSzene6SwitchState, comboBoxSzene7SwitchState, comboBoxSzene8SwitchState };
            // Both arrays are indexed by scene minus one and must stay the same length, because
            // the loop below takes its bound from switchStates alone but also indexes
            // rcSettingFunctions.
            ParameterComboBox[] rcSettingFunctions = { comboBoxSzene1RcSettingFunction, comboBoxSzene2RcSettingFunction, comboBoxSzene3RcSettingFunction, comboBoxSzene4RcSettingFunction, comboBoxSzene5RcSettingFunction, comboBoxSzene6RcSettingFunction, comboBoxSzene7RcSettingFunction, comboBoxSzene8RcSettingFunction };
            // Runs once per scene, 0 to 7, so all sixteen combo boxes get their items before any
            // OpdParameter asks one of them for a default text.
            for (int scene = 0; scene < switchStates.Length; scene++)
            {
                // The two kinds of box get different item ranges: switch state boxes up to
                // RemoteControl.SwitchStateMaxItemValue, RC setting function boxes up to
                // RemoteControl.RcSettingFunctionMaxItemValue.
                DevicePlugInWindow.AddValueItems(switchStates[scene], RemoteControl.SwitchStateMaxItemValue);
                DevicePlugInWindow.AddValueItems(rcSettingFunctions[scene], RemoteControl.RcSettingFunctionMaxItemValue);
                // Texts are assigned only after the value items of this box exist. The array slot
                // is passed by ref, so if the helper replaced the box, only the array entry would
                // change and the named field would still hold the old box.
                DevicePlugInWindow.SetContentForComboBoxItems(ref switchStates[scene]);
                DevicePlugInWindow.SetContentForComboBoxItems(ref rcSettingFunctions[scene]);
            }

            // Used as the key into the LonMark object collection, both in SetLnsConfigProperties
            // and again in SetHeader, and as the name in every trace line of this page.
            _constLonMarkObjectBaseName = baseName;
            // Read by SetLnsConfigProperties and SetHeader; TryInitialize refuses to start when it
            // is null.
            _lonMarkObjectInfoCollection = lonMarkObjectInfoCollection;
            // Only checked for null in TryInitialize by the code shown, but a null value still
            // stops initialization.
            _windowBase = windowBase;
            // Written at Verbose level, so it only appears when the trace source lets verbose
            // events through.
            Declarations.GlobalTraceSource.TraceEvent(TraceEventType.Verbose, Declarations.SceneControllerTraceId, "{0} created", baseName);
        }

        #region Events

        //dieser Event wird gefeuert, wenn der betreffende Gridrow den Focus erhält
        public event ParameterDescriptionEventHandler ParameterDescription;
        //Methode, um den Event zu feuern
        virtual internal void OnParameterDescription(Object sender)
        {
            // With no handler attached the focus change is dropped without any other effect.
            if (ParameterDescription != null)
            {
                // The sender passed on is the control that got focus, not this page, so the
                // listener can tell which parameter row to describe.
                ParameterDescription(sender);
            }
        }

        //Event wird gefeuert wenn sich der Wert der Zelle ändert
        public event bravoRix.ValueChangedEventHandler ValueChanged;
        //Methode, um den Event zu feuern
        virtual internal void OnValueChanged(ValueChangedEventArgs e)
        {
            // Without a handler the pending value is not reported anywhere else.
            if (ValueChanged != null)
            {
                // Unlike ParameterDescription, the sender here is the page itself; the parameter
                // name inside the arguments tells which field changed.
                ValueChanged(this, e);
            }
        }

        #endregion

        #region Methoden

        //Helferfunktion zum Einlesen des LonMarkObjektes und der ConfigPropertys,
        //vor allem für die Ausführung im Konstruktor notwendig
        public bool TryInitialize()
        {
            // The constructor only stores references, so this must be called before the page shows
            // any values. It returns false when either reference is null or when anything in
            // Initialize throws, as when the LonMark object is not in the collection; only the
            // exception message is traced. True only means Initialize ran to the end. That still
            // happens when some scene properties were not found.
            Declarations.GlobalTraceSource.TraceEvent(TraceEventType.Verbose, Declarations.SceneControllerTraceId, "{0} begin initialization", _constLonMarkObjectBaseName);
            // The try covers both the null check and Initialize, so the exception that
            // SetLnsConfigProperties rethrows from the LonMark object lookup ends up in the catch
            // below.
            try
            {
            // Either null reference stops the work before any control is bound or any collection
            // on the LonMark object is replaced.
            if ((_lonMarkObjectInfoCollection != null) && (_windowBase != null))
            {
                // Any exception thrown part way, such as from GetObject or ReadValue in a later
                // scene, leaves the earlier scenes' controls bound and the LonMark object's
                // collections as they were.
                this.Initialize();
                // Also written when the LonMark object came back null or when some scene
                // properties were missing, since Initialize reports neither.
                Declarations.GlobalTraceSource.TraceEvent(TraceEventType.Verbose, Declarations.SceneControllerTraceId, "{0} initialization succeed", _constLonMarkObjectBaseName);
            }
            else
            {
                // The message does not say which of the two references was null.
                Declarations.GlobalTraceSource.TraceEvent(TraceEventType.Error, Declarations.SceneControllerTraceId, "{0} initialization failed. Objekt (_lonMarkObjectInfoCollection or _windowBase) not found", _constLonMarkObjectBaseName);
                // Returns without throwing, so callers learn of the null reference only from the
                // false result and the trace.
                return false;
            }

            }
            catch (Exception ex)
            {
                // Only the message is traced, not the stack or any inner exception, so the failing
                // scene has to be found from the Verbose lines logged before it.
                Declarations.GlobalTraceSource.TraceEvent(TraceEventType.Error, Declarations.SceneControllerTraceId, "{0} initialization failed. Error message: {1}", _constLonMarkObjectBaseName, ex.Message);
                // The exception is swallowed here and goes no further than this return value.
                return false;
            }
            // Reached only when both references were set and Initialize returned normally.
            return true;
        }

        /// <summary>
        /// A single step; anything added here runs inside TryInitialize's try, so its exceptions
        /// also turn into a false result.
        /// </summary>
        private void Initialize()
        {
            //die LonMarkObjekte und Standardwerte setzen
            SetLnsConfigProperties();
        }

		/// <summary>
		/// For each of the eight scenes, asks the LonMark object for the scene's configuration
		/// property and, when found, defines six OpdParameters over adjacent bit fields of it:
		/// scene number at bits 0 to 15, switch value 16 to 23, switch state 24 to 31, RC setting
		/// function 32 to 39, RC setting value 40 to 47 and RC rotation value 48 to 63. Each
		/// parameter is read, subscribed, bound to its controls and collected; the property itself
		/// is collected after its six parameters. Missing scenes are only traced.
		/// </summary>
		private void SetLnsConfigProperties()
		{
            //nun werden die DatapointConfiguration und die OpdParameter angelegt
            LnsConfigProperties lnsConfigProperties = new LnsConfigProperties();
            // Both collections start empty and are only handed to the LonMark object at the very
            // end, so an exception part way leaves the object's previous collections in place.
            OpdParameters opdParameters = new OpdParameters();
            // Stays null if the indexer throws; the throw below then leaves this method anyway.
            LonMarkObjectInfo lonMarkObjectInfo = null;
            // Reused for every scene; each scene assigns a new instance before calling GetObject,
            // so one scene's result never carries over to the next.
            LnsConfigProperty lnsConfigProperty = null;
            // Reused for every field; each field starts from a new instance, because the previous
            // one has already been added to opdParameters and bound to a control.
            OpdParameter opdParameter = null;
            // Holds only the latest GetObject result; each scene overwrites it before testing it.
            bool ok = false;
            //zuerst muss das LonMarkObjektInfo-Objekt gesucht werden, wobei nur der Basename angegeben wird
            try
            {
                // A throwing indexer is passed on, so TryInitialize traces it and returns false;
                // no control gets a Parameter and the collections on the LonMark object are left
                // untouched.
                lonMarkObjectInfo = _lonMarkObjectInfoCollection[_constLonMarkObjectBaseName];
            }
            catch
            {
                // Has no effect outside this method, since the exception leaves it on the next
                // line.
                lonMarkObjectInfo = null;
                // A bare throw keeps the original stack trace for the catch in TryInitialize.
                throw;
            }
            // The indexer may also return null without throwing; then nothing is bound, the
            // LonMark object is not changed, ConditioningControls is not called here, and
            // TryInitialize still returns true.
            if (lonMarkObjectInfo != null)
            {
                // Fetched once and reused as the shown default for every field whose default
                // equals its invalid value, so the user sees the invalid text rather than a number
                // like 65535.
                String invalid = Declarations.GlobalConfiguration.GetLanguageTextByKey("comboBoxItem.Content.Invalid"); 

                //Szene 1
                lnsConfigProperty = new LnsConfigProperty();
                // Scene 1 uses key suffix 0 and last argument 0. Both count from 0, while the
                // parameter names and control names count from 1.
                ok = lnsConfigProperty.GetObject(lonMarkObjectInfo.LnsLonMarkObject, LnsConfigProperty.DataPointScope.LonMarkObject, 0, UCPTsceneConfig0NameKey, 0, 0);
                // When ok is false, none of scene 1's six parameters are created, its controls get
                // no Parameter, and only the else branch's trace runs.
                if (ok)
                {
                    // Logged once per found scene, before any of its parameters is read, so the
                    // last such line tells which scene was being processed if a later step throws.
                    Declarations.GlobalTraceSource.TraceEvent(TraceEventType.Verbose, Declarations.SceneControllerTraceId, "Creat CP '{0}' for '{1}'", lnsConfigProperty.Name, _constLonMarkObjectBaseName);

                    //SzeneNr
                    opdParameter = new OpdParameter();
                    // A shared text key plus the scene number 1 gives the name, so one key serves
                    // all eight scenes and the number keeps the names apart.
                    opdParameter.Name = Declarations.GetOpdParameterName("sceneController3251.ParameterName.SzeneNumber.Text", 1);
                    // All six parameters of a scene share this one property object; they differ
                    // only in bit position, bit length, conversion and defaults.
                    opdParameter.ConfigProperty = lnsConfigProperty;
                    // Every one of the six fields of every scene is stored as an unsigned scalar.
                    opdParameter.StorageFormatType = StorageFormatTypes.UnsignedScalar;
                    opdParameter.ConversionCoefficient = 1;
                    opdParameter.ConversionExponent = 0;
                    opdParameter.ConversionOffset = 0.0;
                    // Bits 0 to 15; the next field starts at 0 + 16 = 16.
                    opdParameter.BitPositionStart = 0;
                    opdParameter.BitLength = 16;
                    // Scene 1 defaults to number 1 and scene 2 to number 2; scenes 3 to 8 default
                    // to 65535, the same as the invalid value.
                    opdParameter.ValueDoubleDefault = 1.0;
                    // Shared by all eight scenes' number fields.
                    opdParameter.ValueDoubleInvalid = 65535.0;
                    // ReadValue runs before the handler is attached, so any change event raised
                    // during this first read never reaches ValueChanged.
                    opdParameter.ReadValue();

                    // From here on every change of this parameter goes through
                    // opdParameter_ParameterValueChanged, which forwards only pending ones.
                    opdParameter.ParameterValueChanged += this.opdParameter_ParameterValueChanged;

                    // The number box gets the parameter; its check box gets the number box instead
                    // and works through it.
                    numUpDownSzeneNumber1.Parameter = opdParameter;
                    checkBoxSzeneNumber1.ParameterNumUpDown = numUpDownSzeneNumber1;
                    // The default shows as the number's current-culture text; for 1.0 that is "1".
                    opdParameter.ValueDefaultString = opdParameter.ValueDoubleDefault.ToString();

                    // Both the number box and its check box report focus, so either one brings up
                    // the description of scene 1's number.
                    numUpDownSzeneNumber1.GotFocus += this.GotFocus_Event;
                    checkBoxSzeneNumber1.GotFocus += this.GotFocus_Event;

                    // Added in field order; this is the order the parameters have in the
                    // collection given to the LonMark object.
                    opdParameters.Add(opdParameter);

                    //SzeneSwitchValue
                    opdParameter = new OpdParameter();
                    // Same text key for the switch value in all scenes, told apart by the scene
                    // number 1.
                    opdParameter.Name = Declarations.GetOpdParameterName("sceneController3251.ParameterName.SzeneSwitchValue.Text", 1);
                    opdParameter.ConfigProperty = lnsConfigProperty;
                    opdParameter.StorageFormatType = StorageFormatTypes.UnsignedScalar;
                    // Coefficient 5 with exponent 1 scale the stored byte to the shown percentage;
                    // the RC setting value uses the same pair.
                    opdParameter.ConversionCoefficient = 5;
                    opdParameter.ConversionExponent = 1;
                    opdParameter.ConversionOffset = 0.0;
                    // Bits 16 to 23, directly after the 16 bits of the scene number; the next
                    // field starts at 16 + 8 = 24.
                    opdParameter.BitPositionStart = 16;
                    opdParameter.BitLength = 8;
                    // Scene 1 defaults to 70 and scene 2 to 30; scenes 3 to 8 default to 127.5,
                    // which is also the invalid value.
                    opdParameter.ValueDoubleDefault = 70.0;
                    // Shared by the switch value and the RC setting value of every scene.
                    opdParameter.ValueDoubleInvalid = 127.5;
                    // Read after all layout properties are set, since the read uses the bit
                    // position, length and conversion set above.
                    opdParameter.ReadValue();

                    opdParameter.ParameterValueChanged += this.opdParameter_ParameterValueChanged;

                    // Bound like the scene number: the number box holds the parameter and its
                    // check box holds the number box.
                    numUpDownSzene1SwitchValue.Parameter = opdParameter;
                    checkBoxSzene1SwitchValue.ParameterNumUpDown = numUpDownSzene1SwitchValue;
                    // A real default here, so it shows as "70" rather than the invalid text.
                    opdParameter.ValueDefaultString = opdParameter.ValueDoubleDefault.ToString();
                    // Percent; the RC setting value uses the same unit, the rotation value uses
                    // degrees, and the other three fields get none.
                    opdParameter.UnitString = "%";

                    // Number box and check box both raise the description for scene 1's switch
                    // value.
                    numUpDownSzene1SwitchValue.GotFocus += this.GotFocus_Event;
                    checkBoxSzene1SwitchValue.GotFocus += this.GotFocus_Event;

                    opdParameters.Add(opdParameter);

                    //SzeneSwitchState
                    opdParameter = new OpdParameter();
                    // Name for the switch state of scene 1, shown in a combo box rather than a
                    // number box.
                    opdParameter.Name = Declarations.GetOpdParameterName("sceneController3251.ParameterName.SzeneSwitchState.Text", 1);
                    opdParameter.ConfigProperty = lnsConfigProperty;
                    opdParameter.StorageFormatType = StorageFormatTypes.UnsignedScalar;
                    // No scaling: the stored byte is the combo box item value itself.
                    opdParameter.ConversionCoefficient = 1;
                    opdParameter.ConversionExponent = 0;
                    opdParameter.ConversionOffset = 0.0;
                    // Bits 24 to 31; next field starts at 24 + 8 = 32.
                    opdParameter.BitPositionStart = 24;
                    opdParameter.BitLength = 8;
                    // Scenes 1 and 2 default to 1; scenes 3 to 8 default to 2.
                    opdParameter.ValueDoubleDefault = 1.0;
                    // No ValueDoubleInvalid is assigned for the two combo box fields, only for the
                    // four numeric ones.
                    opdParameter.ReadValue();

                    // Subscribed after ReadValue, as for the numeric fields, so the first read
                    // raises nothing here.
                    opdParameter.ParameterValueChanged += this.opdParameter_ParameterValueChanged;

                    // Combo box fields have no check box partner; the box holds the parameter
                    // directly.
                    comboBoxSzene1SwitchState.Parameter = opdParameter;
                    // The default text comes from the items the constructor put into this box,
                    // found by the default value 1.0; an item with that value must therefore
                    // already exist.
                    opdParameter.ValueDefaultString = DevicePlugInWindow.GetComboBoxDefaultContent(this.comboBoxSzene1SwitchState, opdParameter.ValueDoubleDefault);
                    //für das Holen der Default-Werte für die Combobox notwendig (mehrsprachigkeit)
                    opdParameter.WpfControl = this.comboBoxSzene1SwitchState;

                    // Only the combo box reports focus for this field.
                    comboBoxSzene1SwitchState.GotFocus += this.GotFocus_Event;

                    // Third of six parameters added for scene 1.
                    opdParameters.Add(opdParameter);

                    //SzeneRcSettingFunction
                    opdParameter = new OpdParameter();
                    // Name for the RC setting function of scene 1, again shown in a combo box.
                    opdParameter.Name = Declarations.GetOpdParameterName("sceneController3251.ParameterName.SzeneRcSettingFunction.Text", 1);
                    opdParameter.ConfigProperty = lnsConfigProperty;
                    opdParameter.StorageFormatType = StorageFormatTypes.UnsignedScalar;
                    // No scaling, as for the switch state: the stored byte is the item value.
                    opdParameter.ConversionCoefficient = 1;
                    opdParameter.ConversionExponent = 0;
                    opdParameter.ConversionOffset = 0.0;
                    // Bits 32 to 39; next field starts at 32 + 8 = 40.
                    opdParameter.BitPositionStart = 32;
                    opdParameter.BitLength = 8;
                    // Every scene defaults to 6 here, so the RC setting function items must
                    // include the value 6.
                    opdParameter.ValueDoubleDefault = 6.0;
                    opdParameter.ReadValue();

                    opdParameter.ParameterValueChanged += this.opdParameter_ParameterValueChanged;

                    // Bound directly, with no check box.
                    comboBoxSzene1RcSettingFunction.Parameter = opdParameter;
                    // Looks up the text for 6.0 in this box's items, which come from
                    // RemoteControl.RcSettingFunctionMaxItemValue and not from the switch state
                    // range.
                    opdParameter.ValueDefaultString = DevicePlugInWindow.GetComboBoxDefaultContent(this.comboBoxSzene1RcSettingFunction, opdParameter.ValueDoubleDefault);
                    //für das Holen der Default-Werte für die Combobox notwendig (mehrsprachigkeit)
                    opdParameter.WpfControl = this.comboBoxSzene1RcSettingFunction;

                    // Only the combo box reports focus for this field.
                    comboBoxSzene1RcSettingFunction.GotFocus += this.GotFocus_Event;

                    opdParameters.Add(opdParameter);

                    //SzeneRcSettingValue
                    opdParameter = new OpdParameter();
                    // Name for the RC setting value of scene 1.
                    opdParameter.Name = Declarations.GetOpdParameterName("sceneController3251.ParameterName.SzeneRcSettingValue.Text", 1);
                    opdParameter.ConfigProperty = lnsConfigProperty;
                    opdParameter.StorageFormatType = StorageFormatTypes.UnsignedScalar;
                    // Same scaling pair as the switch value, coefficient 5 and exponent 1.
                    opdParameter.ConversionCoefficient = 5;
                    opdParameter.ConversionExponent = 1;
                    opdParameter.ConversionOffset = 0.0;
                    // Bits 40 to 47; next field starts at 40 + 8 = 48.
                    opdParameter.BitPositionStart = 40;
                    opdParameter.BitLength = 8;
                    // Default and invalid are both 127.5 in every scene, so this field starts out
                    // invalid everywhere.
                    opdParameter.ValueDoubleDefault = 127.5;
                    opdParameter.ValueDoubleInvalid = 127.5;
                    // The value read may differ from the default; the default only decides what is
                    // shown as the default text.
                    opdParameter.ReadValue();

                    opdParameter.ParameterValueChanged += this.opdParameter_ParameterValueChanged;

                    // Number box plus check box, as for the scene number and switch value.
                    numUpDownSzene1RcSettingValue.Parameter = opdParameter;
                    checkBoxSzene1RcSettingValue.ParameterNumUpDown = numUpDownSzene1RcSettingValue;
                    // The localized invalid text replaces "127.5", because this default equals the
                    // invalid value.
                    opdParameter.ValueDefaultString = invalid;
                    // Percent, like the switch value.
                    opdParameter.UnitString = "%";

                    // Both controls raise the description of scene 1's RC setting value.
                    numUpDownSzene1RcSettingValue.GotFocus += this.GotFocus_Event;
                    checkBoxSzene1RcSettingValue.GotFocus += this.GotFocus_Event;

                    opdParameters.Add(opdParameter);

                    //SzeneRcSettingRotationValue
                    opdParameter = new OpdParameter();
                    // Name for the RC rotation value of scene 1.
                    opdParameter.Name = Declarations.GetOpdParameterName("sceneController3251.ParameterName.SzeneRcSettingRotationValue.Text", 1);
                    opdParameter.ConfigProperty = lnsConfigProperty;
                    opdParameter.StorageFormatType = StorageFormatTypes.UnsignedScalar;
                    // Coefficient 2 and exponent 2, the only field with this pair.
                    opdParameter.ConversionCoefficient = 2;
                    opdParameter.ConversionExponent = 2;
                    opdParameter.ConversionOffset = 0.0;
                    // Bits 48 to 63, the last field: 48 + 16 = 64, so the six fields cover 64 bits
                    // with no gap and no overlap.
                    opdParameter.BitPositionStart = 48;
                    opdParameter.BitLength = 16;
                    // Default and invalid are both 655.34 in every scene, so this field also
                    // starts out invalid.
                    opdParameter.ValueDoubleDefault = 655.34;
                    opdParameter.ValueDoubleInvalid = 655.34;
                    // Last read of scene 1; all six fields of this property have now been read.
                    opdParameter.ReadValue();

                    opdParameter.ParameterValueChanged += this.opdParameter_ParameterValueChanged;

                    // Bound like the other numeric fields, number box plus check box.
                    numUpDownSzene1RcSettingRotationValue.Parameter = opdParameter;
                    checkBoxSzene1RcSettingRotationValue.ParameterNumUpDown = numUpDownSzene1RcSettingRotationValue;
                    // Invalid text instead of "655.34".
                    opdParameter.ValueDefaultString = invalid;
                    // The only field in degrees.
                    opdParameter.UnitString = "°";

                    // Both controls raise the description of scene 1's rotation value.
                    numUpDownSzene1RcSettingRotationValue.GotFocus += this.GotFocus_Event;
                    checkBoxSzene1RcSettingRotationValue.GotFocus += this.GotFocus_Event;

                    // Sixth and last parameter of scene 1.
                    opdParameters.Add(opdParameter);

                    // Added only when found and only after its six parameters, so
                    // lnsConfigProperties ends with at most eight entries, one per found scene, in
                    // scene order.
                    lnsConfigProperties.Add(lnsConfigProperty);
                }
                else
                {
                    // Scene 1's controls stay without a Parameter; ConditioningControls still
                    // calls UpdateControl on them later.
                    Declarations.GlobalTraceSource.TraceEvent(TraceEventType.Error, Declarations.SceneControllerTraceId, "Configuration property '{0}' could not be found and data point could not be created", lnsConfigProperty.Name);
                }

                //Szene 2
                lnsConfigProperty = new LnsConfigProperty();
                // Scene 2: key suffix 1 and last argument 1. Apart from the scene number in names
                // and controls, it differs from scene 1 only in its number default 2 and switch
                // value default 30.
                ok = lnsConfigProperty.GetObject(lonMarkObjectInfo.LnsLonMarkObject, LnsConfigProperty.DataPointScope.LonMarkObject, 0, UCPTsceneConfig1NameKey, 0, 1);
                // A missing scene 2 does not stop scenes 3 to 8; each scene is looked up on its
                // own.
                if (ok)
                {
                    Declarations.GlobalTraceSource.TraceEvent(TraceEventType.Verbose, Declarations.SceneControllerTraceId, "Creat CP '{0}' for '{1}'", lnsConfigProperty.Name, _constLonMarkObjectBaseName);

                    //SzeneNr
                    opdParameter = new OpdParameter();
                    // Same name key as scene 1, told apart by the number 2.
                    opdParameter.Name = Declarations.GetOpdParameterName("sceneController3251.ParameterName.SzeneNumber.Text", 2);
                    opdParameter.ConfigProperty = lnsConfigProperty;
                    opdParameter.StorageFormatType = StorageFormatTypes.UnsignedScalar;
                    opdParameter.ConversionCoefficient = 1;
                    opdParameter.ConversionExponent = 0;
                    opdParameter.ConversionOffset = 0.0;
                    opdParameter.BitPositionStart = 0;
                    opdParameter.BitLength = 16;
                    // Scene number 2, a real default shown as "2".
                    opdParameter.ValueDoubleDefault = 2.0;
                    opdParameter.ValueDoubleInvalid = 65535.0;
                    opdParameter.ReadValue();

                    opdParameter.ParameterValueChanged += this.opdParameter_ParameterValueChanged;

                    numUpDownSzeneNumber2.Parameter = opdParameter;
                    checkBoxSzeneNumber2.ParameterNumUpDown = numUpDownSzeneNumber2;
                    // Numeric default text, since 2.0 is not the invalid value.
                    opdParameter.ValueDefaultString = opdParameter.ValueDoubleDefault.ToString();

                    numUpDownSzeneNumber2.GotFocus += this.GotFocus_Event;
                    checkBoxSzeneNumber2.GotFocus += this.GotFocus_Event;

                    opdParameters.Add(opdParameter);

                    //SzeneSwitchValue
                    opdParameter = new OpdParameter();
                    opdParameter.Name = Declarations.GetOpdParameterName("sceneController3251.ParameterName.SzeneSwitchValue.Text", 2);
                    opdParameter.ConfigProperty = lnsConfigProperty;
                    opdParameter.StorageFormatType = StorageFormatTypes.UnsignedScalar;
                    opdParameter.ConversionCoefficient = 5;
                    opdParameter.ConversionExponent = 1;
                    opdParameter.ConversionOffset = 0.0;
                    opdParameter.BitPositionStart = 16;
                    opdParameter.BitLength = 8;
                    // Switch value 30, shown as "30".
                    opdParameter.ValueDoubleDefault = 30.0;
                    opdParameter.ValueDoubleInvalid = 127.5;
                    opdParameter.ReadValue();

                    opdParameter.ParameterValueChanged += this.opdParameter_ParameterValueChanged;

                    numUpDownSzene2SwitchValue.Parameter = opdParameter;
                    checkBoxSzene2SwitchValue.ParameterNumUpDown = numUpDownSzene2SwitchValue;
                    // Numeric default text again, as in scene 1.
                    opdParameter.ValueDefaultString = opdParameter.ValueDoubleDefault.ToString();
                    opdParameter.UnitString = "%";

                    numUpDownSzene2SwitchValue.GotFocus += this.GotFocus_Event;
                    checkBoxSzene2SwitchValue.GotFocus += this.GotFocus_Event;

                    opdParameters.Add(opdParameter);

                    //SzeneSwitchState
                    opdParameter = new OpdParameter();
                    opdParameter.Name = Declarations.GetOpdParameterName("sceneController3251.ParameterName.SzeneSwitchState.Text", 2);
                    opdParameter.ConfigProperty = lnsConfigProperty;
                    opdParameter.StorageFormatType = StorageFormatTypes.UnsignedScalar;
                    opdParameter.ConversionCoefficient = 1;
                    opdParameter.ConversionExponent = 0;
                    opdParameter.ConversionOffset = 0.0;
                    opdParameter.BitPositionStart = 24;
                    opdParameter.BitLength = 8;
                    // Switch state default 1, as in scene 1.
                    opdParameter.ValueDoubleDefault = 1.0;
                    opdParameter.ReadValue();

                    opdParameter.ParameterValueChanged += this.opdParameter_ParameterValueChanged;

                    comboBoxSzene2SwitchState.Parameter = opdParameter;
                    // Looked up in scene 2's own switch state box, which got the same items as
                    // scene 1's box.
                    opdParameter.ValueDefaultString = DevicePlugInWindow.GetComboBoxDefaultContent(this.comboBoxSzene2SwitchState, opdParameter.ValueDoubleDefault);
                    //für das Holen der Default-Werte für die Combobox notwendig (mehrsprachigkeit)
                    opdParameter.WpfControl = this.comboBoxSzene2SwitchState;

                    comboBoxSzene2SwitchState.GotFocus += this.GotFocus_Event;

                    opdParameters.Add(opdParameter);

                    //SzeneRcSettingFunction
                    opdParameter = new OpdParameter();
                    opdParameter.Name = Declarations.GetOpdParameterName("sceneController3251.ParameterName.SzeneRcSettingFunction.Text", 2);
                    opdParameter.ConfigProperty = lnsConfigProperty;
                    opdParameter.StorageFormatType = StorageFormatTypes.UnsignedScalar;
                    opdParameter.ConversionCoefficient = 1;
                    opdParameter.ConversionExponent = 0;
                    opdParameter.ConversionOffset = 0.0;
                    opdParameter.BitPositionStart = 32;
                    opdParameter.BitLength = 8;
                    // Default 6, as in every scene.
                    opdParameter.ValueDoubleDefault = 6.0;
                    opdParameter.ReadValue();

                    opdParameter.ParameterValueChanged += this.opdParameter_ParameterValueChanged;

                    comboBoxSzene2RcSettingFunction.Parameter = opdParameter;
                    opdParameter.ValueDefaultString = DevicePlugInWindow.GetComboBoxDefaultContent(this.comboBoxSzene2RcSettingFunction, opdParameter.ValueDoubleDefault);
                    //für das Holen der Default-Werte für die Combobox notwendig (mehrsprachigkeit)
                    opdParameter.WpfControl = this.comboBoxSzene2RcSettingFunction;

                    comboBoxSzene2RcSettingFunction.GotFocus += this.GotFocus_Event;

                    opdParameters.Add(opdParameter);

                    //SzeneRcSettingValue
                    opdParameter = new OpdParameter();
                    opdParameter.Name = Declarations.GetOpdParameterName("sceneController3251.ParameterName.SzeneRcSettingValue.Text", 2);
                    opdParameter.ConfigProperty = lnsConfigProperty;
                    opdParameter.StorageFormatType = StorageFormatTypes.UnsignedScalar;
                    opdParameter.ConversionCoefficient = 5;
                    opdParameter.ConversionExponent = 1;
                    opdParameter.ConversionOffset = 0.0;
                    opdParameter.BitPositionStart = 40;
                    opdParameter.BitLength = 8;
                    // Starts invalid, as in every scene.
                    opdParameter.ValueDoubleDefault = 127.5;
                    opdParameter.ValueDoubleInvalid = 127.5;
                    opdParameter.ReadValue();

                    opdParameter.ParameterValueChanged += this.opdParameter_ParameterValueChanged;

                    numUpDownSzene2RcSettingValue.Parameter = opdParameter;
                    checkBoxSzene2RcSettingValue.ParameterNumUpDown = numUpDownSzene2RcSettingValue;
                    // Invalid text, since default and invalid are equal.
                    opdParameter.ValueDefaultString = invalid;
                    opdParameter.UnitString = "%";

                    numUpDownSzene2RcSettingValue.GotFocus += this.GotFocus_Event;
                    checkBoxSzene2RcSettingValue.GotFocus += this.GotFocus_Event;

                    opdParameters.Add(opdParameter);

                    //SzeneRcSettingRotationValue
                    opdParameter = new OpdParameter();
                    opdParameter.Name = Declarations.GetOpdParameterName("sceneController3251.ParameterName.SzeneRcSettingRotationValue.Text", 2);
                    opdParameter.ConfigProperty = lnsConfigProperty;
                    opdParameter.StorageFormatType = StorageFormatTypes.UnsignedScalar;
                    opdParameter.ConversionCoefficient = 2;
                    opdParameter.ConversionExponent = 2;
                    opdParameter.ConversionOffset = 0.0;
                    opdParameter.BitPositionStart = 48;
                    opdParameter.BitLength = 16;
                    // Starts invalid, as in every scene.
                    opdParameter.ValueDoubleDefault = 655.34;
                    opdParameter.ValueDoubleInvalid = 655.34;
                    opdParameter.ReadValue();

                    opdParameter.ParameterValueChanged += this.opdParameter_ParameterValueChanged;

                    numUpDownSzene2RcSettingRotationValue.Parameter = opdParameter;
                    checkBoxSzene2RcSettingRotationValue.ParameterNumUpDown = numUpDownSzene2RcSettingRotationValue;
                    opdParameter.ValueDefaultString = invalid;
                    opdParameter.UnitString = "°";

                    numUpDownSzene2RcSettingRotationValue.GotFocus += this.GotFocus_Event;
                    checkBoxSzene2RcSettingRotationValue.GotFocus += this.GotFocus_Event;

                    opdParameters.Add(opdParameter);

                    // Collected only once all six parameters of scene 2 exist.
                    lnsConfigProperties.Add(lnsConfigProperty);
                }
                else
                {
                    // Scene 2's controls stay unbound; scenes 3 to 8 still follow.
                    Declarations.GlobalTraceSource.TraceEvent(TraceEventType.Error, Declarations.SceneControllerTraceId, "Configuration property '{0}' could not be found and data point could not be created", lnsConfigProperty.Name);
                }

                //Szene 3
                lnsConfigProperty = new LnsConfigProperty();
                // Scene 3: key suffix 2 and last argument 2. From here on the scene number and
                // switch value defaults equal their invalid values, so both show the invalid text,
                // and the switch state defaults to 2.
                ok = lnsConfigProperty.GetObject(lonMarkObjectInfo.LnsLonMarkObject, LnsConfigProperty.DataPointScope.LonMarkObject, 0, UCPTsceneConfig2NameKey, 0, 2);
                if (ok)
                {
                    Declarations.GlobalTraceSource.TraceEvent(TraceEventType.Verbose, Declarations.SceneControllerTraceId, "Creat CP '{0}' for '{1}'", lnsConfigProperty.Name, _constLonMarkObjectBaseName);

                    //SzeneNr
                    opdParameter = new OpdParameter();
                    opdParameter.Name = Declarations.GetOpdParameterName("sceneController3251.ParameterName.SzeneNumber.Text", 3);
                    opdParameter.ConfigProperty = lnsConfigProperty;
                    opdParameter.StorageFormatType = StorageFormatTypes.UnsignedScalar;
                    opdParameter.ConversionCoefficient = 1;
                    opdParameter.ConversionExponent = 0;
                    opdParameter.ConversionOffset = 0.0;
                    opdParameter.BitPositionStart = 0;
                    opdParameter.BitLength = 16;
                    // 65535 as both default and invalid, so scene 3's number starts as invalid.
                    opdParameter.ValueDoubleDefault = 65535.0;
                    opdParameter.ValueDoubleInvalid = 65535.0;
                    opdParameter.ReadValue();

                    opdParameter.ParameterValueChanged += this.opdParameter_ParameterValueChanged;

                    numUpDownSzeneNumber3.Parameter = opdParameter;
                    checkBoxSzeneNumber3.ParameterNumUpDown = numUpDownSzeneNumber3;
                    // The invalid text instead of "65535".
                    opdParameter.ValueDefaultString = invalid;

                    numUpDownSzeneNumber3.GotFocus += this.GotFocus_Event;
                    checkBoxSzeneNumber3.GotFocus += this.GotFocus_Event;

                    opdParameters.Add(opdParameter);

                    //SzeneSwitchValue
                    opdParameter = new OpdParameter();
                    opdParameter.Name = Declarations.GetOpdParameterName("sceneController3251.ParameterName.SzeneSwitchValue.Text", 3);
                    opdParameter.ConfigProperty = lnsConfigProperty;
                    opdParameter.StorageFormatType = StorageFormatTypes.UnsignedScalar;
                    opdParameter.ConversionCoefficient = 5;
                    opdParameter.ConversionExponent = 1;
                    opdParameter.ConversionOffset = 0.0;
                    opdParameter.BitPositionStart = 16;
                    opdParameter.BitLength = 8;
                    // 127.5 as both default and invalid, unlike the numeric defaults of scenes 1
                    // and 2.
                    opdParameter.ValueDoubleDefault = 127.5;
                    opdParameter.ValueDoubleInvalid = 127.5;
                    opdParameter.ReadValue();

                    opdParameter.ParameterValueChanged += this.opdParameter_ParameterValueChanged;

                    numUpDownSzene3SwitchValue.Parameter = opdParameter;
                    checkBoxSzene3SwitchValue.ParameterNumUpDown = numUpDownSzene3SwitchValue;
                    // Invalid text for the switch value, because its default equals its invalid
                    // value.
                    opdParameter.ValueDefaultString = invalid;
                    opdParameter.UnitString = "%";

                    numUpDownSzene3SwitchValue.GotFocus += this.GotFocus_Event;
                    checkBoxSzene3SwitchValue.GotFocus += this.GotFocus_Event;

                    opdParameters.Add(opdParameter);

                    //SzeneSwitchState
                    opdParameter = new OpdParameter();
                    opdParameter.Name = Declarations.GetOpdParameterName("sceneController3251.ParameterName.SzeneSwitchState.Text", 3);
                    opdParameter.ConfigProperty = lnsConfigProperty;
                    opdParameter.StorageFormatType = StorageFormatTypes.UnsignedScalar;
                    opdParameter.ConversionCoefficient = 1;
                    opdParameter.ConversionExponent = 0;
                    opdParameter.ConversionOffset = 0.0;
                    opdParameter.BitPositionStart = 24;
                    opdParameter.BitLength = 8;
                    // Switch state default 2 from scene 3 on, instead of 1.
                    opdParameter.ValueDoubleDefault = 2.0;
                    opdParameter.ReadValue();

                    opdParameter.ParameterValueChanged += this.opdParameter_ParameterValueChanged;

                    comboBoxSzene3SwitchState.Parameter = opdParameter;
                    // The text for item value 2 in scene 3's switch state box.
                    opdParameter.ValueDefaultString = DevicePlugInWindow.GetComboBoxDefaultContent(this.comboBoxSzene3SwitchState, opdParameter.ValueDoubleDefault);
                    //für das Holen der Default-Werte für die Combobox notwendig (mehrsprachigkeit)
                    opdParameter.WpfControl = this.comboBoxSzene3SwitchState;

                    comboBoxSzene3SwitchState.GotFocus += this.GotFocus_Event;

                    opdParameters.Add(opdParameter);

                    //SzeneRcSettingFunction
                    opdParameter = new OpdParameter();
                    opdParameter.Name = Declarations.GetOpdParameterName("sceneController3251.ParameterName.SzeneRcSettingFunction.Text", 3);
                    opdParameter.ConfigProperty = lnsConfigProperty;
                    opdParameter.StorageFormatType = StorageFormatTypes.UnsignedScalar;
                    opdParameter.ConversionCoefficient = 1;
                    opdParameter.ConversionExponent = 0;
                    opdParameter.ConversionOffset = 0.0;
                    opdParameter.BitPositionStart = 32;
                    opdParameter.BitLength = 8;
                    // RC setting function default 6, unchanged.
                    opdParameter.ValueDoubleDefault = 6.0;
                    opdParameter.ReadValue();

                    opdParameter.ParameterValueChanged += this.opdParameter_ParameterValueChanged;

                    comboBoxSzene3RcSettingFunction.Parameter = opdParameter;
                    opdParameter.ValueDefaultString = DevicePlugInWindow.GetComboBoxDefaultContent(this.comboBoxSzene3RcSettingFunction, opdParameter.ValueDoubleDefault);
                    //für das Holen der Default-Werte für die Combobox notwendig (mehrsprachigkeit)
                    opdParameter.WpfControl = this.comboBoxSzene3RcSettingFunction;

                    comboBoxSzene3RcSettingFunction.GotFocus += this.GotFocus_Event;

                    opdParameters.Add(opdParameter);

                    //SzeneRcSettingValue
                    opdParameter = new OpdParameter();
                    opdParameter.Name = Declarations.GetOpdParameterName("sceneController3251.ParameterName.SzeneRcSettingValue.Text", 3);
                    opdParameter.ConfigProperty = lnsConfigProperty;
                    opdParameter.StorageFormatType = StorageFormatTypes.UnsignedScalar;
                    opdParameter.ConversionCoefficient = 5;
                    opdParameter.ConversionExponent = 1;
                    opdParameter.ConversionOffset = 0.0;
                    opdParameter.BitPositionStart = 40;
                    opdParameter.BitLength = 8;
                    opdParameter.ValueDoubleDefault = 127.5;
                    opdParameter.ValueDoubleInvalid = 127.5;
                    opdParameter.ReadValue();

                    opdParameter.ParameterValueChanged += this.opdParameter_ParameterValueChanged;

                    numUpDownSzene3RcSettingValue.Parameter = opdParameter;
                    checkBoxSzene3RcSettingValue.ParameterNumUpDown = numUpDownSzene3RcSettingValue;
                    // Invalid text, as in all scenes.
                    opdParameter.ValueDefaultString = invalid;
                    opdParameter.UnitString = "%";

                    numUpDownSzene3RcSettingValue.GotFocus += this.GotFocus_Event;
                    checkBoxSzene3RcSettingValue.GotFocus += this.GotFocus_Event;

                    opdParameters.Add(opdParameter);

                    //SzeneRcSettingRotationValue
                    opdParameter = new OpdParameter();
                    opdParameter.Name = Declarations.GetOpdParameterName("sceneController3251.ParameterName.SzeneRcSettingRotationValue.Text", 3);
                    opdParameter.ConfigProperty = lnsConfigProperty;
                    opdParameter.StorageFormatType = StorageFormatTypes.UnsignedScalar;
                    opdParameter.ConversionCoefficient = 2;
                    opdParameter.ConversionExponent = 2;
                    opdParameter.ConversionOffset = 0.0;
                    opdParameter.BitPositionStart = 48;
                    opdParameter.BitLength = 16;
                    opdParameter.ValueDoubleDefault = 655.34;
                    opdParameter.ValueDoubleInvalid = 655.34;
                    opdParameter.ReadValue();

                    opdParameter.ParameterValueChanged += this.opdParameter_ParameterValueChanged;

                    numUpDownSzene3RcSettingRotationValue.Parameter = opdParameter;
                    checkBoxSzene3RcSettingRotationValue.ParameterNumUpDown = numUpDownSzene3RcSettingRotationValue;
                    // Invalid text, as in all scenes.
                    opdParameter.ValueDefaultString = invalid;
                    opdParameter.UnitString = "°";

                    numUpDownSzene3RcSettingRotationValue.GotFocus += this.GotFocus_Event;
                    checkBoxSzene3RcSettingRotationValue.GotFocus += this.GotFocus_Event;

                    opdParameters.Add(opdParameter);

                    // Added only when scene 3 was found.
                    lnsConfigProperties.Add(lnsConfigProperty);
                }
                else
                {
                    // Scene 3's controls stay unbound.
                    Declarations.GlobalTraceSource.TraceEvent(TraceEventType.Error, Declarations.SceneControllerTraceId, "Configuration property '{0}' could not be found and data point could not be created", lnsConfigProperty.Name);
                }

                //Szene 4
                lnsConfigProperty = new LnsConfigProperty();
                // Scene 4: key suffix 3 and last argument 3; its defaults are the same as scene
                // 3's.
                ok = lnsConfigProperty.GetObject(lonMarkObjectInfo.LnsLonMarkObject, LnsConfigProperty.DataPointScope.LonMarkObject, 0, UCPTsceneConfig3NameKey, 0, 3);
                if (ok)
                {
                    Declarations.GlobalTraceSource.TraceEvent(TraceEventType.Verbose, Declarations.SceneControllerTraceId, "Creat CP '{0}' for '{1}'", lnsConfigProperty.Name, _constLonMarkObjectBaseName);

                    //SzeneNr
                    opdParameter = new OpdParameter();
                    opdParameter.Name = Declarations.GetOpdParameterName("sceneController3251.ParameterName.SzeneNumber.Text", 4);
                    opdParameter.ConfigProperty = lnsConfigProperty;
                    opdParameter.StorageFormatType = StorageFormatTypes.UnsignedScalar;
                    opdParameter.ConversionCoefficient = 1;
                    opdParameter.ConversionExponent = 0;
                    opdParameter.ConversionOffset = 0.0;
                    opdParameter.BitPositionStart = 0;
                    opdParameter.BitLength = 16;
                    // Starts invalid, like scenes 3 to 8.
                    opdParameter.ValueDoubleDefault = 65535.0;
                    opdParameter.ValueDoubleInvalid = 65535.0;
                    opdParameter.ReadValue();

                    opdParameter.ParameterValueChanged += this.opdParameter_ParameterValueChanged;

                    numUpDownSzeneNumber4.Parameter = opdParameter;
                    checkBoxSzeneNumber4.ParameterNumUpDown = numUpDownSzeneNumber4;
                    // Invalid text for the number.
                    opdParameter.ValueDefaultString = invalid;

                    numUpDownSzeneNumber4.GotFocus += this.GotFocus_Event;
                    checkBoxSzeneNumber4.GotFocus += this.GotFocus_Event;

                    opdParameters.Add(opdParameter);

                    //SzeneSwitchValue
                    opdParameter = new OpdParameter();
                    opdParameter.Name = Declarations.GetOpdParameterName("sceneController3251.ParameterName.SzeneSwitchValue.Text", 4);
                    opdParameter.ConfigProperty = lnsConfigProperty;
                    opdParameter.StorageFormatType = StorageFormatTypes.UnsignedScalar;
                    opdParameter.ConversionCoefficient = 5;
                    opdParameter.ConversionExponent = 1;
                    opdParameter.ConversionOffset = 0.0;
                    opdParameter.BitPositionStart = 16;
                    opdParameter.BitLength = 8;
                    // Starts invalid, like scenes 3 to 8.
                    opdParameter.ValueDoubleDefault = 127.5;
                    opdParameter.ValueDoubleInvalid = 127.5;
                    opdParameter.ReadValue();

                    opdParameter.ParameterValueChanged += this.opdParameter_ParameterValueChanged;

                    numUpDownSzene4SwitchValue.Parameter = opdParameter;
                    checkBoxSzene4SwitchValue.ParameterNumUpDown = numUpDownSzene4SwitchValue;
                    // Invalid text for the switch value.
                    opdParameter.ValueDefaultString = invalid;
                    opdParameter.UnitString = "%";

                    numUpDownSzene4SwitchValue.GotFocus += this.GotFocus_Event;
                    checkBoxSzene4SwitchValue.GotFocus += this.GotFocus_Event;

                    opdParameters.Add(opdParameter);

                    //SzeneSwitchState
                    opdParameter = new OpdParameter();
                    opdParameter.Name = Declarations.GetOpdParameterName("sceneController3251.ParameterName.SzeneSwitchState.Text", 4);
                    opdParameter.ConfigProperty = lnsConfigProperty;
                    opdParameter.StorageFormatType = StorageFormatTypes.UnsignedScalar;
                    opdParameter.ConversionCoefficient = 1;
                    opdParameter.ConversionExponent = 0;
                    opdParameter.ConversionOffset = 0.0;
                    opdParameter.BitPositionStart = 24;
                    opdParameter.BitLength = 8;
                    // Switch state default 2.
                    opdParameter.ValueDoubleDefault = 2.0;
                    opdParameter.ReadValue();

                    opdParameter.ParameterValueChanged += this.opdParameter_ParameterValueChanged;

                    comboBoxSzene4SwitchState.Parameter = opdParameter;
                    // Default text from scene 4's own switch state box.
                    opdParameter.ValueDefaultString = DevicePlugInWindow.GetComboBoxDefaultContent(this.comboBoxSzene4SwitchState, opdParameter.ValueDoubleDefault);
                    //für das Holen der Default-Werte für die Combobox notwendig (mehrsprachigkeit)
                    opdParameter.WpfControl = this.comboBoxSzene4SwitchState;

                    comboBoxSzene4SwitchState.GotFocus += this.GotFocus_Event;

                    opdParameters.Add(opdParameter);

                    //SzeneRcSettingFunction
                    opdParameter = new OpdParameter();
                    opdParameter.Name = Declarations.GetOpdParameterName("sceneController3251.ParameterName.SzeneRcSettingFunction.Text", 4);
                    opdParameter.ConfigProperty = lnsConfigProperty;
                    opdParameter.StorageFormatType = StorageFormatTypes.UnsignedScalar;
                    opdParameter.ConversionCoefficient = 1;
                    opdParameter.ConversionExponent = 0;
                    opdParameter.ConversionOffset = 0.0;
                    opdParameter.BitPositionStart = 32;
                    opdParameter.BitLength = 8;
                    // RC setting function default 6.
                    opdParameter.ValueDoubleDefault = 6.0;
                    opdParameter.ReadValue();

                    opdParameter.ParameterValueChanged += this.opdParameter_ParameterValueChanged;

                    comboBoxSzene4RcSettingFunction.Parameter = opdParameter;
                    opdParameter.ValueDefaultString = DevicePlugInWindow.GetComboBoxDefaultContent(this.comboBoxSzene4RcSettingFunction, opdParameter.ValueDoubleDefault);
                    //für das Holen der Default-Werte für die Combobox notwendig (mehrsprachigkeit)
                    opdParameter.WpfControl = this.comboBoxSzene4RcSettingFunction;

                    comboBoxSzene4RcSettingFunction.GotFocus += this.GotFocus_Event;

                    opdParameters.Add(opdParameter);

                    //SzeneRcSettingValue
                    opdParameter = new OpdParameter();
                    opdParameter.Name = Declarations.GetOpdParameterName("sceneController3251.ParameterName.SzeneRcSettingValue.Text", 4);
                    opdParameter.ConfigProperty = lnsConfigProperty;
                    opdParameter.StorageFormatType = StorageFormatTypes.UnsignedScalar;
                    opdParameter.ConversionCoefficient = 5;
                    opdParameter.ConversionExponent = 1;
                    opdParameter.ConversionOffset = 0.0;
                    opdParameter.BitPositionStart = 40;
                    opdParameter.BitLength = 8;
                    opdParameter.ValueDoubleDefault = 127.5;
                    opdParameter.ValueDoubleInvalid = 127.5;
                    opdParameter.ReadValue();

                    opdParameter.ParameterValueChanged += this.opdParameter_ParameterValueChanged;

                    numUpDownSzene4RcSettingValue.Parameter = opdParameter;
                    checkBoxSzene4RcSettingValue.ParameterNumUpDown = numUpDownSzene4RcSettingValue;
                    // Invalid text for the RC setting value.
                    opdParameter.ValueDefaultString = invalid;
                    opdParameter.UnitString = "%";

                    numUpDownSzene4RcSettingValue.GotFocus += this.GotFocus_Event;
                    checkBoxSzene4RcSettingValue.GotFocus += this.GotFocus_Event;

                    opdParameters.Add(opdParameter);

                    //SzeneRcSettingRotationValue
                    opdParameter = new OpdParameter();
                    opdParameter.Name = Declarations.GetOpdParameterName("sceneController3251.ParameterName.SzeneRcSettingRotationValue.Text", 4);
                    opdParameter.ConfigProperty = lnsConfigProperty;
                    opdParameter.StorageFormatType = StorageFormatTypes.UnsignedScalar;
                    opdParameter.ConversionCoefficient = 2;
                    opdParameter.ConversionExponent = 2;
                    opdParameter.ConversionOffset = 0.0;
                    opdParameter.BitPositionStart = 48;
                    opdParameter.BitLength = 16;
                    opdParameter.ValueDoubleDefault = 655.34;
                    opdParameter.ValueDoubleInvalid = 655.34;
                    opdParameter.ReadValue();

                    opdParameter.ParameterValueChanged += this.opdParameter_ParameterValueChanged;

                    numUpDownSzene4RcSettingRotationValue.Parameter = opdParameter;
                    checkBoxSzene4RcSettingRotationValue.ParameterNumUpDown = numUpDownSzene4RcSettingRotationValue;
                    // Invalid text for the rotation value.
                    opdParameter.ValueDefaultString = invalid;
                    opdParameter.UnitString = "°";

                    numUpDownSzene4RcSettingRotationValue.GotFocus += this.GotFocus_Event;
                    checkBoxSzene4RcSettingRotationValue.GotFocus += this.GotFocus_Event;

                    opdParameters.Add(opdParameter);

                    // Added only when scene 4 was found.
                    lnsConfigProperties.Add(lnsConfigProperty);
                }
                else
                {
                    // Scene 4's controls stay unbound.
                    Declarations.GlobalTraceSource.TraceEvent(TraceEventType.Error, Declarations.SceneControllerTraceId, "Configuration property '{0}' could not be found and data point could not be created", lnsConfigProperty.Name);
                }

                //Szene 5
                lnsConfigProperty = new LnsConfigProperty();
                // Scene 5: key suffix 4 and last argument 4. It fills the controls on the second
                // tab, whose header SetHeader sets from the tabItemScene58 item.
                ok = lnsConfigProperty.GetObject(lonMarkObjectInfo.LnsLonMarkObject, LnsConfigProperty.DataPointScope.LonMarkObject, 0, UCPTsceneConfig4NameKey, 0, 4);
                if (ok)
                {
                    Declarations.GlobalTraceSource.TraceEvent(TraceEventType.Verbose, Declarations.SceneControllerTraceId, "Creat CP '{0}' for '{1}'", lnsConfigProperty.Name, _constLonMarkObjectBaseName);

                    //SzeneNr
                    opdParameter = new OpdParameter();
                    opdParameter.Name = Declarations.GetOpdParameterName("sceneController3251.ParameterName.SzeneNumber.Text", 5);
                    opdParameter.ConfigProperty = lnsConfigProperty;
                    opdParameter.StorageFormatType = StorageFormatTypes.UnsignedScalar;
                    opdParameter.ConversionCoefficient = 1;
                    opdParameter.ConversionExponent = 0;
                    opdParameter.ConversionOffset = 0.0;
                    opdParameter.BitPositionStart = 0;
                    opdParameter.BitLength = 16;
                    // Starts invalid, like scenes 3 to 8.
                    opdParameter.ValueDoubleDefault = 65535.0;
                    opdParameter.ValueDoubleInvalid = 65535.0;
                    opdParameter.ReadValue();

                    opdParameter.ParameterValueChanged += this.opdParameter_ParameterValueChanged;

                    numUpDownSzeneNumber5.Parameter = opdParameter;
                    checkBoxSzeneNumber5.ParameterNumUpDown = numUpDownSzeneNumber5;
                    // Invalid text for the number.
                    opdParameter.ValueDefaultString = invalid;

                    numUpDownSzeneNumber5.GotFocus += this.GotFocus_Event;
                    checkBoxSzeneNumber5.GotFocus += this.GotFocus_Event;

                    opdParameters.Add(opdParameter);

                    //SzeneSwitchValue
                    opdParameter = new OpdParameter();
                    opdParameter.Name = Declarations.GetOpdParameterName("sceneController3251.ParameterName.SzeneSwitchValue.Text", 5);
                    opdParameter.ConfigProperty = lnsConfigProperty;
                    opdParameter.StorageFormatType = StorageFormatTypes.UnsignedScalar;
                    opdParameter.ConversionCoefficient = 5;
                    opdParameter.ConversionExponent = 1;
                    opdParameter.ConversionOffset = 0.0;
                    opdParameter.BitPositionStart = 16;
                    opdParameter.BitLength = 8;
                    // Starts invalid.
                    opdParameter.ValueDoubleDefault = 127.5;
                    opdParameter.ValueDoubleInvalid = 127.5;
                    opdParameter.ReadValue();

                    opdParameter.ParameterValueChanged += this.opdParameter_ParameterValueChanged;

                    numUpDownSzene5SwitchValue.Parameter = opdParameter;
                    checkBoxSzene5SwitchValue.ParameterNumUpDown = numUpDownSzene5SwitchValue;
                    // Invalid text for the switch value.
                    opdParameter.ValueDefaultString = invalid;
                    opdParameter.UnitString = "%";

                    numUpDownSzene5SwitchValue.GotFocus += this.GotFocus_Event;
                    checkBoxSzene5SwitchValue.GotFocus += this.GotFocus_Event;

                    opdParameters.Add(opdParameter);

                    //SzeneSwitchState
                    opdParameter = new OpdParameter();
                    opdParameter.Name = Declarations.GetOpdParameterName("sceneController3251.ParameterName.SzeneSwitchState.Text", 5);
                    opdParameter.ConfigProperty = lnsConfigProperty;
                    opdParameter.StorageFormatType = StorageFormatTypes.UnsignedScalar;
                    opdParameter.ConversionCoefficient = 1;
                    opdParameter.ConversionExponent = 0;
                    opdParameter.ConversionOffset = 0.0;
                    opdParameter.BitPositionStart = 24;
                    opdParameter.BitLength = 8;
                    // Switch state default 2.
                    opdParameter.ValueDoubleDefault = 2.0;
                    opdParameter.ReadValue();

                    opdParameter.ParameterValueChanged += this.opdParameter_ParameterValueChanged;

                    comboBoxSzene5SwitchState.Parameter = opdParameter;
                    // Default text from scene 5's own switch state box.
                    opdParameter.ValueDefaultString = DevicePlugInWindow.GetComboBoxDefaultContent(this.comboBoxSzene5SwitchState, opdParameter.ValueDoubleDefault);
                    //für das Holen der Default-Werte für die Combobox notwendig (mehrsprachigkeit)
                    opdParameter.WpfControl = this.comboBoxSzene5SwitchState;

                    comboBoxSzene5SwitchState.GotFocus += this.GotFocus_Event;

                    opdParameters.Add(opdParameter);

                    //SzeneRcSettingFunction
                    opdParameter = new OpdParameter();
                    opdParameter.Name = Declarations.GetOpdParameterName("sceneController3251.ParameterName.SzeneRcSettingFunction.Text", 5);
                    opdParameter.ConfigProperty = lnsConfigProperty;
                    opdParameter.StorageFormatType = StorageFormatTypes.UnsignedScalar;
                    opdParameter.ConversionCoefficient = 1;
                    opdParameter.ConversionExponent = 0;
                    opdParameter.ConversionOffset = 0.0;
                    opdParameter.BitPositionStart = 32;
                    opdParameter.BitLength = 8;
                    // RC setting function default 6.
                    opdParameter.ValueDoubleDefault = 6.0;
                    opdParameter.ReadValue();

                    opdParameter.ParameterValueChanged += this.opdParameter_ParameterValueChanged;

                    comboBoxSzene5RcSettingFunction.Parameter = opdParameter;
                    opdParameter.ValueDefaultString = DevicePlugInWindow.GetComboBoxDefaultContent(this.comboBoxSzene5RcSettingFunction, opdParameter.ValueDoubleDefault);
                    //für das Holen der Default-Werte für die Combobox notwendig (mehrsprachigkeit)
                    opdParameter.WpfControl = this.comboBoxSzene5RcSettingFunction;

                    comboBoxSzene5RcSettingFunction.GotFocus += this.GotFocus_Event;

                    opdParameters.Add(opdParameter);

                    //SzeneRcSettingValue
                    opdParameter = new OpdParameter();
                    opdParameter.Name = Declarations.GetOpdParameterName("sceneController3251.ParameterName.SzeneRcSettingValue.Text", 5);
                    opdParameter.ConfigProperty = lnsConfigProperty;
                    opdParameter.StorageFormatType = StorageFormatTypes.UnsignedScalar;
                    opdParameter.ConversionCoefficient = 5;
                    opdParameter.ConversionExponent = 1;
                    opdParameter.ConversionOffset = 0.0;
                    opdParameter.BitPositionStart = 40;
                    opdParameter.BitLength = 8;
                    opdParameter.ValueDoubleDefault = 127.5;
                    opdParameter.ValueDoubleInvalid = 127.5;
                    opdParameter.ReadValue();

                    opdParameter.ParameterValueChanged += this.opdParameter_ParameterValueChanged;

                    numUpDownSzene5RcSettingValue.Parameter = opdParameter;
                    checkBoxSzene5RcSettingValue.ParameterNumUpDown = numUpDownSzene5RcSettingValue;
                    // Invalid text for the RC setting value.
                    opdParameter.ValueDefaultString = invalid;
                    opdParameter.UnitString = "%";

                    numUpDownSzene5RcSettingValue.GotFocus += this.GotFocus_Event;
                    checkBoxSzene5RcSettingValue.GotFocus += this.GotFocus_Event;

                    opdParameters.Add(opdParameter);

                    //SzeneRcSettingRotationValue
                    opdParameter = new OpdParameter();
                    opdParameter.Name = Declarations.GetOpdParameterName("sceneController3251.ParameterName.SzeneRcSettingRotationValue.Text", 5);
                    opdParameter.ConfigProperty = lnsConfigProperty;
                    opdParameter.StorageFormatType = StorageFormatTypes.UnsignedScalar;
                    opdParameter.ConversionCoefficient = 2;
                    opdParameter.ConversionExponent = 2;
                    opdParameter.ConversionOffset = 0.0;
                    opdParameter.BitPositionStart = 48;
                    opdParameter.BitLength = 16;
                    opdParameter.ValueDoubleDefault = 655.34;
                    opdParameter.ValueDoubleInvalid = 655.34;
                    opdParameter.ReadValue();

                    opdParameter.ParameterValueChanged += this.opdParameter_ParameterValueChanged;

                    numUpDownSzene5RcSettingRotationValue.Parameter = opdParameter;
                    checkBoxSzene5RcSettingRotationValue.ParameterNumUpDown = numUpDownSzene5RcSettingRotationValue;
                    // Invalid text for the rotation value.
                    opdParameter.ValueDefaultString = invalid;
                    opdParameter.UnitString = "°";

                    numUpDownSzene5RcSettingRotationValue.GotFocus += this.GotFocus_Event;
                    checkBoxSzene5RcSettingRotationValue.GotFocus += this.GotFocus_Event;

                    opdParameters.Add(opdParameter);

                    // Added only when scene 5 was found.
                    lnsConfigProperties.Add(lnsConfigProperty);
                }
                else
                {
                    // Scene 5's controls stay unbound.
                    Declarations.GlobalTraceSource.TraceEvent(TraceEventType.Error, Declarations.SceneControllerTraceId, "Configuration property '{0}' could not be found and data point could not be created", lnsConfigProperty.Name);
                }

                //Szene 6
                lnsConfigProperty = new LnsConfigProperty();
                // Scene 6: key suffix 5 and last argument 5; defaults as in scenes 3 to 5.
                ok = lnsConfigProperty.GetObject(lonMarkObjectInfo.LnsLonMarkObject, LnsConfigProperty.DataPointScope.LonMarkObject, 0, UCPTsceneConfig5NameKey, 0, 5);
                if (ok)
                {
                    Declarations.GlobalTraceSource.TraceEvent(TraceEventType.Verbose, Declarations.SceneControllerTraceId, "Creat CP '{0}' for '{1}'", lnsConfigProperty.Name, _constLonMarkObjectBaseName);

                    //SzeneNr
                    opdParameter = new OpdParameter();
                    opdParameter.Name = Declarations.GetOpdParameterName("sceneController3251.ParameterName.SzeneNumber.Text", 6);
                    opdParameter.ConfigProperty = lnsConfigProperty;
                    opdParameter.StorageFormatType = StorageFormatTypes.UnsignedScalar;
                    opdParameter.ConversionCoefficient = 1;
                    opdParameter.ConversionExponent = 0;
                    opdParameter.ConversionOffset = 0.0;
                    opdParameter.BitPositionStart = 0;
                    opdParameter.BitLength = 16;
                    // Starts invalid.
                    opdParameter.ValueDoubleDefault = 65535.0;
                    opdParameter.ValueDoubleInvalid = 65535.0;
                    opdParameter.ReadValue();

                    opdParameter.ParameterValueChanged += this.opdParameter_ParameterValueChanged;

                    numUpDownSzeneNumber6.Parameter = opdParameter;
                    checkBoxSzeneNumber6.ParameterNumUpDown = numUpDownSzeneNumber6;
                    // Invalid text for the number.
                    opdParameter.ValueDefaultString = invalid;

                    numUpDownSzeneNumber6.GotFocus += this.GotFocus_Event;
                    checkBoxSzeneNumber6.GotFocus += this.GotFocus_Event;

                    opdParameters.Add(opdParameter);

                    //SzeneSwitchValue
                    opdParameter = new OpdParameter();
                    opdParameter.Name = Declarations.GetOpdParameterName("sceneController3251.ParameterName.SzeneSwitchValue.Text", 6);
                    opdParameter.ConfigProperty = lnsConfigProperty;
                    opdParameter.StorageFormatType = StorageFormatTypes.UnsignedScalar;
                    opdParameter.ConversionCoefficient = 5;
                    opdParameter.ConversionExponent = 1;
                    opdParameter.ConversionOffset = 0.0;
                    opdParameter.BitPositionStart = 16;
                    opdParameter.BitLength = 8;
                    // Starts invalid.
                    opdParameter.ValueDoubleDefault = 127.5;
                    opdParameter.ValueDoubleInvalid = 127.5;
                    opdParameter.ReadValue();

                    opdParameter.ParameterValueChanged += this.opdParameter_ParameterValueChanged;

                    numUpDownSzene6SwitchValue.Parameter = opdParameter;
                    checkBoxSzene6SwitchValue.ParameterNumUpDown = numUpDownSzene6SwitchValue;
                    // Invalid text for the switch value.
                    opdParameter.ValueDefaultString = invalid;
                    opdParameter.UnitString = "%";

                    numUpDownSzene6SwitchValue.GotFocus += this.GotFocus_Event;
                    checkBoxSzene6SwitchValue.GotFocus += this.GotFocus_Event;

                    opdParameters.Add(opdParameter);

                    //SzeneSwitchState
                    opdParameter = new OpdParameter();
                    opdParameter.Name = Declarations.GetOpdParameterName("sceneController3251.ParameterName.SzeneSwitchState.Text", 6);
                    opdParameter.ConfigProperty = lnsConfigProperty;
                    opdParameter.StorageFormatType = StorageFormatTypes.UnsignedScalar;
                    opdParameter.ConversionCoefficient = 1;
                    opdParameter.ConversionExponent = 0;
                    opdParameter.ConversionOffset = 0.0;
                    opdParameter.BitPositionStart = 24;
                    opdParameter.BitLength = 8;
                    // Switch state default 2.
                    opdParameter.ValueDoubleDefault = 2.0;
                    opdParameter.ReadValue();

                    opdParameter.ParameterValueChanged += this.opdParameter_ParameterValueChanged;

                    comboBoxSzene6SwitchState.Parameter = opdParameter;
                    // Default text from scene 6's own switch state box.
                    opdParameter.ValueDefaultString = DevicePlugInWindow.GetComboBoxDefaultContent(this.comboBoxSzene6SwitchState, opdParameter.ValueDoubleDefault);
                    //für das Holen der Default-Werte für die Combobox notwendig (mehrsprachigkeit)
                    opdParameter.WpfControl = this.comboBoxSzene6SwitchState;

                    comboBoxSzene6SwitchState.GotFocus += this.GotFocus_Event;

                    opdParameters.Add(opdParameter);

                    //SzeneRcSettingFunction
                    opdParameter = new OpdParameter();
                    opdParameter.Name = Declarations.GetOpdParameterName("sceneController3251.ParameterName.SzeneRcSettingFunction.Text", 6);
                    opdParameter.ConfigProperty = lnsConfigProperty;
                    opdParameter.StorageFormatType = StorageFormatTypes.UnsignedScalar;
                    opdParameter.ConversionCoefficient = 1;
                    opdParameter.ConversionExponent = 0;
                    opdParameter.ConversionOffset = 0.0;
                    opdParameter.BitPositionStart = 32;
                    opdParameter.BitLength = 8;
                    // RC setting function default 6.
                    opdParameter.ValueDoubleDefault = 6.0;
                    opdParameter.ReadValue();

                    opdParameter.ParameterValueChanged += this.opdParameter_ParameterValueChanged;

                    comboBoxSzene6RcSettingFunction.Parameter = opdParameter;
                    opdParameter.ValueDefaultString = DevicePlugInWindow.GetComboBoxDefaultContent(this.comboBoxSzene6RcSettingFunction, opdParameter.ValueDoubleDefault);
                    //für das Holen der Default-Werte für die Combobox notwendig (mehrsprachigkeit)
                    opdParameter.WpfControl = this.comboBoxSzene6RcSettingFunction;

                    comboBoxSzene6RcSettingFunction.GotFocus += this.GotFocus_Event;

                    opdParameters.Add(opdParameter);

                    //SzeneRcSettingValue
                    opdParameter = new OpdParameter();
                    opdParameter.Name = Declarations.GetOpdParameterName("sceneController3251.ParameterName.SzeneRcSettingValue.Text", 6);
                    opdParameter.ConfigProperty = lnsConfigProperty;
                    opdParameter.StorageFormatType = StorageFormatTypes.UnsignedScalar;
                    opdParameter.ConversionCoefficient = 5;
                    opdParameter.ConversionExponent = 1;
                    opdParameter.ConversionOffset = 0.0;
                    opdParameter.BitPositionStart = 40;
                    opdParameter.BitLength = 8;
                    opdParameter.ValueDoubleDefault = 127.5;
                    opdParameter.ValueDoubleInvalid = 127.5;
                    opdParameter.ReadValue();

                    opdParameter.ParameterValueChanged += this.opdParameter_ParameterValueChanged;

                    numUpDownSzene6RcSettingValue.Parameter = opdParameter;
                    checkBoxSzene6RcSettingValue.ParameterNumUpDown = numUpDownSzene6RcSettingValue;
                    // Invalid text for the RC setting value.
                    opdParameter.ValueDefaultString = invalid;
                    opdParameter.UnitString = "%";

                    numUpDownSzene6RcSettingValue.GotFocus += this.GotFocus_Event;
                    checkBoxSzene6RcSettingValue.GotFocus += this.GotFocus_Event;

                    opdParameters.Add(opdParameter);

                    //SzeneRcSettingRotationValue
                    opdParameter = new OpdParameter();
                    opdParameter.Name = Declarations.GetOpdParameterName("sceneController3251.ParameterName.SzeneRcSettingRotationValue.Text", 6);
                    opdParameter.ConfigProperty = lnsConfigProperty;
                    opdParameter.StorageFormatType = StorageFormatTypes.UnsignedScalar;
                    opdParameter.ConversionCoefficient = 2;
                    opdParameter.ConversionExponent = 2;
                    opdParameter.ConversionOffset = 0.0;
                    opdParameter.BitPositionStart = 48;
                    opdParameter.BitLength = 16;
                    opdParameter.ValueDoubleDefault = 655.34;
                    opdParameter.ValueDoubleInvalid = 655.34;
                    opdParameter.ReadValue();

                    opdParameter.ParameterValueChanged += this.opdParameter_ParameterValueChanged;

                    numUpDownSzene6RcSettingRotationValue.Parameter = opdParameter;
                    checkBoxSzene6RcSettingRotationValue.ParameterNumUpDown = numUpDownSzene6RcSettingRotationValue;
                    // Invalid text for the rotation value.
                    opdParameter.ValueDefaultString = invalid;
                    opdParameter.UnitString = "°";

                    numUpDownSzene6RcSettingRotationValue.GotFocus += this.GotFocus_Event;
                    checkBoxSzene6RcSettingRotationValue.GotFocus += this.GotFocus_Event;

                    opdParameters.Add(opdParameter);

                    // Added only when scene 6 was found.
                    lnsConfigProperties.Add(lnsConfigProperty);
                }
                else
                {
                    // Scene 6's controls stay unbound.
                    Declarations.GlobalTraceSource.TraceEvent(TraceEventType.Error, Declarations.SceneControllerTraceId, "Configuration property '{0}' could not be found and data point could not be created", lnsConfigProperty.Name);
                }

                //Szene 7
                lnsConfigProperty = new LnsConfigProperty();
                // Scene 7: key suffix 6 and last argument 6; defaults as in scenes 3 to 6.
                ok = lnsConfigProperty.GetObject(lonMarkObjectInfo.LnsLonMarkObject, LnsConfigProperty.DataPointScope.LonMarkObject, 0, UCPTsceneConfig6NameKey, 0, 6);
                if (ok)
                {
                    Declarations.GlobalTraceSource.TraceEvent(TraceEventType.Verbose, Declarations.SceneControllerTraceId, "Creat CP '{0}' for '{1}'", lnsConfigProperty.Name, _constLonMarkObjectBaseName);

                    //SzeneNr
                    opdParameter = new OpdParameter();
                    opdParameter.Name = Declarations.GetOpdParameterName("sceneController3251.ParameterName.SzeneNumber.Text", 7);
                    opdParameter.ConfigProperty = lnsConfigProperty;
                    opdParameter.StorageFormatType = StorageFormatTypes.UnsignedScalar;
                    opdParameter.ConversionCoefficient = 1;
                    opdParameter.ConversionExponent = 0;
                    opdParameter.ConversionOffset = 0.0;
                    opdParameter.BitPositionStart = 0;
                    opdParameter.BitLength = 16;
                    // Starts invalid.
                    opdParameter.ValueDoubleDefault = 65535.0;
                    opdParameter.ValueDoubleInvalid = 65535.0;
                    opdParameter.ReadValue();

                    opdParameter.ParameterValueChanged += this.opdParameter_ParameterValueChanged;

                    numUpDownSzeneNumber7.Parameter = opdParameter;
                    checkBoxSzeneNumber7.ParameterNumUpDown = numUpDownSzeneNumber7;
                    // Invalid text for the number.
                    opdParameter.ValueDefaultString = invalid;

                    numUpDownSzeneNumber7.GotFocus += this.GotFocus_Event;
                    checkBoxSzeneNumber7.GotFocus += this.GotFocus_Event;

                    opdParameters.Add(opdParameter);

                    //SzeneSwitchValue
                    opdParameter = new OpdParameter();
                    opdParameter.Name = Declarations.GetOpdParameterName("sceneController3251.ParameterName.SzeneSwitchValue.Text", 7);
                    opdParameter.ConfigProperty = lnsConfigProperty;
                    opdParameter.StorageFormatType = StorageFormatTypes.UnsignedScalar;
                    opdParameter.ConversionCoefficient = 5;
                    opdParameter.ConversionExponent = 1;
                    opdParameter.ConversionOffset = 0.0;
                    opdParameter.BitPositionStart = 16;
                    opdParameter.BitLength = 8;
                    // Starts invalid.
                    opdParameter.ValueDoubleDefault = 127.5;
                    opdParameter.ValueDoubleInvalid = 127.5;
                    opdParameter.ReadValue();

                    opdParameter.ParameterValueChanged += this.opdParameter_ParameterValueChanged;

                    numUpDownSzene7SwitchValue.Parameter = opdParameter;
                    checkBoxSzene7SwitchValue.ParameterNumUpDown = numUpDownSzene7SwitchValue;
                    // Invalid text for the switch value.
                    opdParameter.ValueDefaultString = invalid;
                    opdParameter.UnitString = "%";

                    numUpDownSzene7SwitchValue.GotFocus += this.GotFocus_Event;
                    checkBoxSzene7SwitchValue.GotFocus += this.GotFocus_Event;

                    opdParameters.Add(opdParameter);

                    //SzeneSwitchState
                    opdParameter = new OpdParameter();
                    opdParameter.Name = Declarations.GetOpdParameterName("sceneController3251.ParameterName.SzeneSwitchState.Text", 7);
                    opdParameter.ConfigProperty = lnsConfigProperty;
                    opdParameter.StorageFormatType = StorageFormatTypes.UnsignedScalar;
                    opdParameter.ConversionCoefficient = 1;
                    opdParameter.ConversionExponent = 0;
                    opdParameter.ConversionOffset = 0.0;
                    opdParameter.BitPositionStart = 24;
                    opdParameter.BitLength = 8;
                    // Switch state default 2.
                    opdParameter.ValueDoubleDefault = 2.0;
                    opdParameter.ReadValue();

                    opdParameter.ParameterValueChanged += this.opdParameter_ParameterValueChanged;

                    comboBoxSzene7SwitchState.Parameter = opdParameter;
                    // Default text from scene 7's own switch state box.
                    opdParameter.ValueDefaultString = DevicePlugInWindow.GetComboBoxDefaultContent(this.comboBoxSzene7SwitchState, opdParameter.ValueDoubleDefault);
                    //für das Holen der Default-Werte für die Combobox notwendig (mehrsprachigkeit)
                    opdParameter.WpfControl = this.comboBoxSzene7SwitchState;

                    comboBoxSzene7SwitchState.GotFocus += this.GotFocus_Event;

                    opdParameters.Add(opdParameter);

                    //SzeneRcSettingFunction
                    opdParameter = new OpdParameter();
                    opdParameter.Name = Declarations.GetOpdParameterName("sceneController3251.ParameterName.SzeneRcSettingFunction.Text", 7);
                    opdParameter.ConfigProperty = lnsConfigProperty;
                    opdParameter.StorageFormatType = StorageFormatTypes.UnsignedScalar;
                    opdParameter.ConversionCoefficient = 1;
                    opdParameter.ConversionExponent = 0;
                    opdParameter.ConversionOffset = 0.0;
                    opdParameter.BitPositionStart = 32;
                    opdParameter.BitLength = 8;
                    // RC setting function default 6.
                    opdParameter.ValueDoubleDefault = 6.0;
                    opdParameter.ReadValue();

                    opdParameter.ParameterValueChanged += this.opdParameter_ParameterValueChanged;

                    comboBoxSzene7RcSettingFunction.Parameter = opdParameter;
                    opdParameter.ValueDefaultString = DevicePlugInWindow.GetComboBoxDefaultContent(this.comboBoxSzene7RcSettingFunction, opdParameter.ValueDoubleDefault);
                    //für das Holen der Default-Werte für die Combobox notwendig (mehrsprachigkeit)
                    opdParameter.WpfControl = this.comboBoxSzene7RcSettingFunction;

                    comboBoxSzene7RcSettingFunction.GotFocus += this.GotFocus_Event;

                    opdParameters.Add(opdParameter);

                    //SzeneRcSettingValue
                    opdParameter = new OpdParameter();
                    opdParameter.Name = Declarations.GetOpdParameterName("sceneController3251.ParameterName.SzeneRcSettingValue.Text", 7);
                    opdParameter.ConfigProperty = lnsConfigProperty;
                    opdParameter.StorageFormatType = StorageFormatTypes.UnsignedScalar;
                    opdParameter.ConversionCoefficient = 5;
                    opdParameter.ConversionExponent = 1;
                    opdParameter.ConversionOffset = 0.0;
                    opdParameter.BitPositionStart = 40;
                    opdParameter.BitLength = 8;
                    opdParameter.ValueDoubleDefault = 127.5;
                    opdParameter.ValueDoubleInvalid = 127.5;
                    opdParameter.ReadValue();

                    opdParameter.ParameterValueChanged += this.opdParameter_ParameterValueChanged;

                    numUpDownSzene7RcSettingValue.Parameter = opdParameter;
                    checkBoxSzene7RcSettingValue.ParameterNumUpDown = numUpDownSzene7RcSettingValue;
                    // Invalid text for the RC setting value.
                    opdParameter.ValueDefaultString = invalid;
                    opdParameter.UnitString = "%";

                    numUpDownSzene7RcSettingValue.GotFocus += this.GotFocus_Event;
                    checkBoxSzene7RcSettingValue.GotFocus += this.GotFocus_Event;

                    opdParameters.Add(opdParameter);

                    //SzeneRcSettingRotationValue
                    opdParameter = new OpdParameter();
                    opdParameter.Name = Declarations.GetOpdParameterName("sceneController3251.ParameterName.SzeneRcSettingRotationValue.Text", 7);
                    opdParameter.ConfigProperty = lnsConfigProperty;
                    opdParameter.StorageFormatType = StorageFormatTypes.UnsignedScalar;
                    opdParameter.ConversionCoefficient = 2;
                    opdParameter.ConversionExponent = 2;
                    opdParameter.ConversionOffset = 0.0;
                    opdParameter.BitPositionStart = 48;
                    opdParameter.BitLength = 16;
                    opdParameter.ValueDoubleDefault = 655.34;
                    opdParameter.ValueDoubleInvalid = 655.34;
                    opdParameter.ReadValue();

                    opdParameter.ParameterValueChanged += this.opdParameter_ParameterValueChanged;

                    numUpDownSzene7RcSettingRotationValue.Parameter = opdParameter;
                    checkBoxSzene7RcSettingRotationValue.ParameterNumUpDown = numUpDownSzene7RcSettingRotationValue;
                    // Invalid text for the rotation value.
                    opdParameter.ValueDefaultString = invalid;
                    opdParameter.UnitString = "°";

                    numUpDownSzene7RcSettingRotationValue.GotFocus += this.GotFocus_Event;
                    checkBoxSzene7RcSettingRotationValue.GotFocus += this.GotFocus_Event;

                    opdParameters.Add(opdParameter);

                    // Added only when scene 7 was found.
                    lnsConfigProperties.Add(lnsConfigProperty);
                }
                else
                {
                    // Scene 7's controls stay unbound.
                    Declarations.GlobalTraceSource.TraceEvent(TraceEventType.Error, Declarations.SceneControllerTraceId, "Configuration property '{0}' could not be found and data point could not be created", lnsConfigProperty.Name);
                }

                //Szene 8
                lnsConfigProperty = new LnsConfigProperty();
                // Scene 8: key suffix 7 and last argument 7, the last of the eight keys; defaults
                // as in scenes 3 to 7.
                ok = lnsConfigProperty.GetObject(lonMarkObjectInfo.LnsLonMarkObject, LnsConfigProperty.DataPointScope.LonMarkObject, 0, UCPTsceneConfig7NameKey, 0, 7);
                if (ok)
                {
                    Declarations.GlobalTraceSource.TraceEvent(TraceEventType.Verbose, Declarations.SceneControllerTraceId, "Creat CP '{0}' for '{1}'", lnsConfigProperty.Name, _constLonMarkObjectBaseName);

                    //SzeneNr
                    opdParameter = new OpdParameter();
                    opdParameter.Name = Declarations.GetOpdParameterName("sceneController3251.ParameterName.SzeneNumber.Text", 8);
                    opdParameter.ConfigProperty = lnsConfigProperty;
                    opdParameter.StorageFormatType = StorageFormatTypes.UnsignedScalar;
                    opdParameter.ConversionCoefficient = 1;
                    opdParameter.ConversionExponent = 0;
                    opdParameter.ConversionOffset = 0.0;
                    opdParameter.BitPositionStart = 0;
                    opdParameter.BitLength = 16;
                    // Starts invalid.
                    opdParameter.ValueDoubleDefault = 65535.0;
                    opdParameter.ValueDoubleInvalid = 65535.0;
                    opdParameter.ReadValue();

                    opdParameter.ParameterValueChanged += this.opdParameter_ParameterValueChanged;

                    numUpDownSzeneNumber8.Parameter = opdParameter;
                    checkBoxSzeneNumber8.ParameterNumUpDown = numUpDownSzeneNumber8;
                    // Invalid text for the number.
                    opdParameter.ValueDefaultString = invalid;

                    numUpDownSzeneNumber8.GotFocus += this.GotFocus_Event;
                    checkBoxSzeneNumber8.GotFocus += this.GotFocus_Event;

                    opdParameters.Add(opdParameter);

                    //SzeneSwitchValue
                    opdParameter = new OpdParameter();
                    opdParameter.Name = Declarations.GetOpdParameterName("sceneController3251.ParameterName.SzeneSwitchValue.Text", 8);
                    opdParameter.ConfigProperty = lnsConfigProperty;
                    opdParameter.StorageFormatType = StorageFormatTypes.UnsignedScalar;
                    opdParameter.ConversionCoefficient = 5;
                    opdParameter.ConversionExponent = 1;
                    opdParameter.ConversionOffset = 0.0;
                    opdParameter.BitPositionStart = 16;
                    opdParameter.BitLength = 8;
                    // Starts invalid.
                    opdParameter.ValueDoubleDefault = 127.5;
                    opdParameter.ValueDoubleInvalid = 127.5;
                    opdParameter.ReadValue();

                    opdParameter.ParameterValueChanged += this.opdParameter_ParameterValueChanged;

                    numUpDownSzene8SwitchValue.Parameter = opdParameter;
                    checkBoxSzene8SwitchValue.ParameterNumUpDown = numUpDownSzene8SwitchValue;
                    // Invalid text for the switch value.
                    opdParameter.ValueDefaultString = invalid;
                    opdParameter.UnitString = "%";

                    numUpDownSzene8SwitchValue.GotFocus += this.GotFocus_Event;
                    checkBoxSzene8SwitchValue.GotFocus += this.GotFocus_Event;
                    
                    opdParameters.Add(opdParameter);

                    //SzeneSwitchState
                    opdParameter = new OpdParameter();
                    opdParameter.Name = Declarations.GetOpdParameterName("sceneController3251.ParameterName.SzeneSwitchState.Text", 8);
                    opdParameter.ConfigProperty = lnsConfigProperty;
                    opdParameter.StorageFormatType = StorageFormatTypes.UnsignedScalar;
                    opdParameter.ConversionCoefficient = 1;
                    opdParameter.ConversionExponent = 0;
                    opdParameter.ConversionOffset = 0.0;
                    opdParameter.BitPositionStart = 24;
                    opdParameter.BitLength = 8;
                    // Switch state default 2.
                    opdParameter.ValueDoubleDefault = 2.0;
                    opdParameter.ReadValue();

                    opdParameter.ParameterValueChanged += this.opdParameter_ParameterValueChanged;

                    comboBoxSzene8SwitchState.Parameter = opdParameter;
                    // Default text from scene 8's own switch state box.
                    opdParameter.ValueDefaultString = DevicePlugInWindow.GetComboBoxDefaultContent(this.comboBoxSzene8SwitchState, opdParameter.ValueDoubleDefault);
                    //für das Holen der Default-Werte für die Combobox notwendig (mehrsprachigkeit)
                    opdParameter.WpfControl = this.comboBoxSzene8SwitchState;

                    comboBoxSzene8SwitchState.GotFocus += this.GotFocus_Event;

                    opdParameters.Add(opdParameter);

                    //SzeneRcSettingFunction
                    opdParameter = new OpdParameter();
                    opdParameter.Name = Declarations.GetOpdParameterName("sceneController3251.ParameterName.SzeneRcSettingFunction.Text", 8);
                    opdParameter.ConfigProperty = lnsConfigProperty;
                    opdParameter.StorageFormatType = StorageFormatTypes.UnsignedScalar;
                    opdParameter.ConversionCoefficient = 1;
                    opdParameter.ConversionExponent = 0;
                    opdParameter.ConversionOffset = 0.0;
                    opdParameter.BitPositionStart = 32;
                    opdParameter.BitLength = 8;
                    // RC setting function default 6.
                    opdParameter.ValueDoubleDefault = 6.0;
                    opdParameter.ReadValue();

                    opdParameter.ParameterValueChanged += this.opdParameter_ParameterValueChanged;

                    comboBoxSzene8RcSettingFunction.Parameter = opdParameter;
                    opdParameter.ValueDefaultString = DevicePlugInWindow.GetComboBoxDefaultContent(this.comboBoxSzene8RcSettingFunction, opdParameter.ValueDoubleDefault);
                    //für das Holen der Default-Werte für die Combobox notwendig (mehrsprachigkeit)
                    opdParameter.WpfControl = this.comboBoxSzene8RcSettingFunction;

                    comboBoxSzene8RcSettingFunction.GotFocus += this.GotFocus_Event;

                    opdParameters.Add(opdParameter);

                    //SzeneRcSettingValue
                    opdParameter = new OpdParameter();
                    opdParameter.Name = Declarations.GetOpdParameterName("sceneController3251.ParameterName.SzeneRcSettingValue.Text", 8);
                    opdParameter.ConfigProperty = lnsConfigProperty;
                    opdParameter.StorageFormatType = StorageFormatTypes.UnsignedScalar;
                    opdParameter.ConversionCoefficient = 5;
                    opdParameter.ConversionExponent = 1;
                    opdParameter.ConversionOffset = 0.0;
                    opdParameter.BitPositionStart = 40;
                    opdParameter.BitLength = 8;
                    opdParameter.ValueDoubleDefault = 127.5;
                    opdParameter.ValueDoubleInvalid = 127.5;
                    opdParameter.ReadValue();

                    opdParameter.ParameterValueChanged += this.opdParameter_ParameterValueChanged;

                    numUpDownSzene8RcSettingValue.Parameter = opdParameter;
                    checkBoxSzene8RcSettingValue.ParameterNumUpDown = numUpDownSzene8RcSettingValue;
                    // Invalid text for the RC setting value.
                    opdParameter.ValueDefaultString = invalid;
                    opdParameter.UnitString = "%";

                    numUpDownSzene8RcSettingValue.GotFocus += this.GotFocus_Event;
                    checkBoxSzene8RcSettingValue.GotFocus += this.GotFocus_Event;

                    opdParameters.Add(opdParameter);

                    //SzeneRcSettingRotationValue
                    opdParameter = new OpdParameter();
                    opdParameter.Name = Declarations.GetOpdParameterName("sceneController3251.ParameterName.SzeneRcSettingRotationValue.Text", 8);
                    opdParameter.ConfigProperty = lnsConfigProperty;
                    opdParameter.StorageFormatType = StorageFormatTypes.UnsignedScalar;
                    opdParameter.ConversionCoefficient = 2;
                    opdParameter.ConversionExponent = 2;
                    opdParameter.ConversionOffset = 0.0;
                    opdParameter.BitPositionStart = 48;
                    opdParameter.BitLength = 16;
                    opdParameter.ValueDoubleDefault = 655.34;
                    opdParameter.ValueDoubleInvalid = 655.34;
                    opdParameter.ReadValue();

                    opdParameter.ParameterValueChanged += this.opdParameter_ParameterValueChanged;

                    numUpDownSzene8RcSettingRotationValue.Parameter = opdParameter;
                    checkBoxSzene8RcSettingRotationValue.ParameterNumUpDown = numUpDownSzene8RcSettingRotationValue;
                    // Invalid text for the rotation value.
                    opdParameter.ValueDefaultString = invalid;
                    opdParameter.UnitString = "°";

                    numUpDownSzene8RcSettingRotationValue.GotFocus += this.GotFocus_Event;
                    checkBoxSzene8RcSettingRotationValue.GotFocus += this.GotFocus_Event;

                    opdParameters.Add(opdParameter);

                    // With all eight scenes found, lnsConfigProperties now holds 8 entries and
                    // opdParameters 8 × 6 = 48.
                    lnsConfigProperties.Add(lnsConfigProperty);
                }
                else
                {
                    // Scene 8's controls stay unbound; processing still goes on to the assignments
                    // below.
                    Declarations.GlobalTraceSource.TraceEvent(TraceEventType.Error, Declarations.SceneControllerTraceId, "Configuration property '{0}' could not be found and data point could not be created", lnsConfigProperty.Name);
                }

                // Replaces whatever the LonMark object held, even with empty collections when no
                // scene was found. Both are assigned only after all eight scenes have been
                // processed.
                lonMarkObjectInfo.LnsConfigProperties = lnsConfigProperties;
                // Holds only the parameters of found scenes, six per scene, in scene and field
                // order.
                lonMarkObjectInfo.OpdParameters = opdParameters;

                //die Controls, die manuell dargestellt werden müssen für
                //das nachfolgende Prozedere konditionieren
                ConditioningControls();
            }
		}

		/// <summary>
		/// Can run on every Loaded event; the flag makes the localization happen once, since WPF
		/// can raise Loaded again when the page leaves and re-enters the visual tree.
		/// </summary>
		private void sceneController3251_Loaded(object sender, RoutedEventArgs e)
		{
			// The handler belongs to this page, so the sender is normally the page itself; any
			// other sender is ignored.
			if (sender is SceneController)
			{
                // Without a global configuration nothing is localized and the flag stays false, so
                // a later Loaded tries again. This check also covers the GlobalConfiguration calls
                // in SetHeader and SetContentForAllTextBlock.
                if (!_isLanguageSet && Declarations.GlobalConfiguration != null)
                {
                    //die Strings aus den Ressourcen holen und für die ToolTips verwenden
                    Declarations.GlobalConfiguration.ResourcesToVisual(this, this.Name + ".", this.TryFindResource("YellowToolTip") as Style);
                    // Set before SetHeader and SetContentForAllTextBlock run, so an exception in
                    // either one still leaves the page marked as localized.
                    _isLanguageSet = true;

                    // Needs the collection and base name from the constructor; it does not depend
                    // on TryInitialize having run.
                    SetHeader();

                    // Overwrites the scene captions and scene 1's check box content with localized
                    // text.
                    SetContentForAllTextBlock();

                    // Logged only on the localizing pass, not on later Loaded events.
                    Declarations.GlobalTraceSource.TraceEvent(TraceEventType.Verbose, Declarations.SceneControllerTraceId, "{0} Loaded", _constLonMarkObjectBaseName);
                }
			}
		}
        #endregion

        //dieser Event wird gefeuert, wenn die Controls den Focus erhalten, die die Beschreibung des Parameters ermöglichen
        private void GotFocus_Event(object sender, RoutedEventArgs e)
        {
            // Hands on the control that got focus, so the listener receives the number box, check
            // box or combo box itself.
            OnParameterDescription(sender);
        }

        /// <summary>
        /// Attached to every OpdParameter created in SetLnsConfigProperties, after its first
        /// ReadValue, so one handler serves all 48 possible parameters.
        /// </summary>
        private void opdParameter_ParameterValueChanged(object sender, ParameterValueChangedEventArgs e)
        {
            // Only user edits are reported, with the pending value, so the window can enable
            // Write.
            if (e.ParameterValueChangeType == OpdParameter.ParameterValueChangeType.ParameterValueChangeTypePending)
            {
                // Built fresh for each pending change.
                ValueChangedEventArgs eventArg = new ValueChangedEventArgs();
                // The name built from the scene number, such as scene 2's switch value, is what
                // tells listeners which field changed.
                eventArg.OpdParameterName = e.Parameter.Name;
                // The pending value is sent, not the value held from the last read.
                eventArg.Value = e.Parameter.ValueDoublePending;
                // Reaches ValueChanged listeners with this page as the sender.
                this.OnValueChanged(eventArg);
            }
        }

        /// <summary>
        /// Calls UpdateControl on all 80 controls, ten per scene, in the same field order in which
        /// SetLnsConfigProperties binds them. It runs for every scene whether or not that scene's
        /// property was found, and it is internal so the hosting code can call it again to refresh
        /// the page.
        /// </summary>
        internal void ConditioningControls()
        {
            // Logged on every call, including calls from outside SetLnsConfigProperties.
            Declarations.GlobalTraceSource.TraceEvent(TraceEventType.Verbose, Declarations.SceneControllerTraceId, "{0} ConditioningControls", _constLonMarkObjectBaseName);

            //Szene 1
            numUpDownSzeneNumber1.UpdateControl();
            // Each check box is updated right after the number box it refers to through
            // ParameterNumUpDown.
            checkBoxSzeneNumber1.UpdateControl();
            numUpDownSzene1SwitchValue.UpdateControl();
            checkBoxSzene1SwitchValue.UpdateControl();
            // The two combo boxes have no check box partner, so each is updated alone.
            comboBoxSzene1SwitchState.UpdateControl();
            comboBoxSzene1RcSettingFunction.UpdateControl();
            // RC setting value pair, updated like the scene number pair.
            numUpDownSzene1RcSettingValue.UpdateControl();
            checkBoxSzene1RcSettingValue.UpdateControl();
            // Last pair of scene 1: rotation value number box, then its check box.
            numUpDownSzene1RcSettingRotationValue.UpdateControl();
            checkBoxSzene1RcSettingRotationValue.UpdateControl();

            //Szene 2
            numUpDownSzeneNumber2.UpdateControl();
            // Scene 2 follows the same ten-control order as scene 1.
            checkBoxSzeneNumber2.UpdateControl();
            numUpDownSzene2SwitchValue.UpdateControl();
            checkBoxSzene2SwitchValue.UpdateControl();
            // Scene 2's switch state and RC setting function boxes.
            comboBoxSzene2SwitchState.UpdateControl();
            comboBoxSzene2RcSettingFunction.UpdateControl();
            numUpDownSzene2RcSettingValue.UpdateControl();
            checkBoxSzene2RcSettingValue.UpdateControl();
            numUpDownSzene2RcSettingRotationValue.UpdateControl();
            checkBoxSzene2RcSettingRotationValue.UpdateControl();

            //Szene 3
            numUpDownSzeneNumber3.UpdateControl();
            // Scene 3, same order.
            checkBoxSzeneNumber3.UpdateControl();
            numUpDownSzene3SwitchValue.UpdateControl();
            checkBoxSzene3SwitchValue.UpdateControl();
            // Scene 3's combo boxes.
            comboBoxSzene3SwitchState.UpdateControl();
            comboBoxSzene3RcSettingFunction.UpdateControl();
            numUpDownSzene3RcSettingValue.UpdateControl();
            checkBoxSzene3RcSettingValue.UpdateControl();
            numUpDownSzene3RcSettingRotationValue.UpdateControl();
            checkBoxSzene3RcSettingRotationValue.UpdateControl();

            //Szene 4
            numUpDownSzeneNumber4.UpdateControl();
            // Scene 4, same order.
            checkBoxSzeneNumber4.UpdateControl();
            numUpDownSzene4SwitchValue.UpdateControl();
            checkBoxSzene4SwitchValue.UpdateControl();
            // Scene 4's combo boxes.
            comboBoxSzene4SwitchState.UpdateControl();
            comboBoxSzene4RcSettingFunction.UpdateControl();
            numUpDownSzene4RcSettingValue.UpdateControl();
            checkBoxSzene4RcSettingValue.UpdateControl();
            numUpDownSzene4RcSettingRotationValue.UpdateControl();
            checkBoxSzene4RcSettingRotationValue.UpdateControl();

            //Szene 5
            numUpDownSzeneNumber5.UpdateControl();
            // Scene 5, same order; the controls from here on sit on the tab whose header SetHeader
            // fills from tabItemScene58.
            checkBoxSzeneNumber5.UpdateControl();
            numUpDownSzene5SwitchValue.UpdateControl();
            checkBoxSzene5SwitchValue.UpdateControl();
            // Scene 5's combo boxes.
            comboBoxSzene5SwitchState.UpdateControl();
            comboBoxSzene5RcSettingFunction.UpdateControl();
            numUpDownSzene5RcSettingValue.UpdateControl();
            checkBoxSzene5RcSettingValue.UpdateControl();
            numUpDownSzene5RcSettingRotationValue.UpdateControl();
            checkBoxSzene5RcSettingRotationValue.UpdateControl();

            //Szene 6
            numUpDownSzeneNumber6.UpdateControl();
            // Scene 6, same order.
            checkBoxSzeneNumber6.UpdateControl();
            numUpDownSzene6SwitchValue.UpdateControl();
            checkBoxSzene6SwitchValue.UpdateControl();
            // Scene 6's combo boxes.
            comboBoxSzene6SwitchState.UpdateControl();
            comboBoxSzene6RcSettingFunction.UpdateControl();
            numUpDownSzene6RcSettingValue.UpdateControl();
            checkBoxSzene6RcSettingValue.UpdateControl();
            numUpDownSzene6RcSettingRotationValue.UpdateControl();
            checkBoxSzene6RcSettingRotationValue.UpdateControl();

            //Szene 7
            numUpDownSzeneNumber7.UpdateControl();
            // Scene 7, same order.
            checkBoxSzeneNumber7.UpdateControl();
            numUpDownSzene7SwitchValue.UpdateControl();
            checkBoxSzene7SwitchValue.UpdateControl();
            // Scene 7's combo boxes.
            comboBoxSzene7SwitchState.UpdateControl();
            comboBoxSzene7RcSettingFunction.UpdateControl();
            numUpDownSzene7RcSettingValue.UpdateControl();
            checkBoxSzene7RcSettingValue.UpdateControl();
            numUpDownSzene7RcSettingRotationValue.UpdateControl();
            checkBoxSzene7RcSettingRotationValue.UpdateControl();

            //Szene 8
            numUpDownSzeneNumber8.UpdateControl();
            // Scene 8, same order.
            checkBoxSzeneNumber8.UpdateControl();
            numUpDownSzene8SwitchValue.UpdateControl();
            checkBoxSzene8SwitchValue.UpdateControl();
            // Scene 8's combo boxes.
            comboBoxSzene8SwitchState.UpdateControl();
            comboBoxSzene8RcSettingFunction.UpdateControl();
            numUpDownSzene8RcSettingValue.UpdateControl();
            checkBoxSzene8RcSettingValue.UpdateControl();
            numUpDownSzene8RcSettingRotationValue.UpdateControl();
            // Last of the 80 calls.
            checkBoxSzene8RcSettingRotationValue.UpdateControl();
        }

        /// <summary>
        /// Puts the LonMark object's name into the two tab headers, using localized format strings
        /// whose keys are built from this page's Name and each tab item's Name.
        /// </summary>
        private void SetHeader()
        {
            // With no collection the headers keep whatever they already show.
            if (_lonMarkObjectInfoCollection != null)
            {
                // Stays empty only until the lookup below succeeds; it is not used if the lookup
                // fails.
                String lonMarkObjectName = String.Empty;
                // Any failure inside, whether the lookup, a null result or a bad format, is
                // swallowed and leaves the remaining headers unchanged.
                try
                {
                    // A second lookup by base name; a null result throws on the member access,
                    // which the empty catch absorbs.
                    lonMarkObjectName = _lonMarkObjectInfoCollection[_constLonMarkObjectBaseName].LonMarkObjectName;
                    //hier muss ich den Header setzen
                    String format = Declarations.GlobalConfiguration.GetLanguageTextByKey(this.Name + "." + this.tabItemScene14.Name + "." + "Text");
                    // The object name fills {0}; a format without {0} leaves the header as the
                    // format text, while a malformed format throws and the catch keeps the old
                    // header.
                    this.tabItemScene14.Header = String.Format(format, lonMarkObjectName);

                    // Same key pattern, this page's Name, the tab item's Name and "Text", for the
                    // second tab.
                    format = Declarations.GlobalConfiguration.GetLanguageTextByKey(this.Name + "." + this.tabItemScene58.Name + "." + "Text");
                    // If this line throws after the first header was set, the first header stays
                    // changed and only this one keeps its old text.
                    this.tabItemScene58.Header = String.Format(format, lonMarkObjectName);
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Fills the eight scene captions from one localized format with the scene number as {0}.
        /// Unlike SetHeader, the key uses a fixed "sceneController3251." prefix rather than this
        /// page's Name. It relies on the global configuration being non-null, which the Loaded
        /// handler checks before calling it.
        /// </summary>
        private void SetContentForAllTextBlock()
        {
            //sceneController3251.textBlockSzeneNumberFormatted.Text
            String format = Declarations.GlobalConfiguration.GetLanguageTextByKey("sceneController3251.textBlockSzeneNumberFormatted.Text");

            // Scene numbers here count from 1, matching the control names; with a format like
            // "Szene {0}" the first caption reads "Szene 1".
            String content = String.Format(format, 1);
            // Scene 1's caption; the other seven follow with 2 to 8.
            this.textBlockSzene1.Text = content;
            content = String.Format(format, 2);
            this.textBlockSzene2.Text = content;
            // Scene 3's caption, the first scene whose defaults are the invalid values.
            content = String.Format(format, 3);
            this.textBlockSzene3.Text = content;
            content = String.Format(format, 4);
            this.textBlockSzene4.Text = content;
            // Scene 5's caption, the first of the second tab.
            content = String.Format(format, 5);
            this.textBlockSzene5.Text = content;
            content = String.Format(format, 6);
            this.textBlockSzene6.Text = content;
            content = String.Format(format, 7);
            this.textBlockSzene7.Text = content;
            content = String.Format(format, 8);
            // Scene 8's caption, the last one.
            this.textBlockSzene8.Text = content;

            // Only scene 1's number check box gets the localized invalid text as its content; the
            // other seven check boxes are not touched here.
            this.checkBoxSzeneNumber1.Content = Declarations.GlobalConfiguration.GetLanguageTextByKey("comboBoxItem.Content.Invalid");
        }
    }
}
