using System.Diagnostics;
using System.Globalization;
using System.Threading;

namespace TallaZa
{
    public static class Logger
    {
        public static void Log(TraceLevel level, string message)
        {
            // Passing the message as the argument, not the format, keeps braces in it from being
            // parsed.
            Log(level, "{0}", message);
        }

        public static void Log(TraceLevel level, string format, string message)
        {
            string level2;
            // Most labels are padded to eight characters so the fields after them line up.
            switch (level)
            {
                case TraceLevel.Error:
                    level2 = "ERROR:  ";
                    break;
                case TraceLevel.Warning:
                    level2 = "WARNING:";
                    break;
                case TraceLevel.Info:
                    level2 = "INFO:   ";
                    break;
                case TraceLevel.Verbose:
                    level2 = "VERBOSE:";
                    break;
                case TraceLevel.Off:
                    level2 = "OFF:";
                    break;
                default:
                    level2 = "DEFAULT:";
                    break;
            }
            message = string.Format(format, message);
            // Invariant culture keeps the local timestamp's layout the same whatever the user's
            // locale.
            Trace.WriteLine(string.Format(CultureInfo.InvariantCulture, "{0}, {1}, {2}, {3}, {4}",
                                          level2, ProcName, Thread.CurrentThread.ManagedThreadId, System.DateTime.Now,
                                          message));
        }

        /// <summary>
        /// Read once, when the class is first used, rather than on every line.
        /// </summary>
        private static readonly string ProcName = Process.GetCurrentProcess().ProcessName;
    }
}
