/*
 * Carries one trace message, with its severity and event ID, from the configuration classes to
 * TriggerTrace handlers; the setters are internal, so other assemblies can only read them.
 */
using System;
using System.Diagnostics;

namespace bravoRix
{
    public class TraceEventArgs : EventArgs
    {
        public TraceEventArgs(TraceEventType eventType, int id, string message)
        {
            this.EventType = eventType;
            this.Id = id;
            this.Message = message;
        }
        public TraceEventType EventType { get; internal set; }
        public int Id { get; internal set; }
        public string Message { get; internal set; }
    }
}
