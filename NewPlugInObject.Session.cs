using System;
using System.Diagnostics;
using System.Threading;

using Echelon.LNS.Interop;
using Echelon.LNS.Plugin;

namespace bravoRix
{
    /// <summary>
    /// The session part of the plug-in object: the configure command opens the device window on
    /// its own thread, the LNS events reach that window while it is open, and CloseApp ends the
    /// plug-in.
    /// </summary>
    public partial class NewPlugInObject
    {
        private int _appClosed;

        /// <summary>
        /// COM may call the register functions before anything else, so the trace file of the
        /// server is set up first.
        /// </summary>
        static NewPlugInObject()
        {
            Declarations.GlobalTraceSource = PlugInServer.tsTextDatei;
        }

        /// <summary>
        /// Runs after the base class has seen the configure command: the window for the named app
        /// device of the open network is built on a new STA thread.
        /// </summary>
        private void ConfigureDevice(string deviceName)
        {
            LcaAppDevice appDevice = null;
            try
            {
                appDevice = this.LnsNetwork.AppDevices[deviceName];
            }
            catch (Exception e)
            {
                Declarations.GlobalTraceSource.TraceEvent(TraceEventType.Error, (int)DebugLevel.Debug, "Device '{0}' not found: {1}", deviceName, e.Message);
                return;
            }

            this.AddLnsEvents();
            this.windowThread = new Thread(delegate() { this.CreateWindow(appDevice); });
            this.windowThread.SetApartmentState(ApartmentState.STA);
            this.windowThread.IsBackground = true;
            this.windowThread.Start();
        }

        /// <summary>
        /// Detaches the LNS events and ends the plug-in by shutting down the start window's
        /// dispatcher. Only the first call acts, from whichever thread it comes.
        /// </summary>
        private void CloseApp()
        {
            if (Interlocked.Exchange(ref this._appClosed, 1) == 1)
            {
                return;
            }
            Declarations.GlobalTraceSource.TraceEvent(TraceEventType.Verbose, (int)DebugLevel.Debug, "CloseApp");
            this.RemoveLnsEvents();
            if (PlugInServer.startWindow != null)
            {
                PlugInServer.startWindow.Dispatcher.InvokeShutdown();
            }
        }

        private void AddLnsEvents()
        {
            LcaClass lca = this.LnsObjectServer;
            if (!this.LnsEventsAdded && lca != null)
            {
                lca.OnSystemMgmtModeChangeEvent += this.Lca_OnSystemMgmtModeChangeEvent;
                lca.OnAttachment += this.Lca_OnAttachment;
                lca.OnCommission += this.Lca_OnCommission;
                lca.OnChangeEvent += this.Lca_OnChangeEvent;
                this.LnsEventsAdded = true;
            }
        }

        private void RemoveLnsEvents()
        {
            LcaClass lca = this.LnsObjectServer;
            if (this.LnsEventsAdded && lca != null)
            {
                lca.OnSystemMgmtModeChangeEvent -= this.Lca_OnSystemMgmtModeChangeEvent;
                lca.OnAttachment -= this.Lca_OnAttachment;
                lca.OnCommission -= this.Lca_OnCommission;
                lca.OnChangeEvent -= this.Lca_OnChangeEvent;
                this.LnsEventsAdded = false;
            }
        }
    }
}
