/*
 * Writes one comma-separated line per message to the Trace listeners: a level tag, process name,
 * managed thread id, local time and the formatted message.
 */
using System.Diagnostics;
using System.Globalization;
using System.Threading;

namespace TallaZa
{
    public static class Logger
    {
        public static void Log(TraceLevel level, string message)
        {
            // Passes the message as the format argument, so braces inside it are never parsed as
            // placeholders.
            Log(level, "{0}", message);
        }

        public static void Log(TraceLevel level, string format, string message)
        {
            string levelText;
            // Tags are padded to eight characters so the columns align, except the Off tag.
            switch (level)
            {
                case TraceLevel.Error:
                    levelText = "ERROR:  ";
                    break;
                case TraceLevel.Warning:
                    levelText = "WARNING:";
                    break;
                case TraceLevel.Info:
                    levelText = "INFO:   ";
                    break;
                case TraceLevel.Verbose:
                    levelText = "VERBOSE:";
                    break;
                case TraceLevel.Off:
                    levelText = "OFF:";
                    break;
                default:
                    levelText = "DEFAULT:";
                    break;
            }
            // The format may only use placeholder {0}; any higher index throws FormatException.
            message = string.Format(format, message);
            Trace.WriteLine(string.Format(CultureInfo.InvariantCulture, "{0}, {1}, {2}, {3}, {4}",
                                          levelText, ProcName, Thread.CurrentThread.ManagedThreadId, System.DateTime.Now,
                                          message));
        }

        private static readonly string ProcName = Process.GetCurrentProcess().ProcessName;
    }
}
