// Stand-in for the Echelon LNS interop assembly, which can't be had here: the Lca* interfaces the project calls.
using System;

namespace Echelon.LNS.Interop
{
    #region System and template library

    /// <summary>An LNS system: its template library and import directory.</summary>
    public interface LcaSystem
    {
        LcaTemplateLibrary TemplateLibrary { get; }
        string ImportDirectory { get; }
    }

    /// <summary>The template library of a system.</summary>
    public interface LcaTemplateLibrary
    {
        LcaDeviceTemplates DeviceTemplates { get; }
    }

    /// <summary>The device templates of a template library.</summary>
    public interface LcaDeviceTemplates
    {
        /// <summary>The template with this program id; throws KeyNotFoundException when there is none.</summary>
        LcaDeviceTemplate ItemByProgramId(string programId);

        /// <summary>The template with this name; throws KeyNotFoundException when there is none.</summary>
        LcaDeviceTemplate this[string name] { get; }

        /// <summary>Creates an empty template; throws ArgumentException when the name is taken.</summary>
        LcaDeviceTemplate Add(string name, short x);

        /// <summary>Removes the template with this name; throws KeyNotFoundException when there is none.</summary>
        void Remove(string name);
    }

    /// <summary>The part of a device template that the code reaches by casting.</summary>
    public interface ILcaDeviceTemplate
    {
        string ProgramId { get; }
        LcaInterface Interface { get; }
    }

    /// <summary>A device template.</summary>
    public interface LcaDeviceTemplate : ILcaDeviceTemplate
    {
        string Name { get; set; }
        LcaComponentApps ComponentApps { get; }

        /// <summary>Imports a XIF file; failures are COMExceptions carrying the LNS HRESULT.</summary>
        void Import(string xifPath);
    }

    /// <summary>The component apps (plug-in commands) of a device template; 1-based.</summary>
    public interface LcaComponentApps
    {
        int Count { get; }

        /// <summary>An int is a 1-based position, a string a name; throws when there is no such item.</summary>
        LcaComponentApp this[object index] { get; }

        /// <summary>Adds a component app; throws ArgumentException when the name is taken.</summary>
        LcaComponentApp Add(string name, string registeredServer, short componentClassId);

        /// <summary>Removes the app with this name; throws KeyNotFoundException when there is none.</summary>
        void Remove(string name);
    }

    /// <summary>A component app: one plug-in command registered for a device template.</summary>
    public interface LcaComponentApp
    {
        string Name { get; }
        string RegisteredServer { get; }
        int CommandId { get; set; }
        int ComponentClassId { get; }
        bool DefaultAppFlag { get; set; }
        string Description { get; set; }
        string VersionNumber { get; set; }
        string ManufacturerId { get; set; }
    }

    #endregion

    #region Network and devices

    /// <summary>An open LNS network.</summary>
    public interface LcaNetwork
    {
        LcaAppDevices AppDevices { get; }
    }

    /// <summary>The application devices of a network.</summary>
    public interface LcaAppDevices
    {
        int Count { get; }

        /// <summary>The device with this name; throws KeyNotFoundException when there is none.</summary>
        LcaAppDevice this[string name] { get; }
    }

    /// <summary>An application device.</summary>
    public interface LcaAppDevice
    {
        string Name { get; }
        string ProgramId { get; }

        /// <summary>The LNS device-state code (e.g. 4 = configured online).</summary>
        short State { get; }

        LcaInterface Interface { get; }
    }

    /// <summary>The interface of a device or device template.</summary>
    public interface LcaInterface
    {
        LcaLonMarkObjects LonMarkObjects { get; }

        /// <summary>The owning device; null for a template's interface.</summary>
        LcaAppDevice Parent { get; }
    }

    /// <summary>The LonMark objects of an interface.</summary>
    public interface LcaLonMarkObjects
    {
        int Count { get; }

        /// <summary>The object with this LonMark object index (not a position); throws when there is none.</summary>
        LcaLonMarkObject ItemByIndex(int index);

        LcaInterface Parent { get; }
    }

    /// <summary>The part of a LonMark object that the code reaches by casting.</summary>
    public interface ILcaLonMarkObject
    {
        string Name { get; }
        short Index { get; }
    }

    /// <summary>A LonMark object (functional block).</summary>
    public interface LcaLonMarkObject : ILcaLonMarkObject
    {
        new string Name { get; set; }
        string ProgrammaticName { get; }
        LcaConfigProperties ConfigProperties { get; }
        LcaNetworkVariables NetworkVariables { get; }
        LcaLonMarkObjects Parent { get; }
    }

    /// <summary>Network variables; 1-based.</summary>
    public interface LcaNetworkVariables
    {
        /// <summary>The LcaNetworkVariable at this 1-based position.</summary>
        object this[int index] { get; }

        /// <summary>The LcaNetworkVariable with this NV index; throws when there is none.</summary>
        object get_ItemByIndex(int index);
    }

    /// <summary>A network variable.</summary>
    public interface LcaNetworkVariable
    {
        LcaConfigProperties ConfigProperties { get; }

        /// <summary>The NV's LcaDataPoint (0 = normal, 1 = from device).</summary>
        object get_GetDataPoint(int dataSource);
    }

    /// <summary>Config properties; 1-based.</summary>
    public interface LcaConfigProperties
    {
        /// <summary>The LcaConfigProperty at this 1-based position.</summary>
        object this[int index] { get; }
    }

    /// <summary>A config property.</summary>
    public interface LcaConfigProperty
    {
        /// <summary>Flag bits; 32 = value only available online.</summary>
        short FlagsByte { get; }

        int ByteLength { get; }

        /// <summary>An LcaDataPoint of one array element: dataSource 0 = LNS database, 1 = device.</summary>
        object GetDataPoint(short arrayIndex, short dataSource);
    }

    /// <summary>A data point.</summary>
    public interface LcaDataPoint
    {
        /// <summary>The raw value, a byte[].</summary>
        object RawValue { get; set; }

        /// <summary>The scaled value, a boxed double.</summary>
        object Value { get; }
    }

    #endregion
}
