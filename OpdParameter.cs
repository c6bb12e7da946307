namespace bravoRix
{
    using System;
using Echelon;
using System.Diagnostics;
using System.Linq;
using System.Windows.Controls;
using System.Windows;
using System.Windows.Controls.Primitives;
using System.Collections;

/// <summary>
    /// Parameter object
    /// </summary>
    public class OpdParameter : IOpdParameter
    {
        #region events

        #region ParameterValueChanged

        ///<summary>
        /// Represents the method that handles the ParameterValueChanged event.
        ///</summary>
        public delegate void ParameterValueChangedEventHandler(object sender, ParameterValueChangedEventArgs e);

        /// <summary>
        /// Type of a parameter value change
        /// </summary>
        public enum ParameterValueChangeType
        {
            /// <summary>
            /// Current is 0, Pending is 1 and Default is set to 3, so no member has the value 2. A
            /// default-constructed ParameterValueChangedEventArgs carries 0, which is Current.
            /// </summary>
            ParameterValueChangeTypeInvalid = -1,
            ParameterValueChangeTypeCurrent,
            ParameterValueChangeTypePending,
            ParameterValueChangeTypeDefault = 3,
        }

        /// <summary> ParameterValueChanged: event </summary>
        public event ParameterValueChangedEventHandler ParameterValueChanged;

        /// <summary>
        /// Raises the ParameterValueChanged event.
        /// </summary>
        /// <param name="e"></param>
        internal virtual void OnParameterValueChanged(
             ParameterValueChangedEventArgs e)
        {
            // Only this event honours the suppression flag. ParameterUpdateStatusChanged is always
            // raised.
            if (ParameterValueChanged != null && _suppressParameterValueChangedEvent == false)
            {
                ParameterValueChanged(this, e);
            }
        }

        #endregion

        #region ParameterUpdateStatusChanged

        ///<summary>
        /// Represents the method that handles the ParameterUpdateStatusChanged event.
        ///</summary>
        public delegate void ParameterUpdateStatusChangedEventHandler(object sender, ParameterUpdateStatusEventArgs e);

        /// <summary> ParameterUpdateStatusChanged: event </summary>
        public event ParameterUpdateStatusChangedEventHandler ParameterUpdateStatusChanged;

        /// <summary>
        /// Raises the ParameterUpdateStatusChanged event.
        /// </summary>
        /// <param name="e"></param>
        internal virtual void OnParameterUpdateStatusChanged(
            ParameterUpdateStatusEventArgs e)
        {
            if (ParameterUpdateStatusChanged != null)
            {
                ParameterUpdateStatusChanged(this, e);
            }
        }

        #endregion

        #endregion events

        #region fields

        /// <summary>
        /// The read, write and load methods set this for their whole run and then set it to false,
        /// not back to its earlier value. A true value set through
        /// SuppressParameterValueChangedEvent before calling them is therefore lost.
        /// </summary>
        private bool _suppressParameterValueChangedEvent = false;

        private string _name = string.Empty;
        /// <summary>
        /// Value arrays start empty, not null, because the setters call SequenceEqual on them and
        /// it throws on null.
        /// </summary>
        private byte[] _valueCurrent = new byte[0];
        private byte[] _valueCurrentDevice = new byte[0];
        private byte[] _valuePending = new byte[0];
        private byte[] _valueDefault = new byte[0];
        /// <summary>
        /// The Is...Invalid properties compare decoded values with this marker by exact double
        /// equality.
        /// </summary>
        private double _valueDoubleInvalid = -66666666;

        private string _valueDefaultString = string.Empty;

        private string _unitString = string.Empty;

        /// <summary>
        /// storage format type
        /// </summary>
        private Configuration.StorageFormatTypes _storageFormatType = Configuration.StorageFormatTypes.Invalid;
        /// <summary>
        /// coefficient
        /// </summary>
        private double _coefficient = 1;
        /// <summary>
        /// exponent
        /// </summary>
        private short _exponent = 0;
        /// <summary>
        /// offset
        /// </summary>
        private double _offset = 0;
        /// <summary>
        /// bit length
        /// </summary>
        private ushort _bitLength = 8;
        /// <summary>
        /// bit offset
        /// </summary>
        private ushort _bitPositionStart = 0;
        /// <summary>
        /// ticked
        /// </summary>
        private bool _ticked = false;

        /// <summary>
        /// These are fallback texts, replaced in the constructor by localized ones when the lookup
        /// succeeds.
        /// </summary>
        private string _invalidString = "Invalid";

        private string _noDeviceString = "No Value Available";

        /// <summary>
        /// The _wpf control
        /// </summary>
        private FrameworkElement _wpfControl = null;

        #endregion fields

        #region constructor/destructor

        /// <summary>
        /// Initializes a new instance of the <see cref="OpdParameter"/> class.
        /// </summary>
        public OpdParameter()
            : base()
        {
            this.IsDependent = false;

            //try to get the strings for Invalid and No Values
            try
            {
                // Any exception from the lookup, including one from a missing global
                // configuration, keeps the fallback text.
                _invalidString = Declarations.GlobalConfiguration.GetLanguageTextByKey(Declarations.InvalidStringKey);
            }
            catch
            {
                _invalidString = "Invalid";
            }

            try
            {
                _noDeviceString = Declarations.GlobalConfiguration.GetLanguageTextByKey(Declarations.NoDeviceAvailableStringKey);
            }
            catch
            {
                _noDeviceString = "No Value Available";
            }

        }


        #endregion constructor/destructor

        #region properties

        /// <summary>
        /// Gets or sets a value indicating whether [suppress parameter value changed event].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [suppress parameter value changed event]; otherwise, <c>false</c>.
        /// </value>
        public bool SuppressParameterValueChangedEvent
        {
            get { return _suppressParameterValueChangedEvent; }
            set { _suppressParameterValueChangedEvent = value; }
        }

        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        /// <value>The name.</value>
        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        /// <summary>
        /// Gets or sets the value current.
        /// </summary>
        /// <value>The value current.</value>
        public byte[] ValueCurrent
        {
            get { return _valueCurrent; }
            set
            {
                // SequenceEqual throws on null, so value must not be null. The field is replaced
                // even when the bytes are equal; only the event depends on the comparison.
                bool different = !_valueCurrent.SequenceEqual<byte>(value);
                _valueCurrent = value;
                if (different == true)
                {
                    this.OnParameterValueChanged(new ParameterValueChangedEventArgs(this, ParameterValueChangeType.ParameterValueChangeTypeCurrent));
                }
            }
        }

        /// <summary>
        /// Gets or sets the value current device.
        /// </summary>
        /// <value>The value current device.</value>
        public byte[] ValueCurrentDevice
        {
            get { return _valueCurrentDevice; }
            set
            {
                // Unlike the other value setters, this one raises no event.
                bool different = !_valueCurrentDevice.SequenceEqual<byte>(value);
                _valueCurrentDevice = value;
            }
        }

        /// <summary>
        /// Gets or sets the value pending.
        /// </summary>
        /// <value>The value pending.</value>
        public byte[] ValuePending
        {
            get { return _valuePending; }
            set
            {
                bool different = !_valuePending.SequenceEqual<byte>(value);
                // UpdateRequired is sampled before the assignment so a flip can be detected. The
                // status event fires only when the bytes differ and UpdateRequired changed, and
                // the suppression flag does not stop it.
                bool oldUpdateRequired = this.UpdateRequired;
                _valuePending = value;
                if (different == true)
                {
                    this.OnParameterValueChanged(new ParameterValueChangedEventArgs(this, ParameterValueChangeType.ParameterValueChangeTypePending));
                    bool newUpdateRequired = this.UpdateRequired;
                    if (newUpdateRequired != oldUpdateRequired)
                    {
                        this.OnParameterUpdateStatusChanged(new ParameterUpdateStatusEventArgs(this, newUpdateRequired));
                    }
                }
                
            }
        }

        /// <summary>
        /// Gets or sets the value default.
        /// </summary>
        /// <value>The value default.</value>
        public byte[] ValueDefault
        {
            get { return _valueDefault; }
            set
            {
                bool different = !_valueDefault.SequenceEqual<byte>(value);
                _valueDefault = value;
                if (different == true)
                {
                    this.OnParameterValueChanged(new ParameterValueChangedEventArgs(this, ParameterValueChangeType.ParameterValueChangeTypeDefault));
                }
            }
        }

        /// <summary>
        /// Gets a value indicating whether [update required].
        /// </summary>
        /// <value><c>true</c> if [update required]; otherwise, <c>false</c>.</value>
        public bool UpdateRequired
        {
            get
            {
                // The comparison is byte by byte, and arrays of different length also count as
                // needing an update.
                return !_valueCurrent.SequenceEqual<byte>(_valuePending);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="OpdParameter"/> is ticked.
        /// </summary>
        /// <value><c>true</c> if ticked; otherwise, <c>false</c>.</value>
        public bool Ticked
        {
            get { return _ticked; }
            set { _ticked = value; }
        }

        #region value as double

        /// <summary>
        /// Gets or sets the current double value.
        /// </summary>
        /// <value>The current double value.</value>
        public double ValueDoubleCurrent
        {
            // Decoding uses the current storage format, coefficient, exponent and offset, so
            // changing any of them reinterprets the stored bytes.
            get { return this.ByteArrayToValue(_valueCurrent); }
            set
            {
                // An empty result, as returned for storage formats other than the two scalar ones,
                // leaves the stored bytes unchanged instead of clearing them.
                byte[] val = this.ValueToByteArray(value);
                if (val.Length > 0)
                {
                    this.ValueCurrent = val;
                }
            }
        }

        /// <summary>
        /// Gets the value current device double value.
        /// </summary>
        /// <value>The value current device double value.</value>
        public double ValueDoubleCurrentDevice
        {
            get { return this.ByteArrayToValue(_valueCurrentDevice); }
        }

        /// <summary>
        /// Gets or sets the pending double value.
        /// </summary>
        /// <value>The pending double value.</value>
        public double ValueDoublePending
        {
            get { return this.ByteArrayToValue(_valuePending); }
            set
            {
                byte[] val = this.ValueToByteArray(value);
                if (val.Length > 0)
                {
                    this.ValuePending = val;
                }
            }
        }

        /// <summary>
        /// Gets or sets the default double value.
        /// </summary>
        /// <value>The default double value.</value>
        public double ValueDoubleDefault
        {
            get { return this.ByteArrayToValue(_valueDefault); }
            set
            {
                byte[] val = this.ValueToByteArray(value);
                if (val.Length > 0)
                {
                    this.ValueDefault = val;
                }
            }
        }

        /// <summary>
        /// Gets or sets the value double invalid.
        /// </summary>
        /// <value>The value double invalid.</value>
        public double ValueDoubleInvalid
        {
            get { return _valueDoubleInvalid; }
            set { _valueDoubleInvalid = value; }
        }

        #endregion


        /// <summary>
        /// Gets or sets the default value string.
        /// </summary>
        /// <value>The default value string.</value>
        public string ValueDefaultString
        {
            get { return _valueDefaultString; }
            set { _valueDefaultString = value; }
        }

        /// <summary>
        /// Gets the current value string.
        /// </summary>
        /// <value>The current value string.</value>
        public string ValueCurrentString
        {
            get
            {
                string valueString = string.Empty;

                // Returns an empty string when there is no ConfigProperty or no LNS value. A value
                // equal to the invalid marker shows the localized invalid text.
                if (this.ConfigProperty != null)
                {
                    if (this.ConfigProperty.IsLnsValueAvailable == true)
                    {
                        if (this.IsValueCurrentInvalid == true)
                        {
                            valueString = this._invalidString;
                        }
                        else
                        {
                            if (this._wpfControl != null)
                            {
                                // A combo box supplies the display text for the value. Other
                                // controls, or no matching item, fall back to the number plus a
                                // space and the unit, with a trailing space when the unit is
                                // empty.
                                ParameterComboBox combobox = this._wpfControl as ParameterComboBox;
                                if (combobox != null)
                                {
                                    valueString = combobox.GetContentByItemValue(this.ValueDoubleCurrent);
                                }
                            }
                            if (string.IsNullOrEmpty(valueString))
                            {
                                valueString = this.ValueDoubleCurrent.ToString() + " " + this.UnitString;
                            }
                        }
                    }
                }
                return valueString;
            }
        }

        /// <summary>
        /// Gets the current device value string.
        /// </summary>
        /// <value>The current device value string.</value>
        public string ValueCurrentDeviceString
        {
            get
            {
                string valueString = string.Empty;
                // Unlike ValueCurrentString, a missing device value yields the no-value text. Only
                // a missing ConfigProperty yields an empty string.
                if (this.ConfigProperty != null)
                {
                    if (this.ConfigProperty.IsValueDeviceAvailable == true)
                    {
                        if (this.IsValueCurrentDeviceInvalid == true)
                        {
                            valueString = this._invalidString;
                        }
                        else
                        {
                            if (this._wpfControl != null)
                            {
                                ParameterComboBox combobox = this._wpfControl as ParameterComboBox;
                                if (combobox != null)
                                {
                                    valueString = combobox.GetContentByItemValue(this.ValueDoubleCurrentDevice);
                                }
                            }
                            if (string.IsNullOrEmpty(valueString))
                            {
                                valueString = this.ValueDoubleCurrentDevice.ToString() + " " + this.UnitString;
                            }
                        }
                    }
                    else
                    {
                        valueString = this._noDeviceString;
                    }
                }

                return valueString;
            }
        }


        /// <summary>
        /// Gets or sets the unit string.
        /// </summary>
        /// <value>The unit string.</value>
        public string UnitString
        {
            get { return _unitString; }
            set { _unitString = value; }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is value pending invalid.
        /// </summary>
        /// <value><c>true</c> if this instance is value pending invalid; otherwise, <c>false</c>.</value>
        public bool IsValuePendingInvalid
        {
            get
            {
                // The check uses exact floating-point equality, so the conversion settings must
                // decode the marker's bytes to exactly ValueDoubleInvalid.
                if (this.ValueDoublePending == this.ValueDoubleInvalid)
                {
                    return true;
                }
                return false;
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is value current invalid.
        /// </summary>
        /// <value><c>true</c> if this instance is value current invalid; otherwise, <c>false</c>.</value>
        public bool IsValueCurrentInvalid
        {
            get
            {
                if (this.ValueDoubleCurrent == this.ValueDoubleInvalid)
                {
                    return true;
                }
                return false;
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is value current device invalid.
        /// </summary>
        /// <value><c>true</c> if this instance is value current device invalid; otherwise, <c>false</c>.</value>
        public bool IsValueCurrentDeviceInvalid
        {
            get
            {
                if (this.ValueDoubleCurrentDevice == this.ValueDoubleInvalid)
                {
                    return true;
                }
                return false;
            }
        }

        /// <summary>
        /// Gets or sets the WPF control for the parameter
        /// </summary>
        /// <value>The WPF control.</value>
        public FrameworkElement WpfControl
        {
            get { return _wpfControl; }
            set { _wpfControl = value; }
        }

        /// <summary>
        /// Gets or sets the configuration property.
        /// </summary>
        /// <value>The configuration property.</value>
        public LnsConfigProperty ConfigProperty
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the storage format type.
        /// </summary>
        /// <value>The storage format type.</value>
        public Configuration.StorageFormatTypes StorageFormatType
        {
            get { return _storageFormatType; }
            set { _storageFormatType = value; }
        }

        /// <summary>
        /// Gets or sets the conversion coefficient.
        /// </summary>
        /// <value>The conversion coefficient.</value>
        public double ConversionCoefficient
        {
            get { return _coefficient; }
            set { _coefficient = value; }
        }

        /// <summary>
        /// Gets or sets the conversion exponent.
        /// </summary>
        /// <value>The conversion exponent.</value>
        public short ConversionExponent
        {
            get { return _exponent; }
            set { _exponent = value; }
        }

        /// <summary>
        /// Gets or sets the conversion offset.
        /// </summary>
        /// <value>The conversion offset.</value>
        public double ConversionOffset
        {
            get { return _offset; }
            set { _offset = value; }
        }

        /// <summary>
        /// Gets or sets the length of the bit.
        /// </summary>
        /// <value>The length of the bit.</value>
        public ushort BitLength
        {
            get { return _bitLength; }
            set { _bitLength = value; }
        }

        /// <summary>
        /// Gets or sets the bit position start.
        /// </summary>
        /// <value>The bit position start.</value>
        public ushort BitPositionStart
        {
            get { return _bitPositionStart; }
            set { _bitPositionStart = value; }
        }

        /// <summary>
        /// Gets a value indicating whether [is LNS value available].
        /// </summary>
        /// <value><c>true</c> if [is LNS value available]; otherwise, <c>false</c>.</value>
        public bool IsLnsValueAvailable
        {
            get
            {
                return (this.ConfigProperty != null && this.ConfigProperty.IsLnsValueAvailable);
            }
        }

        /// <summary>
        /// Gets a value indicating whether [is value device available].
        /// </summary>
        /// <value><c>true</c> if [is value device available]; otherwise, <c>false</c>.</value>
        public bool IsValueDeviceAvailable
        {
            get
            {
                return (this.ConfigProperty != null && this.ConfigProperty.IsValueDeviceAvailable);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this parameter is dependent from others
        /// </summary>
        /// <value><c>true</c> if this instance is dependent; otherwise, <c>false</c>.</value>
        public bool IsDependent
        {
            get;
            set;
        }

        #endregion properties

        #region methods

        /// <summary>
        /// Reads the value from configuration.
        /// </summary>
        public void ReadValue()
        {
            // Current and pending are assigned to the fields directly below, bypassing the
            // setters, so no value or status event fires for them.
            _suppressParameterValueChangedEvent = true;

            if (ConfigProperty != null)
            {
                // A re-read flagged by WriteValueAndConfigProperty refreshes the config property
                // before its bytes are used.
                if (ConfigProperty.IsValueReadPending == true)
                {
                    ConfigProperty.ReadValue();
                }
                ushort bitOffset = 0;
                ushort bitLength = 0;
                bitOffset = this.BitPositionStart;
                bitLength = this.BitLength;

                byte[] configPropertyValue = this.ConfigProperty.ValueCurrent;
                // BitArray numbers bits from the least significant bit of the first byte, and
                // BitPositionStart counts the same way. For example, start 10 with length 4 takes
                // bits 2 to 5 of the second byte.
                BitArray configPropertyBitField = new BitArray(configPropertyValue);
                BitArray parameterBitField = new BitArray((int)bitLength);
                UInt16 bitPosition = 0;
                //copy bits
                try
                {
                    // bitLength is promoted to int, so a length of 0 gives an upper bound of -1
                    // and copies nothing. A range past the end of the config property throws; the
                    // bits copied so far are kept, the rest stay 0, and the error is only traced.
                    for (UInt16 i = 0; i <= bitLength - 1; i++)
                    {
                        bitPosition = (UInt16)(i + bitOffset);
                        parameterBitField[i] = configPropertyBitField[bitPosition];
                    }
                }

                catch
                {
                    Declarations.GlobalTraceSource.TraceEvent(TraceEventType.Error, 1, "Read Parameter: Wrong Bit Information for Config Property.");
                }

                // Current and pending get separate arrays holding the same bits. UpdateRequired is
                // therefore false afterwards, and editing one array leaves the other alone.
                byte[] parameterByteField = new byte[GetByteArraySizeForBitLength(bitLength)];
                _valueCurrent = new byte[GetByteArraySizeForBitLength(bitLength)];
                _valuePending = new byte[GetByteArraySizeForBitLength(bitLength)];
                
                parameterBitField.CopyTo(parameterByteField, 0);
                parameterByteField.CopyTo(_valueCurrent, 0);
                parameterByteField.CopyTo(_valuePending, 0);
            }
            else
            {
                Declarations.GlobalTraceSource.TraceEvent(TraceEventType.Error, 1, "Read Parameter: Config Property not exist");
            }

            _suppressParameterValueChangedEvent = false;
        }

        /// <summary>
        /// Reads the value from the device.
        /// </summary>
        public void ReadValueFromDevice()
        {
            _suppressParameterValueChangedEvent = true;

            if (ConfigProperty != null)
            {
                ushort bitOffset = 0;
                ushort bitLength = 0;
                bitOffset = this.BitPositionStart;
                bitLength = this.BitLength;

                // This is the same extraction as in ReadValue, but it reads the device value and
                // never re-reads the config property.
                byte[] configPropertyValue = this.ConfigProperty.ValueCurrentDevice;
                BitArray configPropertyBitField = new BitArray(configPropertyValue);
                BitArray parameterBitField = new BitArray((int)bitLength);
                UInt16 bitPosition = 0;
                //copy bits
                try
                {
                    for (UInt16 i = 0; i <= bitLength - 1; i++)
                    {
                        bitPosition = (UInt16)(i + bitOffset);
                        parameterBitField[i] = configPropertyBitField[bitPosition];
                    }
                }

                catch
                {
                    Declarations.GlobalTraceSource.TraceEvent(TraceEventType.Error, 1, "Read Parameter: Wrong Bit Information for Config Property.");
                }

                byte[] parameterByteField = new byte[GetByteArraySizeForBitLength(bitLength)];
                // Only the device value is replaced; current and pending keep their bytes.
                _valueCurrentDevice = new byte[GetByteArraySizeForBitLength(bitLength)];

                parameterBitField.CopyTo(parameterByteField, 0);
                parameterByteField.CopyTo(_valueCurrentDevice, 0);
            }
            else
            {
                Declarations.GlobalTraceSource.TraceEvent(TraceEventType.Error, 1, "Read Parameter: Config Property not exist");
            }

            _suppressParameterValueChangedEvent = false;
        }

        /// <summary>
        /// Writes the value
        /// </summary>
        public void WriteValue()
        {
            _suppressParameterValueChangedEvent = true;

            if (ConfigProperty != null)
            {
                ushort bitOffset = 0;
                ushort bitLength = 0;
                bitOffset = this.BitPositionStart;
                bitLength = this.BitLength;

                byte[] configPropertyValue = this.ConfigProperty.ValuePending;
                // BitArray copies the bytes. The edited bits reach the config property only
                // through CopyTo below, which writes into the same ValuePending array in place.
                BitArray configPropertyBitField = new BitArray(configPropertyValue);
                // _valuePending must hold at least BitLength bits, and BitPositionStart plus
                // BitLength must fit in the config property. Unlike the read methods, no exception
                // is caught here.
                BitArray parameterBitField = new BitArray(this._valuePending);
                for (UInt16 i = 0; i <= bitLength - 1; i++)
                {
                    configPropertyBitField[i + bitOffset] = parameterBitField[i];
                }
                configPropertyBitField.CopyTo(this.ConfigProperty.ValuePending, 0);
            }
            else
            {
                Declarations.GlobalTraceSource.TraceEvent(TraceEventType.Error, 1, "Write Parameter: Config Property not exist");
            }

            _suppressParameterValueChangedEvent = false;
        }

        /// <summary>
        /// Writes the value
        /// </summary>
        public void WriteValueAndConfigProperty(bool readValue)
        {
            _suppressParameterValueChangedEvent = true;

            if (ConfigProperty != null)
            {
                ushort bitOffset = 0;
                ushort bitLength = 0;
                bitOffset = this.BitPositionStart;
                bitLength = this.BitLength;

                byte[] configPropertyValue = this.ConfigProperty.ValuePending;
                BitArray configPropertyBitField = new BitArray(configPropertyValue);
                BitArray parameterBitField = new BitArray(this._valuePending);
                for (UInt16 i = 0; i <= bitLength - 1; i++)
                {
                    configPropertyBitField[i + bitOffset] = parameterBitField[i];
                }
                configPropertyBitField.CopyTo(this.ConfigProperty.ValuePending, 0);

                // IsValueReadPending is set after the write, so the next ReadValue re-reads the
                // config property before extracting bits.
                ConfigProperty.WriteValue(false, false);
                ConfigProperty.IsValueReadPending = true;
                // With readValue false, current and pending keep their earlier bytes, so
                // UpdateRequired is unchanged by the write.
                if (readValue == true)
                {
                    this.ReadValue();
                }
            }
            else
            {
                Declarations.GlobalTraceSource.TraceEvent(TraceEventType.Error, 1, "Write Parameter: Config Property not exist");
            }

            _suppressParameterValueChangedEvent = false;
        }

        /// <summary>
        /// Loads the values from CP.
        /// </summary>
        public void LoadValuesFromCP()
        {
            _suppressParameterValueChangedEvent = true;

            if (ConfigProperty != null)
            {
                ushort bitOffset = 0;
                ushort bitLength = 0;
                bitOffset = this.BitPositionStart;
                bitLength = this.BitLength;

                // This loads from the config property's pending value, not its current one, and
                // fills only pending.
                byte[] configPropertyValue = this.ConfigProperty.ValuePending;
                BitArray configPropertyBitField = new BitArray(configPropertyValue);
                BitArray parameterBitField = new BitArray((int)bitLength);
                UInt16 bitPosition = 0;
                //copy bits
                try
                {
                    for (UInt16 i = 0; i <= bitLength - 1; i++)
                    {
                        bitPosition = (UInt16)(i + bitOffset);
                        parameterBitField[i] = configPropertyBitField[bitPosition];
                    }
                }

                catch
                {
                    Declarations.GlobalTraceSource.TraceEvent(TraceEventType.Error, 1, "Read Parameter: Wrong Bit Information for Config Property.");
                }

                byte[] parameterByteField = new byte[GetByteArraySizeForBitLength(bitLength)];

                parameterBitField.CopyTo(parameterByteField, 0);

                // The setter compares the loaded bits with the previous pending value.
                this.ValuePending = parameterByteField;
            }
            else
            {
                Declarations.GlobalTraceSource.TraceEvent(TraceEventType.Error, 1, "Write Parameter: Config Property not exist");
            }

            _suppressParameterValueChangedEvent = false;
        }

        /// <summary>
        /// Sets to default.
        /// </summary>
        public void SetToDefault()
        {
            _suppressParameterValueChangedEvent = true;

            // The buffer is sized from BitLength. A default array longer than that makes CopyTo
            // throw; a shorter or empty one leaves the remaining bytes 0.
            byte[] parameterByteField = new byte[GetByteArraySizeForBitLength(BitLength)];
            this._valueDefault.CopyTo(parameterByteField, 0);

            // This goes through the setter, so ParameterUpdateStatusChanged can still fire while
            // ParameterValueChanged is suppressed.
            this.ValuePending = parameterByteField;

            _suppressParameterValueChangedEvent = false;
        }

        /// <summary>
        /// Sets to pending.
        /// </summary>
        public void SetToPending()
        {
            _suppressParameterValueChangedEvent = true;

            byte[] parameterByteField = new byte[GetByteArraySizeForBitLength(BitLength)];
            // A pending array longer than the BitLength buffer makes CopyTo throw.
            this._valuePending.CopyTo(parameterByteField, 0);

            this.ValuePending = parameterByteField;
            // Both fields now hold the same array instance, so an in-place edit of one shows in
            // the other.
            this.ValueCurrent = parameterByteField;

            _suppressParameterValueChangedEvent = false;
        }

        /// <summary>
        /// Raises ParameterValueChanged Event
        /// </summary>
        public void RaiseParameterValueChangedEvent()
        {
            // Fires without checking for a change, always with the Pending type, and still honours
            // the suppression flag.
            OnParameterValueChanged(new ParameterValueChangedEventArgs(this, ParameterValueChangeType.ParameterValueChangeTypePending));
        }

        /// <summary>
        /// converts the byte array to a double value
        /// </summary>
        /// <param name="byteArray">The byte array.</param>
        /// <returns></returns>
        private double ByteArrayToValue(byte[] byteArray)
        {
            double value = 0;
            // Formats other than signed and unsigned scalar, including the initial Invalid, decode
            // as 0.
            switch (this.StorageFormatType)
            {
                case Configuration.StorageFormatTypes.SignedScalar:
                    value = ValueConversion.ByteArrayToSignedValue(byteArray, this.ConversionCoefficient, this.ConversionExponent, this.ConversionOffset);
                    break;
                case Configuration.StorageFormatTypes.UnsignedScalar:
                    value = ValueConversion.ByteArrayToUnsignedValue(byteArray, this.ConversionCoefficient, this.ConversionExponent, this.ConversionOffset);
                    break;
                default:
                    value = 0;
                    break;
            }
            return value;
        }

        /// <summary>
        /// converts a double value to a byte array
        /// </summary>
        /// <param name="value">The value.</param>
        /// <returns></returns>
        private byte[] ValueToByteArray(double value)
        {
            byte[] result = new byte[0];
            // The encoded length follows BitLength; for example, 12 bits give 2 bytes.
            ushort byteLength = this.GetByteArraySizeForBitLength(this.BitLength);

            switch (this.StorageFormatType)
            {
                case Configuration.StorageFormatTypes.SignedScalar:
                    result = ValueConversion.SignedValueToByteArray(byteLength, value, this.ConversionCoefficient, this.ConversionExponent, this.ConversionOffset);
                    break;
                case Configuration.StorageFormatTypes.UnsignedScalar:
                    result = ValueConversion.UnsignedValueToByteArray(byteLength, value, this.ConversionCoefficient, this.ConversionExponent, this.ConversionOffset);
                    break;
            }
            return result;
        }

        /// <summary>
        /// Gets the size of the byte array for bit length.
        /// </summary>
        /// <param name="bitLength">Length of the bit.</param>
        /// <returns></returns>
        private ushort GetByteArraySizeForBitLength(ushort bitLength)
        {
            ushort byteLength = 0;
            // Rounds up to whole bytes: 1 to 8 bits give 1 byte, 9 to 16 give 2, and 0 gives 0.
            if (bitLength != 0)
            {
                byteLength = (ushort)Math.Ceiling((Convert.ToDouble(bitLength) / 8));
            }
            return byteLength;
        }


        #endregion methods
    }
}
