using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.Linq;
using DRAVEVIO.TELRINIA.ABInstaller.Core.InstallerDB;
using DRAVEVIO.TELRINIA.ABInstaller.Install.Pages.View;
using DRAVEVIO.TELRINIA.ABInstaller.Install.UI.Properties;
using DRAVEVIO.TELRINIA.ABInstaller.Utilities;
using DRAVEVIO.TELRINIA.ABInstaller.Wizard.Common;
using DRAVEVIO.TELRINIA.ABInstaller.Wizard.Common.XmlModel;

namespace DRAVEVIO.TELRINIA.ABInstaller.Install.Pages.Model
{
    /// <summary>
    /// The Installation page: unzips each selected package and runs its setup.
    /// </summary>
    [WizardPageView(typeof(InstallationPageView))]
    public class InstallationPageModel : SetupProgressPageModel
    {
        public InstallationPageModel(WizardWorkflowTypes workflowType)
            : base(workflowType)
        {
            PageTitle = Resources.InstallationPage_Title;
            InstalledInThisRun = new List<OptionItem>();
        }

        /// <summary>
        /// A restart: the status file saved before it says what is installed already.
        /// </summary>
        public InstallationPageModel(string resumedStatusFilePath, WizardWorkflowTypes workflowType)
            : this(workflowType)
        {
            if (Utility.IsFileExists(resumedStatusFilePath))
                XmlTvModel = new XmlTvModel(resumedStatusFilePath);
        }

        public override bool IsProcessingPage
        {
            get { return true; }
        }

        /// <summary>
        /// The options whose setup succeeded in this run.
        /// </summary>
        public List<OptionItem> InstalledInThisRun { get; private set; }

        protected override void DoWork()
        {
            if (null == XmlTvModel)
                XmlTvModel = CreateStatusTree();
            if (WizardWorkflowTypes.OnlineInstallation == WorkflowType || WizardWorkflowTypes.WorkflowForAdditionalTools == WorkflowType)
                InstallerDataMgr.Instance.CreateTempBackupOfInstaller();
            // The setups take their packages from the exe's folder when packages lie beside it.
            string packageFolder = CommandLineArgument.Instance.IsOfflineInstallation
                ? Path.GetDirectoryName(Utility.GetApplicationFullPath())
                : InstallerDataMgr.Instance.PackageScopePath;
            List<KeyValuePair<string, OptionItem>> pending = XmlTvModel.OptionSets
                .SelectMany(set => set.Options.Select(option => new KeyValuePair<string, OptionItem>(set.Name, option)))
                .Where(pair => OptionStatus.Installed != pair.Value.Status && OptionStatus.Skipped != pair.Value.Status).ToList();
            for (int index = 0; index < pending.Count; index++)
            {
                OptionItem option = pending[index].Value;
                if (IsAbortRequested)
                {
                    option.Status = OptionStatus.Skipped;
                    continue;
                }
                ReportProgress(index * 100 / pending.Count, string.Format(Resources.InstallationPage_Installing, option.Name));
                option.Status = InstallOption(option, packageFolder) ? OptionStatus.Installed : OptionStatus.Failed;
                ErrorBase.WriteToLog(option.Name + ": " + option.Status);
                if (OptionStatus.Installed == option.Status)
                {
                    InstallerDataMgr.Instance.RecordInstalledOption(pending[index].Key, option);
                    InstalledInThisRun.Add(option);
                }
            }
            if (0 < InstalledInThisRun.Count)
                LicensePageModel.RememberAcceptedLicense();
            ReportProgress(100, IsAbortRequested ? Resources.InstallationPage_Aborted : Resources.InstallationPage_Done);
        }

        /// <summary>
        /// The selected options, Pending; those whose download failed on the page before are Skipped.
        /// </summary>
        private XmlTvModel CreateStatusTree()
        {
            XmlTvModel statusTree = new XmlTvModel(WorkflowOptionSets);
            DownloadPageModel download = (PreviousModel ?? LastCompleted) as DownloadPageModel;
            if (null != download && null != download.XmlTvModel)
            {
                HashSet<string> notDownloaded = new HashSet<string>(download.XmlTvModel.Options
                    .Where(option => OptionStatus.Downloaded != option.Status).Select(option => option.Name));
                foreach (OptionItem option in statusTree.Options.Where(option => notDownloaded.Contains(option.Name)))
                    option.Status = OptionStatus.Skipped;
            }
            return statusTree;
        }

        /// <summary>
        /// Unzips the option's package and runs its setup; true when the setup exits with 0.
        /// </summary>
        private static bool InstallOption(OptionItem option, string packageFolder)
        {
            try
            {
                string extractedFolder = Path.Combine(InstallerDataMgr.Instance.PackagesExtractedScopePath, option.Name);
                if (Directory.Exists(extractedFolder))
                    Directory.Delete(extractedFolder, true);
                ZipFile.ExtractToDirectory(Path.Combine(packageFolder, option.Package), extractedFolder);
                ProcessStartInfo startInfo = new ProcessStartInfo(Path.Combine(extractedFolder, option.Setup),
                    InstallerUtilities.ResolveEnvironmentVariablesInString(option.Arguments))
                {
                    UseShellExecute = false,
                    WorkingDirectory = extractedFolder
                };
                using (Process setup = Process.Start(startInfo))
                {
                    setup.WaitForExit();
                    return 0 == setup.ExitCode;
                }
            }
            catch (Exception ex)
            {
                ErrorBase.WriteToLog("Setup of " + option.Name + " failed: " + ex.Message);
                return false;
            }
        }
    }
}
