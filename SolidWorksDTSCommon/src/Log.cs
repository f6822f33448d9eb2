/*
 * Writes messages to the Windows event log under one fixed log name, filtered by an on/off switch
 * and a priority threshold. The constructor registers the event source if needed, then Init reads
 * both settings through DTSRegistry, falling back to the values already in the fields. Every
 * Write, WriteWarning and WriteError overload ends in the three-argument Write. That method checks
 * IsLogging and catches any exception, so errors from the event log itself never reach the caller.
 */
using System;
using System.Diagnostics;
using System.Reflection;

namespace SolidWorks.DTS.Common
{
    public class Log : IEventLog
    {
        private EventLog eventLog;
        /// <summary>
        /// Every source created here is attached to this one log.
        /// </summary>
        private const string logName = "SolidWorks-DTS";
        /// <summary>
        /// The default level, also passed to DTSRegistry.GetValue as the fallback when the registry
        /// holds no value.
        /// </summary>
        private IEventPriority_e m_priorityLevel = IEventPriority_e.epHIGHEST;
        private bool m_bIsEnabled = true;

        public Log(string source)
        {
            // Checking for or creating a source can throw. The error is ignored so the logger is
            // still built; any later failure to write is caught in Write.
            try
            {
                if (!EventLog.SourceExists(source))
                {
                    EventLog.CreateEventSource(source, logName);
                }
            }
            catch (Exception)
            {
            }

            eventLog = new EventLog();
            eventLog.Source = source;
            eventLog.Log = logName;

            // If Init fails partway, the enabled flag may already hold the registry value while
            // the level keeps its default.
            Init();
        }

        private bool Init()
        {
            try
            {
                object value = DTSRegistry.GetValue(DTSRegistry.GetCurrentUserTS(false),
                                      DTSRegistry.RegIsLoggingEnabled,
                                      m_bIsEnabled);
                if (value != null)
                {
                    // Convert.ToBoolean accepts a number (nonzero means true) or a "True"/"False"
                    // string. Any other string throws, the catch below handles it, and Init
                    // returns false.
                    m_bIsEnabled = Convert.ToBoolean(value);
                }
                object valueMode = DTSRegistry.GetValue(DTSRegistry.GetCurrentUserTS(false),
                                      DTSRegistry.RegLoggingLevel,
                                      (int)m_priorityLevel);
                if (valueMode != null)
                {
                    // A value that is not a defined enum member is ignored, and the current level
                    // is kept. A stored value of some other type ends in an exception from this
                    // check or from the (int) unboxing, which the catch handles.
                    if (Enum.IsDefined(typeof(IEventPriority_e), valueMode))
                    {
                        m_priorityLevel = (IEventPriority_e)Enum.ToObject(typeof(IEventPriority_e), (int)valueMode);
                    }
                }
            }
            catch (Exception)
            {
                return false;
            }

            return true;
        }
        public IEventPriority_e GetPriorityLevel()
        {
            return m_priorityLevel;
        }

        public void SetPriorityLevel(IEventPriority_e level)
        {
            m_priorityLevel = level;
        }

        public bool IsEnabled()
        {
            return m_bIsEnabled;
        }
        public void SetEnabled(bool bEnable)
        {
            m_bIsEnabled = bEnable;
        }

        /// <summary>
        /// Joins the message and stack trace with CRLF. An exception that was never thrown has a
        /// null stack trace, which concatenates as empty and leaves only the message and the line
        /// break.
        /// </summary>
        private string GetExceptionString(Exception exception)
        {
            return exception.Message + "\r\n" + exception.StackTrace;
        }

        public bool IsLogging(IEventPriority_e priority)
        {
            // A message passes only when logging is enabled and its priority is not greater than
            // the current level. With the level at epHIGHEST, a message sent at epHIGHEST is
            // written, and anything comparing greater is dropped.
            if (!IsEnabled() || priority > GetPriorityLevel())
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// The try keeps any exception from the filter or from WriteEntry away from the caller.
        /// </summary>
        public void Write(string message, System.Diagnostics.EventLogEntryType type, IEventPriority_e priority)
        {
            try
            {
                if (IsLogging(priority))
                {
                    eventLog.WriteEntry(message, type);
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Overloads without a priority use epHIGHEST, so they are written whenever logging is
        /// enabled and epHIGHEST is not greater than the current level.
        /// </summary>
        public void Write(string message)
        {
            Write(message, EventLogEntryType.Information, IEventPriority_e.epHIGHEST);
        }

        public void Write(string message, IEventPriority_e priority)
        {
            Write(message, EventLogEntryType.Information, priority);
        }

        /// <summary>
        /// Exception overloads write with the Information entry type; WriteWarning and WriteError
        /// have their own exception overloads for the other types.
        /// </summary>
        public void Write(Exception exception)
        {
            Write(GetExceptionString(exception));
        }

        public void Write(Exception exception, IEventPriority_e priority)
        {
            Write(GetExceptionString(exception), priority);
        }


        public void WriteWarning(string message)
        {
            Write(message, EventLogEntryType.Warning, IEventPriority_e.epHIGHEST);
        }

        public void WriteWarning(string message, IEventPriority_e priority)
        {
            Write(message, EventLogEntryType.Warning, priority);
        }

        /// <summary>
        /// Goes through WriteWarning(string), so the entry type stays Warning.
        /// </summary>
        public void WriteWarning(Exception exception)
        {
            WriteWarning(GetExceptionString(exception));
        }

        public void WriteWarning(Exception exception, IEventPriority_e priority)
        {
            WriteWarning(GetExceptionString(exception), priority);
        }


        public void WriteError(string message)
        {
            Write(message, EventLogEntryType.Error, IEventPriority_e.epHIGHEST);
        }

        public void WriteError(string message, IEventPriority_e priority)
        {
            Write(message, EventLogEntryType.Error, priority);
        }

        public void WriteError(Exception exception)
        {
            WriteError(GetExceptionString(exception));
        }

        public void WriteError(Exception exception, IEventPriority_e priority)
        {
            WriteError(GetExceptionString(exception), priority);
        }
    }
}
