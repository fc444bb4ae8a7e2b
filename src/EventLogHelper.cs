/*
 * Writes to the Windows event log under one shared static source name, which every call passes, so
 * Source should be set before checking, creating or writing.
 */
using System.Diagnostics;

namespace PrepareForGame
{
    class EventLogHelper
    {
        private static string sSource = string.Empty;

        public static bool SourceExists()
        {
            return EventLog.SourceExists(sSource);
        }

        public static void CreateSource()
        {
            // The source name doubles as the log name, so entries land in a log named after the
            // source.
            EventLog.CreateEventSource(sSource, sSource);
        }

        public static void WriteLog(string Message, EventLogEntryType Type, int EventID = 0)
        {
            EventLog.WriteEntry(sSource, Message, Type, EventID);
        }

        #region Properties

        public static string Source
        {
            get { return sSource; }
            set { sSource = value; }
        }

        #endregion
    }
}
