#region Using Directives
using System;

#endregion

namespace bravoRix
{
    /// <summary>
    /// ParameterValueChangedEventArgs class
    /// </summary>
    public class ParameterValueChangedEventArgs : EventArgs
    {
        #region constructor/destructor

        /// <summary>
        /// Default Constructor
        /// </summary>
        public ParameterValueChangedEventArgs()
            : base()
        {
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="parameter"></param>
        public ParameterValueChangedEventArgs(OpdParameter parameter, OpdParameter.ParameterValueChangeType parameterValueChangeType)
            : base()
        {
            // The parameterless constructor leaves Parameter null and ParameterValueChangeType at
            // 0, which is Current, not Invalid. Events raised by OpdParameter always use this
            // constructor with the sender.
            Parameter = parameter;
            ParameterValueChangeType = parameterValueChangeType;
        }
        #endregion constructor/destructor

        /// <summary>
        /// Gets or sets the parameter.
        /// </summary>
        /// <value>
        /// The parameter.
        /// </value>
        public OpdParameter Parameter { get; set; }

        /// <summary>
        /// Gets or sets the type of the parameter value change.
        /// </summary>
        /// <value>
        /// The type of the parameter value change.
        /// </value>
        public OpdParameter.ParameterValueChangeType ParameterValueChangeType { get; set; }
    }
}
