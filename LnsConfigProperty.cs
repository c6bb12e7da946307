/*
 * Wraps one LNS configuration property of a LonMark object, or of one of its network variables,
 * and keeps its raw bytes in three buffers: the LNS database value, an editable pending copy, and
 * the value read from the device. GetObject resolves the property through the 1-based LCA
 * collections, binds both data points and performs the first database read. ReadValue resets
 * pending to match current, so UpdateRequired turns true only after a caller changes ValuePending.
 * WriteValue sends pending to the database and reads it back. The static IsDeviceOnline flag gates
 * properties whose value exists only on the device.
 */
using Echelon.LNS.Interop;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;

namespace bravoRix
{
    public class LnsConfigProperty
    {
        private string _Name = string.Empty;
        private string _Description = string.Empty;
        /// <summary>
        /// Buffers start empty, so UpdateRequired is false before the first read; ReadValue
        /// replaces current and pending with arrays of the property's ByteLength.
        /// </summary>
        private byte[] _ValueCurrent = new byte[0];
        private byte[] _ValuePending = new byte[0];
        private byte[] _ValueCurrentDevice = new byte[0];

        /// <summary>
        /// Available needs this and _DataPoint, DeviceAvailable needs this and _DataPointDevice;
        /// GetObject assigns all three.
        /// </summary>
        private LcaConfigProperty _ConfigProperty = null;
        private LcaDataPoint _DataPoint = null;
        private LcaDataPoint _DataPointDevice = null;

        /// <summary>
        /// Selects this property for WriteValue when whenTickedOnly is set.
        /// </summary>
        private bool _ticked = false;
        private bool _isLnsValueAvailable = false;
        private bool _isValueDeviceAvailable = false;
        /// <summary>
        /// Starts true so the first ReadValue really reads; a successful read clears it, and
        /// WriteValue sets it again to force the read-back.
        /// </summary>
        private bool _isValueReadPending = true;
        /// <summary>
        /// Static and therefore shared by all instances: a failing read of an online-only property
        /// sets it false for every property, and nothing in this class sets it back to true.
        /// </summary>
        public static bool IsDeviceOnline = false;

        public enum DataPointScope
        {
            /// <summary>
            /// GetObject has no case for Invalid, so it returns false for this scope.
            /// </summary>
            Invalid = -1
            , LonMarkObject = 0
            , LonMarkObject_NetworkVariable = 1
        }

        public string Name
        {
            get { return _Name; }
            internal set { _Name = value; }
        }

        public string Description
        {
            get { return _Description; }
            set { _Description = value; }
        }

        /// <summary>
        /// nur verfügbar wenn das LCA Objekt mit GetObject erfolgreich angelegt wurde
        /// </summary>
        public bool Available
        {
            get { return (_ConfigProperty != null && _DataPoint != null); }
        }

        public bool DeviceAvailable
        {
            get { return (_ConfigProperty != null && _DataPointDevice != null); }
        }

        public byte[] ValueCurrent
        { get { return _ValueCurrent; } set { _ValueCurrent = value; } }

        public byte[] ValuePending
        { get { return _ValuePending; } set { _ValuePending = value; } }

        public byte[] ValueCurrentDevice
        { get { return _ValueCurrentDevice; } set { _ValueCurrentDevice = value; } }

        public LcaConfigProperty ConfigProperty
        { get { return _ConfigProperty; } set { _ConfigProperty = value; } }

        public LcaDataPoint DataPoint
        { get { return _DataPoint; } set { _DataPoint = value; } }

        public LcaDataPoint DataPointDevice
        { get { return _DataPointDevice; } set { _DataPointDevice = value; } }

        /// <summary>
        /// Compares lengths and bytes in order, e.g. current {1,2} and pending {1,3} give true,
        /// while two empty arrays give false.
        /// </summary>
        public bool UpdateRequired
        { get { return Enumerable.SequenceEqual(_ValueCurrent, _ValuePending) == false; } }

        public bool Ticked
        { get { return _ticked; } set { _ticked = value; } }

        public bool IsLnsValueAvailable
        {
            get { return _isLnsValueAvailable; }
            internal set { _isLnsValueAvailable = value; }
        }

        public bool IsValueDeviceAvailable
        {
            get { return _isValueDeviceAvailable; }
            internal set { _isValueDeviceAvailable = value; }
        }

        /// <summary>
        /// ReadValue kann auch ohne READ aufgerufen werden, wenn IsValueReadPending true
        /// </summary>
        public bool IsValueReadPending
        { get { return _isValueReadPending; } set { _isValueReadPending = value; } }


        /// <summary>
        /// Masks bit 32 of the flags byte and compares the result to lcaCpFlagsDeviceSpecific (32). Any
        /// exception, including a missing config property, yields false.
        /// </summary>
        public bool IsCpValueOnlyOnlineAvailable
        {
            get
            {
                bool retVal = false;
                try
                {
                    short ValueOnlineFlag = 32;
                    short FlagsByte = _ConfigProperty.FlagsByte;
                    short Flags = (short)(FlagsByte & ValueOnlineFlag); //FlagsByte AND 32
                    if (LnsConvert.ToConstCpFlags(Flags) == LnsConvert.LnsConstCpFlags.lcaCpFlagsDeviceSpecific)
                    {
                        retVal = true; // CP_VALUE_ONLY_ONLINE_AVAIL is set
                    }
                }
                catch
                {
                    retVal = false;
                }


                return retVal;
            }
        }

        public void ReadValue()
        {
            // Does nothing unless the database data point is bound and a read is pending, so
            // repeated calls keep the last value until IsValueReadPending is set again.
            if (Available == true && IsValueReadPending == true)
            {
                // Allocated before the read, so when the read is skipped or throws, current
                // becomes a zero-filled array of ByteLength bytes.
                _ValueCurrent = new byte[_ConfigProperty.ByteLength];
                Object valueData = null;

                // While the device is marked offline, a property whose value exists only on the
                // device is not read and stays pending for a later call.
                if (IsDeviceOnline == false && IsCpValueOnlyOnlineAvailable == true)
                {
                    _isLnsValueAvailable = false;
                }
                else
                {
                    try
                    {
                        valueData = _DataPoint.RawValue;
                        // Copies exactly ByteLength bytes from the raw value array; a shorter
                        // source array throws and ends in the catch below.
                        Array.Copy((Array)valueData, _ValueCurrent, _ConfigProperty.ByteLength);
                        _isLnsValueAvailable = true;
                        _isValueReadPending = false;
                    }
                    catch (Exception Ex)
                    {
                        // A failed read of an online-only property is taken as the device being
                        // offline, which then blocks such reads in every instance.
                        if (IsCpValueOnlyOnlineAvailable == true)
                        {
                            IsDeviceOnline = false;
                        }
                        _isLnsValueAvailable = false;
                        TraceErrorEvent(String.Format("ReadValue failed: ErrorMessage: '{0}'", Ex.Message));
                    }
                }
                // Reached on every path once a read was pending, so pending always starts as a
                // separate copy of current and UpdateRequired becomes false.
                _ValuePending = new byte[_ValueCurrent.Length];
                _ValueCurrent.CopyTo(_ValuePending, 0);
            }
        }

        public void ReadValueFromDevice()
        {
            // Unlike ReadValue there is no pending flag and no online check, so each call reads
            // the device data point again.
            if (this.DeviceAvailable == true)
            {
                // On failure this stays a zero-filled array and IsValueDeviceAvailable turns
                // false.
                _ValueCurrentDevice = new byte[_ConfigProperty.ByteLength];
                Object valueData = null;
                try
                {
                    valueData = _DataPointDevice.RawValue;
                    Array.Copy((Array)valueData, _ValueCurrentDevice, _ConfigProperty.ByteLength);
                    _isValueDeviceAvailable = true;
                }
                catch (Exception Ex)
                {
                    _isValueDeviceAvailable = false;
                    TraceErrorEvent(String.Format("ReadValueFromDevice failed: ErrorMessage: '{0}'", Ex.Message));
                }
            }
        }

        /// <summary>
        /// Writes ValuePending to the database data point when the flags allow it: both false
        /// always writes, only whenTickedOnly needs Ticked, only whenChangedOnly needs
        /// UpdateRequired, both need both; e.g. a ticked property with unchanged bytes is written
        /// for (false, true) but skipped for (true, true).
        /// </summary>
        public void WriteValue(bool whenChangedOnly, bool whenTickedOnly)
        {
            bool doWriteValue = false;
            if (this.Available == true)
            {
                // Writes only if the last database read succeeded or, for an online-only property,
                // while the device is marked online.
                if (this.IsLnsValueAvailable == true || (IsDeviceOnline == true && IsCpValueOnlyOnlineAvailable == true))
                {
                    if (whenChangedOnly == false && whenTickedOnly == false)
                    {
                        doWriteValue = true;
                    }

                    if (whenChangedOnly == false && whenTickedOnly == true)
                    {
                        doWriteValue = _ticked;
                    }

                    if (whenChangedOnly == true && whenTickedOnly == false)
                    {
                        doWriteValue = UpdateRequired;
                    }

                    if (whenChangedOnly == true && whenTickedOnly == true)
                    {
                        doWriteValue = (UpdateRequired && _ticked);
                    }

                    if (doWriteValue == true)
                    {
                        try
                        {
                            _DataPoint.RawValue = _ValuePending;
                            // Reads back after the write so current and pending match again.
                            _isValueReadPending = true;
                            ReadValue();
                        }
                        catch (Exception Ex)
                        {
                            // A failure in the assignment leaves pending and the read-pending flag
                            // unchanged, so the change remains for a later call.
                            TraceErrorEvent(String.Format("WriteValue failed: ErrorMessage: '{0}'", Ex.Message));
                        }
                    }
                }
            }
        }

        /// <param name="configurationPropertyIndex">configurationProperty index (0-based), the collection lConfigProperties is accessed 1-based</param>
        /// <param name="configurationPropertyArrayIndex">erster Parameter für GetDataPoint</param>
        public bool GetObject(LcaLonMarkObject lonMarkObject, DataPointScope dataPointScope
            , Int16 configurationPropertyIndex, string configurationPropertyName
            , Int16 networkVariableIndex = 0
            , Int16 configurationPropertyArrayIndex = 0)
        {
            // Set first so every trace message below carries the name, even when resolution fails.
            this.Name = configurationPropertyName;
            LcaNetworkVariables lNetworkVariables = null;
            LcaNetworkVariable lNetworkVariable = null;
            LcaConfigProperties lConfigProperties = null;
            if (lonMarkObject != null)
            {
                // Picks the collection that holds the property: the object's own properties, or
                // those of the network variable at networkVariableIndex.
                switch (dataPointScope)
                {
                    case DataPointScope.LonMarkObject:
                        try
                        {
                            lConfigProperties = (LcaConfigProperties)lonMarkObject.ConfigProperties;
                        }
                        catch
                        {
                            return false;
                        }
                        break;

                    case DataPointScope.LonMarkObject_NetworkVariable:
                        try
                        {
                            lNetworkVariables = (LcaNetworkVariables)lonMarkObject.NetworkVariables;
                            // networkVariableIndex 0 selects item 1 of the collection.
                            lNetworkVariable = (LcaNetworkVariable)lNetworkVariables[networkVariableIndex + 1]; //index is 1 based
                            lConfigProperties = (LcaConfigProperties)lNetworkVariable.ConfigProperties;
                        }
                        catch
                        {
                            return false;
                        }
                        break;

                    default:
                        return false;
                }
                if (lConfigProperties != null)
                {
                    try
                    {
                        // configurationPropertyIndex 0 selects item 1; an out-of-range index
                        // throws and returns false without a trace message.
                        _ConfigProperty = (LcaConfigProperty)lConfigProperties[configurationPropertyIndex + 1]; //indexed 1-based
                    }
                    catch
                    {
                        return false;
                    }
                    if (_ConfigProperty != null)
                    {
                        try
                        {
                            // The database data point is bound and read before the device data
                            // point, since ReadValue needs only Available; this read fills
                            // ValueCurrent and ValuePending.
                            DataPoint = (LcaDataPoint)_ConfigProperty.GetDataPoint(configurationPropertyArrayIndex, 0); // (zweiter Parameter) 0: Wert aus der LNS-Datenbank
                            this.ReadValue();
                            // If this call fails, _ConfigProperty and DataPoint keep the values
                            // set above, so Available can be true although false is returned.
                            DataPointDevice = (LcaDataPoint)_ConfigProperty.GetDataPoint(configurationPropertyArrayIndex, 1); // (zweiter Parameter) 1: Wert aus dem Gerät
                        }
                        catch
                        {
                            TraceErrorEvent("GetObject: Creat DataPoint failed");
                            return false;
                        }

                    }
                    else
                    {
                        TraceErrorEvent("GetObject: no ConfigProperty found");
                        return false;
                    }
                }
                else
                {
                    TraceErrorEvent("GetObject: no ConfigProperties found");
                    return false;
                }
            }
            else
            {
                TraceErrorEvent("GetObject: no lonMarkObject exist");
                return false;
            }

            // Reached only after both data points were bound; every failure above returns false
            // earlier.
            return true;
        }

        private void TraceErrorEvent(string text)
        {
            // Messages are dropped when no global trace source is set; otherwise they are prefixed
            // with Name and logged at error level.
            if (Declarations.GlobalTraceSource != null)
            {
                string s = this.Name + ": " + text;
                Declarations.GlobalTraceSource.TraceEvent(TraceEventType.Error, (int)Declarations.TraceEventId.ConfigStorageApp_MessageInformation, s);
            }
        }

        private void TraceTimeEvent(long ticks, long ms)
        {
            if (Declarations.GlobalTraceSource != null)
            {
                string s = "Zeit: " + this.Name + ": Ticks: '" + ticks.ToString() + "' Millisekunden: '" + ms.ToString() + "' "; ;
                Declarations.GlobalTraceSource.TraceEvent(TraceEventType.Information, (int)Declarations.TraceEventId.ConfigStorageApp_MessageInformation, s);
            }
        }
    }
}
