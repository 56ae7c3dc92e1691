using System;
using System.Globalization;
using System.IO;
using System.Windows.Forms;
using DRAVEVIO.TELRINIA.ABInstaller.Wizard.Common;

namespace DRAVEVIO.TELRINIA.ABInstaller.Utilities
{
    /// <summary>
    /// Checks, the log file and error reporting.
    /// </summary>
    public static class ErrorBase
    {
        private static readonly object logLock = new object();

        public static void Require(bool condition)
        {
            Require(condition, "A required condition is not met.");
        }

        public static void Require(bool condition, string message)
        {
            if (!condition)
                throw new InvalidOperationException(message);
        }

        /// <summary>
        /// Appends a time-stamped line to the log file.
        /// </summary>
        public static void WriteToLog(string message)
        {
            string logFilePath = Utility.GetAppLogFilePath();
            lock (logLock)
            {
                Directory.CreateDirectory(Path.GetDirectoryName(logFilePath));
                File.AppendAllText(logFilePath, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture) + " " + message + Environment.NewLine);
            }
        }

        /// <summary>
        /// Logs the exception and shows it, except in silent mode.
        /// </summary>
        public static void HandleException(string message, Exception exception)
        {
            WriteToLog(message + " " + exception);
            if (!CommandLineArgument.Instance.IsInstallationSilent)
            {
                MessageBox.Show(message + Environment.NewLine + exception.Message, Utility.GetAppProductName(), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        public static void UnhandledException(Exception exception)
        {
            HandleException("Unhandled exception.", exception);
        }
    }
}
