// Stand-in for the platform logger (Welbetor.IA.iPCS.Platform.Infra.Common) of the engineering
// environment: it writes each log entry as one line to standard error.
using System;

namespace Welbetor.IA.iPCS.Platform.Infra.Common
{
    /// <summary>
    /// Kind of a log entry
    /// </summary>
    public enum LogType
    {
        /// <summary>
        /// An error
        /// </summary>
        ERROR,

        /// <summary>
        /// An information
        /// </summary>
        INFO
    }

    /// <summary>
    /// Platform logger
    /// </summary>
    public static class Logger
    {
        /// <summary>
        /// Writes a log entry
        /// </summary>
        /// <param name="type">Kind of the entry</param>
        /// <param name="code">Error code</param>
        /// <param name="location">Source location</param>
        /// <param name="message">Message</param>
        public static void SetLog(LogType type, uint code, string location, string message)
        {
            Console.Error.WriteLine("{0}\t0x{1:X8}\t{2}\t{3}", type, code, location, message);
        }

        /// <summary>
        /// Writes a log entry for an exception
        /// </summary>
        /// <param name="type">Kind of the entry</param>
        /// <param name="code">Error code</param>
        /// <param name="location">Source location</param>
        /// <param name="exception">The exception</param>
        public static void SetExceptionLog(LogType type, uint code, string location, Exception exception)
        {
            SetLog(type, code, location, exception.GetType().Name + ": " + exception.Message);
        }
    }
}
