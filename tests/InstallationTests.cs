/*
 * Tests the installation page model after a silent download. Only successful setups reach the
 * installed record. An abort raised from a progress event lets the running setup finish and skips
 * the rest. A status file makes a resumed run install only what it doesn't mark Installed. Saving
 * the resumed status writes that file plus a RunOnce registry command that starts the backed-up
 * installer again. DownloadAndInstall links the two pages through PreviousModel, as the navigation
 * tests show the wizard doing.
 */
using System.IO;
using System.Linq;
using DRAVEVIO.TELRINIA.ABInstaller.Core.InstallerDB;
using DRAVEVIO.TELRINIA.ABInstaller.Install.Pages.Model;
using DRAVEVIO.TELRINIA.ABInstaller.Install.UI;
using DRAVEVIO.TELRINIA.ABInstaller.Utilities;
using DRAVEVIO.TELRINIA.ABInstaller.Wizard.Common;
using DRAVEVIO.TELRINIA.ABInstaller.Wizard.Common.XmlModel;
using Microsoft.Win32;
using NUnit.Framework;

namespace DRAVEVIO.TELRINIA.ABInstaller.Tests
{
    [TestFixture]
    public class InstallationTests : SandboxFixture
    {
        private static InstallationPageModel DownloadAndInstall(WizardWorkflowTypes workflow)
        {
            DownloadPageModel download = new DownloadPageModel(workflow);
            download.PrepareModelDataInSilentMode();
            InstallationPageModel installation = new InstallationPageModel(workflow) { PreviousModel = download };
            installation.PrepareModelDataInSilentMode();
            return installation;
        }

        private static OptionStatus StatusOf(InstallationPageModel model, string optionName)
        {
            return model.XmlTvModel.Options.Single(option => option.Name == optionName).Status;
        }

        [Test]
        public void SetupsRunAndOnlyTheSuccessfulOnesAreRecorded()
        {
            // A ":/fail" suffix is expected to make that option's setup fail, and the name read
            // back is just "Beta". MissingGamma is expected to fail its download.
            sandbox.AddOptionSet("Main", false, "Alpha", "Beta:/fail", "MissingGamma");
            InstallationPageModel installation = DownloadAndInstall(WizardWorkflowTypes.OfflineInstallation);

            Assert.AreEqual(OptionStatus.Installed, StatusOf(installation, "Alpha"));
            Assert.AreEqual(OptionStatus.Failed, StatusOf(installation, "Beta"));
            // A failed download makes the install step mark the option Skipped, not Failed.
            Assert.AreEqual(OptionStatus.Skipped, StatusOf(installation, "MissingGamma"), "its download failed");
            Assert.IsTrue(File.Exists(Path.Combine(sandbox.InstallFolder("Alpha"), "Alpha.txt")));
            CollectionAssert.AreEqual(new[] { "Alpha" }, InstallerDataMgr.Instance.GetInstalledOptions().Select(option => option.Name).ToArray());
            Assert.IsTrue(Utility.CheckIfABInstalled());
            // Accepting the license is expected to persist, since a fresh LicensePageModel of
            // another workflow already reports it accepted.
            Assert.IsTrue(new LicensePageModel(WizardWorkflowTypes.OnlineInstallation).IsAcceptedLicense, "remembered after the install");

            FinishPageModel finish = new FinishPageModel(WizardWorkflowTypes.OfflineInstallation) { PreviousModel = installation };
            StringAssert.Contains("Installed: Alpha", finish.ResultText);
            StringAssert.Contains("Failed: Beta", finish.ResultText);
        }

        [Test]
        public void AbortStopsAfterTheRunningSetupAndSkipsTheRest()
        {
            sandbox.AddOptionSet("Main", false, "Alpha", "Beta");
            // Unlike DownloadAndInstall, no PreviousModel is linked here; the download only puts
            // the packages in place.
            new DownloadPageModel(WizardWorkflowTypes.OfflineInstallation).PrepareModelDataInSilentMode();
            InstallationPageModel installation = new InstallationPageModel(WizardWorkflowTypes.OfflineInstallation);
            // Every progress event requests an abort. Alpha, whose setup is already running, still
            // ends Installed, and Beta never starts.
            installation.OnProgressChanged += (sender, e) => installation.PauseSetupRunningProcess();
            installation.PrepareModelDataInSilentMode();

            Assert.AreEqual(OptionStatus.Installed, StatusOf(installation, "Alpha"), "the running setup finishes");
            Assert.AreEqual(OptionStatus.Skipped, StatusOf(installation, "Beta"));
            Assert.IsTrue(installation.IsSetupProcessAborted);
        }

        [Test]
        public void ResumeInstallsOnlyWhatTheStatusFileDoesNotMarkInstalled()
        {
            sandbox.AddOptionSet("Main", false, "Alpha", "Beta");
            new DownloadPageModel(WizardWorkflowTypes.OnlineInstallation).PrepareModelDataInSilentMode();
            XmlTvModel status = new XmlTvModel(InstallerDataMgr.Instance.GetAllOptionSets());
            // The status file is built from the same option sets, with Alpha, the first option,
            // already marked Installed, and saved in installation mode.
            status.Options.First().Status = OptionStatus.Installed;
            string statusFile = Path.Combine(sandbox.Root, "status.xml");
            status.SaveAsXml(statusFile, InstallationMode.Installation);

            // The two-argument constructor reads the status file. Alpha is therefore not installed
            // again and no folder appears for it, while Beta is installed.
            InstallationPageModel installation = new InstallationPageModel(statusFile, WizardWorkflowTypes.OnlineInstallation);
            installation.PrepareModelDataInSilentMode();

            Assert.AreEqual(OptionStatus.Installed, StatusOf(installation, "Beta"));
            CollectionAssert.AreEqual(new[] { "Beta" }, installation.InstalledInThisRun.Select(option => option.Name).ToArray());
            Assert.IsFalse(Directory.Exists(sandbox.InstallFolder("Alpha")));
            Assert.IsTrue(File.Exists(InstallerDataMgr.Instance.SetUpTempBackupExePath), "online workflows back up the installer first");
        }

        [Test]
        public void SaveSetupResumedStatusWritesTheStatusFileAndTheRunOnceCommand()
        {
            sandbox.AddOptionSet("Main", false, "Alpha");
            // The resume status is written under a fixed name in the application log's folder; the
            // test deletes it after reading it.
            string resumeFile = Path.Combine(Path.GetDirectoryName(Utility.GetAppLogFilePath()), "ABInstaller_Resume_Status.xml");
            using (FrmWizardBaseData data = new FrmWizardBaseData(false, WizardWorkflowTypes.OnlineInstallation))
            {
                // Steps through the pages until the Setup page, so SaveSetupResumedStatus sees the
                // installation page as current.
                while (WizardPageType.Setup != data.CurrentPageType)
                    data.MoveToNextWizardPage();
                new DownloadPageModel(WizardWorkflowTypes.OnlineInstallation).PrepareModelDataInSilentMode();
                data.CurrentPageModel.PrepareModelDataInSilentMode();
                data.SaveSetupResumedStatus();
            }
            Assert.AreEqual(OptionStatus.Installed, new XmlTvModel(resumeFile).Options.Single().Status);
            File.Delete(resumeFile);
            using (RegistryKey runOnce = Registry.CurrentUser.OpenSubKey(@"Software\Microsoft\Windows\CurrentVersion\RunOnce"))
            {
                string command = (string)runOnce.GetValue(Utility.GetAppProductName());
                // The RunOnce value, named after the product, is the quoted backup executable
                // path, a space, and arguments ending in ",/t:RunOnce". CommandLineArgument parses
                // that last token into TriggerType.Run_Once.
                StringAssert.StartsWith("\"" + InstallerDataMgr.Instance.SetUpTempBackupExePath + "\" ", command);
                StringAssert.EndsWith(",/t:RunOnce", command);
            }
        }
    }
}
