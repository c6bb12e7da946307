using System;

namespace bravoRix
{
    /// <summary>
    /// A question put to the user and its answer. LnsSupport reads the answer as a Windows Forms
    /// DialogResult, the dialog handler writes it as a WPF MessageBoxResult: both are views of one
    /// value, since None, OK, Cancel, Yes and No have the same numbers in both enums.
    /// </summary>
    public class MessageBoxEventArgs : EventArgs
    {
        private int _result;

        public MessageBoxEventArgs()
        { }

        public System.Windows.Forms.DialogResult DialogResult
        {
            get { return (System.Windows.Forms.DialogResult)_result; }
            set { _result = (int)value; }
        }

        public System.Windows.MessageBoxResult MessageBoxDialogResult
        {
            get { return (System.Windows.MessageBoxResult)_result; }
            set { _result = (int)value; }
        }

        public string[] StringArguments { get; set; }
    }
}
