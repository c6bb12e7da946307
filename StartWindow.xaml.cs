using System.Diagnostics;
using System.Windows;
using System.Windows.Input;

namespace bravoRix
{
    /// <summary>
    /// The start window of the plug-in process. It runs the process's own dispatcher and owns the
    /// XIF file dialog; the cursor and the visibility are set from other threads, so both calls
    /// marshal to this window's dispatcher.
    /// </summary>
    public partial class StartWindow : Window
    {
        private readonly Microsoft.Win32.OpenFileDialog _openFileDialog = new Microsoft.Win32.OpenFileDialog();

        public StartWindow()
        {
            InitializeComponent();
            Declarations.GlobalTraceSource.TraceEvent(TraceEventType.Verbose, Declarations.StartWindowTraceId, "StartWindow created");
        }

        public Microsoft.Win32.OpenFileDialog OpenFileDialog
        {
            get { return _openFileDialog; }
        }

        public void SetCursor(CursorEventArgs.CursorStates cursorState)
        {
            this.Dispatcher.BeginInvoke(new NewPlugInObject.Invoker(delegate()
            {
                this.Cursor = (cursorState == CursorEventArgs.CursorStates.Wait) ? Cursors.Wait : null;
            }));
        }

        public void SetVisibility(bool visible)
        {
            this.Dispatcher.BeginInvoke(new NewPlugInObject.Invoker(delegate()
            {
                if (visible) { this.Show(); }
                else { this.Hide(); }
            }));
        }

        private void startWindow_Loaded(object sender, RoutedEventArgs e)
        {
            PlugInServer.configuration.ResourcesToVisual(this, this.Name + ".", null);
        }
    }
}
