using System;

namespace bravoRix
{
    /// <summary>
    /// Asks the host to show the wait cursor while a device template is imported, and the normal
    /// cursor afterwards.
    /// </summary>
    public class CursorEventArgs : EventArgs
    {
        public enum CursorStates
        {
            Normal,
            Wait
        }

        public CursorEventArgs(CursorStates cursorStatus)
        {
            this.CursorStatus = cursorStatus;
        }
        public CursorStates CursorStatus { get; internal set; }
    }
}
