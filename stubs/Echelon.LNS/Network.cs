// Stand-in for the Echelon LNS interop assembly, which can't be had here: in-memory network, devices, LonMark objects, NVs, CPs and data points.
using System;
using System.Collections.Generic;

namespace Echelon.LNS.Interop
{
    #region Network and devices

    /// <summary>An in-memory network holding app devices.</summary>
    public class Network : LcaNetwork
    {
        public Network(string name)
        {
            Name = name;
            AppDevices = new AppDeviceCollection();
        }

        public string Name { get; set; }

        public AppDeviceCollection AppDevices { get; private set; }

        LcaAppDevices LcaNetwork.AppDevices => AppDevices;
    }

    /// <summary>In-memory app devices, found by name.</summary>
    public class AppDeviceCollection : LcaAppDevices
    {
        private readonly List<AppDevice> _items = new List<AppDevice>();

        public int Count => _items.Count;

        public LcaAppDevice this[string name]
        {
            get
            {
                return _items.Find(d => string.Equals(d.Name, name, StringComparison.OrdinalIgnoreCase))
                    ?? throw new KeyNotFoundException("No app device named '" + name + "'.");
            }
        }

        /// <summary>Adds a device; throws ArgumentException when its name is taken.</summary>
        public AppDevice Add(AppDevice device)
        {
            if (_items.Exists(d => string.Equals(d.Name, device.Name, StringComparison.OrdinalIgnoreCase)))
            {
                throw new ArgumentException("An app device named '" + device.Name + "' exists already.");
            }
            _items.Add(device);
            return device;
        }
    }

    /// <summary>An in-memory app device with its interface.</summary>
    public class AppDevice : LcaAppDevice
    {
        /// <summary>A device in state 4 (configured online) with an empty interface.</summary>
        public AppDevice(string name, string programId)
        {
            Name = name;
            ProgramId = programId;
            State = 4;
            Interface = new DeviceInterface(this);
        }

        public string Name { get; set; }

        public string ProgramId { get; set; }

        public short State { get; set; }

        public DeviceInterface Interface { get; private set; }

        LcaInterface LcaAppDevice.Interface => Interface;
    }

    /// <summary>An in-memory interface of a device or device template.</summary>
    public class DeviceInterface : LcaInterface
    {
        /// <param name="parent">The owning device, or null for a template.</param>
        public DeviceInterface(LcaAppDevice parent)
        {
            Parent = parent;
            LonMarkObjects = new LonMarkObjectCollection(this);
        }

        public LonMarkObjectCollection LonMarkObjects { get; private set; }

        public LcaAppDevice Parent { get; private set; }

        LcaLonMarkObjects LcaInterface.LonMarkObjects => LonMarkObjects;
    }

    #endregion

    #region LonMark objects

    /// <summary>In-memory LonMark objects, found by their LonMark index.</summary>
    public class LonMarkObjectCollection : LcaLonMarkObjects
    {
        private readonly List<LonMarkObject> _items = new List<LonMarkObject>();

        public LonMarkObjectCollection(LcaInterface parent)
        {
            Parent = parent;
        }

        public int Count => _items.Count;

        public LcaInterface Parent { get; private set; }

        public LcaLonMarkObject ItemByIndex(int index)
        {
            return _items.Find(o => o.Index == index) ?? throw new KeyNotFoundException("No LonMark object with index " + index + ".");
        }

        /// <summary>Adds an object; throws ArgumentException when its index is taken.</summary>
        public LonMarkObject Add(LonMarkObject item)
        {
            if (_items.Exists(o => o.Index == item.Index))
            {
                throw new ArgumentException("A LonMark object with index " + item.Index + " exists already.");
            }
            item.Parent = this;
            _items.Add(item);
            return item;
        }
    }

    /// <summary>An in-memory LonMark object with its config properties and network variables.</summary>
    public class LonMarkObject : LcaLonMarkObject
    {
        public LonMarkObject(int index, string name, string programmaticName)
        {
            Index = checked((short)index);
            Name = name;
            ProgrammaticName = programmaticName;
            ConfigProperties = new ConfigPropertyCollection();
            NetworkVariables = new NetworkVariableCollection();
        }

        public short Index { get; private set; }

        public string Name { get; set; }

        public string ProgrammaticName { get; set; }

        public ConfigPropertyCollection ConfigProperties { get; private set; }

        public NetworkVariableCollection NetworkVariables { get; private set; }

        public LcaLonMarkObjects Parent { get; internal set; }

        LcaConfigProperties LcaLonMarkObject.ConfigProperties => ConfigProperties;

        LcaNetworkVariables LcaLonMarkObject.NetworkVariables => NetworkVariables;
    }

    #endregion

    #region Network variables

    /// <summary>A list with the 1-based int indexer of LNS collections.</summary>
    public class OneBasedList<T> where T : class
    {
        protected readonly List<T> Items = new List<T>();

        public int Count => Items.Count;

        public object this[int index]
        {
            get
            {
                if (index < 1 || index > Items.Count)
                {
                    throw new ArgumentOutOfRangeException("index", index, "Positions run from 1 to Count.");
                }
                return Items[index - 1];
            }
        }

        public T Add(T item)
        {
            Items.Add(item ?? throw new ArgumentNullException("item"));
            return item;
        }
    }

    /// <summary>In-memory network variables: 1-based positions, or NV index via get_ItemByIndex.</summary>
    public class NetworkVariableCollection : OneBasedList<NetworkVariable>, LcaNetworkVariables
    {
        public object get_ItemByIndex(int index)
        {
            return Items.Find(nv => nv.Index == index) ?? throw new KeyNotFoundException("No network variable with index " + index + ".");
        }
    }

    /// <summary>An in-memory network variable with its config properties and one data point.</summary>
    public class NetworkVariable : LcaNetworkVariable
    {
        public NetworkVariable(int index, string name)
        {
            Index = index;
            Name = name;
            ConfigProperties = new ConfigPropertyCollection();
            DataPoint = new DataPoint();
        }

        /// <summary>The NV index within the device.</summary>
        public int Index { get; private set; }

        public string Name { get; set; }

        public ConfigPropertyCollection ConfigProperties { get; private set; }

        /// <summary>The data point returned for both data sources; set its Value to a double.</summary>
        public DataPoint DataPoint { get; private set; }

        LcaConfigProperties LcaNetworkVariable.ConfigProperties => ConfigProperties;

        public object get_GetDataPoint(int dataSource)
        {
            if (dataSource != 0 && dataSource != 1)
            {
                throw new ArgumentOutOfRangeException("dataSource", dataSource, "0 = normal, 1 = from device.");
            }
            return DataPoint;
        }
    }

    #endregion

    #region Config properties and data points

    /// <summary>In-memory config properties; 1-based.</summary>
    public class ConfigPropertyCollection : OneBasedList<ConfigProperty>, LcaConfigProperties
    {
    }

    /// <summary>
    /// An in-memory config property. Each array element holds two raw values of ByteLength
    /// bytes: the LNS database value (source 0) and the device value (source 1), zero at first.
    /// As in LNS, writing a source-0 data point sets both, and a source-1 data point is
    /// read-only; SetRawValue sets one slot alone, for building stand-in data.
    /// </summary>
    public class ConfigProperty : LcaConfigProperty
    {
        private readonly byte[][][] _values;

        public ConfigProperty(int byteLength, short flagsByte, int arrayLength = 1)
        {
            if (byteLength < 1)
            {
                throw new ArgumentOutOfRangeException("byteLength");
            }
            if (arrayLength < 1)
            {
                throw new ArgumentOutOfRangeException("arrayLength");
            }
            ByteLength = byteLength;
            FlagsByte = flagsByte;
            _values = new byte[2][][];
            for (int source = 0; source < 2; source++)
            {
                _values[source] = new byte[arrayLength][];
                for (int i = 0; i < arrayLength; i++)
                {
                    _values[source][i] = new byte[byteLength];
                }
            }
        }

        public int ByteLength { get; private set; }

        public short FlagsByte { get; set; }

        public int ArrayLength
        {
            get { return _values[0].Length; }
        }

        public object GetDataPoint(short arrayIndex, short dataSource)
        {
            CheckSlot(arrayIndex, dataSource);
            return dataSource == 0
                ? new DataPoint(_values[0], arrayIndex, _values[1], false)
                : new DataPoint(_values[1], arrayIndex, null, true);
        }

        /// <summary>A copy of the raw value of one element (0 = database, 1 = device).</summary>
        public byte[] GetRawValue(int arrayIndex, int dataSource)
        {
            CheckSlot(arrayIndex, dataSource);
            return (byte[])_values[dataSource][arrayIndex].Clone();
        }

        /// <summary>Sets the raw value of one element; it must be ByteLength bytes long.</summary>
        public void SetRawValue(int arrayIndex, int dataSource, byte[] value)
        {
            CheckSlot(arrayIndex, dataSource);
            new DataPoint(_values[dataSource], arrayIndex, null, false).RawValue = value;
        }

        private void CheckSlot(int arrayIndex, int dataSource)
        {
            if (dataSource != 0 && dataSource != 1)
            {
                throw new ArgumentOutOfRangeException("dataSource", dataSource, "0 = LNS database, 1 = device.");
            }
            if (arrayIndex < 0 || arrayIndex >= ArrayLength)
            {
                throw new ArgumentOutOfRangeException("arrayIndex", arrayIndex, "No such array element.");
            }
        }
    }

    /// <summary>
    /// An in-memory data point over one raw-value slot. RawValue reads give a copy; writes
    /// must be a byte[] (of the slot's length when the point belongs to a config property), go
    /// to the mirrored slot too if there is one, and throw on a read-only point.
    /// </summary>
    public class DataPoint : LcaDataPoint
    {
        private readonly byte[][] _store;
        private readonly int _slot;
        private readonly bool _fixedLength;
        private readonly byte[][] _mirror;
        private readonly bool _readOnly;

        /// <summary>A stand-alone data point (as an NV's), with an empty raw value and Value 0.0.</summary>
        public DataPoint()
        {
            _store = new byte[][] { new byte[0] };
            _slot = 0;
            _fixedLength = false;
            Value = 0.0;
        }

        internal DataPoint(byte[][] store, int slot, byte[][] mirror, bool readOnly)
        {
            _store = store;
            _slot = slot;
            _fixedLength = true;
            _mirror = mirror;
            _readOnly = readOnly;
            Value = 0.0;
        }

        public object RawValue
        {
            get { return _store[_slot].Clone(); }
            set
            {
                if (_readOnly)
                {
                    throw new InvalidOperationException("The data point is read-only.");
                }
                byte[] bytes = value as byte[];
                if (bytes == null)
                {
                    throw new ArgumentException("RawValue must be a byte[].", "value");
                }
                if (_fixedLength && bytes.Length != _store[_slot].Length)
                {
                    throw new ArgumentException("RawValue must be " + _store[_slot].Length + " bytes long.", "value");
                }
                _store[_slot] = (byte[])bytes.Clone();
                if (_mirror != null)
                {
                    _mirror[_slot] = (byte[])bytes.Clone();
                }
            }
        }

        /// <summary>The scaled value; holds a boxed double.</summary>
        public object Value { get; set; }
    }

    #endregion
}
