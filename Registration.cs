/*
 * Registration wraps the dialog, showing it modally and forwarding each choice made there to its
 * own subscribers. RegistrationEventArgs carries which mechanism and which action was chosen.
 */
using System;

namespace bravoRix
{
    public class RegistrationEventArgs : EventArgs
    {
        public enum LnsPlugInRegistrationAction: int
        {
            LnsPlugInRegistrationActionRegister,
            LnsPlugInRegistrationActionUnregister
        }
        public enum LnsPlugInRegistrationType : int
        {
            LnsPlugInRegistrationTypeCOM,
            LnsPlugInRegistrationTypeWindowsRegistry
        }
        public RegistrationEventArgs(LnsPlugInRegistrationType registrationType, LnsPlugInRegistrationAction registrationAction)
        {
            RegistrationType = registrationType;
            RegistrationAction = registrationAction;
        }
        /// <summary>
        /// The setters are internal, so handlers outside this assembly can read the choice but not
        /// change it.
        /// </summary>
        public LnsPlugInRegistrationType RegistrationType { get; internal set; }
        public LnsPlugInRegistrationAction RegistrationAction { get; internal set; }
    }
    public class Registration
    {
        public delegate void RegistrationEventHandler(object sender, RegistrationEventArgs e);
        public event RegistrationEventHandler RegistrationEvent;
        private void RegistrationEventHandlerMain(object sender, RegistrationEventArgs e)
        {
            if (RegistrationEvent != null)
            {
                // The event is re-raised with this Registration as sender instead of the window,
                // so subscribers see the wrapper.
                RegistrationEvent(this, e);
            }
        }
        public Registration(Configuration configuration)
        {
            registrationWindow = new PlugInRegistrationWindow(configuration);
            registrationWindow.Registration += new PlugInRegistrationWindow.RegistrationEventHandler(RegistrationEventHandlerMain);
        }
        public void Display()
        {
            // This call blocks until the dialog closes, and events fire during that time. Each
            // instance supports one call, because WPF cannot show a closed window again.
            registrationWindow.ShowDialog();
        }
        private PlugInRegistrationWindow registrationWindow;
    }
}
