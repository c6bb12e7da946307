using Echelon.LNS.Interop;
using Echelon.LNS.Plugin;
using System;

namespace bravoRix
{
    /// <summary>
    /// Added is false when the user gives up on the XIF search or the import fails, and true for
    /// a template that was found (and renamed if needed) or imported.
    /// </summary>
    public class LnsDeviceTemplateAddedEventArgs : System.EventArgs
    {
        public LnsDeviceTemplateAddedEventArgs(LcaDeviceTemplate deviceTemplate, PluginCommand plugInCommand, bool added)
        {
            DeviceTemplate = deviceTemplate;
            PlugInCommand = plugInCommand;
            Added = added;
        }

        public LcaDeviceTemplate DeviceTemplate { get; internal set; }
        public PluginCommand PlugInCommand { get; internal set; }
        public bool Added { get; internal set; }
    }
}
