/*
 * Tests how FrmWizardBaseData builds and walks the page list for a workflow. With no workflow
 * chosen, only the start page exists. Choosing one on the start page rebuilds the list with a new
 * start model at index 0. Next and Back link each page to the one before it through PreviousModel.
 * The license and options pages keep Next disabled until their input is valid. Every test starts
 * from a Main set of two options and a Tools set flagged as additional tools.
 */
using DRAVEVIO.TELRINIA.ABInstaller.Install.Pages.Model;
using DRAVEVIO.TELRINIA.ABInstaller.Install.UI;
using DRAVEVIO.TELRINIA.ABInstaller.Wizard.Common;
using NUnit.Framework;

namespace DRAVEVIO.TELRINIA.ABInstaller.Tests
{
    [TestFixture]
    public class NavigationTests : SandboxFixture
    {
        [SetUp]
        public void AddOptionSets()
        {
            sandbox.AddOptionSet("Main", false, "Alpha", "Beta");
            sandbox.AddOptionSet("Tools", true, "Gamma");
        }

        [Test]
        public void ChoosingAWorkflowOnTheStartPageRebuildsThePageList()
        {
            using (FrmWizardBaseData data = new FrmWizardBaseData(false, WizardWorkflowTypes.NotSelected))
            {
                // Before a workflow is chosen the list holds only the start page, and a first
                // MoveToNextWizardPage is needed to reach it.
                Assert.AreEqual(1, data.WzdPagesCount);
                Assert.IsTrue(data.MoveToNextWizardPage());
                StartPageNewModel start = (StartPageNewModel)data.CurrentPageModel;
                Assert.IsFalse(start.IsEnableNextBtn);
                Assert.AreEqual(4, start.AvailableWorkflows.Count);

                start.SelectWorkflow(WizardWorkflowTypes.OnlineInstallation);
                Assert.IsTrue(start.IsEnableNextBtn);
                Assert.AreEqual(WizardWorkflowTypes.OnlineInstallation, data.CurrentWzdWorkflowType);
                Assert.AreEqual(6, data.WzdPagesCount, "start, license, options, download, installation, finish");
                Assert.AreEqual(0, data.CurrentPageIndex);
                // Selecting a workflow rebuilds the list, so the old start model is replaced and
                // the index returns to 0.
                Assert.AreNotSame(start, data.CurrentPageModel);

                ((StartPageNewModel)data.CurrentPageModel).SelectWorkflow(WizardWorkflowTypes.DownloadOnlyForAdditionalTools);
                Assert.AreEqual(5, data.WzdPagesCount, "no installation page");
                Assert.IsTrue(data.MoveToNextWizardPage());
                Assert.IsTrue(data.MoveToNextWizardPage());
                OptionsPageModel options = (OptionsPageModel)data.CurrentPageModel;
                Assert.AreEqual("Tools", options.OptionSets[0].Name, "additional tools are offered");
                Assert.AreEqual(1, options.OptionSets.Count);
            }
        }

        [Test]
        public void NextAndBackWalkThePagesWithTheirTypesAndLinks()
        {
            using (FrmWizardBaseData data = new FrmWizardBaseData(false, WizardWorkflowTypes.OnlineInstallation))
            {
                Assert.AreEqual(WizardPageType.Start, data.CurrentPageType);
                Assert.IsFalse(data.MoveToPreviousWizardPage(), "nothing before the start page");
                // Options appears twice because the license page also reports
                // WizardPageType.Options; its model is LicensePageModel, as the next test shows.
                WizardPageType[] expected = { WizardPageType.Options, WizardPageType.Options, WizardPageType.Download, WizardPageType.Setup, WizardPageType.Finish };
                foreach (WizardPageType pageType in expected)
                {
                    AbstractPageModel before = data.CurrentPageModel;
                    Assert.IsTrue(data.MoveToNextWizardPage());
                    Assert.AreEqual(pageType, data.CurrentPageType);
                    Assert.AreSame(before, data.CurrentPageModel.PreviousModel);
                    Assert.IsNotNull(data.CurrentPageView);
                }
                Assert.IsFalse(data.MoveToNextWizardPage(), "nothing after the finish page");
                Assert.IsTrue(data.MoveToPreviousWizardPage());
                Assert.AreEqual(WizardPageType.Setup, data.CurrentPageType);
                // Takes the current index and a target index. Target 2 reaches the options page
                // (start 0, license 1, options 2), while 9 is past the six pages and fails.
                Assert.IsTrue(data.MoveToWizardPage(data.CurrentPageIndex, 2));
                Assert.IsInstanceOf<OptionsPageModel>(data.CurrentPageModel);
                Assert.IsFalse(data.MoveToWizardPage(data.CurrentPageIndex, 9));
            }
        }

        [Test]
        public void LicenseAndOptionsGateNext()
        {
            using (FrmWizardBaseData data = new FrmWizardBaseData(false, WizardWorkflowTypes.OnlineInstallation))
            {
                data.MoveToNextWizardPage();
                LicensePageModel license = (LicensePageModel)data.CurrentPageModel;
                Assert.IsFalse(license.IsEnableNextBtn);
                license.SetLicenseAccepted(true);
                Assert.IsTrue(license.IsEnableNextBtn);

                data.MoveToNextWizardPage();
                OptionsPageModel options = (OptionsPageModel)data.CurrentPageModel;
                Assert.AreEqual("Selection Page", options.PageTitle);
                // False here because the license page lies between the options page and the start
                // page.
                Assert.IsFalse(data.IsPreviousPageStart());
                foreach (var option in options.OptionSets[0].Options)
                    options.SetOptionSelected(option, false);
                Assert.IsFalse(options.IsEnableNextBtn, "nothing selected");
                // Deselecting every Main option disables Next. ResetModelDataToDefault restores
                // the default selection and enables Next again.
                options.ResetModelDataToDefault();
                Assert.IsTrue(options.IsEnableNextBtn, "defaults selected again");
            }
        }
    }
}
