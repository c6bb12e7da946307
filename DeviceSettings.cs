/*
 * Hosts the settings pages for the LonMark objects of one LcaAppDevice. TryInitialize stores the
 * device, the object-info collection and the plug-in window, then builds one settings control for
 * each object name it recognises and wires that control's description and value-change events back
 * to this page. Picking an entry in listViewLonObjects resets every copy check box, shows the
 * matching control in borderLonMarkObject, and offers check boxes for the other objects of the
 * same kind. When the shown control reports a value change, ValueChanged_Event repeats it on each
 * ticked sibling and then asks the window whether an update is needed. Public getters read lux,
 * correction, delay and adaptive values by object name and return an empty string when nothing is
 * found.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Diagnostics;
using Echelon.LNS.Interop;

namespace bravoRix
{
    /// <summary>
    /// Interaktionslogik für DeviceSettings.xaml
    /// </summary>
    public partial class DeviceSettings : System.Windows.Controls.UserControl
    {
        #region Variables

        /// <summary>
        /// Set by the first Loaded pass that applies the localized resources. WPF can raise Loaded
        /// again whenever the control re-enters the visual tree, and this flag stops the resources
        /// and the initial border content from being applied a second time.
        /// </summary>
        private bool _isLanguageSet = false;

        /// <summary>
        /// Device handed in by TryInitialize. This page only tests it for null before Initialize
        /// runs and does not use it further.
        /// </summary>
        private LcaAppDevice _lnsAppDevice;

        /// <summary>
        /// Object-info collection whose entries Initialize links to their list items. Every child
        /// control's constructor receives this field by ref.
        /// </summary>
        private LonMarkObjectInfoCollection _lonMarkObjectInfoCollection;

        /// <summary>
        /// Plug-in window that supplies the wait and arrow cursor, the device-state refresh and the
        /// update check. It stays null until TryInitialize, so the selection and value-change
        /// handlers depend on that call having run first.
        /// </summary>
        private DevicePlugInWindow _windowBase;

        /// <summary>
        /// Filled once by AddCheckBoxAll with the fourteen copy check boxes, so that
        /// ResetCheckBoxAll and OnlyObjectCheckBoxIsChecked can treat them as a single set.
        /// </summary>
        private Collection<CheckBox> _allCheckBox = new Collection<CheckBox>();

        /// <summary>
        /// Each settings control field stays null when its object name is absent from the
        /// collection or when the control's own TryInitialize returns false. Most uses below
        /// therefore test for null first or rely on a catch.
        /// </summary>
        OccupancySensor _occupancySensor = null;

        /// <summary>
        /// The window, mid and inner sensors below form a sibling group that shares value changes.
        /// This presence-light sensor stands alone and never copies to or from them.
        /// </summary>
        LightSensor _lightSensorPresenceLight = null;
        LightSensor _lightSensorWindow = null;
        LightSensor _lightSensorMid = null;
        LightSensor _lightSensorInner = null;

        /// <summary>
        /// Three occupancy controllers that form one sibling group for value copying. Any of them
        /// can forward a change to the other two.
        /// </summary>
        OccupancyController _occupancyController1 = null;
        OccupancyController _occupancyController2 = null;
        OccupancyController _occupancyController3 = null;

        /// <summary>
        /// Two constant light controllers. Each copies its value changes to the other when the
        /// other's box is ticked.
        /// </summary>
        ConstantLightController _constantLightController1 = null;
        ConstantLightController _constantLightController2 = null;

        /// <summary>
        /// Two remote controls, paired the same way as the constant light controllers.
        /// </summary>
        RemoteControl _remoteControl1 = null;
        RemoteControl _remoteControl2 = null;

        /// <summary>
        /// The scene panel and scene controller have no siblings. Their own check boxes are shown,
        /// but no value is ever copied from them or to them.
        /// </summary>
        ScenePanel _scenePanel = null;
        SceneController _sceneController = null;

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="DeviceSettings" /> class.
        /// </summary>
        public DeviceSettings()
        {
            // Must run before AddCheckBoxAll, because the named check boxes exist only after
            // InitializeComponent has built the markup. Calling it later would put null entries
            // into _allCheckBox.
            InitializeComponent();

            AddCheckBoxAll();

            // Routes list selection to the handler that rebuilds the check boxes and swaps the
            // settings control shown in the border.
            this.listViewLonObjects.SelectionChanged += new SelectionChangedEventHandler(listViewLonObjects_SelectionChanged);

            Declarations.GlobalTraceSource.TraceEvent(TraceEventType.Verbose, Declarations.DeviceSettingsTraceId, "DeviceSettings Created");

        }

        #endregion

        #region Event

        private void deviceSettings_Loaded(object sender, RoutedEventArgs e)
        {
            // The body runs at most once, and only when a global configuration exists. Without a
            // configuration the localized texts are not applied and the flag stays false, so a
            // later Loaded tries again.
            if ((sender is DeviceSettings) && (!_isLanguageSet) && (Declarations.GlobalConfiguration != null))
            {
                // Applies localized strings to this control's elements. The key prefix is the
                // control name followed by a dot, and the style is the YellowToolTip resource,
                // which is null when TryFindResource finds nothing.
                Declarations.GlobalConfiguration.ResourcesToVisual(this, this.Name + ".", (Style)this.TryFindResource("YellowToolTip"));
                _isLanguageSet = true;

                // Shows the occupancy sensor page first. If Loaded fires before TryInitialize, or
                // that sensor was not created, the border is left empty.
                this.borderLonMarkObject.Child = _occupancySensor;

                Declarations.GlobalTraceSource.TraceEvent(TraceEventType.Verbose, Declarations.DeviceSettingsTraceId, "DeviceSettings Loaded");
            }
        }
        #endregion

        #region Normal

        /// <summary>
        /// listViewLonObjects_SelectionChanged
        /// </summary>
        private void listViewLonObjects_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ListView listView = sender as ListView;
            // Only selection changes raised by listViewLonObjects itself are handled. The
            // comparison uses element names, so another list with the same name would also pass.
            if ((listView != null) && (listView.Name == this.listViewLonObjects.Name))
            {
                // Shows the wait cursor through _windowBase while the view is rebuilt, and the
                // matching arrow call closes the handler. Both calls need TryInitialize to have
                // succeeded.
                _windowBase.SetApplicationCursorWait();

                // Clears, disables and hides all fourteen boxes so that each selection starts from
                // the same state. The matching branch below then re-exposes only the boxes for the
                // chosen object and its siblings.
                this.ResetCheckBoxAll();

                // When the selection was cleared, or the selected item is not a ListViewItem, the
                // cast gives null and only the reset and the cursor changes take place.
                ListViewItem selectedItem = listView.SelectedItem as ListViewItem;
                if (selectedItem != null)
                {
                    // The device state is refreshed only when a concrete item is selected.
                    // Clearing the selection skips the refresh.
                    _windowBase.UpdateDeviceState();

                    Declarations.GlobalTraceSource.TraceEvent(TraceEventType.Verbose, Declarations.DeviceSettingsTraceId, "selectedItem == '{0}'", selectedItem.Content.ToString());

                    // Each branch is an independent if that matches by element name and requires
                    // the list item to be visible. A hidden item leaves the border showing the
                    // previous control with all boxes reset. The selected object's own box is
                    // ticked and shown but stays disabled from the reset, so the user cannot
                    // untick it.
                    if ((selectedItem.Name == this.listViewItemOccupancySensor.Name) && (this.listViewItemOccupancySensor.Visibility == Visibility.Visible))
                    {
                        this.checkBoxOccupancySensor.IsChecked = true;
                        this.checkBoxOccupancySensor.Visibility = Visibility.Visible;
                        this.borderLonMarkObject.Child = _occupancySensor;
                        if (_occupancySensor != null)
                        {
                            _occupancySensor.ConditioningControls();
                        }
                    }
                    // The presence-light sensor offers no sibling boxes, so edits made on it are
                    // never copied to another sensor.
                    if ((selectedItem.Name == this.listViewItemLightSensorPresenceLight.Name) && (this.listViewItemLightSensorPresenceLight.Visibility == Visibility.Visible))
                    {
                        this.checkBoxLightSensorPresenceLight.IsChecked = true;
                        this.checkBoxLightSensorPresenceLight.Visibility = Visibility.Visible;
                        this.borderLonMarkObject.Child = _lightSensorPresenceLight;
                        if (_lightSensorPresenceLight != null)
                        {
                            _lightSensorPresenceLight.ConditioningControls();
                        }
                    }
                    // Selecting the window sensor ticks and locks its own box and offers the mid
                    // and inner boxes, enabled but unticked. For example, if the user then ticks
                    // inner, ValueChanged_Event repeats each window change on the inner sensor
                    // only.
                    if ((selectedItem.Name == this.listViewItemLightSensorWindow.Name) && (this.listViewItemLightSensorWindow.Visibility == Visibility.Visible))
                    {
                        this.checkBoxLightSensorWindow.IsChecked = true;
                        this.checkBoxLightSensorWindow.Visibility = Visibility.Visible;
                        this.checkBoxLightSensorMid.IsEnabled = true;
                        this.checkBoxLightSensorMid.Visibility = Visibility.Visible;
                        this.checkBoxLightSensorInner.IsEnabled = true;
                        this.checkBoxLightSensorInner.Visibility = Visibility.Visible;
                        this.borderLonMarkObject.Child = _lightSensorWindow;
                        if (_lightSensorWindow != null)
                        {
                            _lightSensorWindow.ConditioningControls();
                        }
                    }
                    // Mirror of the window branch: the mid box is ticked and locked, and the
                    // window and inner boxes are offered.
                    if ((selectedItem.Name == this.listViewItemLightSensorMid.Name) && (this.listViewItemLightSensorMid.Visibility == Visibility.Visible))
                    {
                        this.checkBoxLightSensorMid.IsChecked = true;
                        this.checkBoxLightSensorMid.Visibility = Visibility.Visible;
                        this.checkBoxLightSensorWindow.IsEnabled = true;
                        this.checkBoxLightSensorWindow.Visibility = Visibility.Visible;
                        this.checkBoxLightSensorInner.IsEnabled = true;
                        this.checkBoxLightSensorInner.Visibility = Visibility.Visible;
                        this.borderLonMarkObject.Child = _lightSensorMid;
                        if (_lightSensorMid != null)
                        {
                            _lightSensorMid.ConditioningControls();
                        }
                    }
                    // Mirror again: the inner box is ticked and locked, and the window and mid
                    // boxes are offered for copying.
                    if ((selectedItem.Name == this.listViewItemLightSensorInner.Name) && (this.listViewItemLightSensorInner.Visibility == Visibility.Visible))
                    {
                        this.checkBoxLightSensorInner.IsChecked = true;
                        this.checkBoxLightSensorInner.Visibility = Visibility.Visible;
                        this.checkBoxLightSensorWindow.IsEnabled = true;
                        this.checkBoxLightSensorWindow.Visibility = Visibility.Visible;
                        this.checkBoxLightSensorMid.IsEnabled = true;
                        this.checkBoxLightSensorMid.Visibility = Visibility.Visible;
                        this.borderLonMarkObject.Child = _lightSensorInner;
                        if (_lightSensorInner != null)
                        {
                            _lightSensorInner.ConditioningControls();
                        }
                    }

                    // From controller 1, the controller 2 box is always offered. The controller 3
                    // box is offered only when its list item is visible, so a hidden third
                    // controller gets no box here.
                    if ((selectedItem.Name == this.listViewItemOccupancyControler1.Name) && (this.listViewItemOccupancyControler1.Visibility == Visibility.Visible))
                    {
                        this.checkBoxOccupancyControler1.IsChecked = true;
                        this.checkBoxOccupancyControler1.Visibility = Visibility.Visible;
                        this.checkBoxOccupancyControler2.IsEnabled = true;
                        this.checkBoxOccupancyControler2.Visibility = Visibility.Visible;
                        if (this.listViewItemOccupancyControler3.Visibility == Visibility.Visible)
                        {
                            this.checkBoxOccupancyControler3.IsEnabled = true;
                            this.checkBoxOccupancyControler3.Visibility = Visibility.Visible;
                        }

                        this.borderLonMarkObject.Child = _occupancyController1;
                        if (_occupancyController1 != null)
                        {
                            _occupancyController1.ConditioningControls();
                        }
                    }
                    // Same pattern as controller 1: the controller 1 box is offered
                    // unconditionally, and the controller 3 box depends on its list item being
                    // visible.
                    if ((selectedItem.Name == this.listViewItemOccupancyControler2.Name) && (this.listViewItemOccupancyControler2.Visibility == Visibility.Visible))
                    {
                        this.checkBoxOccupancyControler2.IsChecked = true;
                        this.checkBoxOccupancyControler2.Visibility = Visibility.Visible;
                        this.checkBoxOccupancyControler1.IsEnabled = true;
                        this.checkBoxOccupancyControler1.Visibility = Visibility.Visible;
                        if (this.listViewItemOccupancyControler3.Visibility == Visibility.Visible)
                        {
                            this.checkBoxOccupancyControler3.IsEnabled = true;
                            this.checkBoxOccupancyControler3.Visibility = Visibility.Visible;
                        }
                        this.borderLonMarkObject.Child = _occupancyController2;
                        if (_occupancyController2 != null)
                        {
                            _occupancyController2.ConditioningControls();
                        }
                    }
                    // Reaching this branch already requires controller 3's item to be visible. It
                    // offers both other boxes without checking their list items.
                    if ((selectedItem.Name == this.listViewItemOccupancyControler3.Name) && (this.listViewItemOccupancyControler3.Visibility == Visibility.Visible))
                    {
                        this.checkBoxOccupancyControler3.IsChecked = true;
                        this.checkBoxOccupancyControler3.Visibility = Visibility.Visible;
                        this.checkBoxOccupancyControler1.IsEnabled = true;
                        this.checkBoxOccupancyControler1.Visibility = Visibility.Visible;
                        this.checkBoxOccupancyControler2.IsEnabled = true;
                        this.checkBoxOccupancyControler2.Visibility = Visibility.Visible;
                        this.borderLonMarkObject.Child = _occupancyController3;
                        if (_occupancyController3 != null)
                        {
                            _occupancyController3.ConditioningControls();
                        }
                    }

                    // The controller 2 box is offered only when its list item is visible, so a
                    // device showing a single constant light controller exposes no copy target.
                    if ((selectedItem.Name == this.listViewItemConstantLightControler1.Name) && (this.listViewItemConstantLightControler1.Visibility == Visibility.Visible))
                    {
                        this.checkBoxConstantLightControler1.IsChecked = true;
                        this.checkBoxConstantLightControler1.Visibility = Visibility.Visible;
                        if (this.listViewItemConstantLightControler2.Visibility == Visibility.Visible)
                        {
                            this.checkBoxConstantLightControler2.IsEnabled = true;
                            this.checkBoxConstantLightControler2.Visibility = Visibility.Visible;
                        }
                        this.borderLonMarkObject.Child = _constantLightController1;
                        if (_constantLightController1 != null)
                        {
                            _constantLightController1.ConditioningControls();
                        }
                    }
                    // From controller 2, the controller 1 box is offered without a visibility
                    // check.
                    if ((selectedItem.Name == this.listViewItemConstantLightControler2.Name) && (this.listViewItemConstantLightControler2.Visibility == Visibility.Visible))
                    {
                        this.checkBoxConstantLightControler2.IsChecked = true;
                        this.checkBoxConstantLightControler2.Visibility = Visibility.Visible;
                        this.checkBoxConstantLightControler1.IsEnabled = true;
                        this.checkBoxConstantLightControler1.Visibility = Visibility.Visible;
                        this.borderLonMarkObject.Child = _constantLightController2;
                        if (_constantLightController2 != null)
                        {
                            _constantLightController2.ConditioningControls();
                        }
                    }

                    // The two remote controls offer each other's box without any visibility check.
                    if ((selectedItem.Name == this.listViewItemRemoteControler1.Name) && (this.listViewItemRemoteControler1.Visibility == Visibility.Visible))
                    {
                        this.checkBoxRemoteControler1.IsChecked = true;
                        this.checkBoxRemoteControler1.Visibility = Visibility.Visible;
                        this.checkBoxRemoteControler2.IsEnabled = true;
                        this.checkBoxRemoteControler2.Visibility = Visibility.Visible;
                        this.borderLonMarkObject.Child = _remoteControl1;
                        if (_remoteControl1 != null)
                        {
                            _remoteControl1.ConditioningControls();
                        }
                    }
                    if ((selectedItem.Name == this.listViewItemRemoteControler2.Name) && (this.listViewItemRemoteControler2.Visibility == Visibility.Visible))
                    {
                        this.checkBoxRemoteControler2.IsChecked = true;
                        this.checkBoxRemoteControler2.Visibility = Visibility.Visible;
                        this.checkBoxRemoteControler1.IsEnabled = true;
                        this.checkBoxRemoteControler1.Visibility = Visibility.Visible;
                        this.borderLonMarkObject.Child = _remoteControl2;
                        if (_remoteControl2 != null)
                        {
                            _remoteControl2.ConditioningControls();
                        }
                    }

                    // The scene panel and the scene controller expose only their own ticked box,
                    // so there is nothing to copy to.
                    if ((selectedItem.Name == this.listViewItemScenePanel.Name) && (this.listViewItemScenePanel.Visibility == Visibility.Visible))
                    {
                        this.checkBoxScenePanel.IsChecked = true;
                        this.checkBoxScenePanel.Visibility = Visibility.Visible;
                        this.borderLonMarkObject.Child = _scenePanel;
                        if (_scenePanel != null)
                        {
                            _scenePanel.ConditioningControls();
                        }
                    }

                    if ((selectedItem.Name == this.listViewItemSceneControler.Name) && (this.listViewItemSceneControler.Visibility == Visibility.Visible))
                    {
                        this.checkBoxSceneControler.IsChecked = true;
                        this.checkBoxSceneControler.Visibility = Visibility.Visible;
                        this.borderLonMarkObject.Child = _sceneController;
                        if (_sceneController != null)
                        {
                            _sceneController.ConditioningControls();
                        }
                    }
                }

                // Restores the arrow cursor whether or not any branch matched.
                _windowBase.SetApplicationCursorArrow();
            }
        }

        /// <summary>
        /// ParameterDescription_Event
        /// </summary>
        /// <param name="sender">Object which called the method</param>
        private void ParameterDescription_Event(object sender)
        {
            // Resolves the parameter behind the control that raised the event and shows its config
            // property's name, its default value and its description in the side text fields. If
            // no parameter is found, or it has no config property, the fields keep the text of the
            // previous description.
            OpdParameter myOpdParameter = null;

            if (sender is ParameterComboBox)
            {
                ParameterComboBox parameterComboBox = (ParameterComboBox)sender;
                // A combo box paired with a numeric up-down describes the up-down's parameter
                // rather than its own. Only an unpaired combo box falls back to its own Parameter,
                // and a paired up-down without a parameter shows nothing.
                if (parameterComboBox.ParameterNumUpDown != null)
                {
                    if (parameterComboBox.ParameterNumUpDown.Parameter != null)
                    {
                        myOpdParameter = (OpdParameter)parameterComboBox.ParameterNumUpDown.Parameter;
                    }
                }
                else
                {
                    if (parameterComboBox.Parameter != null)
                    {
                        myOpdParameter = (OpdParameter)parameterComboBox.Parameter;
                    }
                }
            }
            else if (sender is ParameterNumUpDown)
            {
                ParameterNumUpDown parameterNumUpDown = (ParameterNumUpDown)sender;
                if (parameterNumUpDown.Parameter != null)
                {
                    myOpdParameter = (OpdParameter)parameterNumUpDown.Parameter;
                }
            }
            else if (sender is InvalidCheckBox)
            {
                // An InvalidCheckBox is described only through its linked up-down. Without one, or
                // without a parameter on it, the fields are left unchanged.
                InvalidCheckBox invalidCheckBox = (InvalidCheckBox)sender;
                if (invalidCheckBox.ParameterNumUpDown != null)
                {
                    if (invalidCheckBox.ParameterNumUpDown.Parameter != null)
                    {
                        myOpdParameter = (OpdParameter)invalidCheckBox.ParameterNumUpDown.Parameter;
                    }
                }
            }
            else if (sender is ParameterButton)
            {
                ParameterButton parameterButton = (ParameterButton)sender;
                if (parameterButton.Parameter != null)
                {
                    myOpdParameter = (OpdParameter)parameterButton.Parameter;
                }
            }

            // Senders of any other type leave myOpdParameter null, so the fields are not touched.
            if (myOpdParameter != null)
            {
                if (myOpdParameter.ConfigProperty != null)
                {
                    this.textParametertype.Text = myOpdParameter.ConfigProperty.Name;
                    // The default value comes from the parameter's own preformatted string, not
                    // from the config property.
                    this.textDefaultValue.Text = myOpdParameter.ValueDefaultString;
                    this.textDescription.Text = myOpdParameter.ConfigProperty.Description;
                }
            }
        }

        /// <summary>
        /// ValueChanged_Event
        /// </summary>
        /// <param name="sender">Object which called the method</param>
        /// <param name="e">Parameter which indicates the Value</param>
        private void ValueChanged_Event(object sender, ValueChangedEventArgs e)
        {
            // Copies one block's value change to each ticked sibling of the same kind, found by
            // reference equality of the sender with the fields. Only boxes whose IsChecked is true
            // count, and a sibling whose initialization failed (null) is skipped. Occupancy sensor, presence light sensor, scene panel and scene controller
            // have no siblings and copy nothing.
            if (sender is LightSensor)
            {
                // Senders are matched by reference against the fields. A LightSensor that is not
                // one of the three group members, such as the presence-light sensor, matches no
                // branch and copies nothing.
                if (sender == _lightSensorWindow)
                {
                    // IsChecked is a nullable bool. Comparing it with true treats both false and
                    // null (indeterminate) as unticked.
                    if ((this.checkBoxLightSensorMid.IsChecked == true) && (this.checkBoxLightSensorMid.IsChecked.HasValue == true))
                    {
                        _lightSensorMid?.ChangeOpdParameterValue(e);
                    }
                    if ((this.checkBoxLightSensorInner.IsChecked == true) && (this.checkBoxLightSensorInner.IsChecked.HasValue == true))
                    {
                        _lightSensorInner?.ChangeOpdParameterValue(e);
                    }
                }
                else if (sender == _lightSensorMid)
                {
                    if ((this.checkBoxLightSensorWindow.IsChecked == true) && (this.checkBoxLightSensorWindow.IsChecked.HasValue == true))
                    {
                        _lightSensorWindow?.ChangeOpdParameterValue(e);
                    }
                    if ((this.checkBoxLightSensorInner.IsChecked == true) && (this.checkBoxLightSensorInner.IsChecked.HasValue == true))
                    {
                        _lightSensorInner?.ChangeOpdParameterValue(e);
                    }
                }
                else if (sender == _lightSensorInner)
                {
                    if ((this.checkBoxLightSensorWindow.IsChecked == true) && (this.checkBoxLightSensorWindow.IsChecked.HasValue == true))
                    {
                        _lightSensorWindow?.ChangeOpdParameterValue(e);
                    }
                    if ((this.checkBoxLightSensorMid.IsChecked == true) && (this.checkBoxLightSensorMid.IsChecked.HasValue == true))
                    {
                        _lightSensorMid?.ChangeOpdParameterValue(e);
                    }
                }
            }
            else if (sender is OccupancyController)
            {
                // Each controller forwards to the other two independently, in field order.
                if (sender == _occupancyController1)
                {
                    if ((this.checkBoxOccupancyControler2.IsChecked == true) && (this.checkBoxOccupancyControler2.IsChecked.HasValue == true))
                    {
                        _occupancyController2?.ChangeOpdParameterValue(e);
                    }
                    if ((this.checkBoxOccupancyControler3.IsChecked == true) && (this.checkBoxOccupancyControler3.IsChecked.HasValue == true))
                    {
                        _occupancyController3?.ChangeOpdParameterValue(e);
                    }
                }
                else if (sender == _occupancyController2)
                {
                    // Example: with controller 2 displayed and boxes 1 and 3 both ticked, one edit
                    // is applied to controller 1 and then to controller 3, using the same event
                    // args.
                    if ((this.checkBoxOccupancyControler1.IsChecked == true) && (this.checkBoxOccupancyControler1.IsChecked.HasValue == true))
                    {
                        _occupancyController1?.ChangeOpdParameterValue(e);
                    }
                    if ((this.checkBoxOccupancyControler3.IsChecked == true) && (this.checkBoxOccupancyControler3.IsChecked.HasValue == true))
                    {
                        _occupancyController3?.ChangeOpdParameterValue(e);
                    }
                }
                else if (sender == _occupancyController3)
                {
                    if ((this.checkBoxOccupancyControler1.IsChecked == true) && (this.checkBoxOccupancyControler1.IsChecked.HasValue == true))
                    {
                        _occupancyController1?.ChangeOpdParameterValue(e);
                    }
                    if ((this.checkBoxOccupancyControler2.IsChecked == true) && (this.checkBoxOccupancyControler2.IsChecked.HasValue == true))
                    {
                        _occupancyController2?.ChangeOpdParameterValue(e);
                    }
                }
            }
            else if (sender is ConstantLightController)
            {
                // With only two constant light controllers, each branch has exactly one possible
                // target.
                if (sender == _constantLightController1)
                {
                    if ((this.checkBoxConstantLightControler2.IsChecked == true) && (this.checkBoxConstantLightControler2.IsChecked.HasValue == true))
                    {
                        _constantLightController2?.ChangeOpdParameterValue(e);
                    }
                }
                else if (sender == _constantLightController2)
                {
                    if ((this.checkBoxConstantLightControler1.IsChecked == true) && (this.checkBoxConstantLightControler1.IsChecked.HasValue == true))
                    {
                        _constantLightController1?.ChangeOpdParameterValue(e);
                    }
                }
            }
            else if (sender is RemoteControl)
            {
                if (sender == _remoteControl1)
                {
                    if ((this.checkBoxRemoteControler2.IsChecked == true) && (this.checkBoxRemoteControler2.IsChecked.HasValue == true))
                    {
                        _remoteControl2?.ChangeOpdParameterValue(e);
                    }
                }
                else if (sender == _remoteControl2)
                {
                    if ((this.checkBoxRemoteControler1.IsChecked == true) && (this.checkBoxRemoteControler1.IsChecked.HasValue == true))
                    {
                        _remoteControl1?.ChangeOpdParameterValue(e);
                    }
                }
            }
            // Runs once per raised change, after any copies have been made, including changes from
            // objects that have no siblings.
            _windowBase.CheckUpdateRequired();
        }

        #endregion

        /// <summary>
        /// Stores the three inputs in fields before checking them, so after a false result some
        /// fields may already hold the new values. Returns true once Initialize completes, even
        /// when some settings controls failed and were left null. False means a null input or an
        /// exception thrown anywhere in Initialize, which is logged with its message.
        /// </summary>
        public bool TryInitialize(ref LcaAppDevice lcaAppDevice, ref LonMarkObjectInfoCollection lonMarkObjectInfoCollection, DevicePlugInWindow windowBase)
        {
            Declarations.GlobalTraceSource.TraceEvent(TraceEventType.Verbose, Declarations.DeviceSettingsTraceId, "DeviceSettings begin initialization");

            try
            {
                // The ref parameters are only read; the caller's variables are never reassigned
                // here.
                _lnsAppDevice = lcaAppDevice;

                _lonMarkObjectInfoCollection = lonMarkObjectInfoCollection;

                _windowBase = windowBase;

                // All three inputs must be non-null, because Initialize hands the collection and
                // window fields to every child control and iterates the collection.
                if ((_lnsAppDevice != null) && (_lonMarkObjectInfoCollection != null) && (_windowBase != null))
                {
                    this.Initialize();

                    Declarations.GlobalTraceSource.TraceEvent(TraceEventType.Verbose, Declarations.DeviceSettingsTraceId, "DeviceSettings initialization succeed");
                }
                else
                {
                    Declarations.GlobalTraceSource.TraceEvent(TraceEventType.Error, Declarations.DeviceSettingsTraceId, "DeviceSettings initialization failed. Objekt (_lnsAppDevice or _lonMarkObjectInfoCollection or _windowBase) not found");
                    return false;
                }
            }
            catch (Exception ex)
            {
                // An exception partway through Initialize leaves the controls built before it in
                // their fields, while the method still reports failure.
                Declarations.GlobalTraceSource.TraceEvent(TraceEventType.Error, Declarations.DeviceSettingsTraceId, "DeviceSettings initialization failed. Error message: {0}", ex.Message);
                return false;
            }

            return true;
        }

        #region Private Methods

        /// <summary>
        /// Initializes this instance.
        /// </summary>
        private void Initialize()
        {
            // LonMarkObject initialization
            foreach (LonMarkObjectInfo lonMarkObjectInfo in _lonMarkObjectInfoCollection)
            {
                // Each entry is matched by its exact name, including the numeric suffix. Names
                // without a case are skipped, and a repeated name replaces the earlier control
                // with a new one. For each match, the entry is linked to its list item, the
                // control is built, both events are subscribed, and the field is cleared if the
                // control's TryInitialize returns false.
                switch (lonMarkObjectInfo.Name)
                {
                    case "Occupancy Sensor (1060)":
                        lonMarkObjectInfo.ListViewItem = this.listViewItemOccupancySensor;
                        // The constructor receives the fields by ref, so the child can read, and
                        // could reassign, this page's collection and window fields.
                        _occupancySensor = new OccupancySensor("Occupancy Sensor (1060)", ref _lonMarkObjectInfoCollection, ref _windowBase);
                        _occupancySensor.ParameterDescription += new ParameterDescriptionEventHandler(ParameterDescription_Event);
                        _occupancySensor.ValueChanged += new ValueChangedEventHandler(ValueChanged_Event);
                        // The events are subscribed before TryInitialize, so any event raised
                        // during the control's own setup already reaches this page's handlers.
                        if (_occupancySensor.TryInitialize() == false)
                        {
                            // Only the field is cleared. The list item stays linked above, and
                            // selecting it later sets the border's child to null, which leaves the
                            // border empty.
                            _occupancySensor = null;
                        }
                        break;
                    case "Light Sensor (1010)":
                        lonMarkObjectInfo.ListViewItem = this.listViewItemLightSensorPresenceLight;
                        _lightSensorPresenceLight = new LightSensor("Light Sensor (1010)", ref _lonMarkObjectInfoCollection, ref _windowBase);
                        _lightSensorPresenceLight.ParameterDescription += new ParameterDescriptionEventHandler(ParameterDescription_Event);
                        _lightSensorPresenceLight.ValueChanged += new ValueChangedEventHandler(ValueChanged_Event);
                        if (_lightSensorPresenceLight.TryInitialize() == false)
                        {
                            _lightSensorPresenceLight = null;
                        }
                        break;
                    // The three positional sensors use "LightSensor" without a space, unlike the
                    // presence-light sensor's "Light Sensor". The getters below match these exact
                    // spellings.
                    case "LightSensor Window (1010)":
                        lonMarkObjectInfo.ListViewItem = this.listViewItemLightSensorWindow;
                        _lightSensorWindow = new LightSensor("LightSensor Window (1010)", ref _lonMarkObjectInfoCollection, ref _windowBase);
                        _lightSensorWindow.ParameterDescription += new ParameterDescriptionEventHandler(ParameterDescription_Event);
                        _lightSensorWindow.ValueChanged += new ValueChangedEventHandler(ValueChanged_Event);
                        if (_lightSensorWindow.TryInitialize() == false)
                        {
                            _lightSensorWindow = null;
                        }
                        break;
                    case "LightSensor Mid (1010)":
                        lonMarkObjectInfo.ListViewItem = this.listViewItemLightSensorMid;
                        _lightSensorMid = new LightSensor("LightSensor Mid (1010)", ref _lonMarkObjectInfoCollection, ref _windowBase);
                        _lightSensorMid.ParameterDescription += new ParameterDescriptionEventHandler(ParameterDescription_Event);
                        _lightSensorMid.ValueChanged += new ValueChangedEventHandler(ValueChanged_Event);
                        if (_lightSensorMid.TryInitialize() == false)
                        {
                            _lightSensorMid = null;
                        }
                        break;
                    case "LightSensor Inner (1010)":
                        lonMarkObjectInfo.ListViewItem = this.listViewItemLightSensorInner;
                        _lightSensorInner = new LightSensor("LightSensor Inner (1010)", ref _lonMarkObjectInfoCollection, ref _windowBase);
                        _lightSensorInner.ParameterDescription += new ParameterDescriptionEventHandler(ParameterDescription_Event);
                        _lightSensorInner.ValueChanged += new ValueChangedEventHandler(ValueChanged_Event);
                        if (_lightSensorInner.TryInitialize() == false)
                        {
                            _lightSensorInner = null;
                        }
                        break;

                    // The three occupancy controllers share one class and differ only by their
                    // name string and target field.
                    case "Occupancy Controller 1 (3071)":
                        lonMarkObjectInfo.ListViewItem = this.listViewItemOccupancyControler1;
                        _occupancyController1 = new OccupancyController("Occupancy Controller 1 (3071)", ref _lonMarkObjectInfoCollection, ref _windowBase);
                        _occupancyController1.ParameterDescription += new ParameterDescriptionEventHandler(ParameterDescription_Event);
                        _occupancyController1.ValueChanged += new ValueChangedEventHandler(ValueChanged_Event);
                        if (_occupancyController1.TryInitialize() == false)
                        {
                            _occupancyController1 = null;
                        }
                        break;
                    case "Occupancy Controller 2 (3071)":
                        lonMarkObjectInfo.ListViewItem = this.listViewItemOccupancyControler2;
                        _occupancyController2 = new OccupancyController("Occupancy Controller 2 (3071)", ref _lonMarkObjectInfoCollection, ref _windowBase);
                        _occupancyController2.ParameterDescription += new ParameterDescriptionEventHandler(ParameterDescription_Event);
                        _occupancyController2.ValueChanged += new ValueChangedEventHandler(ValueChanged_Event);
                        if (_occupancyController2.TryInitialize() == false)
                        {
                            _occupancyController2 = null;
                        }
                        break;
                    case "Occupancy Controller 3 (3071)":
                        lonMarkObjectInfo.ListViewItem = this.listViewItemOccupancyControler3;
                        _occupancyController3 = new OccupancyController("Occupancy Controller 3 (3071)", ref _lonMarkObjectInfoCollection, ref _windowBase);
                        _occupancyController3.ParameterDescription += new ParameterDescriptionEventHandler(ParameterDescription_Event);
                        _occupancyController3.ValueChanged += new ValueChangedEventHandler(ValueChanged_Event);
                        if (_occupancyController3.TryInitialize() == false)
                        {
                            _occupancyController3 = null;
                        }
                        break;

                    // The two constant light controllers follow the same pattern, with their own
                    // list items and fields.
                    case "Constant Light Controller 1 (3050)":
                        lonMarkObjectInfo.ListViewItem = this.listViewItemConstantLightControler1;
                        _constantLightController1 = new ConstantLightController("Constant Light Controller 1 (3050)", ref _lonMarkObjectInfoCollection, ref _windowBase);
                        _constantLightController1.ParameterDescription += new ParameterDescriptionEventHandler(ParameterDescription_Event);
                        _constantLightController1.ValueChanged += new ValueChangedEventHandler(ValueChanged_Event);
                        if (_constantLightController1.TryInitialize() == false)
                        {
                            _constantLightController1 = null;
                        }
                        break;
                    case "Constant Light Controller 2 (3050)":
                        lonMarkObjectInfo.ListViewItem = this.listViewItemConstantLightControler2;
                        _constantLightController2 = new ConstantLightController("Constant Light Controller 2 (3050)", ref _lonMarkObjectInfoCollection, ref _windowBase);
                        _constantLightController2.ParameterDescription += new ParameterDescriptionEventHandler(ParameterDescription_Event);
                        _constantLightController2.ValueChanged += new ValueChangedEventHandler(ValueChanged_Event);
                        if (_constantLightController2.TryInitialize() == false)
                        {
                            _constantLightController2 = null;
                        }
                        break;

                    // The two remote controls follow the same pattern.
                    case "Remote Control 1 (3200)":
                        lonMarkObjectInfo.ListViewItem = this.listViewItemRemoteControler1;
                        _remoteControl1 = new RemoteControl("Remote Control 1 (3200)", ref _lonMarkObjectInfoCollection, ref _windowBase);
                        _remoteControl1.ParameterDescription += new ParameterDescriptionEventHandler(ParameterDescription_Event);
                        _remoteControl1.ValueChanged += new ValueChangedEventHandler(ValueChanged_Event);
                        if (_remoteControl1.TryInitialize() == false)
                        {
                            _remoteControl1 = null;
                        }
                        break;
                    case "Remote Control 2 (3200)":
                        lonMarkObjectInfo.ListViewItem = this.listViewItemRemoteControler2;
                        _remoteControl2 = new RemoteControl("Remote Control 2 (3200)", ref _lonMarkObjectInfoCollection, ref _windowBase);
                        _remoteControl2.ParameterDescription += new ParameterDescriptionEventHandler(ParameterDescription_Event);
                        _remoteControl2.ValueChanged += new ValueChangedEventHandler(ValueChanged_Event);
                        if (_remoteControl2.TryInitialize() == false)
                        {
                            _remoteControl2 = null;
                        }
                        break;

                    // The scene panel and the scene controller each get their own class,
                    // constructed exactly like the others.
                    case "Scene Panel (3250)":
                        lonMarkObjectInfo.ListViewItem = this.listViewItemScenePanel;
                        _scenePanel = new ScenePanel("Scene Panel (3250)", ref _lonMarkObjectInfoCollection, ref _windowBase);
                        _scenePanel.ParameterDescription += new ParameterDescriptionEventHandler(ParameterDescription_Event);
                        _scenePanel.ValueChanged += new ValueChangedEventHandler(ValueChanged_Event);
                        if (_scenePanel.TryInitialize() == false)
                        {
                            _scenePanel = null;
                        }
                        break;
                    case "Scene Controller (3251)":
                        lonMarkObjectInfo.ListViewItem = this.listViewItemSceneControler;
                        _sceneController = new SceneController("Scene Controller (3251)", ref _lonMarkObjectInfoCollection, ref _windowBase);
                        _sceneController.ParameterDescription += new ParameterDescriptionEventHandler(ParameterDescription_Event);
                        _sceneController.ValueChanged += new ValueChangedEventHandler(ValueChanged_Event);
                        if (_sceneController.TryInitialize() == false)
                        {
                            _sceneController = null;
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Asks every created control, across all fourteen slots, to recondition its controls and
        /// skips null ones. The selection handler does the same for just the one control it
        /// displays.
        /// </summary>
        public void ConditioningControls()
        {
            if (_occupancySensor != null)
            {
                _occupancySensor.ConditioningControls();
            }
            if (_lightSensorPresenceLight != null)
            {
                _lightSensorPresenceLight.ConditioningControls();
            }
            if (_lightSensorWindow != null)
            {
                _lightSensorWindow.ConditioningControls();
            }
            if (_lightSensorMid != null)
            {
                _lightSensorMid.ConditioningControls();
            }
            if (_lightSensorInner != null)
            {
                _lightSensorInner.ConditioningControls();
            }
            if (_occupancyController1 != null)
            {
                _occupancyController1.ConditioningControls();
            }
            if (_occupancyController2 != null)
            {
                _occupancyController2.ConditioningControls();
            }
            if (_occupancyController3 != null)
            {
                _occupancyController3.ConditioningControls();
            }
            if (_constantLightController1 != null)
            {
                _constantLightController1.ConditioningControls();
            }
            if (_constantLightController2 != null)
            {
                _constantLightController2.ConditioningControls();
            }
            if (_remoteControl1 != null)
            {
                _remoteControl1.ConditioningControls();
            }
            if (_remoteControl2 != null)
            {
                _remoteControl2.ConditioningControls();
            }
            if (_scenePanel != null)
            {
                _scenePanel.ConditioningControls();
            }
            if (_sceneController != null)
            {
                _sceneController.ConditioningControls();
            }
        }

        /// <summary>
        /// Passes the flag to the nine light sensor, occupancy controller and constant light
        /// controller pages only. The occupancy sensor, the remote controls and the scene pages are
        /// not touched by this method.
        /// </summary>
        public void EnableControls(bool enable)
        {
            if (_lightSensorPresenceLight != null)
            {
                _lightSensorPresenceLight.EnableControls(enable);
            }
            if (_lightSensorWindow != null)
            {
                _lightSensorWindow.EnableControls(enable);
            }
            if (_lightSensorMid != null)
            {
                _lightSensorMid.EnableControls(enable);
            }
            if (_lightSensorInner != null)
            {
                _lightSensorInner.EnableControls(enable);
            }
            if (_occupancyController1 != null)
            {
                _occupancyController1.EnableControls(enable);
            }
            if (_occupancyController2 != null)
            {
                _occupancyController2.EnableControls(enable);
            }
            if (_occupancyController3 != null)
            {
                _occupancyController3.EnableControls(enable);
            }
            if (_constantLightController1 != null)
            {
                _constantLightController1.EnableControls(enable);
            }
            if (_constantLightController2 != null)
            {
                _constantLightController2.EnableControls(enable);
            }
        }

        /// <summary>
        /// Each box is added once. Both loops that read this collection treat every box the same
        /// way, so the order of entries does not change their outcome.
        /// </summary>
        private void AddCheckBoxAll()
        {
            _allCheckBox.Add(checkBoxOccupancySensor);
            _allCheckBox.Add(checkBoxLightSensorPresenceLight);
            _allCheckBox.Add(checkBoxLightSensorWindow);
            _allCheckBox.Add(checkBoxLightSensorMid);
            _allCheckBox.Add(checkBoxLightSensorInner);
            _allCheckBox.Add(checkBoxOccupancyControler1);
            _allCheckBox.Add(checkBoxOccupancyControler2);
            _allCheckBox.Add(checkBoxOccupancyControler3);
            _allCheckBox.Add(checkBoxConstantLightControler1);
            _allCheckBox.Add(checkBoxConstantLightControler2);
            _allCheckBox.Add(checkBoxRemoteControler1);
            _allCheckBox.Add(checkBoxRemoteControler2);
            _allCheckBox.Add(checkBoxScenePanel);
            _allCheckBox.Add(checkBoxSceneControler);
        }

        /// <summary>
        /// Every box ends up unticked, disabled and hidden. The selection handler relies on this
        /// reset to leave the chosen object's own box disabled.
        /// </summary>
        private void ResetCheckBoxAll()
        {
            foreach (CheckBox checkBox in _allCheckBox)
            {
                checkBox.IsChecked = false;
                checkBox.IsEnabled = false;
                // Hidden, rather than Collapsed, keeps each box's layout space, so the surrounding
                // layout does not shift between selections.
                checkBox.Visibility = Visibility.Hidden;
            }
        }

        /// <summary>
        /// Unticks every box that is both visible and enabled, which are the offered siblings. The
        /// selected object's own box is visible but disabled, so it stays ticked. Example: with the
        /// mid sensor selected and window and inner ticked, only mid remains ticked after this
        /// call, and later edits are no longer copied.
        /// </summary>
        public void OnlyObjectCheckBoxIsChecked()
        {
            foreach (CheckBox checkBox in _allCheckBox)
            {
                if ((checkBox.Visibility == Visibility.Visible) &&
                    (checkBox.IsEnabled == true))
                {
                    checkBox.IsChecked = false;
                }
            }
        }

        /// <summary>
        /// Looks up one of the four light sensor pages by object name. An unknown name, a control
        /// that was not created, or any exception gives an empty string, so callers cannot tell
        /// these cases apart. Example: "LightSensor Mid (1010)" with _lightSensorMid null returns
        /// an empty string.
        /// </summary>
        public string GetRoomCorrectionFactor(string lonMarkObjectName)
        {
            string result = string.Empty;

            Declarations.GlobalTraceSource.TraceEvent(TraceEventType.Verbose, Declarations.DeviceSettingsTraceId, "GetRoomCorrectionFactor for '{0}'", lonMarkObjectName);
            try
            {
                switch (lonMarkObjectName)
                {
                    case "Light Sensor (1010)":
                        result = _lightSensorPresenceLight == null ? string.Empty : _lightSensorPresenceLight.GetRoomCorrectionFactor();
                        break;
                    case "LightSensor Window (1010)":
                        result = _lightSensorWindow == null ? string.Empty : _lightSensorWindow.GetRoomCorrectionFactor();
                        break;
                    case "LightSensor Inner (1010)":
                        result = _lightSensorInner == null ? string.Empty : _lightSensorInner.GetRoomCorrectionFactor();
                        break;
                    case "LightSensor Mid (1010)":
                        result = _lightSensorMid == null ? string.Empty : _lightSensorMid.GetRoomCorrectionFactor();
                        break;
                    default:
                        break;
                }
            }
            catch
            {
            }
            // result still holds the empty string unless a matching, non-null sensor returned a
            // value before any exception.
            return result;
        }

        /// <summary>
        /// Uses the same four names as GetRoomCorrectionFactor but has no null test. A control left
        /// null raises NullReferenceException, which the empty catch absorbs, so the result is
        /// still an empty string.
        /// </summary>
        public string GetReferenceLuxValueFromLightSensor(string lonMarkObjectName)
        {
            string result = string.Empty;

            Declarations.GlobalTraceSource.TraceEvent(TraceEventType.Verbose, Declarations.DeviceSettingsTraceId, "GetReferenceLuxValueFromLightSensor for '{0}'", lonMarkObjectName);
            try
            {
                switch (lonMarkObjectName)
                {
                    case "Light Sensor (1010)":
                        result = _lightSensorPresenceLight.GetReferenceLuxValue();
                        break;
                    case "LightSensor Window (1010)":
                        result = _lightSensorWindow.GetReferenceLuxValue();
                        break;
                    case "LightSensor Inner (1010)":
                        result = _lightSensorInner.GetReferenceLuxValue();
                        break;
                    case "LightSensor Mid (1010)":
                        result = _lightSensorMid.GetReferenceLuxValue();
                        break;
                    default:
                        break;
                }
            }
            catch
            {
            }

            return result;
        }

        /// <summary>
        /// Maps the three occupancy controller names to their pages. Any other name, including the
        /// occupancy sensor's, returns an empty string, and so does a missing controller through
        /// the catch.
        /// </summary>
        public string GetSwitchOffDelayTimeFromOccupancyController(string lonMarkObjectName)
        {
            string result = string.Empty;

            Declarations.GlobalTraceSource.TraceEvent(TraceEventType.Verbose, Declarations.DeviceSettingsTraceId, "GetSwitchOffDelayTimeFromOccupancyController for '{0}'", lonMarkObjectName);
            try
            {
                switch (lonMarkObjectName)
                {
                    case "Occupancy Controller 1 (3071)":
                        result = _occupancyController1.GetSwitchOffDelayTime();
                        break;
                    case "Occupancy Controller 2 (3071)":
                        result = _occupancyController2.GetSwitchOffDelayTime();
                        break;
                    case "Occupancy Controller 3 (3071)":
                        result = _occupancyController3.GetSwitchOffDelayTime();
                        break;
                    default:
                        break;
                }
            }
            catch
            {
            }
            return result;
        }

        /// <summary>
        /// Same three names and the same empty-string result for an unknown name, a missing
        /// controller or any exception. Only the value read from the controller differs.
        /// </summary>
        public string GetAdaptiveStateFromOccupancyController(string lonMarkObjectName)
        {
            string result = string.Empty;

            Declarations.GlobalTraceSource.TraceEvent(TraceEventType.Verbose, Declarations.DeviceSettingsTraceId, "GetAdaptiveStateFromOccupancyController for '{0}'", lonMarkObjectName);
            try
            {
                switch (lonMarkObjectName)
                {
                    case "Occupancy Controller 1 (3071)":
                        result = _occupancyController1.GetAdaptiveState();
                        break;
                    case "Occupancy Controller 2 (3071)":
                        result = _occupancyController2.GetAdaptiveState();
                        break;
                    case "Occupancy Controller 3 (3071)":
                        result = _occupancyController3.GetAdaptiveState();
                        break;
                    default:
                        break;
                }
            }
            catch
            {
            }
            return result;
        }
        #endregion
    }
}
