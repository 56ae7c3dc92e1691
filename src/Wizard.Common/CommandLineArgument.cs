/*
 * Parses the installer's single packed command-line argument into a process-wide singleton. The
 * argument is a comma-separated list: the first plain token is the package scope, and "/x:value"
 * tokens set the language (l), trigger (t), install type (i) and version description file (v).
 * CreateArgs resets every value before parsing, so each call replaces the previous result; the
 * private constructor runs it on an empty string to set the defaults. IsPackageScopeValid logs an
 * invalid scope when the trigger is silent and shows a dialog otherwise, so it depends on
 * CreateArgs having set the trigger.
 */
using System;
using System.IO;
using System.Text.RegularExpressions;
using DRAVEVIO.TELRINIA.ABInstaller.Install.UI.Properties;
using DRAVEVIO.TELRINIA.ABInstaller.Utilities;

namespace DRAVEVIO.TELRINIA.ABInstaller.Wizard.Common
{
    /// <summary>
    /// What started the installer.
    /// </summary>
    public enum TriggerType
    {
        None,
        Silent,
        Run_Once
    }

    /// <summary>
    /// The operation asked for on the command line.
    /// </summary>
    public enum InstallType
    {
        Install,
        Uninstall,
        Update
    }

    /// <summary>
    /// The options of the packed command-line argument, e.g. "scope,/l:en,/t:silent".
    /// </summary>
    public sealed class CommandLineArgument
    {
        private static readonly CommandLineArgument instance = new CommandLineArgument();
        /// <summary>
        /// Matches letters, then a colon, then anything. "/l:en" gives option "l" and value "en",
        /// and "/t:" matches with an empty value. A token without a leading slash or without a
        /// colon doesn't match.
        /// </summary>
        private static readonly Regex optionToken = new Regex(@"^/([A-Za-z]+):(.*)$");

        private CommandLineArgument()
        {
            CreateArgs(string.Empty);
        }

        public static CommandLineArgument Instance
        {
            get { return instance; }
        }

        public string PackageScope { get; private set; }
        public string ABVersionDescriptionFile { get; private set; }
        public string SelectedLanguage { get; private set; }
        public TriggerType TypeOfTrigger { get; private set; }
        public InstallType TypeOfInstall { get; private set; }
        public bool IsOfflineInstallation { get; set; }

        public bool IsInstallationSilent
        {
            get { return TriggerType.Silent == TypeOfTrigger; }
        }

        /// <summary>
        /// Reads the comma-separated tokens of the packed argument.
        /// </summary>
        public void CreateArgs(string packedArgument)
        {
            PackageScope = string.Empty;
            ABVersionDescriptionFile = string.Empty;
            SelectedLanguage = string.Empty;
            TypeOfTrigger = TriggerType.None;
            TypeOfInstall = InstallType.Install;
            // Only the first unmatched token becomes the scope. For
            // "scope,relaunch,other,/t:silent" the scope is "scope", "other" is ignored and the
            // trigger is Silent.
            bool isScopeSet = false;
            foreach (string rawToken in (packedArgument ?? string.Empty).Split(','))
            {
                string token = rawToken.Trim();
                // Empty tokens from ",," or a trailing comma are skipped, and so is the "relaunch"
                // marker in any casing.
                if (token.Length == 0 || token.Equals("relaunch", StringComparison.OrdinalIgnoreCase))
                    continue;
                Match match = optionToken.Match(token);
                if (!match.Success)
                {
                    if (!isScopeSet)
                    {
                        PackageScope = token;
                        isScopeSet = true;
                    }
                    continue;
                }
                string value = match.Groups[2].Value.Trim();
                // Option letters compare case-insensitively, so "/T:Silent" works. An unknown
                // letter such as "/x:1" is ignored.
                switch (match.Groups[1].Value.ToLowerInvariant())
                {
                    case "l":
                        SelectedLanguage = value;
                        break;
                    case "t":
                        // A trigger value that isn't recognized leaves the trigger at None instead
                        // of failing.
                        if (value.Equals("silent", StringComparison.OrdinalIgnoreCase))
                            TypeOfTrigger = TriggerType.Silent;
                        else if (value.Equals("runonce", StringComparison.OrdinalIgnoreCase))
                            TypeOfTrigger = TriggerType.Run_Once;
                        break;
                    case "i":
                        // Unlike the trigger, any other install value, even an empty one, sets the
                        // type back to Install. A later "/i:" therefore overrides an earlier
                        // "/i:update".
                        if (value.Equals("uninstall", StringComparison.OrdinalIgnoreCase))
                            TypeOfInstall = InstallType.Uninstall;
                        else if (value.Equals("update", StringComparison.OrdinalIgnoreCase))
                            TypeOfInstall = InstallType.Update;
                        else
                            TypeOfInstall = InstallType.Install;
                        break;
                    case "v":
                        ABVersionDescriptionFile = value;
                        break;
                }
            }
        }

        /// <summary>
        /// A package scope is a folder holding option descriptions; otherwise says why and returns false.
        /// </summary>
        public bool IsPackageScopeValid(string packageScopePath)
        {
            // Valid only if the path is non-empty, exists as a folder and holds at least one .xml
            // file directly in it; subfolders are not searched.
            if (!string.IsNullOrEmpty(packageScopePath) && Directory.Exists(packageScopePath)
                && 0 < Directory.GetFiles(packageScopePath, "*.xml").Length)
            {
                return true;
            }
            string message = string.Format(Resources.Error_Msg_InvalidPackageScope, packageScopePath);
            if (IsInstallationSilent)
                ErrorBase.WriteToLog(message);
            else
                Utility.ShowErrorDialog(message);
            return false;
        }
    }
}
