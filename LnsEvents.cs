/*
 * Defines two event-argument payloads for plugin events built on the LNS interop types: one
 * reports a management mode change for a network and system handle pair, and the other reports an
 * object's attachment state. Both are plain mutable carriers. The constructor stores each
 * argument, and each property reads or overwrites its field without checks, so any code holding
 * the same instance sees later changes.
 */
using System;
using System.Windows;
using Echelon.LNS.Interop;

namespace bravoRix
{
    // general plugin event: management mode changed
    public class LnsSystemMgmtModeChangeEventArgs : EventArgs
    {
        private int networkHandle;
        private int systemHandle;
        private LnsConvert.LnsConstMgmtModes mgmtMode;

        /// <summary>
        /// Arguments are copied as given, and no handle or enum value is validated. Zero, negative
        /// handles and undefined enum values cast from integers are all stored unchanged.
        /// </summary>
        public LnsSystemMgmtModeChangeEventArgs(int networkHandle, int systemHandle, LnsConvert.LnsConstMgmtModes mgmtMode) 
        {
            this.networkHandle = networkHandle;
            this.systemHandle = systemHandle;
            this.mgmtMode = mgmtMode;
        }

        public int NetworkHandle
        {
            get { return networkHandle; }
            set { networkHandle = value; }    
        }

        public int SystemHandle
        {
            get { return systemHandle; }
            set { systemHandle = value; }
        }

        public LnsConvert.LnsConstMgmtModes MgmtMode
        {
            get { return mgmtMode; }
            set { mgmtMode = value; }
        }
    }

    // general plugin event: attachment
    public class LnsOnAttachmentEventArgs : EventArgs
    {
        private int networkHandle;
        private int systemHandle;
        /// <summary>
        /// The object's kind is typed with the device event type enumeration, so handlers compare
        /// it against those constants.
        /// </summary>
        private LnsConvert.LnsConstDeviceEventTypes objectType;
        private bool isAttached;
        /// <summary>
        /// This flag is kept independently of isAttached. Nothing ties the two flags together, so
        /// all four combinations, including attached with a failure, can be stored.
        /// </summary>
        private bool stateFailure;
        private int objectHandle;

        /// <summary>
        /// Parameters map one-to-one onto fields in declaration order.
        /// </summary>
        public LnsOnAttachmentEventArgs(int networkHandle, int systemHandle, 
            LnsConvert.LnsConstDeviceEventTypes objectType,
            bool isAttached, bool stateFailure, int objectHandle) {
                this.networkHandle = networkHandle;
                this.systemHandle = systemHandle;
                this.objectType = objectType;
                this.isAttached = isAttached;
                this.stateFailure = stateFailure;
                this.objectHandle = objectHandle;
         }

        public int NetworkHandle
        {
            get { return networkHandle; }
            set { networkHandle = value; }    
        }

        public int SystemHandle
        {
            get { return systemHandle; }
            set { systemHandle = value; }    
        }

        public LnsConvert.LnsConstDeviceEventTypes ObjectType
        {
            get { return objectType; }
            set { objectType = value; }    
        }

        public bool IsAttached 
        {
            get { return isAttached; }
            set { isAttached = value; }    
        }

        public bool StateFailure 
        {
            get { return stateFailure; }
            set { stateFailure = value; }    
        }

        /// <summary>
        /// Like every property here, the object handle can be reassigned after construction, so a
        /// value read later may differ from the one passed in.
        /// </summary>
        public int ObjectHandle
        {
            get { return objectHandle; }
            set { objectHandle = value; }    
        }
    }

 


}
