/*
 * Describes connection templates as plain records of timer, count, option and flag values, and
 * gathers them in a collection keyed by template name. Name and ExtensionName are set by the
 * constructor and can only be changed inside the assembly. The other values start at zero or
 * false, and Description starts as an empty string.
 */
namespace bravoRix
{
    using System;
    using System.ComponentModel;
    using System.Collections.ObjectModel;

    public class ConnectDescTemplateDescription
    {

        private short _aliasOptions;
        private short _broadcastOptions;
        private string _description = String.Empty;
        private short _propertyOptions;
        private short _receiveTimer;
        private short _repeatCount;
        private short _repeatTimer;
        private short _retryCount;
        private short _serviceType;
        private short _transmitTimer;
        private bool _useAuthenticationFlag;
        private bool _usePriorityFlag;


        public ConnectDescTemplateDescription(string name, string extensionName)
        {
            this.Name = name;
            this.ExtensionName = extensionName;
        }
        
        public string Name { get; internal set; }
        public string ExtensionName { get; internal set; }
        /// <summary>
        /// These setters are public, so the values can change after a template is in the collection
        /// without affecting its key.
        /// </summary>
        public short AliasOptions { get { return _aliasOptions; } set { _aliasOptions = value; } }
        public short BroadcastOptions { get { return _broadcastOptions; } set { _broadcastOptions = value; } }
        public string Description { get { return _description; } set { _description = value; } }
        public short PropertyOptions { get { return _propertyOptions; } set { _propertyOptions = value; } }
        public short ReceiveTimer { get { return _receiveTimer; } set { _receiveTimer = value; } }
        public short RepeatCount { get { return _repeatCount; } set { _repeatCount = value; } }
        public short RepeatTimer { get { return _repeatTimer; } set { _repeatTimer = value; } }
        public short RetryCount { get { return _retryCount; } set { _retryCount = value; } }
        public short ServiceType { get { return _serviceType; } set { _serviceType = value; } }
        public short TransmitTimer { get { return _transmitTimer; } set { _transmitTimer = value; } }
        public bool UseAuthenticationFlag { get { return _useAuthenticationFlag; } set { _useAuthenticationFlag = value; } }
        public bool UsePriorityFlag { get { return _usePriorityFlag; } set { _usePriorityFlag = value; } }


  
	}

    /// <summary>
    /// Looks up templates by Name through KeyedCollection. Adding a second template with the same
    /// name throws ArgumentException, and renaming a template after it is added does not update the
    /// lookup.
    /// </summary>
    public class ConnectDescTemplateCollection : KeyedCollection<string, ConnectDescTemplateDescription>
	{
        #region KeyedCollection<string, ConnectDescTemplateDescription> members

        protected override string GetKeyForItem(ConnectDescTemplateDescription item)
		{
			return item.Name;
		}
		#endregion
	}
}
