using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;

namespace bravoRix
{
    /// <summary>
    /// Numerisches Eingabefeld mit Auf-/Ab-Tasten zur Einstellung eines Parameters.
    ///
    /// Setting Value (by code or by the user) clamps it to MinValue..MaxValue, rounds it to
    /// DefaultDecimalsPlaces and writes it to Parameter.ValueDoublePending, so a choice in a
    /// linked ParameterComboBox or InvalidCheckBox reaches the parameter. UpdateControl shows the
    /// parameter's pending value without writing it back.
    /// When XAML gives no MinValue, MaxValue or DefaultDecimalsPlaces, they follow the parameter:
    /// step = ConversionCoefficient * 10^-ConversionExponent, min = ConversionOffset,
    /// max = (2^BitLength - 1) * step + ConversionOffset.
    /// The parameter's invalid marker (ValueDoubleInvalid) is exempt from clamping, so it can be
    /// shown and written although it lies above a MaxValue given in XAML.
    /// </summary>
    public class ParameterNumUpDown : UserControl, IParameterControl
    {
        /// <summary>
        /// Private backing event, exposed only through the explicit
        /// IParameterControl.OnValueChanged; raised only for changes made by the user.
        /// </summary>
        private event OnValueChangedEventHandler ValueChangedEvent;
        event OnValueChangedEventHandler IParameterControl.OnValueChanged
        {
            add { this.ValueChangedEvent += value; }
            remove { this.ValueChangedEvent -= value; }
        }

        private readonly EditTextBox _textBox;
        private readonly RepeatButton _buttonUp;
        private readonly RepeatButton _buttonDown;

        private decimal _value = 0m;
        /// <summary>Increment of the up/down buttons; follows the parameter or the decimals.</summary>
        private decimal _step = 1m;

        /// <summary>Set while the value is written to the parameter, to stop re-entrant writes.</summary>
        private bool _isPushing = false;
        /// <summary>Set while range and decimals are taken from the parameter, so they do not count as given.</summary>
        private bool _isDeriving = false;
        /// <summary>Set when XAML or code gave the value; it then no longer follows the parameter.</summary>
        private bool _minValueGiven = false;
        private bool _maxValueGiven = false;
        private bool _decimalsGiven = false;

        private static System.Type GetOwnType()
        {
            return typeof(ParameterNumUpDown);
        }

        public ParameterNumUpDown()
            : base()
        {
            this._textBox = new EditTextBox();
            this._textBox.UseRegex = true;
            this._textBox.TextAlignment = TextAlignment.Right;
            this._textBox.VerticalContentAlignment = VerticalAlignment.Center;
            this._textBox.Padding = new Thickness(0);
            this._textBox.PreviewTextInput += new TextCompositionEventHandler(TextBox_PreviewTextInput);
            this._textBox.PreviewKeyDown += new KeyEventHandler(TextBox_PreviewKeyDown);
            this._textBox.LostKeyboardFocus += new KeyboardFocusChangedEventHandler(TextBox_LostKeyboardFocus);

            this._buttonUp = CreateButton("M 0 4 L 4 0 L 8 4 Z");
            this._buttonDown = CreateButton("M 0 0 L 8 0 L 4 4 Z");
            this._buttonUp.Click += delegate { this.StepByUser(1); };
            this._buttonDown.Click += delegate { this.StepByUser(-1); };

            Grid buttonGrid = new Grid();
            buttonGrid.RowDefinitions.Add(new RowDefinition());
            buttonGrid.RowDefinitions.Add(new RowDefinition());
            Grid.SetRow(this._buttonDown, 1);
            buttonGrid.Children.Add(this._buttonUp);
            buttonGrid.Children.Add(this._buttonDown);

            Grid grid = new Grid();
            grid.ColumnDefinitions.Add(new ColumnDefinition());
            grid.ColumnDefinitions.Add(new ColumnDefinition() { Width = GridLength.Auto });
            Grid.SetColumn(buttonGrid, 1);
            grid.Children.Add(this._textBox);
            grid.Children.Add(buttonGrid);

            this.Content = grid;
            this.UpdateStep();
            this.ShowValue();
        }

        #region DependencyProperties
        private static readonly DependencyProperty ParameterProperty =
             DependencyProperty.Register("Parameter", typeof(IOpdParameter), GetOwnType(),
             new PropertyMetadata(null, OnParameterPropertyChanged));

        /// <summary>
        /// The coerce callbacks run on every SetValue, even when the value equals the old one
        /// (e.g. DefaultDecimalsPlaces="0"), so they note that XAML or code gave the value; values
        /// derived from the parameter are set while _isDeriving is on and are not noted.
        /// </summary>
        private static readonly DependencyProperty DefaultDecimalsPlacesProperty =
             DependencyProperty.Register("DefaultDecimalsPlaces", typeof(int), GetOwnType(),
             new PropertyMetadata(0, OnRangePropertyChanged,
                 (d, v) => { ParameterNumUpDown c = (ParameterNumUpDown)d; c._decimalsGiven |= !c._isDeriving; return v; }));

        /// <summary>
        /// Defaults are no limit at all, so a control without parameter and range (e.g. a
        /// display of a measured value) does not cut off values set by code.
        /// </summary>
        private static readonly DependencyProperty MinValueProperty =
             DependencyProperty.Register("MinValue", typeof(decimal), GetOwnType(),
             new PropertyMetadata(decimal.MinValue, OnRangePropertyChanged,
                 (d, v) => { ParameterNumUpDown c = (ParameterNumUpDown)d; c._minValueGiven |= !c._isDeriving; return v; }));

        private static readonly DependencyProperty MaxValueProperty =
             DependencyProperty.Register("MaxValue", typeof(decimal), GetOwnType(),
             new PropertyMetadata(decimal.MaxValue, OnRangePropertyChanged,
                 (d, v) => { ParameterNumUpDown c = (ParameterNumUpDown)d; c._maxValueGiven |= !c._isDeriving; return v; }));

        private static readonly DependencyProperty DecimalSeparatorTypeProperty =
             DependencyProperty.Register("DecimalSeparatorType", typeof(DecimalSeparatorType), GetOwnType(),
             new PropertyMetadata(DecimalSeparatorType.System_Defined, OnFormatPropertyChanged));

        private static readonly DependencyProperty NegativeSignTypeProperty =
             DependencyProperty.Register("NegativeSignType", typeof(NegativeSignType), GetOwnType(),
             new PropertyMetadata(NegativeSignType.System_Defined, OnFormatPropertyChanged));

        private static readonly DependencyProperty NegativeSignSideProperty =
             DependencyProperty.Register("NegativeSignSide", typeof(NegativeSignSide), GetOwnType(),
             new PropertyMetadata(NegativeSignSide.System_Defined, OnFormatPropertyChanged));
        #endregion DependencyProperties

        #region Properties
        /// <summary>
        /// Bound parameter. Setting it takes range and decimals from the parameter (where XAML
        /// gave none) and shows its pending value.
        /// </summary>
        public IOpdParameter Parameter
        {
            set { this.SetValue(ParameterProperty, value); }
            get { return (IOpdParameter)this.GetValue(ParameterProperty); }
        }

        /// <summary>
        /// Shown value. Setting it clamps and rounds it, shows it and writes it to the parameter's
        /// pending value when it differs from it.
        /// </summary>
        public decimal Value
        {
            get { return this._value; }
            set { this.SetValueInternal(value, true); }
        }

        public int DefaultDecimalsPlaces
        {
            set { this.SetValue(DefaultDecimalsPlacesProperty, value); }
            get { return (int)this.GetValue(DefaultDecimalsPlacesProperty); }
        }

        public decimal MinValue
        {
            set { this.SetValue(MinValueProperty, value); }
            get { return (decimal)this.GetValue(MinValueProperty); }
        }

        public decimal MaxValue
        {
            set { this.SetValue(MaxValueProperty, value); }
            get { return (decimal)this.GetValue(MaxValueProperty); }
        }

        public DecimalSeparatorType DecimalSeparatorType
        {
            set { this.SetValue(DecimalSeparatorTypeProperty, value); }
            get { return (DecimalSeparatorType)this.GetValue(DecimalSeparatorTypeProperty); }
        }

        public NegativeSignType NegativeSignType
        {
            set { this.SetValue(NegativeSignTypeProperty, value); }
            get { return (NegativeSignType)this.GetValue(NegativeSignTypeProperty); }
        }

        public NegativeSignSide NegativeSignSide
        {
            set { this.SetValue(NegativeSignSideProperty, value); }
            get { return (NegativeSignSide)this.GetValue(NegativeSignSideProperty); }
        }

        private string DecimalSeparator
        {
            get
            {
                DecimalSeparatorType type = this.DecimalSeparatorType;
                return (type == DecimalSeparatorType.Point) ? "." : (type == DecimalSeparatorType.Comma) ? "," : SystemNumberInfo.DecimalSeparator;
            }
        }

        private string NegativeSign
        {
            get { return (this.NegativeSignType == NegativeSignType.Minus) ? "-" : SystemNumberInfo.NegativeSign; }
        }

        private bool IsNegativePrefix
        {
            get
            {
                NegativeSignSide side = this.NegativeSignSide;
                return (side == NegativeSignSide.System_Defined) ? SystemNumberInfo.IsNegativePrefix : (side == NegativeSignSide.Prefix);
            }
        }
        #endregion Properties

        #region Methods
        /// <summary>
        /// Shows the parameter's pending value, without writing it back. Does nothing without a
        /// parameter, so a control filled only by code keeps its value.
        /// </summary>
        public void UpdateControl()
        {
            IOpdParameter parameter = this.Parameter;
            if (parameter != null)
            {
                // NaN, infinity or a value outside the decimal range keeps the shown value.
                try { this.SetValueInternal(Convert.ToDecimal(parameter.ValueDoublePending), false); }
                catch (OverflowException) { }
            }
        }
        #endregion Methods

        #region Private Methods
        private static RepeatButton CreateButton(string geometry)
        {
            Path arrow = new Path();
            arrow.Data = Geometry.Parse(geometry);
            arrow.Fill = SystemColors.ControlTextBrush;
            arrow.Stretch = Stretch.None;

            RepeatButton button = new RepeatButton();
            button.Content = arrow;
            button.Width = 14;
            button.Padding = new Thickness(0);
            button.MinHeight = 0;
            button.Focusable = false;
            button.Delay = 400;
            button.Interval = 80;
            return button;
        }

        /// <summary>
        /// Single path for every change of the value: coerce, store, show and (if wanted) write
        /// the pending value when it differs from the parameter's.
        /// </summary>
        /// <returns>true when the stored value changed</returns>
        private bool SetValueInternal(decimal value, bool pushToParameter)
        {
            decimal newValue = this.Coerce(value);
            bool changed = newValue != this._value;
            this._value = newValue;
            this.ShowValue();

            IOpdParameter parameter = this.Parameter;
            if (pushToParameter && !this._isPushing && parameter != null && parameter.ValueDoublePending != (double)newValue)
            {
                // Writing the pending value raises the parameter's change event, whose handlers
                // may set Value again; the flag stops that from writing once more.
                this._isPushing = true;
                try { parameter.ValueDoublePending = (double)newValue; }
                finally { this._isPushing = false; }
            }
            return changed;
        }

        /// <summary>
        /// Clamps to MinValue..MaxValue and rounds to DefaultDecimalsPlaces. The parameter's
        /// invalid marker is passed through unchanged.
        /// </summary>
        private decimal Coerce(decimal value)
        {
            IOpdParameter parameter = this.Parameter;
            if (parameter != null && IsSameValue((double)value, parameter.ValueDoubleInvalid))
            {
                return value;
            }

            value = Math.Round(value, this.GetDecimals(), MidpointRounding.AwayFromZero);
            if (value > this.MaxValue) { value = this.MaxValue; }
            if (value < this.MinValue) { value = this.MinValue; }
            return value;
        }

        private static bool IsSameValue(double a, double b)
        {
            return Math.Abs(a - b) <= 1e-9 * Math.Max(1.0, Math.Abs(b));
        }

        private int GetDecimals()
        {
            return Math.Max(0, Math.Min(10, this.DefaultDecimalsPlaces));
        }

        private void UpdateStep()
        {
            decimal minStep = 1m;
            for (int i = 0; i < this.GetDecimals(); i++) { minStep /= 10m; }

            decimal step = (this.Parameter != null) ? GetParameterStep(this.Parameter) : minStep;
            this._step = (step < minStep) ? minStep : step;
        }

        /// <summary>
        /// step = ConversionCoefficient * 10^-ConversionExponent; 1 if that is zero or unusable.
        /// </summary>
        private static decimal GetParameterStep(IOpdParameter parameter)
        {
            try
            {
                decimal step = Math.Abs(Convert.ToDecimal(parameter.ConversionCoefficient));
                int exponent = Math.Max(-20, Math.Min(20, (int)parameter.ConversionExponent));
                for (int i = 0; i < exponent; i++) { step /= 10m; }
                for (int i = 0; i > exponent; i--) { step *= 10m; }
                return (step > 0m) ? step : 1m;
            }
            catch (OverflowException)
            {
                return 1m;
            }
        }

        /// <summary>
        /// Number of decimal places a step needs, e.g. 0.5 → 1, 0.01 → 2, 5 → 0.
        /// </summary>
        private static int GetDecimalsOfStep(decimal step)
        {
            // Dividing by 1.000...0 drops trailing zeros, so the scale is the significant count.
            decimal normalized = step / 1.0000000000000000000000000000m;
            return Math.Min(10, (decimal.GetBits(normalized)[3] >> 16) & 0xFF);
        }

        /// <summary>
        /// Takes range and decimals from the parameter where XAML gave none. The raw range is
        /// unsigned (IOpdParameter does not tell whether the value is signed).
        /// </summary>
        private void DeriveFromParameter(IOpdParameter parameter)
        {
            this._isDeriving = true;
            try
            {
                decimal step = GetParameterStep(parameter);
                decimal offset = 0m;
                try { offset = Convert.ToDecimal(parameter.ConversionOffset); }
                catch (OverflowException) { offset = 0m; }

                if (!this._decimalsGiven) { this.DefaultDecimalsPlaces = GetDecimalsOfStep(step); }
                if (!this._minValueGiven) { this.MinValue = offset; }
                if (!this._maxValueGiven && parameter.BitLength > 0)
                {
                    int bits = Math.Min(64, (int)parameter.BitLength);
                    decimal rawMax = (bits == 64) ? (decimal)ulong.MaxValue : (decimal)((1UL << bits) - 1UL);
                    try { this.MaxValue = rawMax * step + offset; }
                    catch (OverflowException) { this.MaxValue = decimal.MaxValue; }
                }
            }
            finally
            {
                this._isDeriving = false;
            }
        }

        private void ShowValue()
        {
            this._textBox.Text = this.FormatValue();
        }

        /// <summary>
        /// Value as text in the configured (by default the system's) number format.
        /// </summary>
        private string FormatValue()
        {
            int decimals = this.GetDecimals();
            // Values with more decimals (e.g. an invalid marker) are shown in full.
            string format = "0." + new string('0', decimals) + new string('#', 10 - decimals);
            string text = Math.Abs(this._value).ToString(format, CultureInfo.InvariantCulture);
            text = text.Replace(".", this.DecimalSeparator);
            if (this._value < 0m)
            {
                text = this.IsNegativePrefix ? this.NegativeSign + text : text + this.NegativeSign;
            }
            return text;
        }

        /// <summary>
        /// Parses text in the configured format: digits with one decimal separator and an optional
        /// negative sign before or after ("-" is accepted too).
        /// </summary>
        private bool TryParse(string text, out decimal value)
        {
            value = 0m;
            text = (text ?? string.Empty).Trim();
            bool negative = false;
            foreach (string sign in new string[] { this.NegativeSign, "-" })
            {
                if (!negative && sign.Length > 0 && text.StartsWith(sign, StringComparison.Ordinal))
                {
                    negative = true;
                    text = text.Substring(sign.Length).Trim();
                }
                else if (!negative && sign.Length > 0 && text.EndsWith(sign, StringComparison.Ordinal))
                {
                    negative = true;
                    text = text.Substring(0, text.Length - sign.Length).Trim();
                }
            }

            string separator = this.DecimalSeparator;
            if ((text.Length == 0) || ((separator != ".") && (text.IndexOf('.') >= 0)))
            {
                return false;
            }
            text = text.Replace(separator, ".");
            if (!decimal.TryParse(text, NumberStyles.AllowDecimalPoint, CultureInfo.InvariantCulture, out value))
            {
                return false;
            }
            value = negative ? -value : value;
            return true;
        }

        /// <summary>
        /// Takes over the typed text; invalid text is reverted to the shown value. Unchanged text
        /// is ignored, so focusing and leaving the box does not write the parameter.
        /// </summary>
        private void CommitText()
        {
            decimal value;
            if (this._textBox.Text == this.FormatValue())
            {
                return;
            }
            if (this.TryParse(this._textBox.Text, out value))
            {
                this.SetValueByUser(value);
            }
            else
            {
                this.ShowValue();
            }
        }

        private void StepByUser(int direction)
        {
            if (!this.IsEnabled) { return; }
            this.CommitText();
            decimal value = this._value;
            // Stepping from the invalid marker or from outside the range starts at the range edge.
            if (value > this.MaxValue) { value = this.MaxValue; }
            else if (value < this.MinValue) { value = this.MinValue; }
            else
            {
                try { value += direction * this._step; }
                catch (OverflowException) { value = (direction > 0) ? this.MaxValue : this.MinValue; }
            }
            this.SetValueByUser(value);
            this._textBox.Focus();
        }

        private void SetValueByUser(decimal value)
        {
            if (this.SetValueInternal(value, true) && this.ValueChangedEvent != null)
            {
                this.ValueChangedEvent(this, new ParameterControlEventArgs(this, this.Parameter));
            }
        }
        #endregion Private Methods

        #region Events
        private static void OnParameterPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ParameterNumUpDown control = (ParameterNumUpDown)d;
            IOpdParameter parameter = e.NewValue as IOpdParameter;
            if (parameter != null)
            {
                // The parameter has already been read, so its range and pending value are valid.
                control.DeriveFromParameter(parameter);
            }
            control.UpdateStep();
            control.UpdateControl();
        }

        private static void OnRangePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ParameterNumUpDown control = (ParameterNumUpDown)d;
            control.UpdateStep();
            // The shown value follows the new range; the parameter is not written here.
            control._value = control.Coerce(control._value);
            control.ShowValue();
        }

        private static void OnFormatPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((ParameterNumUpDown)d).ShowValue();
        }

        /// <summary>
        /// Lets through only digits, the decimal separator and the negative sign.
        /// </summary>
        private void TextBox_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            foreach (char c in e.Text)
            {
                if (!char.IsDigit(c) && this.DecimalSeparator.IndexOf(c) < 0 && this.NegativeSign.IndexOf(c) < 0 && c != '-')
                {
                    e.Handled = true;
                    return;
                }
            }
        }

        private void TextBox_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            switch (e.Key)
            {
                case Key.Enter: this.CommitText(); this._textBox.SelectAll(); break;
                case Key.Escape: this.ShowValue(); break;
                case Key.Up: this.StepByUser(1); break;
                case Key.Down: this.StepByUser(-1); break;
                default: return;
            }
            e.Handled = true;
        }

        private void TextBox_LostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            this.CommitText();
        }
        #endregion Events
    }
}
