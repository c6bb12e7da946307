/*
 * Keeps a check box, a ParameterNumUpDown and its IOpdParameter consistent. Checking the box
 * disables the input and puts the parameter's invalid value into both the shown value and the
 * pending value. Unchecking re-enables the input and, if a value is invalid, replaces it with the
 * default or current value. UpdateControl goes the other way: it sets the check state from the
 * parameter's pending value while the suppress flag keeps the handlers from running. Until
 * ParameterNumUpDown is assigned, checking only toggles the box.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace bravoRix
{
    /// <summary>
    /// Kontrollkästchen für ungültige Werte:
    /// Angehakt - Das zugehörige Eingabefeld ist gesperrt und der ungültige Wert wird gesetzt.
    /// Nicht angehakt - Das Eingabefeld ist freigegeben und der Anwender kann den Wert manuell einstellen.
    /// </summary>
    public class InvalidCheckBox : CheckBox
    {
        /// <summary>
        /// While true, OnChecked and OnUnchecked skip everything, including the base call, so no
        /// Checked or Unchecked routed event is raised.
        /// </summary>
        private bool _suppressCheckedEvent = false;
        private ParameterNumUpDown _parameterNumUpDown = null;

        public InvalidCheckBox()
        {
        }

        public ParameterNumUpDown ParameterNumUpDown
        {
            get
            {
                return _parameterNumUpDown;
            }
            set
            {
                _parameterNumUpDown = value;
            }
        }

        protected override void OnChecked(RoutedEventArgs e)
        {
            if (!_suppressCheckedEvent)
            {
                base.OnChecked(e);

                if (_parameterNumUpDown != null && _parameterNumUpDown.Parameter != null)
                {
                    _parameterNumUpDown.IsEnabled = false;
                    _parameterNumUpDown.Value = Convert.ToDecimal(_parameterNumUpDown.Parameter.ValueDoubleInvalid);
                    _parameterNumUpDown.Parameter.ValueDoublePending = _parameterNumUpDown.Parameter.ValueDoubleInvalid;
                }
            }
        }

        protected override void OnUnchecked(RoutedEventArgs e)
        {
            if (!_suppressCheckedEvent)
            {
                base.OnUnchecked(e);

                if (_parameterNumUpDown != null)
                {
                    _parameterNumUpDown.IsEnabled = true;

                    if (_parameterNumUpDown.Parameter != null)
                    {
                        // A current invalid value is tested first, so when both are invalid the
                        // default wins; if only the pending value is invalid it falls back to the
                        // current one, and otherwise the value is left as is.
                        if (_parameterNumUpDown.Parameter.IsValueCurrentInvalid)
                        {
                            _parameterNumUpDown.Value = Convert.ToDecimal(this.ParameterNumUpDown.Parameter.ValueDoubleDefault);               // Default Value                         
                            _parameterNumUpDown.Parameter.ValueDoublePending = _parameterNumUpDown.Parameter.ValueDoubleDefault;                // Pending Value
                        }
                        else if (_parameterNumUpDown.Parameter.IsValuePendingInvalid)
                        {
                            _parameterNumUpDown.Value = Convert.ToDecimal(this.ParameterNumUpDown.Parameter.ValueDoubleCurrent);               // Current Value 
                            _parameterNumUpDown.Parameter.ValueDoublePending = _parameterNumUpDown.Parameter.ValueDoubleCurrent;                // Pending Value
                        }
                    }
                }
            }
        }

        public void UpdateControl()
        {
            // Must be set before IsChecked changes, because that assignment runs OnChecked or
            // OnUnchecked at once and would rewrite the parameter's values.
            _suppressCheckedEvent = true;

            if (_parameterNumUpDown != null && _parameterNumUpDown.Parameter != null)
            {
                if (_parameterNumUpDown.Parameter.IsValuePendingInvalid)
                {
                    // IsChecked == false excludes null, so an indeterminate box is left alone
                    // here, while the branch below treats null as unchecked.
                    if (IsChecked == false)
                    {
                        IsChecked = true;

                        // IsEnabled is only adjusted when the check state actually flips.
                        _parameterNumUpDown.IsEnabled = false;
                    }
                }
                else
                {
                    if (IsChecked ?? false)
                    {
                        IsChecked = false;

                        _parameterNumUpDown.IsEnabled = true;
                    }
                }
            }

            _suppressCheckedEvent = false;
        }
    }
}
