using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Xml.Linq;
using DRAVEVIO.TELRINIA.ABInstaller.Core.InstallerDB.Model;
using DRAVEVIO.TELRINIA.ABInstaller.Utilities;

namespace DRAVEVIO.TELRINIA.ABInstaller.Core
{
    /// <summary>
    /// Asks the release info whether a newer installer exists, and starts it.
    /// </summary>
    public class UpdateCheck
    {
        /// <summary>
        /// Where the newer installer is, once CheckForUpdates found one.
        /// </summary>
        public string LatestProductLink { get; private set; }

        /// <summary>
        /// True when the release info at the address names a newer version than the version file.
        /// </summary>
        public bool CheckForUpdates(string releaseInfoAddress, string versionFilePath)
        {
            try
            {
                VersionCheckDocument releaseInfo;
                using (WebClient client = new WebClient())
                {
                    releaseInfo = new VersionCheckDocument(XDocument.Parse(client.DownloadString(releaseInfoAddress)));
                }
                Version released = new Version(releaseInfo.ReleasedVersion);
                Version current = new Version(new VersionCheckDocument(versionFilePath).ReleasedVersion);
                ErrorBase.WriteToLog("Update check: released version " + released + ", this version " + current + ".");
                if (released <= current)
                    return false;
                LatestProductLink = releaseInfo.ProductLink;
                return true;
            }
            catch (Exception ex)
            {
                ErrorBase.WriteToLog("Update check at " + releaseInfoAddress + " failed: " + ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Downloads the installer at the link into a folder of its own in temp and starts it: 0 on success, 1 on failure.
        /// </summary>
        public int LaunchDifferentVersion(string productLink)
        {
            try
            {
                string fileName = Path.GetFileName(new Uri(productLink).LocalPath);
                string targetFolder = Path.Combine(Path.Combine(Path.GetTempPath(), "ABInstaller"), "Update");
                Directory.CreateDirectory(targetFolder);
                string targetPath = Path.Combine(targetFolder, fileName);
                using (WebClient client = new WebClient())
                {
                    client.DownloadFile(productLink, targetPath);
                }
                ErrorBase.WriteToLog("Starting the downloaded installer " + targetPath + ".");
                Process.Start(new ProcessStartInfo(targetPath) { UseShellExecute = false });
                return 0;
            }
            catch (Exception ex)
            {
                ErrorBase.WriteToLog("Download or start of " + productLink + " failed: " + ex.Message);
                return 1;
            }
        }
    }
}
