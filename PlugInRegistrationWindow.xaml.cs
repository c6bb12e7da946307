/*
 * Presents a dialog of radio buttons for choosing whether to register or unregister the LNS
 * plug-in through the Windows registry and through COM. On load the window applies resources from
 * the supplied Configuration. On OK it raises Registration once for each group that has a checked
 * button, then closes.
 */
using System.Windows;
using System.Windows.Controls;

namespace bravoRix
{
    /// <summary>
    /// This is designed to be used to prompt the user on what registration action should be taken.
    /// </summary>
    public partial class PlugInRegistrationWindow : Window
    {
        /// <summary>
        /// Kept from construction so the Loaded handler can apply resources once the visual tree
        /// exists.
        /// </summary>
        private Configuration _configuration;

        public PlugInRegistrationWindow(Configuration configuration)
        {
            InitializeComponent();
            _configuration = configuration;
        }
        public delegate void RegistrationEventHandler(object sender, RegistrationEventArgs e);
        public event RegistrationEventHandler Registration;

        private void registrationWindow_Loaded(object sender, RoutedEventArgs e)
        {
            // Resources are matched under the window's Name followed by a dot, and the
            // YellowToolTip style is passed in, or null if that resource can't be found.
            _configuration.ResourcesToVisual(this, this.Name + ".", (Style)TryFindResource("YellowToolTip"));
        }
        private void buttonOK_Click(object sender, RoutedEventArgs e)
        {
            // With no subscribers no event is raised, but the window still closes below.
            if (Registration != null)
            {
                if (radioButtonLnsRegister.IsChecked == true)
                {
                    Registration(this, new RegistrationEventArgs(RegistrationEventArgs.LnsPlugInRegistrationType.LnsPlugInRegistrationTypeWindowsRegistry, RegistrationEventArgs.LnsPlugInRegistrationAction.LnsPlugInRegistrationActionRegister));
                }
                else if (radioButtonLnsDeRegister.IsChecked == true)
                {
                    Registration(this, new RegistrationEventArgs(RegistrationEventArgs.LnsPlugInRegistrationType.LnsPlugInRegistrationTypeWindowsRegistry, RegistrationEventArgs.LnsPlugInRegistrationAction.LnsPlugInRegistrationActionUnregister));
                }
                // This is a separate if, not else if, because the COM group is read independently
                // of the LNS group. One click can therefore raise two events, LNS first and then
                // COM, or none if neither group has a button checked.
                if (radioButtonComRegister.IsChecked == true)
                {
                    Registration(this, new RegistrationEventArgs(RegistrationEventArgs.LnsPlugInRegistrationType.LnsPlugInRegistrationTypeCOM, RegistrationEventArgs.LnsPlugInRegistrationAction.LnsPlugInRegistrationActionRegister));
                }
                else if (radioButtonComDeRegister.IsChecked == true)
                {
                    Registration(this, new RegistrationEventArgs(RegistrationEventArgs.LnsPlugInRegistrationType.LnsPlugInRegistrationTypeCOM, RegistrationEventArgs.LnsPlugInRegistrationAction.LnsPlugInRegistrationActionUnregister));
                }
            }
            this.Close();
        }
    }
}
