/*
 * Tests covering offline installation, update checks, recording installed packages and the
 * wizard's offline route from Options to installation. Every test gets a fresh sandbox from
 * SandboxFixture, which points the shared InstallerDataMgr at its own temp folder. The tests write
 * their inputs as files into that folder first, then call the code under test and compare what it
 * returns or what it now records.
 */
using System;
using System.IO;
using System.Linq;
using DRAVEVIO.TELRINIA.ABInstaller.Core;
using DRAVEVIO.TELRINIA.ABInstaller.Core.InstallerDB;
using DRAVEVIO.TELRINIA.ABInstaller.Install.Pages.Model;
using DRAVEVIO.TELRINIA.ABInstaller.Install.UI;
using DRAVEVIO.TELRINIA.ABInstaller.Wizard.Common;
using DRAVEVIO.TELRINIA.ABInstaller.Wizard.Common.XmlModel;
using NUnit.Framework;

namespace DRAVEVIO.TELRINIA.ABInstaller.Tests
{
    [TestFixture]
    public class OfflineAndUpdateTests : SandboxFixture
    {
        [Test]
        public void InstalledOptionsMissingFromTheOfflineDataAreListed()
        {
            // Alpha and Beta are both recorded as installed in set Main, but the offline data
            // lists only Alpha, so Beta is the one name the helper must return.
            InstallerDataMgr.Instance.RecordInstalledOption("Main", new OptionItem { Name = "Alpha", Version = "2.0" });
            InstallerDataMgr.Instance.RecordInstalledOption("Main", new OptionItem { Name = "Beta", Version = "2.0" });
            string offlineData = Path.Combine(sandbox.Root, "OfflineInstallationData.xml");
            File.WriteAllText(offlineData, "<Product><OptionSet Name=\"Main\" IsInstallOfflineAdditionalTools=\"false\"><Option Name=\"Alpha\" /></OptionSet></Product>");

            CollectionAssert.AreEqual(new[] { "Beta" }, new OfflineInstallerHelper().IsAllInstalledOptionIsNotUpgradableOffline(offlineData));
        }

        [Test]
        public void UpdateIsOfferedOnlyForANewerReachableRelease()
        {
            // The version file is the repository's own copy, so the released version written below
            // is compared with whatever version that file holds.
            string versionFile = Path.Combine(Sandbox.RepositoryRoot, "src", "AB_VersionCheck.xml");
            string releaseInfo = Path.Combine(sandbox.Root, "ReleaseInfo.xml");
            // The release info is written from this template twice with {0} set to the version
            // under test, so only the version differs between the two checks.
            string format = "<VersionCheck xmlns=\"http://www150.example/spaces/TELRINIA-1/ProdDev/Shared%20Documents/40%20TELRINIA%20Installer/Design/XML%20Descriptions/TELRINIAInstaller_Description_StyleSheet\"><ReleasedVersion>{0}</ReleasedVersion><ProductLink>http://localhost/new.exe</ProductLink></VersionCheck>";
            // A file URI lets CheckForUpdates read the release info straight from disk, with no
            // server involved.
            string address = new Uri(releaseInfo).AbsoluteUri;

            File.WriteAllText(releaseInfo, string.Format(format, "2.2.0"));
            UpdateCheck newer = new UpdateCheck();
            Assert.IsTrue(newer.CheckForUpdates(address, versionFile));
            Assert.AreEqual("http://localhost/new.exe", newer.LatestProductLink);

            // 2.1.0 is expected to match the version in the repository file, so no update is
            // offered.
            File.WriteAllText(releaseInfo, string.Format(format, "2.1.0"));
            Assert.IsFalse(new UpdateCheck().CheckForUpdates(address, versionFile), "same version");
            // Nothing answers at this address, so the check must return false when the release
            // info cannot be read, not throw.
            Assert.IsFalse(new UpdateCheck().CheckForUpdates("http://127.0.0.1:9/ReleaseInfo.xml", versionFile), "unreachable");
        }

        [Test]
        public void CodesysPackagesInAppDataAreAddedToTheInstalledRecordOnce()
        {
            string configHome = Environment.GetEnvironmentVariable("XDG_CONFIG_HOME");
            try
            {
                // Under Mono, ApplicationData is resolved from XDG_CONFIG_HOME, so pointing it at
                // the sandbox keeps the folder created here out of the user's profile; the finally
                // block puts the old value back, null included.
                Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", sandbox.Root);
                string codesys = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Complete Codesys");
                Directory.CreateDirectory(codesys);
                File.WriteAllText(Path.Combine(codesys, "Motion.package"), string.Empty);
                // The text file must be skipped: the expected list holds only Motion, so only
                // .package files count, and they are named without their extension.
                File.WriteAllText(Path.Combine(codesys, "notes.txt"), string.Empty);

                // The second scan proves that a package already in the record is not added again.
                InstallerDataMgr.Instance.UpdateCodesysInstalledPackagesToXml();
                InstallerDataMgr.Instance.UpdateCodesysInstalledPackagesToXml();
                CollectionAssert.AreEqual(new[] { "Motion" }, InstallerDataMgr.Instance.GetInstalledOptions().Select(option => option.Name).ToArray());
            }
            finally
            {
                Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", configHome);
            }
        }

        [Test]
        public void WithPackagesBesideTheExeNextOnOptionsGoesStraightToInstallation()
        {
            sandbox.AddOptionSet("Main", false, "Alpha");
            // The workflow type passed below stays online, so the test shows that this flag alone
            // sends the Options page straight to installation.
            CommandLineArgument.Instance.IsOfflineInstallation = true;
            using (FrmWizardBaseData data = new FrmWizardBaseData(false, WizardWorkflowTypes.OnlineInstallation))
            using (FrmWizardBase form = new FrmWizardBase(data))
            {
                // Only the data model is advanced until the Options page is reached, which leaves
                // ShowNextWizardPage on the form as the single step under test.
                while (!(data.CurrentPageModel is OptionsPageModel))
                    data.MoveToNextWizardPage();
                form.ShowNextWizardPage();
                Assert.AreEqual(WizardPageType.Setup, data.CurrentPageType);
                Assert.IsInstanceOf<InstallationPageModel>(data.CurrentPageModel);
            }
        }
    }
}
