using System;

namespace bravoRix
{
    /// <summary>
    /// Tells whether the start window is to be shown or hidden.
    /// </summary>
    public class VisibilityEventArgs : EventArgs
    {
        public VisibilityEventArgs(bool visible)
        {
            this.Visible = visible;
        }
        public bool Visible { get; internal set; }
    }
}
