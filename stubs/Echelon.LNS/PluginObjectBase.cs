// Stand-in for the Echelon LNS Plug-in Framework, which can't be had here: the plug-in object base class.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Reflection;
using Echelon.LNS.Interop;

namespace Echelon.LNS.Plugin
{
    /// <summary>
    /// The base of a plug-in object. The director sets its properties, then NetworkName (which
    /// opens the network on the stand-in ObjectServer, shared with the director), then sends
    /// commands.
    /// </summary>
    public abstract class PluginObjectBase
    {
        private static readonly object _registryLock = new object();
        private static readonly List<PluginInfo> _registered = new List<PluginInfo>();
        private string _networkName;

        /// <summary>Takes Name, LcaVersion, ManufacturerName and Version from the type's static PluginInfo, if it has one.</summary>
        protected PluginObjectBase()
        {
            PluginInfo info = ReadPluginInfo(GetType(), false);
            if (info != null)
            {
                Name = info.Name;
                LcaVersion = info.LcaVersion;
                ManufacturerName = info.ManufacturerName;
                Version = info.Version;
            }
        }

        /// <summary>
        /// The object server with the network it has open, which the plug-in shares with the
        /// director; null while no network is open.
        /// </summary>
        protected LcaClass Lca
        {
            get { return ObjectServer.OpenNetwork; }
        }

        #region Properties set by the director

        public virtual int Height { get; set; }

        public virtual int Left { get; set; }

        public virtual int Top { get; set; }

        public virtual int Width { get; set; }

        public virtual bool Minimized { get; set; }

        public virtual bool Visible { get; set; }

        public virtual bool Remote { get; set; }

        public virtual int RemoteTransport { get; set; }

        public virtual int Options { get; set; }

        /// <summary>Setting it opens that network (ObjectServer.Open); throws for an unknown name, changing nothing.</summary>
        public virtual string NetworkName
        {
            get { return _networkName; }
            set
            {
                ObjectServer.Open(value);
                _networkName = value;
            }
        }

        public virtual string NetworkInterfaceName { get; set; }

        public virtual string UserName { get; set; }

        public virtual string UserPrivileges { get; set; }

        public virtual int UserSubsystem { get; set; }

        #endregion

        #region Read-only description

        public virtual string LcaVersion { get; } = string.Empty;

        public virtual string ManufacturerID { get; } = string.Empty;

        public virtual string ManufacturerName { get; } = string.Empty;

        public virtual string Name { get; } = string.Empty;

        public virtual string Version { get; } = string.Empty;

        #endregion

        #region Commands

        public abstract PluginCommand[] PluginCommands { get; }

        /// <summary>Called for each plug-in command while the plug-in is registered.</summary>
        protected abstract LcaComponentApps PreRegisterPluginCommand(PluginCommand command);

        /// <summary>Called for each plug-in command while the plug-in is unregistered.</summary>
        protected abstract LcaComponentApps PreUnregisterPluginCommand(PluginCommand command);

        /// <summary>RegisterPlugin / UnregisterPlugin call Pre(Un)RegisterPluginCommand for each of PluginCommands; other commands do nothing.</summary>
        public virtual void SendCommand(EnumCommandIds commandId, EnumClassIds classId, string objectName)
        {
            if (commandId != EnumCommandIds.RegisterPlugin && commandId != EnumCommandIds.UnregisterPlugin)
            {
                return;
            }
            PluginCommand[] commands = PluginCommands;
            if (commands == null)
            {
                return;
            }
            foreach (PluginCommand command in commands)
            {
                if (commandId == EnumCommandIds.RegisterPlugin)
                {
                    PreRegisterPluginCommand(command);
                }
                else
                {
                    PreUnregisterPluginCommand(command);
                }
            }
        }

        #endregion

        #region Registration

        /// <summary>The registered plug-ins (a snapshot).</summary>
        public static IList<PluginInfo> RegisteredPlugins
        {
            get
            {
                lock (_registryLock)
                {
                    return new ReadOnlyCollection<PluginInfo>(_registered.ToArray());
                }
            }
        }

        /// <summary>Registers the type's public static PluginInfo, replacing one of the same Name.</summary>
        public static void RegisterClass(Type type)
        {
            PluginInfo info = ReadPluginInfo(type, true);
            lock (_registryLock)
            {
                _registered.RemoveAll(p => p.Name == info.Name);
                _registered.Add(info);
            }
        }

        /// <summary>Removes the registration with the Name of the type's PluginInfo, if any.</summary>
        public static void UnregisterClass(Type type)
        {
            PluginInfo info = ReadPluginInfo(type, true);
            lock (_registryLock)
            {
                _registered.RemoveAll(p => p.Name == info.Name);
            }
        }

        private static PluginInfo ReadPluginInfo(Type type, bool required)
        {
            if (type == null)
            {
                throw new ArgumentNullException("type");
            }
            PropertyInfo property = type.GetProperty("PluginInfo", BindingFlags.Public | BindingFlags.Static | BindingFlags.FlattenHierarchy);
            PluginInfo info = null;
            if (property != null && typeof(PluginInfo).IsAssignableFrom(property.PropertyType))
            {
                try
                {
                    info = (PluginInfo)property.GetValue(null, null);
                }
                catch (TargetInvocationException e)
                {
                    if (required)
                    {
                        throw new ArgumentException("Reading PluginInfo of '" + type.FullName + "' failed.", "type", e.InnerException);
                    }
                }
            }
            if (info == null && required)
            {
                throw new ArgumentException("Type '" + type.FullName + "' has no public static PluginInfo property with a value.", "type");
            }
            return info;
        }

        #endregion
    }
}
