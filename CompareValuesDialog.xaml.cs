/*
 * Shows a modal WPF dialog that lists parameter values side by side for the device and for LNS and
 * lets the user choose which side to use through two radio buttons. The caller passes the rows in,
 * calls ShowDialog, and reads WasDeviceValuesSelected only when the result is true. Button clicks
 * record the choice and a confirmed flag before closing, and the Closing handler turns that flag
 * into DialogResult. Visible texts are replaced with language lookups after the XAML loads.
 */
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;

namespace bravoRix
{
    /// <summary>
    /// Interaktionslogik für compareValuesDialog.xaml
    /// </summary>
    public partial class CompareValuesDialog : System.Windows.Window
    {
        #region private members
        /// <summary>
        /// The caller's collection instance is bound directly, so items it adds or removes while
        /// the dialog is open appear in the list.
        /// </summary>
        ObservableCollection<CompareValueInfo> _compareValueInfoList = null;
        /// <summary>
        /// Set to true only by OK; the Closing handler reads it, so any other close yields false.
        /// </summary>
        bool _isConfirmed = false;
        bool _wasDeviceValuesSelected = false;
        #endregion



        #region construction / destruction
        public CompareValuesDialog(ObservableCollection<CompareValueInfo> compareValueInfos)
        {
            InitializeComponent();

            _compareValueInfoList = compareValueInfos;

            // A null list leaves the list view without an ItemsSource and empty, with no error.
            if (_compareValueInfoList != null) {
                this.listViewValues.ItemsSource = _compareValueInfoList;
            }

            // Must follow InitializeComponent, because the named controls exist only after it
            // runs.
            this.SetLanguage();
        }
        #endregion



        #region public properties
        /// <summary>
        /// The setter can preset a value, but OK always overwrites it from the radio button.
        /// </summary>
        public bool WasDeviceValuesSelected {
            get {
                return _wasDeviceValuesSelected;
            }
            set {
                _wasDeviceValuesSelected = value;
            }
        }
        #endregion



        #region public eventhandler
        /// <summary>
        /// Runs for every way of closing, including the title-bar button, so DialogResult is false
        /// unless OK set _isConfirmed first. Setting DialogResult requires the window to have been
        /// opened with ShowDialog.
        /// </summary>
        private void compareValuesDialog_Closing(object sender, System.ComponentModel.CancelEventArgs e) {
            if (_isConfirmed) {
                this.DialogResult = true;
            } else {
                this.DialogResult = false;
            }
        }

        private void Button_Click(object sender, RoutedEventArgs e) {
            Button button = sender as Button;
            if (button != null) {
                // Both buttons share this handler and are told apart by Name; a click from any
                // other button does nothing.
                if (button.Name == this.buttonOk.Name) {
                    // IsChecked is a nullable bool, so an unchecked or null state counts as
                    // choosing LNS.
                    if (this.radioButtonDevice.IsChecked == true) {
                        _wasDeviceValuesSelected = true;
                    } else {
                        _wasDeviceValuesSelected = false;
                    }

                    // Must be set before Close, because Close raises Closing, which reads this
                    // flag.
                    _isConfirmed = true;
                    this.Close();
                }

                if (button.Name == this.buttonClose.Name) {
                    _isConfirmed = false;
                    this.Close();
                }
            }
        }
        #endregion



        #region private mebers
        private void SetLanguage() {
            // The first failed lookup skips the remaining assignments, and those controls keep
            // their XAML text; the exception is swallowed.
            try {
                this.textBlockHeader.Text = Declarations.GlobalConfiguration.GetLanguageTextByKey("compareValuesDialog.textBlockHeader.Text");
                this.gdvhLonMarkObjectName.Content = Declarations.GlobalConfiguration.GetLanguageTextByKey("compareValuesDialog.gdvhLonMarkObjectName.Text");
                this.gdvhParameterName.Content = Declarations.GlobalConfiguration.GetLanguageTextByKey("compareValuesDialog.gdvhParameterName.Text");
                this.gdvhValueDevice.Content = Declarations.GlobalConfiguration.GetLanguageTextByKey("compareValuesDialog.gdvhValueDevice.Text");
                this.gdvhValueLns.Content = Declarations.GlobalConfiguration.GetLanguageTextByKey("compareValuesDialog.gdvhValueLns.Text");
                this.textBlockSelectDevice.Text = Declarations.GlobalConfiguration.GetLanguageTextByKey("compareValuesDialog.textBlockSelectDevice.Text");
                this.radioButtonDevice.Content = Declarations.GlobalConfiguration.GetLanguageTextByKey("compareValuesDialog.radioButtonDevice.Text");
                this.radioButtonLNS.Content = Declarations.GlobalConfiguration.GetLanguageTextByKey("compareValuesDialog.radioButtonLNS.Text");
                this.buttonOk.Content = Declarations.GlobalConfiguration.GetLanguageTextByKey("compareValuesDialog.buttonOk.Text");
                this.buttonClose.Content = Declarations.GlobalConfiguration.GetLanguageTextByKey("compareValuesDialog.buttonClose.Text");
            } catch { 
            }
        }
        #endregion
    }



    #region helpers classes for listViewValues.ItemsSource
    // class for compareValue
    public class CompareValueInfo
    {
        /// <summary>
        /// Plain properties without change notification, so edits made after display do not refresh
        /// the row.
        /// </summary>
        public string LonMarkObject { get; set; }
        public string Parameter { get; set; }
        public string ValueLns { get; set; }
        public string ValueDevice { get; set; }
    }
    #endregion
}
