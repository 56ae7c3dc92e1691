using System;
using System.Configuration;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Security.Principal;
using System.Windows.Forms;
using DRAVEVIO.TELRINIA.ABInstaller.Core.InstallerDB;
using DRAVEVIO.TELRINIA.ABInstaller.Install.UI.Properties;
using Microsoft.Win32;

namespace DRAVEVIO.TELRINIA.ABInstaller.Utilities
{
    /// <summary>
    /// Helpers of the installer: log, start-up checks, paths, messages, settings and registry.
    /// </summary>
    public static class Utility
    {
        private const uint SC_CLOSE = 0xF060;
        private const uint MF_BYCOMMAND = 0x0;
        private const uint MF_ENABLED = 0x0;
        private const uint MF_GRAYED = 0x1;

        /// <summary>
        /// The UI culture chosen on the main thread, for the other threads.
        /// </summary>
        public static CultureInfo MainThreadUICulture { get; set; }

        private static bool isRelaunchRequested;

        public static string GetAppLogFilePath()
        {
            return Path.Combine(Path.Combine(Path.GetTempPath(), "ABInstaller"), "ABInstaller.log");
        }

        public static void StartWritingToLogFile()
        {
            ErrorBase.WriteToLog("----- " + GetAppProductName() + " started: " + string.Join(" ", Environment.GetCommandLineArgs().Skip(1).ToArray()));
        }

        /// <summary>
        /// True when running as administrator; otherwise starts this program again elevated (once, and not from a relaunch) and returns false.
        /// </summary>
        public static bool IsUserAcceptedAdminPrivileges(bool isCmdLineMode)
        {
            if (new WindowsPrincipal(WindowsIdentity.GetCurrent()).IsInRole(WindowsBuiltInRole.Administrator))
                return true;
            string[] args = Environment.GetCommandLineArgs();
            // One elevated copy per process at most, and none from a copy that is itself a relaunch.
            if (isRelaunchRequested || (args.Length > 1 && args[1].Contains("relaunch")))
                return false;
            isRelaunchRequested = true;
            string arguments = "\"relaunch" + (args.Length > 1 ? "," + args[1] : string.Empty) + "\"";
            ErrorBase.WriteToLog("Not running as administrator (command-line mode: " + isCmdLineMode + "); relaunching elevated.");
            try
            {
                Process.Start(new ProcessStartInfo(GetApplicationFullPath(), arguments) { Verb = "runas", UseShellExecute = true });
            }
            catch (Exception ex)
            {
                ErrorBase.WriteToLog("Relaunch as administrator failed: " + ex.Message);
            }
            return false;
        }

        /// <summary>
        /// True when no other process of this program runs; otherwise says so.
        /// </summary>
        public static bool IsAppFirstInstance(bool isCmdLineMode)
        {
            Process current = Process.GetCurrentProcess();
            bool isFirst = !Process.GetProcesses().Any(p => p.Id != current.Id && IsRunning(p, current.ProcessName));
            if (!isFirst)
            {
                ErrorBase.WriteToLog(Resources.Error_Msg_AppCommonABInstallerInstance);
                if (!isCmdLineMode)
                    ShowErrorDialog(Resources.Error_Msg_AppCommonABInstallerInstance);
            }
            return isFirst;
        }

        /// <summary>
        /// True when the process runs the named program. Under Mono another managed process is named after the
        /// runtime, so its command line's first argument (the program) is compared.
        /// </summary>
        private static bool IsRunning(Process process, string processName)
        {
            try
            {
                if (process.ProcessName.Equals(processName, StringComparison.OrdinalIgnoreCase))
                    return true;
                string commandLinePath = "/proc/" + process.Id + "/cmdline";
                string program = File.Exists(commandLinePath)
                    ? File.ReadAllText(commandLinePath).Split('\0').Skip(1).FirstOrDefault(arg => !arg.StartsWith("-")) : null;
                return null != program && Path.GetFileName(program).Equals(processName + ".exe", StringComparison.OrdinalIgnoreCase);
            }
            catch (Exception)
            {
                return false;
            }
        }

        public static string GetCombinedPath(string path1, string path2)
        {
            return Path.Combine(path1, path2);
        }

        public static string GetDirectoryPath(string path)
        {
            return Path.GetDirectoryName(path);
        }

        public static bool IsFileExists(string path)
        {
            return !string.IsNullOrEmpty(path) && File.Exists(path);
        }

        public static void DeleteExistingFile(string path)
        {
            if (IsFileExists(path))
                File.Delete(path);
        }

        /// <summary>
        /// True when the installed record ABVersion.xml lists an installed option.
        /// </summary>
        public static bool CheckIfABInstalled()
        {
            return InstallerDataMgr.Instance.GetInstalledOptions().Any();
        }

        public static void ShowUserConfirmationMessage(string message, out bool userInput)
        {
            userInput = DialogResult.Yes == AskYesNoConfirmation(message);
        }

        public static DialogResult AskYesNoConfirmation(string message)
        {
            return MessageBox.Show(message, GetAppProductName(), MessageBoxButtons.YesNo, MessageBoxIcon.Question);
        }

        public static DialogResult AskYesNoConfirmation(string message, IWin32Window owner)
        {
            return AskYesNoConfirmation(message, GetAppProductName(), owner);
        }

        public static DialogResult AskYesNoConfirmation(string message, string caption, IWin32Window owner)
        {
            return MessageBox.Show(owner, message, caption, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
        }

        public static void DisplayMessage(string message, string caption, IWin32Window owner)
        {
            MessageBox.Show(owner, message, caption, MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        public static void ShowErrorDialog(string message)
        {
            MessageBox.Show(message, GetAppProductName(), MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        public static string GetValueFromAppSettings(string key)
        {
            return ConfigurationManager.AppSettings[key] ?? string.Empty;
        }

        public static string GetAppProductName()
        {
            object[] attributes = typeof(Utility).Assembly.GetCustomAttributes(typeof(AssemblyProductAttribute), false);
            return 0 < attributes.Length ? ((AssemblyProductAttribute)attributes[0]).Product : string.Empty;
        }

        public static string GetApplicationFullPath()
        {
            Assembly entry = Assembly.GetEntryAssembly() ?? typeof(Utility).Assembly;
            return entry.Location;
        }

        /// <summary>
        /// Adds a command that Windows runs once at this user's next logon.
        /// </summary>
        public static void WriteToHKCURunOnceRegistry(string name, string command)
        {
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(@"Software\Microsoft\Windows\CurrentVersion\RunOnce"))
            {
                key.SetValue(name, command);
            }
        }

        /// <summary>
        /// Grays or enables the close (X) entry of the window's system menu.
        /// </summary>
        public static void EnableWinCloseButton(IntPtr windowHandle, bool isEnabled)
        {
            IntPtr systemMenu = SafeNativeMethods.GetSystemMenu(windowHandle, false);
            if (IntPtr.Zero != systemMenu)
                SafeNativeMethods.EnableMenuItem(systemMenu, SC_CLOSE, MF_BYCOMMAND | (isEnabled ? MF_ENABLED : MF_GRAYED));
        }
    }
}
