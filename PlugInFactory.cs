using System.Diagnostics;
using Echelon.LNS.Plugin;

namespace bravoRix
{
    /// <summary>
    /// The factory that PluginInfo names; the framework creates the plug-in object through it.
    /// </summary>
    public class PlugInFactory : PluginFactory
    {
        public override PluginObjectBase CreatePluginObject()
        {
            Declarations.GlobalTraceSource.TraceEvent(TraceEventType.Verbose, Declarations.PlugInFactoryTraceId, "Create PlugInObject");
            return new NewPlugInObject();
        }
    }
}
