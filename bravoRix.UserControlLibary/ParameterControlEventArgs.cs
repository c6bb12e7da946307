/*
 * Defines the contracts shared by the parameter controls. IOpdParameter describes a parameter with
 * byte and double forms of its current, pending, default and invalid values, along with scaling
 * and bit-layout settings. IParameterControl is a control that reports value changes through
 * OnValueChanged and refreshes itself with UpdateControl. ParameterControlEventArgs carries the
 * sending control and its parameter to those handlers through the OnValueChangedEventHandler
 * delegate.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace bravoRix
{
    public delegate void OnValueChangedEventHandler(object sender, ParameterControlEventArgs e);

    public interface IOpdParameter
    {
        String Name { get; set; }

        bool SuppressParameterValueChangedEvent { get; set; }

        byte[] ValueCurrent { get; set; }
        byte[] ValuePending { get; set; }
        byte[] ValueDefault { get; set; }

        bool UpdateRequired { get; }
        bool Ticked { get; set; }

        double ValueDoubleCurrent { get; set; }
        double ValueDoublePending { get; set; }
        double ValueDoubleDefault { get; set; }
        double ValueDoubleInvalid { get; set; }

        string ValueDefaultString { get; set; }
        String ValueCurrentString { get; }
        String ValueCurrentDeviceString { get; }

        String UnitString { get; set; }

        bool IsValuePendingInvalid { get; }
        bool IsValueCurrentInvalid { get; }

        /// <summary>
        /// Lets a parameter hold the WPF element that shows it.
        /// </summary>
        FrameworkElement WpfControl { get; set; }
       
        #region LNS related properties
        double ConversionCoefficient { get; set; }
        short ConversionExponent { get; set; }
        double ConversionOffset { get; set; }
        UInt16 BitLength { get; set; }
        UInt16 BitPositionStart { get; set; }
        bool IsLnsValueAvailable { get; }
        bool IsDependent { get; set; }
        #endregion

        void SetToDefault();
        void ReadValue();
        void WriteValue();
        void WriteValueAndConfigProperty(bool readValue);
        void RaiseParameterValueChangedEvent();
    }

    public interface IParameterControl
    {
        event OnValueChangedEventHandler OnValueChanged;

        void UpdateControl();
    }

    public class ParameterControlEventArgs : EventArgs
    {
        /// <summary>
        /// Leaves Control and Parameter null until they are assigned.
        /// </summary>
        public ParameterControlEventArgs()
        {
        }

        public ParameterControlEventArgs(IParameterControl control, IOpdParameter parameter)
        {
            this.Control = control;
            this.Parameter = parameter;
        }

        public IParameterControl Control { get; set; }
        public IOpdParameter Parameter { get; set; }
    }
}
