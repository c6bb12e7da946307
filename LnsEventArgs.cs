using System;
using System.Linq;
using Echelon.LNS.Interop;
using Echelon.LNS.Plugin;
using System.Windows;
using System.Windows.Forms;
using WpfLib   = System.Windows;

namespace bravoRix
{
	/// <summary>
	/// Event Data for Event OnChange
	/// </summary>
	public class LnsOnChangeEventArgs : EventArgs
    {
        #region Private Temps

		/// <summary>
		/// All five fields are mutable through public setters, so a handler can overwrite them and
		/// every later subscriber sees the changed values. The args object is passed by reference
		/// to each handler in turn.
		/// </summary>
		private int networkHandle;
		private int systemHandle;
		private LnsConvert.LnsConstChangeEventTypes objectType;
		private LnsConvert.LnsConstObjectChangeTypes changeType;
		private int objectHandle;
        #endregion
        #region Consts, Enums
        #endregion

        /// <summary>
        /// Create a new OnChangeEventArgs instance
        /// </summary>
        /// <param name="networkHandle">Network Handle provided by LNS</param>
        /// <param name="systemHandle">System Handle provided by LNS</param>
        /// <param name="objectType">Object Type provided by LNS as Enum <see cref="LnsConvert.LnsConstChangeEventTypes"/></param>
        /// <param name="changeType">Enum <see cref="LnsConvert.LnsConstObjectChangeTypes"/></param>
        /// <param name="objectHandle">modified  object's handle</param>

		public LnsOnChangeEventArgs(int networkHandle, int systemHandle, LnsConvert.LnsConstChangeEventTypes objectType, LnsConvert.LnsConstObjectChangeTypes changeType, int objectHandle)
		{
			// The constructor only stores its arguments and does not check them. The enum
			// arguments may hold values outside their declared members when they come from the
			// casting converters in LnsConvert.
			this.networkHandle = networkHandle;
			this.systemHandle = systemHandle;
			this.objectType = objectType;
			this.changeType = changeType;
			this.objectHandle = objectHandle;
		}

		/// <summary>
		/// Network Handle provided by LNS
		/// </summary>
		public int NetworkHandle
		{
			get { return networkHandle; }
			set { networkHandle = value; }
		}

		/// <summary>
		/// System Handle provided by LNS
		/// </summary>
		public int SystemHandle
		{
			get { return systemHandle; }
			set { systemHandle = value; }
		}

		/// <summary>
		/// Object Type provided by LNS as Enum <see cref="LnsConvert.LnsConstChangeEventTypes"/>
		/// </summary>
		public LnsConvert.LnsConstChangeEventTypes ObjectType
		{
			get { return objectType; }
			set { objectType = value; }
		}

        /// <summary>
        /// Change Type provided by LNS as Enum <see cref="LnsConvert.LnsConstObjectChangeTypes"/>
        /// </summary>
		public LnsConvert.LnsConstObjectChangeTypes ChangeType
		{
			get { return changeType; }
			set { changeType = value; }
		}

        /// <summary>
        /// The modified object's handle provided by LNS
        /// </summary>
		public int ObjectHandle
		{
			get { return objectHandle; }
			set { objectHandle = value; }
		}

    }

	/// <summary>
	/// Event Data for Event OnCommission
	/// </summary>
	public class LnsOnCommissionEventArgs : EventArgs
    {
        #region Private Temps

		/// <summary>
		/// These fields mirror the constructor parameters one to one. There is no validation, and
		/// any handle value, including zero or negative, is kept as given.
		/// </summary>
		private int networkHandle;
		private int systemHandle;
		private LnsConvert.LnsConstDeviceEventTypes objectType;
		private LnsConvert.LnsConstCommissionStatus commissionStatus;
		private int channelHandle;
		private int objectHandle;
        #endregion
        #region Consts, Enums
        #endregion

        /// <summary>
        /// Create a new OnCommissionEventArgs instance
        /// </summary>
        /// <param name="networkHandle"> Network Handle provided by LNS</param>
        /// <param name="systemHandle">System Handle provided by LNS</param>
        /// <param name="objectType">Object Type provided by LNS as Enum <see cref="LnsConvert.LnsConstDeviceEventTypes"/></param>
        /// <param name="commissionStatus">Enum <see cref="LnsConvert.LnsConstCommissionStatus"/></param>
        /// <param name="channelHandle">modified device's channel handle</param>
        /// <param name="objectHandle">modified  object's handle</param>
        public LnsOnCommissionEventArgs(int networkHandle, int systemHandle, LnsConvert.LnsConstDeviceEventTypes objectType, LnsConvert.LnsConstCommissionStatus commissionStatus, int channelHandle, int objectHandle)
            : base()
        {
			// No argument is validated here. The commission status may be
			// newCommissionUpdatesUnknown (255) when LnsConvert.ToConstCommissionStatus was used
			// to build it.
			this.networkHandle = networkHandle;
			this.systemHandle = systemHandle;
			this.objectType = objectType;
			this.commissionStatus = commissionStatus;
			this.channelHandle = channelHandle;
			this.objectHandle = objectHandle;
        }

		/// <summary>
		/// netwok handle provided by LNS
		/// </summary>
		public int NetworkHandle
		{
			get { return networkHandle; }
			set { networkHandle = value; }
		}

		/// <summary>
		/// subsystem handle provided by LNS
		/// </summary>
		public int SystemHandle
		{
			get { return systemHandle; }
			set { systemHandle = value; }
		}

		/// <summary>
		/// Object Type provided by LNS as Enum <see cref="LnsConvert.LnsConstDeviceEventTypes"/>
		/// </summary>
		public LnsConvert.LnsConstDeviceEventTypes ObjectType
		{
			get { return objectType; }
			set { objectType = value; }
		}

		/// <summary>
		/// Commission Status provided by LNS as Enum <see cref="LnsConvert.LnsConstCommissionStatus"/>
		/// </summary>
		public LnsConvert.LnsConstCommissionStatus CommissionStatus
		{
			get { return commissionStatus; }
			set { commissionStatus = value; }
		}

        /// <summary>
        /// The modified device's channel handle provided by LNS
        /// </summary>
		public int ChannelHandle
		{
			get { return channelHandle; }
			set { channelHandle = value; }
		}

        /// <summary>
        /// The modified object's handle provided by LNS
        /// </summary>
		public int ObjectHandle
		{
			get { return objectHandle; }
			set { objectHandle = value; }
		}

		 
    }

    /// <summary>
    /// Event Data for Event OnComponentAppAdded
    /// </summary>
	public class LnsComponentAppAddedEventArgs : EventArgs
    {
        #region Private Temps
        #endregion
        #region Consts, Enums
        #endregion

        /// <summary>
        /// Create a new LnsComponentAppAddedEventArgs instance
        /// </summary>
        /// <param name="componentApp">The added device's <see cref="Echelon.LNS.Interop.LcaComponentApp"/></param>
        /// <param name="plugInCommand">Active command as Enum <see cref="Echelon.LNS.Plugin.PluginCommand"/></param>
        /// <param name="added">Indicates if the device was successfully added</param>
        public LnsComponentAppAddedEventArgs(LcaComponentApp componentApp, PluginCommand plugInCommand, bool added) 
		{
			// The setters are internal, so only this assembly can change these values after
			// construction. The component app reference is stored as given and may be null.
			ComponentApp = componentApp;
			PlugInCommand = plugInCommand;
			Added = added;

		}

		/// <summary>
		/// The added device's <see cref="Echelon.LNS.Interop.LcaComponentApp"/>
		/// </summary>
		public LcaComponentApp ComponentApp { get; internal set; }

		/// <summary>
		/// Active command as Enum <see cref="Echelon.LNS.Plugin.PluginCommand"/>
		/// </summary>

        public PluginCommand PlugInCommand { get; internal set; }

		/// <summary>
        /// Indicates if the device was successfully added
		/// </summary>
		public bool Added { get; internal set; }
    }
	/// <summary>
	/// Event Data for Event OnComponentAppRemoved
	/// </summary>
	public class LnsComponentAppRemovedEventArgs : EventArgs
    {
        #region Private Temps
        #endregion
        #region Consts, Enums
        #endregion

        /// <summary>
        /// Create a new LnsComponentAppRemovedEventArgs instance
        /// </summary>
        /// <param name="name">The name of the removed device</param>
        /// <param name="plugInCommand">Active command as Enum <see cref="Echelon.LNS.Plugin.PluginCommand"/></param>
        /// <param name="removed">Indicates if the device was successfully removed</param>
        public LnsComponentAppRemovedEventArgs(String name, PluginCommand plugInCommand, bool removed) 
		{
			// The name is stored as given, and a null or empty string is kept unchanged.
			Name = name;
			PlugInCommand = plugInCommand;
			Removed = removed;

		}

		/// <summary>
        /// The name of the removed device
		/// </summary>
        public string Name { get; internal set; }

        /// <summary>
        /// Active command as Enum <see cref="Echelon.LNS.Plugin.PluginCommand"/>
        /// </summary>
        public PluginCommand PlugInCommand { get; internal set; }

        /// <summary>
        /// Indicates if the device was successfully removed
        /// </summary>
		public bool Removed { get; internal set; }
    }

    /// <summary>
    /// Event Data for Event OnLnsMessageBox
    /// </summary>
    public class LnsMessageBoxEventArgs : MessageBoxEventArgs
	{
        #region Private Temps
        #endregion
        #region Consts, Enums
		/// <summary>
		/// The order of these members fixes their numeric values, starting at zero with
		/// LnsMessageBoxTypesNone. Inserting or reordering a member shifts every later value, which
		/// matters to any code that stores or compares the numbers.
		/// </summary>
		public enum LnsMessageBoxTypes
        {
            /// <summary>return a dialogresult from xif, based on MessageBoxButtons.YesNo</summary>
            LnsMessageBoxTypesNone,
            /// <summary>Searching for .. *.xif. .. files.  Do you want to continue? </summary>
            LnsMessageBoxTypesSearchXIF,
            /// <summary>The file . *.xif. contains a LONMARK External Interface Data structure (XIF
            /// file). The following object will now be created: .. Program Device. .. Driver Class.
            /// .. Class. .. Network Variable <br /><br />Note: Powerline (PL) devices must be created
            /// offline with the Discover and Install filter option: use Menu Device, Offline,
            /// Discover and Install and then Richtext line start: Filter devices per LonMark Standard.
            /// Do you want to continue?</summary>
            LnsMessageBoxTypesOpenXIF,
            /// <summary>Invalid format in resource file . *.xif</summary>
            LnsMessageBoxTypesErrBadOrMissingXif,
            /// <summary>Invalid format in resource file for Rev 3.1 . *.xif</summary>
            LnsMessageBoxTypesErrBadOrMissingXfb,
            /// <summary>A Device Template by this Program ID exists already. All templates have to use
            /// a different Program ID.</summary>
            LnsMessageBoxTypesErrDevTemplateWithThisProgramExists,
            /// <summary>Invalid Sidata on network, normally caused by hardware of device, program can't
            /// be changed. Restore device and check hardware.</summary>
            LnsMessageBoxTypesErrNsInvalidSidata,
            /// <summary>NS-API returned NI_CapacityLimit with Error Message</summary>
            LnsMessageBoxTypesErrNsCapacityLimit,
            /// <summary>FindDeviceByName: Object $ could not be found</summary>
            LnsMessageBoxTypesErrObjectNotFound,
            /// <summary>General Errors. msgerror for Errors</summary>
            LnsMessageBoxTypesErrGeneral,
            /// <summary>Final Errors.</summary>
            LnsMessageBoxTypesErrFinal,
            /// <summary>Actual XifFile doesn't belong to SelectedDevice program ID</summary>
            LnsMessageBoxTypesErrWrongXifFile
		}
        #endregion

		/// <summary>
		/// Create a new LnsMessageBoxEventArgs instance
		/// </summary>
		/// <param name="messageBoxDialogResult">The result of the LnsMessageBox</param>
		/// <param name="lnsMessageBoxType">The type of the LnsMessageBox</param>
		public LnsMessageBoxEventArgs(System.Windows.Forms.DialogResult messageBoxDialogResult, string[] stringArguments, LnsMessageBoxTypes lnsMessageBoxType)
            :base()
        {
			// This overload takes a Windows Forms DialogResult and assigns it to DialogResult. The
			// WPF overload below sets MessageBoxDialogResult instead; both are views of one answer.
			DialogResult = messageBoxDialogResult;
        	// The array reference is stored, not copied. Later changes made through the caller's
        	// array are therefore visible through StringArguments.
        	StringArguments = stringArguments;
			LnsMessageBoxType = lnsMessageBoxType;
		}

		/// <summary>
		/// This is the WPF counterpart of the constructor above. It lets WPF callers pass a
		/// MessageBoxResult directly without converting it to the Windows Forms type.
		/// </summary>
		public LnsMessageBoxEventArgs(System.Windows.MessageBoxResult messageBoxDialogResult, string[] stringArguments, LnsMessageBoxTypes lnsMessageBoxType)
			: base()
		{
			MessageBoxDialogResult = messageBoxDialogResult;
			StringArguments = stringArguments;
			LnsMessageBoxType = lnsMessageBoxType;
		}

        /// <summary>
        /// The type of the LnsMessageBox as Enum <see cref="bravoRix.LnsMessageBoxEventArgs.LnsMessageBoxTypes"/>
        /// </summary>
		public LnsMessageBoxTypes LnsMessageBoxType { get; internal set; }
	}
}
