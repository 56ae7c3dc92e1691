using System;

namespace DRAVEVIO.TELRINIA.ABInstaller.Utilities
{
    public static class InstallerUtilities
    {
        /// <summary>
        /// Replaces each %VAR% in the text with the value of that environment variable.
        /// </summary>
        public static string ResolveEnvironmentVariablesInString(string text)
        {
            return Environment.ExpandEnvironmentVariables(text);
        }
    }
}
