using System;
using System.Linq;

namespace bravoRix
{
    /// <summary>
    /// Module provides Public Enums for the LnsEnhancement
    /// </summary>
    public static class LnsConvert
    {
        /// <summary>
        /// Convert short to Enum <see cref="bravoRix.LnsConvert.LnsConstChangeEventTypes"/>
        /// </summary>
        /// <param name="value">The given integer value</param>
        /// <returns>Enum <see cref="bravoRix.LnsConvert.LnsConstChangeEventTypes"/></returns>
		public static LnsConstChangeEventTypes ToConstChangeEventTypes(Int16 value)
		{
			// A C# enum cast never throws. Any Int16 value is accepted, and one with no named
			// member, for example 9, becomes an unnamed enum value rather than
			// newChangeEventUnknown.
			return (LnsConstChangeEventTypes)value;
		}

        /// <summary>
        /// Convert short to Enum <see cref="bravoRix.LnsConvert.LnsConstCommissionStatus"/>
        /// </summary>
		/// <param name="value">The given integer value</param>
		/// <returns>Enum <see cref="bravoRix.LnsConvert.LnsConstCommissionStatus"/></returns>
		public static LnsConstCommissionStatus ToConstCommissionStatus(Int16 value)
		{
			// The result starts at the unknown value so that the catch path has a defined
			// fallback.
			var result = LnsConstCommissionStatus.newCommissionUpdatesUnknown;
			try
			{
				// A cast from Int16 to an enum does not throw, even for a value such as 7 that has
				// no member. The catch block is therefore not reached by out-of-range input, and
				// such values pass through unnamed.
				result = (LnsConstCommissionStatus)value;
			}
			catch
			{
				result = LnsConstCommissionStatus.newCommissionUpdatesUnknown;
			}
			return result;
		}

        /// <summary>
        /// Convert short to Enum <see cref="bravoRix.LnsConvert.LnsConstDataSourceOptions"/>
        /// </summary>
		/// <param name="value">The given integer value</param>
		/// <returns>Enum <see cref="bravoRix.LnsConvert.LnsConstDataSourceOptions"/></returns>
		public static LnsConstDataSourceOptions ToConstDataSourceOptions(Int16 value)
		{
			// Negative inputs are valid here, because -1 maps to lcaDataSourceOptionsNotACp.
			// Values above 3 produce unnamed enum values.
			return (LnsConstDataSourceOptions)value;
		}


        /// <summary>
        /// Convert short to Enum <see cref="bravoRix.LnsConvert.LnsConstDeviceEventTypes"/>
        /// </summary>
        /// <param name="value">The given integer value</param>
        /// <returns>Enum <see cref="bravoRix.LnsConvert.LnsConstDeviceEventTypes"/></returns>
		public static LnsConstDeviceEventTypes ToConstDeviceEventTypes(Int16 value)
		{
			// Only 0, 1 and 255 are named members. Any other device event code passes through as
			// an unnamed value.
			return (LnsConstDeviceEventTypes)value;
		}

        /// <summary>
        /// Convert short to Enum <see cref="bravoRix.LnsConvert.LnsConstDeviceStates"/>
        /// </summary>
		/// <param name="value">The given integer value</param>
		/// <returns>Enum <see cref="bravoRix.LnsConvert.LnsConstDeviceStates"/></returns>
		public static LnsConstDeviceStates ToConstDeviceStates(Int16 value)
		{
			// The named states are sparse: 0, 2, 3, 4, 6, 12 and 140. For example, 5 yields an
			// unnamed value, while 0 maps to newStateUnknown.
			return (LnsConstDeviceStates)value;
		}


        /// <summary>
        /// Convert a integer value to Enum <see cref="bravoRix.LnsConvert.LnsConstObjectChangeTypes"/>
        /// </summary>
        /// <param name="value">The given integer value</param>
        /// <returns>Enum <see cref="bravoRix.LnsConvert.LnsConstObjectChangeTypes"/></returns>
		public static LnsConstObjectChangeTypes ToConstObjectChangeTypes(Int16 value)
		{
			// Codes 2 and 3 have no member and pass through unnamed. The value 255 maps to
			// newObjectChangeEventTypeUnknown.
			return (LnsConstObjectChangeTypes)value;
		}

        /// <summary>
        /// Convert a integer value to Enum <see cref="bravoRix.LnsConvert.LnsConstMgmtModes"/>
        /// </summary>
        /// <param name="value">The given integer value</param>
        /// <returns>Enum <see cref="bravoRix.LnsConvert.LnsConstMgmtModes"/></returns>
		public static LnsConstMgmtModes ToConstMgmtModes(Int16 value)
		{
			// Because lcaOffNet and lcaMgmtModeDeferConfigUpdates share the value 1, and lcaOnNet
			// and lcaMgmtModePropagateConfigUpdates share 0, ToString and equality cannot tell the
			// paired names apart.
			return (LnsConstMgmtModes)value;
		}

        /// <summary>
        /// Convert a integer value to Enum <see cref="bravoRix.LnsConvert.LnsConstCpFlags"/>
        /// </summary>
        /// <param name="value">The given integer value</param>
        /// <returns>Enum <see cref="bravoRix.LnsConvert.LnsConstCpFlags"/></returns>
		public static LnsConstCpFlags ToConstCpFlags(Int16 value)
		{
			// LnsConstCpFlags holds single-bit values, so combined codes are meaningful bit sets.
			// For example, 6 is Offline plus Constant, even though the enum carries no Flags
			// attribute.
			return (LnsConstCpFlags) value;
		}

        ///<summary>
        /// Lns Constants, Enums
		/// </summary>

		public abstract class ConstDataSourceOptions
		{
			/// <summary>
			/// These integer constants duplicate LnsConstDataSourceOptions below. A value changed
			/// in one place must be changed in the other to keep them equal.
			/// </summary>
			public const int lcaDataSourceOptionsDatabaseOnly = 2;
			public const int lcaDataSourceOptionsFromDevice = 1;
			public const int lcaDataSourceOptionsNormal = 0;
			public const int lcaDataSourceOptionsNotACp = -1;
			public const int lcaDataSourceOptionsTypeDefaultValue = 3;
		}

		/// <summary>
		/// The values are listed out of numeric order, but each one is assigned explicitly, so the
		/// order of declaration does not affect them.
		/// </summary>
		public enum LnsConstDataSourceOptions
		{
			lcaDataSourceOptionsDatabaseOnly = 2,
			lcaDataSourceOptionsFromDevice = 1,
			lcaDataSourceOptionsNormal = 0,
			lcaDataSourceOptionsNotACp = -1,
			lcaDataSourceOptionsTypeDefaultValue = 3,
		}

		/// Lns Constants, Enums for Change Events
        /// <summary>
        /// The Event Change Types as enum
        /// </summary>
		public enum LnsConstChangeEventTypes
		{
			/// <summary>
			/// lcaChangeEventAppDevices Notifications include network variables, network variable arrays, message tags, message tag arrays, and custom CP families.
			///
			/// For a modified network variable, the objectType is LCA_CHANGE_EVENT_APPDEVICE.
			///
			/// For a configuration property, <see cref="bravoRix.LnsConvert.LnsConstDeviceEventTypes" />
			/// </summary>

			lcaChangeEventAppDevices = 0,

			/// <summary>
			/// lcaChangeEventChannels Notifications include LonTalk bound channels.
			/// </summary>
			lcaChangeEventChannels = 1,

			/// <summary>
			/// The event 'Device Template Added' is processed.
			///
			/// When the object is a device template, objectType is LCA_CHANGE_EVENT_DEVICETEMPLATE.
			/// </summary>
			lcaChangeEventDeviceTemplates = 6,

			/// <summary>
			/// lcaChangeEventNSIs Notifications include network variable selector and configuration properties lists.
			/// </summary>
			lcaChangeEventNSIs = 4,

			/// <summary>
			/// lcaChangeEventRouters Notifications include routers, LonTalk interfaces, routes, and interoperability settings.
			/// </summary>
			lcaChangeEventRouters = 2,

			/// <summary>
			/// lcaChangeEventSubnets Notifications include subnets.
			/// </summary>
			lcaChangeEventSubnets = 3,

			/// <summary>
			/// lcaChangeEventSubsystems Notifications include the network interface, subsystem configuration, interoperability, and network alarm summary.
			/// </summary>
			lcaChangeEventSubsystems = 5,

			/// <summary>
			/// lcaChangeEventUnknown This value is returned when an unknown or bad CORBA object is received. You should use the exposed LNS API objects to avoid this situation.
			/// </summary>
			newChangeEventUnknown = 255
		}

		/// <summary>
		/// Lns Constants, Enums for Commission
		/// </summary>
		public enum LnsConstCommissionStatus
		{
			/// <summary>
			/// lcaCommissionUpdatesUnknown Update unknown status.
			/// </summary>
			newCommissionUpdatesUnknown = 255,
			/// <summary>
			/// lcaCommissionUpdatesCurrent Device updated.
			/// </summary>
			lcaCommissionUpdatesCurrent = 0,
			/// <summary>
			/// Update failed.
			/// </summary>
			lcaCommissionUpdatesFailed = 2,
			/// <summary>
			/// Needs to be updated.
			/// </summary>
			lcaCommissionUpdatesPending = 1
		}

        /// <summary>
		/// Lns Constants, Enums for Device Events
        /// Subset of Device Events
        /// </summary>
		public enum LnsConstDeviceEventTypes:int
		{
			/// <summary>
			/// lcaAppDeviceEvent An application device event notification indicates one of the following events:
			///
			/// * Change in the subsystem's services use count
			/// * Change in the subsystem's network access disabled state
			/// * Device created
			/// * Device commissioned
			/// * Device decommissioned
			/// * Device upgraded
			/// * Device deleted
			/// * Device restored
			/// </summary>
			lcaAppDeviceEvent = 0,

			/// <summary>
			/// lcaRouterEvent A router device event notification indicates one of the following events:
			///
			/// * Change in the router's services use count
			/// * Change in the router's network access disabled state
			/// * Device created
			/// * Device commissioned
			/// * Device decommissioned
			/// * Device upgraded
			/// * Device deleted
			/// * Device restored
			/// </summary>
			lcaRouterEvent = 1,

			/// <summary>
			/// Unknown device type.
			/// </summary>
			newDeviceTypeUnknown = 255
		}

		/// <summary>
		/// Device states, status for commission events
		/// </summary>
		public enum LnsConstDeviceStates
		{
			/// <summary>
			/// (0).  Unknown status.
			/// </summary>
			newStateUnknown = 0,

			/// <summary>
			/// (6).  Device offline.
			/// </summary>
			lcaStateCnfgOffline = 6,

			/// <summary>
			/// (4) Device not offline.
			/// </summary>
			lcaStateCnfgOnline = 4,

			/// <summary>
			/// (3) Device needs to be assigned an application.
			/// </summary>
			lcaStateNoApplUncnfg = 3,

			/// <summary>
			/// (12) Device in virtual offline state.
			/// </summary>
			lcaStateSoftOffline = 12,

			/// <summary>
			/// (2) Device unconfigured. This can occur when the status is requested immediately after creation.
			/// </summary>
			lcaStateUncnfg = 2,

			/// <summary>
			/// (140) Device is Bypassed.
			/// </summary>
			lcaStateCnfgBypass = 140
		}

		/// <summary>
		/// Management Modes
		/// </summary>
		public enum LnsConstMgmtModes
		{
			/// <summary>
			/// (255) Unknown.
			/// </summary>
			newMgmtModesUnknown = 255,

			/// <summary>
			/// (0) lcaMgmtModePropagateConfigUpdates Automatically propagate changes to configuration properties in applications to the corresponding configuration properties in NVs/CPs on the network.
			/// 
			/// lcaOnNet Network management mode
			/// </summary>
			lcaMgmtModePropagateConfigUpdates = 0,

			/// <summary>
			///  (1) lcaMgmtModeDeferConfigUpdates Do not propagate configuration property or group changes to NVs/CPs until, and unless, they are downloaded manually.	
			///  
			/// lcaOffNet host managed
			/// </summary>
			lcaMgmtModeDeferConfigUpdates = 1,
			/// <summary>
			/// (1) lcaOffNet host managed
			/// </summary>
			lcaOffNet = 1,
			/// <summary>
			/// (0) lcaOnNet Network management mode
			/// </summary>
			lcaOnNet = 0
		}

        /// <summary>
		/// Object Change Types
        /// </summary>
		public enum LnsConstObjectChangeTypes
		{
			/// <summary>
			/// (0) LNS created a new object.
			/// </summary>
			lcaObjectCreate = 0,

			/// <summary>
			/// (1) LNS deleted an existing object.
			/// </summary>
			lcaObjectDelete = 1,

			/// <summary>
			/// (5) Profiling changed LNS objects.
			/// </summary>
			lcaObjectDeregistered = 5,

			/// <summary>
			/// (4) Profiling added and registered new LNS objects.
			/// </summary>
			lcaObjectRegistered = 4,

			/// <summary>
			/// (8) LNS renamed an existing network object.
			/// </summary>
			lcaObjectRenamed = 8,

			/// <summary>
			/// (6) LNS modified the parent-child relationship between certain types of objects.	
			/// </summary>
			lcaObjectReplaced = 6,

			/// <summary>
			/// (7)  The device program ID for a device was changed.
			/// </summary>
			lcaObjectUpgraded = 7,

			/// <summary>
			/// (255)  Unknown.
			/// </summary>
			newObjectChangeEventTypeUnknown = 255
		}

		/// <summary>
        /// Lns Constants, Enums for ConfigPropOptions
        /// </summary>
		public enum ConstConfigPropOptions : short
		{
			/// <summary>
			/// lcaConfigPropOptLoadDefinitions This value has no effect and is provided for compatibility with older releases. This was the default value in LNS releases before LNS 3.0.
			/// </summary>
			lcaConfigPropOptLoadDefinitions = 0,
			
			/// <summary>
			/// lcaConfigPropOptLoadValues Load configuration properties from the database to the device's NVs and CPs when the device is manually downloaded. This value is the default value in LNS 3.0 and later.
			/// </summary>
			lcaConfigPropOptLoadValues = 1,

			/// <summary>
			/// lcaConfigPropOptSetDefaults Set configuration properties to their default values when the device is manually downloaded.
			/// </summary>
			lcaConfigPropOptSetDefaults = 2,

			/// <summary>
			/// lcaConfigPropOptLoadUnknown This is provided for easier programming in C/C++ only. Never returned.
			/// 
			/// Valid only for ConfigProperty.PropertyOption, the ConfigPropOptions.lcaConfigPropOptLoadUnknown value is the only option, if not one of the other two.
			/// </summary>
			lcaConfigPropOptLoadUnknown = 4,

			/// <summary>
			/// lcaConfigPropOptExcludeDeviceSpecific When the device is manually downloaded, device-specific configuration properties will not be included in the download. This may be used to reduce communications traffic.
			/// </summary>
			lcaConfigPropOptExcludeDeviceSpecific = +64,

			/// <summary>
			/// lcaConfigPropOptOnlyDeviceSpecific When the device is manually downloaded, only include device-specific configuration properties. This may be used to reduce communications traffic.
			/// </summary>
			lcaConfigPropOptOnlyDeviceSpecific = +128,
		}

		/// <summary>
		/// Lns Constants, Enums for LcaCpFlags
		/// </summary>
		public enum LnsConstCpFlags : short
		{
			/// <summary>
			/// Each member is a distinct power of two, which lets them be combined with bitwise OR.
			/// Any new member needs the next free bit, 64, so that it does not overlap the existing
			/// ones.
			/// </summary>
			lcaCpFlagsDisabled = +1,
			lcaCpFlagsOffline = +2,
			lcaCpFlagsConstant = +4,
			lcaCpFlagsReset = +8,
			lcaCpFlagsManufactureOnly = +16,
			lcaCpFlagsDeviceSpecific = +32
		}
	}
}
