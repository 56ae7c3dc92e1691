/*
 * Tests the download page model against a sandbox of option sets. A silent run fetches each
 * selected option's package into the package scope and marks each option Downloaded or Failed. An
 * aborted run marks everything Skipped. The finish page builds an offline kit only from what was
 * downloaded. Each option whose name starts with Missing is expected to fail.
 */
using System.IO;
using System.Linq;
using System.Xml.Linq;
using DRAVEVIO.TELRINIA.ABInstaller.Core.InstallerDB;
using DRAVEVIO.TELRINIA.ABInstaller.Install.Pages.Model;
using DRAVEVIO.TELRINIA.ABInstaller.Wizard.Common;
using DRAVEVIO.TELRINIA.ABInstaller.Wizard.Common.XmlModel;
using NUnit.Framework;

namespace DRAVEVIO.TELRINIA.ABInstaller.Tests
{
    [TestFixture]
    public class DownloadTests : SandboxFixture
    {
        private static string StatusOf(SetupProgressPageModel model, string optionName)
        {
            // Single makes the test fail if the name is absent from the model or appears twice.
            return model.XmlTvModel.Options.Single(option => option.Name == optionName).Status.ToString();
        }

        [Test]
        public void DownloadFetchesEachSelectedPackageAndMarksAMissingUrlFailed()
        {
            sandbox.AddOptionSet("Main", false, "Alpha", "Beta", "MissingGamma");
            // Options[1] is Beta, the second name passed above. Deselecting it must keep Beta out
            // of the model and its package unfetched.
            InstallerDataMgr.Instance.GetAllOptionSets()[0].Options[1].IsSelected = false;
            DownloadPageModel download = new DownloadPageModel(WizardWorkflowTypes.DownloadOnly);
            download.PrepareModelDataInSilentMode();

            Assert.AreEqual("Downloaded", StatusOf(download, "Alpha"));
            Assert.AreEqual("Failed", StatusOf(download, "MissingGamma"));
            Assert.AreEqual(2, download.XmlTvModel.Options.Count(), "Beta is not selected");
            Assert.IsTrue(File.Exists(Path.Combine(InstallerDataMgr.Instance.PackageScopePath, "alpha.abpkg")));
            Assert.IsFalse(File.Exists(Path.Combine(InstallerDataMgr.Instance.PackageScopePath, "beta.abpkg")));
            // Progress is expected to reach 100 even though one download failed.
            Assert.AreEqual(100, download.ProgressPercent);
        }

        [Test]
        public void AbortedDownloadSkipsTheRestAndWritesNoKit()
        {
            sandbox.AddOptionSet("Main", false, "Alpha", "Beta");
            DownloadPageModel download = new DownloadPageModel(WizardWorkflowTypes.DownloadOnly);
            // The test pauses before StartWork and aborts while paused. It then polls IsCompleted
            // every 50 ms, up to 100 times (about five seconds), before asserting.
            download.Pause();
            download.StartWork(null);
            download.PauseSetupRunningProcess();
            for (int wait = 0; wait < 100 && !download.IsCompleted; wait++)
                System.Threading.Thread.Sleep(50);

            Assert.IsTrue(download.IsCompleted);
            Assert.IsTrue(download.IsSetupProcessAborted);
            Assert.IsTrue(download.IsInstallationPageSkipped);
            Assert.IsTrue(download.XmlTvModel.Options.All(option => OptionStatus.Skipped == option.Status));
            FinishPageModel finish = new FinishPageModel(WizardWorkflowTypes.DownloadOnly) { PreviousModel = download };
            // An aborted run must produce no kit: null is returned and no Installer folder exists.
            Assert.IsNull(finish.WriteOfflineInstallationData());
            Assert.IsFalse(Directory.Exists(Path.Combine(sandbox.Root, "Installer")));
        }

        [Test]
        public void OfflineKitHoldsTheInstallerAndListsTheDownloadedOptions()
        {
            sandbox.AddOptionSet("Main", false, "Alpha", "MissingBeta");
            sandbox.AddOptionSet("Tools", true, "Gamma");
            // In the additional-tools download workflow, no package of Main is downloaded. Main
            // therefore gets no description file in the kit, and only Tools with Gamma is listed.
            DownloadPageModel download = new DownloadPageModel(WizardWorkflowTypes.DownloadOnlyForAdditionalTools);
            download.PrepareModelDataInSilentMode();
            FinishPageModel finish = new FinishPageModel(WizardWorkflowTypes.DownloadOnlyForAdditionalTools) { PreviousModel = download };

            string kit = finish.WriteOfflineInstallationData();
            Assert.AreEqual(Path.Combine(sandbox.Root, "Installer"), kit);
            Assert.IsTrue(File.Exists(Path.Combine(kit, "ABInstaller.exe")));
            Assert.IsTrue(File.Exists(Path.Combine(kit, "OptionDescriptions", "Tools.xml")));
            Assert.IsFalse(File.Exists(Path.Combine(kit, "OptionDescriptions", "Main.xml")), "no package of it was downloaded");
            XElement optionSet = XDocument.Load(Path.Combine(kit, "OfflineInstallationData.xml")).Root.Element("OptionSet");
            Assert.AreEqual("Tools", (string)optionSet.Attribute("Name"));
            Assert.AreEqual("true", (string)optionSet.Attribute("IsInstallOfflineAdditionalTools"));
            CollectionAssert.AreEqual(new[] { "Gamma" }, optionSet.Elements("Option").Select(option => (string)option.Attribute("Name")).ToArray());
        }
    }
}
