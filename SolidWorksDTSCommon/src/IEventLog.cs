/*
 * Priority levels, with epDISABLED as the zero default, and an interface for writing one message
 * with a System.Diagnostics entry type.
 */
using System.Diagnostics;

namespace SolidWorks.DTS.Common
{
    public enum IEventPriority_e
    {
        epDISABLED,
        epHIGHEST,
        epEXTERNAL,
        epINTERNAL,
        epLOWEST
    }

    interface IEventLog
    {
        void Write(string message, EventLogEntryType entryType, IEventPriority_e priority);
    }
}
