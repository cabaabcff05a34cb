using System;
using System.IO;
using System.Text;

namespace VeltaRio.Common
{
    public static class LogCommon
    {
        private const string _LogFile = "VeltaRio.EventLog.txt";

        /// <summary>
        /// Appends one entry to the event log in the current working directory: a line with the
        /// time, account, source, event id and size, then the message.
        /// </summary>
        public static void PostEventLog(string acno, string source, int eventId, string message, string size)
        {
            StringBuilder entry = new StringBuilder(DateTime.Now.ToString());
            entry.Append(" ").Append(acno).Append(" ").Append(source).Append(" ").Append(eventId).Append(" ").AppendLine(size);
            entry.AppendLine(message);
            File.AppendAllText(_LogFile, entry.ToString());
        }
    }
}
