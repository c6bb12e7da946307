/*
 * Carries an OpdParameter and a flag saying whether that parameter needs an update. Both
 * properties have public setters, so the parameterless constructor leaves them null and false
 * until a caller fills them.
 */
using System;
using System.Resources;
using System.Runtime.CompilerServices;

namespace bravoRix
{
    /// <summary>
    /// Event Args for changing ParameterUpdateStatusEvent
    /// </summary>
    public class ParameterUpdateStatusEventArgs : System.EventArgs
    {
        public ParameterUpdateStatusEventArgs()
        { }

        public ParameterUpdateStatusEventArgs(OpdParameter parameter, bool parameterUpdateRequired)
        {
            this.Parameter = parameter;
            this.ParameterUpdateRequired = parameterUpdateRequired;
        }

        public OpdParameter Parameter { get; set; }
        public bool ParameterUpdateRequired { get; set; }

    }
}
