namespace bravoRix
{
    /// <summary>
    /// Module provides Lns event handler delegates, encapsulates events according to "Microsoft Naming Convention"
    /// </summary>
    public class LnsEventHandler
    {
		#region handlerdelegates

        /// <summary>
        /// Event for changed System Mgmt Mode
        /// </summary>
        /// <param name="e">The new system management mode</param> 
        public delegate void SystemMgmtModeChangeEventHandler(object sender, LnsSystemMgmtModeChangeEventArgs e);

        /// <summary>
        /// Event for OnAttachment
        /// </summary>
        /// <param name="e">The attachment's status is a deviceState</param> 
		public delegate void OnAttachmentEventHandler(object sender, LnsOnAttachmentEventArgs e);

        /// <summary>
        /// Event for OnChange
        /// </summary>
        /// <param name="e">The change's status is a constObjectChangeTypes</param> 
        public delegate void OnChangeEventHandler(object sender, LnsOnChangeEventArgs e);

        /// <summary>
        /// Event for OnCommission
        /// </summary>
        /// <param name="e">The commission's status is a commissionStatus</param> 
        public delegate void OnCommissionEventHandler(object sender, LnsOnCommissionEventArgs e);
		#endregion

		#region Event definitions


        /// <summary>
        /// Raised when a system mgmt mode change event occurs.
        /// </summary>
        public event SystemMgmtModeChangeEventHandler SystemMgmtModeChange;

        /// <summary>
        /// Raises an event for a SystemMgmtModeChangeEvent caused by a network configuration event.
        /// </summary>
        /// <param name="e">The LnsSystemMgmtModeChangeEventArgs which contains details about the SystemMgmtMode change</param>
        public void OnSystemMgmtModeChange(LnsSystemMgmtModeChangeEventArgs e)
        {
            // Reading the event field twice lets a handler removed on another thread after the
            // null check turn the invocation into a NullReferenceException. Handlers run
            // synchronously on the caller's thread, in subscription order.
            if (SystemMgmtModeChange != null) SystemMgmtModeChange(this, e);
        }

        /// <summary>
        /// Raised when an OnAttachment event occurs.
        /// </summary>
        public event OnAttachmentEventHandler OnAttachment;

        /// <summary>
        /// Raises an event for an OnAttachment event.
        /// </summary>
        /// <param name="e">The LnsOnAttachmentEventArgs which contains details about the OnAttachment event</param>
		public void OnOnAttachment(LnsOnAttachmentEventArgs e)
        {
            // As with the other raisers, this silently does nothing when there are no subscribers.
            // An exception thrown by one handler stops the remaining handlers and propagates to
            // the caller.
            if (OnAttachment != null) OnAttachment(this, e);
        }


        /// <summary>
        /// Raised when a OnChange event occurs.
        /// </summary>
        public event OnChangeEventHandler OnChange;

        /// <summary>
        /// Raises an event for a OnChange event.
        /// </summary>
        /// <param name="e">The LnsOnChangeEventArgs which contains details about the OnChange</param>
        public void OnOnChange(LnsOnChangeEventArgs e)
		{
			// The same args instance reaches every subscriber, so a change made through its public
			// setters is seen by the handlers that run later.
			if (OnChange != null) OnChange(this, e);
		}

        /// <summary>
        /// Raised when a OnCommission event occurs.
        /// </summary>
        public event OnCommissionEventHandler OnCommission;

        /// <summary>
        /// Raises an event for a OnCommission event.
        /// </summary>
        /// <param name="e">The LnsOnCommissionEventArgs which contains details about the OnCommission</param>
        public void OnOnCommission(LnsOnCommissionEventArgs e)
		{
			// With no subscribers this method has no effect. With subscribers, it calls them in
			// subscription order on the calling thread.
			if (OnCommission != null) OnCommission(this, e);
		}
		#endregion

	}
}
