using System;

namespace bravoRix
{
    /// <summary>
    /// Carries a block's edited value by parameter name, so DeviceSettings can copy it to the
    /// ticked sibling blocks.
    /// </summary>
    public class ValueChangedEventArgs : EventArgs
    {
        public string OpdParameterName { get; set; }
        public double Value { get; set; }
    }
}
