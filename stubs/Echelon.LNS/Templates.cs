// Stand-in for the Echelon LNS interop assembly, which can't be had here: in-memory system, template library, device templates and component apps.
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;

namespace Echelon.LNS.Interop
{
    #region System and template library

    /// <summary>An in-memory LNS system with its template library and import directory.</summary>
    public class LnsSystem : LcaSystem
    {
        public LnsSystem(string importDirectory)
        {
            ImportDirectory = importDirectory;
            TemplateLibrary = new TemplateLibrary();
        }

        public string ImportDirectory { get; set; }

        public TemplateLibrary TemplateLibrary { get; private set; }

        LcaTemplateLibrary LcaSystem.TemplateLibrary => TemplateLibrary;
    }

    /// <summary>An in-memory template library.</summary>
    public class TemplateLibrary : LcaTemplateLibrary
    {
        public TemplateLibrary()
        {
            DeviceTemplates = new DeviceTemplateCollection();
        }

        public DeviceTemplateCollection DeviceTemplates { get; private set; }

        LcaDeviceTemplates LcaTemplateLibrary.DeviceTemplates => DeviceTemplates;
    }

    #endregion

    #region Device templates

    /// <summary>In-memory device templates, found by name or program id.</summary>
    public class DeviceTemplateCollection : LcaDeviceTemplates
    {
        private readonly List<DeviceTemplate> _items = new List<DeviceTemplate>();

        public int Count => _items.Count;

        public LcaDeviceTemplate this[string name]
        {
            get
            {
                return FindByName(name) ?? throw new KeyNotFoundException("No device template named '" + name + "'.");
            }
        }

        public LcaDeviceTemplate ItemByProgramId(string programId)
        {
            return FindByProgramId(programId, null) ?? throw new KeyNotFoundException("No device template with program id '" + programId + "'.");
        }

        public LcaDeviceTemplate Add(string name, short x)
        {
            return Add(new DeviceTemplate(name, string.Empty));
        }

        /// <summary>Adds a template; throws ArgumentException when its name is taken.</summary>
        public DeviceTemplate Add(DeviceTemplate item)
        {
            if (string.IsNullOrWhiteSpace(item.Name) || FindByName(item.Name) != null)
            {
                throw new ArgumentException("The device template name '" + item.Name + "' is empty or taken.");
            }
            item.Owner = this;
            _items.Add(item);
            return item;
        }

        public void Remove(string name)
        {
            DeviceTemplate item = FindByName(name);
            if (item == null)
            {
                throw new KeyNotFoundException("No device template named '" + name + "'.");
            }
            item.Owner = null;
            _items.Remove(item);
        }

        /// <summary>The template (other than except) whose program id matches, ignoring case and blanks; or null.</summary>
        internal DeviceTemplate FindByProgramId(string programId, DeviceTemplate except)
        {
            string wanted = (programId ?? string.Empty).Trim();
            if (wanted.Length == 0)
            {
                return null;
            }
            return _items.Find(t => t != except && string.Equals((t.ProgramId ?? string.Empty).Trim(), wanted, StringComparison.OrdinalIgnoreCase));
        }

        private DeviceTemplate FindByName(string name)
        {
            return _items.Find(t => string.Equals(t.Name, name, StringComparison.OrdinalIgnoreCase));
        }
    }

    /// <summary>An in-memory device template with its interface and component apps.</summary>
    public class DeviceTemplate : LcaDeviceTemplate
    {
        /// <summary>HRESULT lcaErrBadOrMissingXif.</summary>
        public const int BadOrMissingXif = unchecked((int)0x80044274);

        /// <summary>HRESULT for "a device template with this program id exists".</summary>
        public const int DevTemplateWithThisProgramExists = unchecked((int)0x800442B5);

        public DeviceTemplate(string name, string programId)
        {
            Name = name;
            ProgramId = programId;
            Interface = new DeviceInterface(null);
            ComponentApps = new ComponentAppCollection();
        }

        public string Name { get; set; }

        public string ProgramId { get; set; }

        public DeviceInterface Interface { get; private set; }

        public ComponentAppCollection ComponentApps { get; private set; }

        internal DeviceTemplateCollection Owner { get; set; }

        LcaInterface ILcaDeviceTemplate.Interface => Interface;

        LcaComponentApps LcaDeviceTemplate.ComponentApps => ComponentApps;

        /// <summary>
        /// Takes the program id from line 5 of the XIF (first 23 characters, colons removed,
        /// trimmed). Throws COMException BadOrMissingXif for a missing or short file and
        /// DevTemplateWithThisProgramExists when another template of the library has that id.
        /// </summary>
        public void Import(string xifPath)
        {
            string[] lines = null;
            try
            {
                if (!string.IsNullOrEmpty(xifPath) && File.Exists(xifPath))
                {
                    lines = File.ReadAllLines(xifPath);
                }
            }
            catch (Exception e)
            {
                throw new COMException("Cannot read XIF file '" + xifPath + "': " + e.Message, BadOrMissingXif);
            }
            if (lines == null || lines.Length < 5)
            {
                throw new COMException("Bad or missing XIF file '" + xifPath + "'.", BadOrMissingXif);
            }

            // Only the program id is taken from the file, and the rest of the XIF is never read,
            // so Interface stays the empty one the constructor made; LNS instead builds the
            // template's interface from the imported XIF.
            string programId = lines[4];
            if (programId.Length > 23)
            {
                programId = programId.Substring(0, 23);
            }
            programId = programId.Replace(":", string.Empty).Trim();
            if (programId.Length == 0)
            {
                throw new COMException("XIF file '" + xifPath + "' has no program id.", BadOrMissingXif);
            }

            if (Owner != null && Owner.FindByProgramId(programId, this) != null)
            {
                throw new COMException("A device template with program id '" + programId + "' exists already.", DevTemplateWithThisProgramExists);
            }
            ProgramId = programId;
        }
    }

    #endregion

    #region Component apps

    /// <summary>In-memory component apps; 1-based.</summary>
    public class ComponentAppCollection : LcaComponentApps
    {
        private readonly List<ComponentApp> _items = new List<ComponentApp>();

        public int Count => _items.Count;

        public LcaComponentApp this[object index]
        {
            get
            {
                string name = index as string;
                if (name != null)
                {
                    return FindByName(name) ?? throw new KeyNotFoundException("No component app named '" + name + "'.");
                }
                int position = Convert.ToInt32(index);
                if (position < 1 || position > _items.Count)
                {
                    throw new ArgumentOutOfRangeException("index", position, "Positions run from 1 to Count.");
                }
                return _items[position - 1];
            }
        }

        public LcaComponentApp Add(string name, string registeredServer, short componentClassId)
        {
            return Add(new ComponentApp(name, registeredServer, componentClassId));
        }

        /// <summary>Adds an app; throws ArgumentException when its name is empty or taken.</summary>
        public ComponentApp Add(ComponentApp item)
        {
            if (string.IsNullOrWhiteSpace(item.Name) || FindByName(item.Name) != null)
            {
                throw new ArgumentException("The component app name '" + item.Name + "' is empty or taken.");
            }
            _items.Add(item);
            return item;
        }

        public void Remove(string name)
        {
            ComponentApp item = FindByName(name);
            if (item == null)
            {
                throw new KeyNotFoundException("No component app named '" + name + "'.");
            }
            _items.Remove(item);
        }

        private ComponentApp FindByName(string name)
        {
            return _items.Find(a => string.Equals(a.Name, name, StringComparison.OrdinalIgnoreCase));
        }
    }

    /// <summary>An in-memory component app.</summary>
    public class ComponentApp : LcaComponentApp
    {
        public ComponentApp(string name, string registeredServer, int componentClassId)
        {
            Name = name;
            RegisteredServer = registeredServer;
            ComponentClassId = componentClassId;
        }

        public string Name { get; set; }

        public string RegisteredServer { get; set; }

        public int CommandId { get; set; }

        public int ComponentClassId { get; set; }

        public bool DefaultAppFlag { get; set; }

        public string Description { get; set; }

        public string VersionNumber { get; set; }

        public string ManufacturerId { get; set; }
    }

    #endregion
}
