/*
 * Shows and acts on the result of the setup-progress page that ran before the Finish page. Every
 * member goes through OutcomePage, which walks back through the previous models or, in silent
 * mode, takes the model whose work finished last. The status tree, the result text, the commands
 * started on finish and the offline kit are all derived from that page. When no such page is found
 * the tree is empty, nothing is launched and no kit is written.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using DRAVEVIO.TELRINIA.ABInstaller.Core.InstallerDB;
using DRAVEVIO.TELRINIA.ABInstaller.Install.Pages.View;
using DRAVEVIO.TELRINIA.ABInstaller.Install.UI.Properties;
using DRAVEVIO.TELRINIA.ABInstaller.Utilities;
using DRAVEVIO.TELRINIA.ABInstaller.Wizard.Common;
using DRAVEVIO.TELRINIA.ABInstaller.Wizard.Common.XmlModel;

namespace DRAVEVIO.TELRINIA.ABInstaller.Install.Pages.Model
{
    /// <summary>
    /// The Finish page: the outcome of the page before it.
    /// </summary>
    [WizardPageView(typeof(FinishPageView))]
    public class FinishPageModel : AbstractPageModel
    {
        /// <summary>
        /// The Finish page ends the wizard: Back is disabled, Next is hidden and the Cancel button
        /// is relabelled to close the installer.
        /// </summary>
        public FinishPageModel(WizardWorkflowTypes workflowType)
            : base(workflowType)
        {
            PageTitle = Resources.FinishPage_Title;
            IsEnableBackBtn = false;
            IsVisibleNextBtn = false;
            CancelBtnText = Resources.FinishPage_Button;
        }

        /// <summary>
        /// The nearest page before this one whose work ran (a page passed over after an abort did not); in silent
        /// mode, where no page precedes, the page whose work finished last.
        /// </summary>
        private SetupProgressPageModel OutcomePage
        {
            get
            {
                if (null == PreviousModel)
                    return SetupProgressPageModel.LastCompleted;
                AbstractPageModel page = PreviousModel;
                // At most eight pages back are searched. For Finish, then Installation (never
                // started after an abort), then Download (started), the Installation page is
                // passed over and Download is returned.
                for (int step = 0; null != page && step < 8; step++, page = page.PreviousModel)
                {
                    SetupProgressPageModel progressPage = page as SetupProgressPageModel;
                    if (null != progressPage && progressPage.IsStarted)
                        return progressPage;
                }
                return null;
            }
        }

        /// <summary>
        /// The status tree of the page before; empty when there is none.
        /// </summary>
        public XmlTvModel XmlTvModel
        {
            get
            {
                SetupProgressPageModel outcomePage = OutcomePage;
                // An empty tree stands in so that ResultText and the offline kit can enumerate
                // options without null checks.
                return null != outcomePage && null != outcomePage.XmlTvModel ? outcomePage.XmlTvModel : new XmlTvModel();
            }
        }

        /// <summary>
        /// One line per status with its options, after a line on an abort.
        /// </summary>
        public string ResultText
        {
            get
            {
                List<string> lines = new List<string>();
                if (null != OutcomePage && OutcomePage.IsSetupProcessAborted)
                    lines.Add(Resources.FinishPage_Aborted);
                // Groups keep the order in which their first option appears: options A, B, C with
                // statuses X, Y, X give "X: A, C" then "Y: B", each status printed by its enum
                // name.
                foreach (IGrouping<OptionStatus, OptionItem> group in XmlTvModel.Options.GroupBy(option => option.Status))
                    lines.Add(group.Key + ": " + string.Join(", ", group.Select(option => option.Name).ToArray()));
                return string.Join(Environment.NewLine, lines.ToArray());
            }
        }

        public override void PrepareModelDataInSilentMode()
        {
            ErrorBase.WriteToLog("Result of the installation:" + Environment.NewLine + ResultText);
        }

        /// <summary>
        /// Starts the LaunchOnFinish command of each option installed in this run.
        /// </summary>
        public void LaunchProcessOnFinish()
        {
            // Only an installation page records what this run installed; when the outcome page is
            // of any other type, nothing is started.
            InstallationPageModel installation = OutcomePage as InstallationPageModel;
            if (null == installation)
                return;
            foreach (OptionItem option in installation.InstalledInThisRun.Where(option => !string.IsNullOrEmpty(option.LaunchOnFinish)))
            {
                string command = InstallerUtilities.ResolveEnvironmentVariablesInString(option.LaunchOnFinish).Trim();
                // The command is split after the first ".exe " ignoring case, so C:\Tools\app.exe
                // -x /y gives the program C:\Tools\app.exe and the arguments -x /y. Without such a
                // match the whole command is the program, and backslashes then become the
                // platform's separator.
                int split = command.IndexOf(".exe ", StringComparison.OrdinalIgnoreCase);
                string program = (split < 0 ? command : command.Substring(0, split + 4)).Replace('\\', Path.DirectorySeparatorChar);
                string arguments = split < 0 ? string.Empty : command.Substring(split + 5);
                try
                {
                    ErrorBase.WriteToLog("Starting " + command);
                    // With shell execution off the program must be an executable path, with
                    // surrounding quotes trimmed. A failed start is logged and the loop goes on.
                    Process.Start(new ProcessStartInfo(program.Trim('"'), arguments) { UseShellExecute = false });
                }
                catch (Exception ex)
                {
                    ErrorBase.WriteToLog("Start of " + command + " failed: " + ex.Message);
                }
            }
        }

        /// <summary>
        /// Writes the offline kit: the installer folder copied to "Installer" beside the package folder (its option
        /// descriptions cut to the downloaded options), with OfflineInstallationData.xml listing them. Returns the kit's folder, or null after an abort.
        /// </summary>
        public string WriteOfflineInstallationData()
        {
            if (null == OutcomePage || OutcomePage.IsSetupProcessAborted)
                return null;
            string packageScopePath = Path.GetFullPath(InstallerDataMgr.Instance.PackageScopePath);
            // The trailing separator is trimmed first, or GetDirectoryName would return the
            // package folder itself: D:\Kit\Packages\ becomes D:\Kit\Packages, whose parent D:\Kit
            // gives the kit folder D:\Kit\Installer.
            string kitFolder = Path.Combine(Path.GetDirectoryName(packageScopePath.TrimEnd(Path.DirectorySeparatorChar)), "Installer");
            string installerFolder = Path.GetDirectoryName(Utility.GetApplicationFullPath());
            Directory.CreateDirectory(kitFolder);
            // Only files directly in the installer folder are copied, not its subfolders, and
            // files already in the kit are overwritten.
            foreach (string sourcePath in Directory.GetFiles(installerFolder))
                File.Copy(sourcePath, Path.Combine(kitFolder, Path.GetFileName(sourcePath)), true);
            string optionDescriptions = InstallerDataMgr.Instance.OptionDescriptionScope;
            string kitOptionDescriptions = Path.Combine(kitFolder, "OptionDescriptions");
            Directory.CreateDirectory(kitOptionDescriptions);
            // This set filters both the copied option descriptions and
            // OfflineInstallationData.xml.
            HashSet<string> downloaded = new HashSet<string>(XmlTvModel.Options.Where(option => OptionStatus.Downloaded == option.Status).Select(option => option.Name));
            foreach (string sourcePath in Directory.GetFiles(optionDescriptions))
            {
                string targetPath = Path.Combine(kitOptionDescriptions, Path.GetFileName(sourcePath));
                if (!sourcePath.EndsWith(".xml", StringComparison.OrdinalIgnoreCase))
                {
                    File.Copy(sourcePath, targetPath, true);
                    continue;
                }
                // The kit offers only the options whose packages it holds.
                XDocument description = XDocument.Load(sourcePath);
                description.Descendants("Option").Where(option => !downloaded.Contains((string)option.Attribute("Name"))).Remove();
                // A description left with no options is not written to the kit at all.
                if (description.Descendants("Option").Any())
                    description.Save(targetPath);
            }
            bool isAdditionalTools = WizardWorkflowTypes.DownloadOnlyForAdditionalTools == WorkflowType;
            // Every option set of the tree gets an element holding only its downloaded options,
            // marked with whether this was the additional-tools download workflow.
            new XDocument(new XElement("Product", XmlTvModel.OptionSets.Select(set =>
            {
                XElement element = set.ToXml(set.Options.Where(option => downloaded.Contains(option.Name)), false);
                element.Add(new XAttribute("IsInstallOfflineAdditionalTools", isAdditionalTools ? "true" : "false"));
                return element;
            }))).Save(Path.Combine(kitFolder, "OfflineInstallationData.xml"));
            ErrorBase.WriteToLog("The offline installation data is written to " + kitFolder + ".");
            return kitFolder;
        }
    }
}
