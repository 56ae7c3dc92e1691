/*
 * Windows Forms entry point of an installer. Main runs a fixed sequence: it loads and checks an
 * embedded certificate, then requires admin rights plus either a single instance or a relaunch. It
 * parses the first command-line argument, picks a workflow (resume, offline, additional tools or
 * online), and checks for a newer release. It then verifies the version-check XML signature,
 * prepares the package repository and copies the version file to ProgramData. Last, it runs the
 * wizard or its silent form. Settings reach the wizard through the CommandLineArgument and
 * InstallerDataMgr singletons. A splash window on its own thread is coordinated through an event.
 * The process returns 0 on success or a user exit and 1 on failure.
 */
using System;
using System.Threading;
using System.Windows.Forms;
using System.Security.Cryptography.X509Certificates;
using System.Resources;
using System.Reflection;
using System.Xml;
using DRAVEVIO.TELRINIA.ABInstaller.Utilities;
using DRAVEVIO.TELRINIA.ABInstaller.Wizard.Common;
using DRAVEVIO.TELRINIA.ABInstaller.Core.InstallerDB;
using System.Linq;
using System.IO;
using System.Diagnostics;
using System.Text;
using System.IO.Packaging;
using System.Security.Cryptography;
using System.Xml.Linq;
using System.Collections.Generic;
using DRAVEVIO.TELRINIA.ABInstaller.Core.InstallerDB.Model;
using DRAVEVIO.TELRINIA.ABInstaller.Install.UI.Properties;
using DRAVEVIO.TELRINIA.ABInstaller.Core;
using System.Globalization;




namespace DRAVEVIO.TELRINIA.ABInstaller.Install.UI
{
    static class Program
    {
        #region Fields
        /// <summary>
        /// Check the workbench mode
        /// </summary>
        private static bool isCmdLineMode = false;
        /// <summary>
        /// Set by ExtractCertificate before anything else in Main runs. VerifyCertificate checks
        /// it, and when accepted it is handed to VerifySign for the later signature checks.
        /// </summary>
        private static X509Certificate2 certificate;
        #endregion

        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static int Main(string[] cmdLineArgs)
        {
            // Runs before the try block, so a failure here is not turned into an exit code by
            // Main's catch handlers.
            ErrorBase.Require(null != cmdLineArgs);
            // Logging starts first so that every later step, including certificate extraction and
            // the exception handlers, can write to the log.
            Utility.StartWritingToLogFile();

            // These defaults hold only until the command line, the resume test or the install
            // files override them. Later branches read them, so each must have a value on every
            // path.
            string packageScopeFilePath = string.Empty;
            string selectedLanguageCode = string.Empty;
            string abVersionDescriptionFilePath = string.Empty;
            bool isSilentRelaunch = false;
            // It stays NotSelected unless the resume test or the offline data file chooses a
            // workflow. The wizard then gets NotSelected for a plain online run.
            WizardWorkflowTypes workflowType = WizardWorkflowTypes.NotSelected; 

            try
            {
                // This is a placeholder until ExtractCertificate replaces it. A rejected or
                // missing embedded certificate throws out of ExtractCertificate into the general
                // catch, so the process exits with 1 before any UI appears.
                certificate = new X509Certificate2();
                ExtractCertificate();

                // The handlers are hooked only after the certificate check succeeds.
                // ThreadException covers exceptions raised in the UI message loop, and
                // UnhandledException covers other threads, such as the splash thread.
                Application.ApplicationExit += new EventHandler(Application_ApplicationExit);
                AppDomain.CurrentDomain.UnhandledException += new UnhandledExceptionEventHandler(CurrentDomain_UnhandledException);
                Application.ThreadException += new ThreadExceptionEventHandler(Application_ThreadException);
                // Enumerable.Contains matches whole elements, so only an argument exactly equal to
                // "relaunch" turns command-line mode off. The relaunch test below uses a substring
                // match on the first argument only.
                isCmdLineMode = cmdLineArgs != null && cmdLineArgs.Length > 0 && !cmdLineArgs.Contains(@"relaunch");
                SplashForm splashForm = null;
                ThreadStart starter = null;
                // The event starts unset. The splash thread sets it from the Shown event, and the
                // main thread waits on it before closing the splash.
                ManualResetEvent splashShown = new ManualResetEvent(false);

                // A relaunch, detected as "relaunch" anywhere in the first argument, needs only
                // admin acceptance. Any other start also needs IsAppFirstInstance, so a second
                // ordinary instance falls to the failure branch and returns 1.
                if ((Utility.IsUserAcceptedAdminPrivileges(isCmdLineMode) && cmdLineArgs.Length > 0 && (cmdLineArgs[0].Contains(@"relaunch")))
                    ||(Utility.IsUserAcceptedAdminPrivileges(isCmdLineMode) && Utility.IsAppFirstInstance(isCmdLineMode)))
                {
                    if (cmdLineArgs.Length > 0)
                    {
                        // Only the first argument is parsed. Per the help text, all key/value
                        // pairs are joined with commas and no spaces, so the whole parameter set
                        // arrives as one argument.
                        CommandLineArgument.Instance.CreateArgs(cmdLineArgs[0]);
                        packageScopeFilePath = CommandLineArgument.Instance.PackageScope;
                        abVersionDescriptionFilePath = CommandLineArgument.Instance.ABVersionDescriptionFile;
                        if (string.IsNullOrEmpty(abVersionDescriptionFilePath))
                        {
                            // With no version file given, AB_VersionCheck.xml from the startup
                            // folder is used.
                            abVersionDescriptionFilePath = Path.Combine(Application.StartupPath, @"AB_VersionCheck.xml");
                        }

                        // A scope made only of whitespace counts as missing and falls back to the
                        // OptionDescriptions folder beside the executable.
                        if (string.IsNullOrEmpty(packageScopeFilePath.Trim()))
                            packageScopeFilePath = Path.Combine(Application.StartupPath, "OptionDescriptions");
                        selectedLanguageCode = CommandLineArgument.Instance.SelectedLanguage;
                        // The culture from the command line is applied at once, which lets the
                        // language dialog be skipped further on. An unknown culture name throws
                        // CultureNotFoundException, which the general catch turns into exit code
                        // 1.
                        Thread.CurrentThread.CurrentUICulture = new CultureInfo(selectedLanguageCode);
                    }
                    else
                    {
                        abVersionDescriptionFilePath = Path.Combine(Application.StartupPath, @"AB_VersionCheck.xml");
                        packageScopeFilePath = Path.Combine(Application.StartupPath, "OptionDescriptions");
                    }
                    // Any *.abpkg file beside the executable marks the run as an offline
                    // installation, whatever the command line says.
                    var abPkgFiles = Directory.GetFiles(Application.StartupPath, "*.abpkg");
                    if (abPkgFiles != null && abPkgFiles.Count() > 0)
                    {
                        CommandLineArgument.Instance.IsOfflineInstallation = true;

                    }

                    // The resume marker sits in the same folder as the application log file.
                    var abResumeStatusFilePath = Utility.GetCombinedPath(Utility.GetDirectoryPath(Utility.GetAppLogFilePath()), "ABInstaller_Resume_Status.xml");
                    // This first resume test forces the default paths before validation, so
                    // IsPackageScopeValid checks the OptionDescriptions folder and not a scope
                    // from the command line.
                    if (Utility.IsFileExists(abResumeStatusFilePath) && CommandLineArgument.Instance.TypeOfTrigger.Equals(TriggerType.Run_Once))
                    {
                        isSilentRelaunch = true;
                        abVersionDescriptionFilePath = Path.Combine(Application.StartupPath, @"AB_VersionCheck.xml");
                        packageScopeFilePath = Path.Combine(Application.StartupPath, "OptionDescriptions");
                    }     

                    // An invalid scope stops the run with 1 before visual styles are set or any
                    // window is shown.
                    if (!CommandLineArgument.Instance.IsPackageScopeValid(packageScopeFilePath))
                    {
                        Application.Exit();
                        return 1;
                    }

                    // WinForms requires both calls before the first window is created. That is why
                    // they sit here, ahead of the language dialog and the splash form.
                    Application.EnableVisualStyles();
                    Application.SetCompatibleTextRenderingDefault(true);

                    #region Language selcetion

                    // The dialog is shown only when no language came from the command line.
                    if (string.IsNullOrEmpty(selectedLanguageCode))
                    {
                        ///Exit the application if user presses cancel button.
                        FrmLanguageSelection languageSelection = new FrmLanguageSelection();
                        if (DialogResult.Cancel == languageSelection.ShowDialog())
                        {
                            // Deleting the resume marker on cancel keeps the next start from being
                            // treated as a RunOnce resume. Cancelling counts as a normal exit and
                            // returns 0.
                            Utility.DeleteExistingFile(abResumeStatusFilePath);
                            Application.Exit();
                            return 0;
                        }
                    }

                    #endregion

                    // The culture is saved because the splash thread created below does not take
                    // the main thread's UI culture. That thread applies this saved value itself.
                    Utility.MainThreadUICulture = Thread.CurrentThread.CurrentUICulture;
                    // This repeats the earlier resume test, and it must stay after the language
                    // dialog. It also switches the workflow to OnlineInstallation and logs the RunOnce
                    // trigger.
                    if (Utility.IsFileExists(abResumeStatusFilePath) && CommandLineArgument.Instance.TypeOfTrigger.Equals(TriggerType.Run_Once))
                    {
                        isSilentRelaunch = true;
                        abVersionDescriptionFilePath = Path.Combine(Application.StartupPath, @"AB_VersionCheck.xml");
                        packageScopeFilePath = Path.Combine(Application.StartupPath, "OptionDescriptions");
                        workflowType = WizardWorkflowTypes.OnlineInstallation;
                        ErrorBase.WriteToLog("Application is triggered from registry HKCU - RunOnce!");
                    }

                    // The splash appears only in interactive, non-resumed runs. Silent and resumed
                    // installs create no splash, so starter stays null and later code skips the
                    // wait and close steps.
                    if (!isSilentRelaunch && !CommandLineArgument.Instance.IsInstallationSilent)
                    {
                        // ShowDialog runs a message loop on this separate thread, so the splash
                        // stays responsive while the main thread loads data. The thread owns the
                        // form, which is why the main thread must close it through Invoke.
                        starter = delegate
                        {
                            Thread.CurrentThread.CurrentUICulture = Utility.MainThreadUICulture;
                            using (splashForm = new SplashForm())
                            {
                                splashForm.Shown += delegate { splashShown.Set(); };
                                splashForm.ShowDialog();
                            }
                        };
                        Thread displayThread = new Thread(starter);
                        displayThread.Start();
                    }


                    // The presence of OfflineInstallationData.xml picks the offline path.
                    // Otherwise the version check file must exist, or the run is treated as a
                    // corrupt package.
                    var offlineInstallPath = Path.Combine(Application.StartupPath, @"OfflineInstallationData.xml");
                    if (File.Exists(offlineInstallPath))
                    {

                        // The offline path reads its package scope and version file from the
                        // startup folder. The version file path set here is later overwritten by
                        // the local abVersionDescriptionFilePath, once that file's signature has
                        // been verified.
                        InstallerDataMgr.Instance.PackageScopePath = Application.StartupPath;
                        InstallerDataMgr.Instance.ABVersionDescriptionFilePath = Application.StartupPath + @"\AB_VersionCheck.xml";
                        OfflineInstallerHelper offlineHelper = new OfflineInstallerHelper();
                        if (Utility.CheckIfABInstalled())
                        {
                            // The upgrade check runs only when a previous install is detected. A
                            // non-empty list names the installed options that this offline package
                            // cannot upgrade.
                            List<string> optionsNotUpgradable = offlineHelper.IsAllInstalledOptionIsNotUpgradableOffline(offlineInstallPath);
                            if (optionsNotUpgradable.Count > 0)
                            {
                                string notupgradableStr = string.Empty;
                                // Each name gets its own line. For example, ["A","B"] becomes a
                                // newline, then A, then a newline, then B, and that text is
                                // appended to the warning.
                                foreach (string s in optionsNotUpgradable)
                                    notupgradableStr = notupgradableStr + System.Environment.NewLine + s;
                                ErrorBase.WriteToLog(Resources.OptionsMissingInOffline + System.Environment.NewLine + notupgradableStr);
                                bool userInput = true;
                                // The out parameter replaces the initial true. Declining stops the
                                // run with 1, and accepting continues with the installation.
                                Utility.ShowUserConfirmationMessage(Resources.OptionsMissingInOffline+ System.Environment.NewLine + notupgradableStr, out userInput);
                                if (!userInput)
                                {
                                    Application.Exit();
                                    return 1;
                                }

                            }
                        }


                        XmlDocument xmlDocument = new XmlDocument();
                        // A malformed offline data file throws XmlException, which goes to the
                        // general catch and ends the run with 1.
                        xmlDocument.Load(offlineInstallPath);

                        if (xmlDocument.DocumentElement != null)
                        {
                            // A missing or unparsable IsInstallOfflineAdditionalTools attribute
                            // leaves the workflow as it was: NotSelected, or OnlineInstallation after a
                            // resume. "true" selects AdditionalTools and "false" selects
                            // OfflineInstallation.
                            XmlNode isInstallOfflineNode = xmlDocument.DocumentElement.SelectSingleNode("/Product/OptionSet/@IsInstallOfflineAdditionalTools");
                            string isInstallOfflineString = isInstallOfflineNode != null ? isInstallOfflineNode.InnerText : null;
                            bool isInstallOffline = false;
                            if (Boolean.TryParse(isInstallOfflineString, out isInstallOffline))
                                workflowType = isInstallOffline ? WizardWorkflowTypes.AdditionalTools : WizardWorkflowTypes.OfflineInstallation;

                        }
                    }
                    else
                    {
                        if (Utility.IsFileExists(abVersionDescriptionFilePath))
                        {
                            // Online path: the version check file names the location of the
                            // release information, if it gives one.
                            XElement xml = XElement.Load(abVersionDescriptionFilePath);

                            XElement releaseInfoFileNode = xml.Elements(VersionCheckDocument.Namespace + "ReleaseInfoFile")
                                   .FirstOrDefault();

                            // Only the first ReleaseInfoFile element in the document's namespace
                            // is read, and its value is trimmed. A missing or empty element skips
                            // the update check, and installation continues with the local files.
                            String releaseInfoAddress = releaseInfoFileNode != null && !string.IsNullOrEmpty(releaseInfoFileNode.Value) ? releaseInfoFileNode.Value.Trim() : String.Empty;
                            if (!string.IsNullOrEmpty(releaseInfoAddress))
                            {
                                UpdateCheck updateCheck = new UpdateCheck();
                                // When a newer release exists, this run always ends with 0. It
                                // ends after launching the new version, after reporting a missing
                                // link, or when the user declines. A positive status from
                                // LaunchDifferentVersion is shown as a download error.
                                if (updateCheck.CheckForUpdates(releaseInfoAddress, abVersionDescriptionFilePath))
                                {
                                    if (Utility.AskYesNoConfirmation(Resources.LaunchingLatestVersionexe) == DialogResult.Yes && !string.IsNullOrEmpty(updateCheck.LatestProductLink))
                                    {
                                        // Any positive status is reported as a download error.
                                        // Zero or a negative value exits without a message.
                                        int fileDownloadStatus = updateCheck.LaunchDifferentVersion(updateCheck.LatestProductLink);
                                        if (fileDownloadStatus > 0)
                                            Utility.ShowErrorDialog(Resources.ErrorWhileDowloadingFile);
                                        Application.Exit();
                                        return 0;
                                    }
                                    else if (string.IsNullOrEmpty(updateCheck.LatestProductLink))
                                    {
                                        Utility.ShowErrorDialog(Resources.ErrorWhileDowloadingFile);
                                        Application.Exit();
                                        return 0;
                                    }
                                    else
                                    {
                                        Application.Exit();
                                        return 0;
                                    }
                                }
                            }
                        }
                        else
                        {
                            // The online path cannot go on without the version check file, so the
                            // run is treated like a signature failure and reported as a corrupt
                            // package.
                            throw new IntegrityException();
                        }
                    }

                    // Offline and additional-tools runs keep packages in a Packages folder beside
                    // the startup folder. For example, a startup folder of C:\Setup\Bin gives
                    // C:\Setup\Packages.
                    if (workflowType == WizardWorkflowTypes.OfflineInstallation || workflowType == WizardWorkflowTypes.AdditionalTools)
                    {
                        DirectoryInfo infoParent = Directory.GetParent(Application.StartupPath);
                        InstallerDataMgr.Instance.PackageScopePath = Path.Combine(infoParent.FullName, "Packages");

                        if (!Directory.Exists(InstallerDataMgr.Instance.PackageScopePath))
                        {
                            Directory.CreateDirectory(InstallerDataMgr.Instance.PackageScopePath);
                        }
                    }
                    else
                    {
                        // The download scope comes from the app settings. It is expanded only when
                        // it contains a percent sign, so a value such as %ProgramData%\X is
                        // resolved first.
                        string appSettingPackageScope = Utility.GetValueFromAppSettings("AB_Components_DownloadScope");
                        InstallerDataMgr.Instance.PackageScopePath = appSettingPackageScope.Contains("%")
                                                                      ? InstallerUtilities.ResolveEnvironmentVariablesInString(appSettingPackageScope)
                                                                      : appSettingPackageScope;
                        if (!Directory.Exists(InstallerDataMgr.Instance.PackageScopePath))
                        {
                            Directory.CreateDirectory(InstallerDataMgr.Instance.PackageScopePath);
                        }
                    }

                    InstallerDataMgr.Instance.OptionDescriptionScope = packageScopeFilePath;
                    // The executable's own signing type decides how the version file is checked.
                    // Internal signing validates against the internal certificate, while External
                    // and unknown types do not.
                    VerifySignCertificate signCertificateType = VerifySign.VerifyApplicationCertificate();

                    //Validates the signature against the internal certificate when the application itself is internally signed
                    bool validateForInternalCerts = (signCertificateType == VerifySignCertificate.Internal);
                    string CertTypeChecked = signCertificateType == VerifySignCertificate.Internal ? "Internal" :
                        signCertificateType == VerifySignCertificate.External ? "External" :
                        "Unknown";
                    ErrorBase.WriteToLog("Verifying version check xml for signature. The executing application certificate is " + CertTypeChecked);
                    // Any result other than Success stops the installation through
                    // IntegrityException. This check comes after the update check, which has
                    // already read the same file.
                    if (!(VerifySignResult.Success == VerifySign.VerifySignature(abVersionDescriptionFilePath, validateForInternalCerts)))
                    {
                        throw new IntegrityException();
                    }

                    // The paths and the install mode must be set before CreateRepository, which
                    // builds the repository for InstallMode.Install.
                    InstallerDataMgr.Instance.ABVersionDescriptionFilePath = abVersionDescriptionFilePath;
                    InstallerDataMgr.Instance.InstallationMode = InstallMode.Install;
                    //If any codesys package is found under Complete Codesys folder in AppData, the same is to
                    //be written into ABVersion.xml
                    InstallerDataMgr.Instance.UpdateCodesysInstalledPackagesToXml();
                    InstallerDataMgr.Instance.CreateRepository(InstallMode.Install);
                    //add version check file to appdata
                    CopyLatestABVersionToAppData();
                    // A splash dialog that closed with Cancel ends the run with 1 before the
                    // wizard data is built.
                    if (null != splashForm && DialogResult.Cancel == splashForm.DialogResult)
                    {
                        Application.Exit();
                        return 1;
                    }


                    // The silent path only constructs the wizard data and starts no message loop.
                    // The run then falls through to the Pass output and returns 0.
                    if (CommandLineArgument.Instance.IsInstallationSilent)
                    {
                        new FrmWizardBaseData(isSilentRelaunch, workflowType);
                    }
                    else
                    {
                        FrmWizardBaseData wizardBaseData = new FrmWizardBaseData(isSilentRelaunch, workflowType);
                        {
                            try
                            {
                                // The splash is waited for until it is shown, so it can be closed here.
                                if (null != starter) splashShown.WaitOne();
                                if (null != splashForm && null != starter)
                                {
                                    // The splash belongs to its own thread, so Close is normally
                                    // marshalled there with Invoke. The direct call is used only
                                    // when no marshalling is needed and the form is still alive.
                                    if (splashForm.InvokeRequired)
                                    {
                                        splashForm.Invoke(new MethodInvoker(splashForm.Close));
                                    }
                                    else
                                    {
                                        if (!splashForm.IsDisposed)
                                        {
                                            splashForm.Close();
                                        }
                                    }
                                    starter = null;
                                }
                                // This blocks until the wizard form closes. The finally block then
                                // disposes the wizard data, even when Run throws.
                                Application.Run(new FrmWizardBase(wizardBaseData));
                            }
                            finally
                            {
                                if (null != wizardBaseData) wizardBaseData.Dispose();
                            }
                        }
                    }

                    Console.WriteLine(Properties.Resources.Program_Main__0___Pass);
                    return 0;
                }
                else
                {
                    // Reached when admin rights were refused, or when another instance runs and
                    // this start is not a relaunch.
                    Console.WriteLine(Properties.Resources.Program_Main_Either_failed_to_run_application_on_admin_privileges__or__application_is_already_opened_);
                    Console.WriteLine(Properties.Resources.Program_Main__1___Failed);
                    Application.Exit();
                    return 1;
                }
            }
            catch (IntegrityException)
            {
                System.Windows.Forms.MessageBox.Show(Install.UI.Properties.Resources.Error_Msg_PkgCorrupt_Rlaunch, Utility.GetAppProductName(),
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
                Application.Exit();
                return 1;
            }
            catch (Exception exception)
            {

                // Every other failure ends up here, including a rejected certificate rethrown by
                // ExtractCertificate. It is logged and gives exit code 1.
                ErrorBase.HandleException("A serious application error has occured:  The application will now exit.", exception);
                Console.WriteLine(Properties.Resources.Program_Main__1___Failed);
                Application.Exit();
                return 1;
            }
        }

        /// <summary>
        /// Verifies the cert.
        /// </summary>
        /// <param name="certificate"></param>
        /// <returns></returns>
        private static bool VerifyCertificate(X509Certificate2 certificate)
        {
            // The returned flags can combine several problems. Each set flag adds one line to the
            // log message; for example, UntrustedRoot together with Revoked appends "Untrusted
            // Root" and then "Revoked".
            X509ChainStatusFlags status = PackageDigitalSignatureManager
                                            .VerifyCertificate(certificate);
            string msg = "Failed to check authenticity of the installer because of invalid certificate. Please contact the DRAVEVIO customer support for help. Reason for failure: ";
            if ((status & X509ChainStatusFlags.UntrustedRoot) == X509ChainStatusFlags.UntrustedRoot)
            {
                msg = msg + "\r\nUntrusted Root";
            }

            if ((status & X509ChainStatusFlags.NotTimeValid) == X509ChainStatusFlags.NotTimeValid)
            {
                msg = msg + "\r\nExpired Certificate";
            }

            if ((status & X509ChainStatusFlags.Revoked) == X509ChainStatusFlags.Revoked)
            {
                msg = msg + "\r\nRevoked";
            }

            if ((status & X509ChainStatusFlags.RevocationStatusUnknown) == X509ChainStatusFlags.RevocationStatusUnknown)
            {
                msg = msg + "\r\nRevocation status unknown";
            }

            if ((status & X509ChainStatusFlags.OfflineRevocation) == X509ChainStatusFlags.OfflineRevocation)
            {
                msg = msg + "\r\nOffline revocation";
            }

            if ((status & X509ChainStatusFlags.PartialChain) == X509ChainStatusFlags.PartialChain)
            {
                msg = msg + "\r\nPartial chain";
            }

            if ((status & X509ChainStatusFlags.NotTimeValid) == X509ChainStatusFlags.NotTimeValid)
            {
                msg = msg + "\r\nNotTimeValid";
            }

            if ((status & X509ChainStatusFlags.NotTimeNested) == X509ChainStatusFlags.NotTimeNested)
            {
                msg = msg + "\r\nNotTimeNested";
            }

            if ((status & X509ChainStatusFlags.NotSignatureValid) == X509ChainStatusFlags.NotSignatureValid)
            {
                msg = msg + "\r\nNotSignatureValid";
            }

            if ((status & X509ChainStatusFlags.NotValidForUsage) == X509ChainStatusFlags.NotValidForUsage)
            {
                msg = msg + "\r\nNotValidForUsage";
            }

            if ((status & X509ChainStatusFlags.Cyclic) == X509ChainStatusFlags.Cyclic)
            {
                msg = msg + "\r\nCyclic";
            }

            if ((status & X509ChainStatusFlags.InvalidExtension) == X509ChainStatusFlags.InvalidExtension)
            {
                msg = msg + "\r\nInvalidExtension";
            }

            if ((status & X509ChainStatusFlags.InvalidPolicyConstraints) == X509ChainStatusFlags.InvalidPolicyConstraints)
            {
                msg = msg + "\r\nInvalidPolicyConstraints";
            }

            if ((status & X509ChainStatusFlags.InvalidBasicConstraints) == X509ChainStatusFlags.InvalidBasicConstraints)
            {
                msg = msg + "\r\nInvalidBasicConstraints";
            }

            if ((status & X509ChainStatusFlags.InvalidNameConstraints) == X509ChainStatusFlags.InvalidNameConstraints)
            {
                msg = msg + "\r\nInvalidNameConstraints";
            }

            if ((status & X509ChainStatusFlags.HasNotSupportedNameConstraint) == X509ChainStatusFlags.HasNotSupportedNameConstraint)
            {
                msg = msg + "\r\nHasNotSupportedNameConstraint";
            }

            if ((status & X509ChainStatusFlags.HasNotDefinedNameConstraint) == X509ChainStatusFlags.HasNotDefinedNameConstraint)
            {
                msg = msg + "\r\nHasNotDefinedNameConstraint";
            }

            if ((status & X509ChainStatusFlags.HasNotPermittedNameConstraint) == X509ChainStatusFlags.HasNotPermittedNameConstraint)
            {
                msg = msg + "\r\nHasNotPermittedNameConstraint";
            }

            if ((status & X509ChainStatusFlags.HasExcludedNameConstraint) == X509ChainStatusFlags.HasExcludedNameConstraint)
            {
                msg = msg + "\r\nHasExcludedNameConstraint";
            }

            if ((status & X509ChainStatusFlags.CtlNotTimeValid) == X509ChainStatusFlags.CtlNotTimeValid)
            {
                msg = msg + "\r\nCtlNotTimeValid";
            }

            if ((status & X509ChainStatusFlags.CtlNotSignatureValid) == X509ChainStatusFlags.CtlNotSignatureValid)
            {
                msg = msg + "\r\nCtlNotSignatureValid";
            }

            if ((status & X509ChainStatusFlags.CtlNotValidForUsage) == X509ChainStatusFlags.CtlNotValidForUsage)
            {
                msg = msg + "\r\nCtlNotValidForUsage";
            }

            if ((status & X509ChainStatusFlags.NoIssuanceChainPolicy) == X509ChainStatusFlags.NoIssuanceChainPolicy)
            {
                msg = msg + "\r\nNoIssuanceChainPolicy";
            }
            // The message is logged on every call, even when no flag is set. In that case it holds
            // only the fixed text.
            ErrorBase.WriteToLog(msg);
            // The return value depends only on a case-insensitive match of the subject name
            // against two fixed names. The chain status above affects the log alone.
            if ( ((certificate.SubjectName.Name.Equals("CN=Example Vendor GmbH, O=Example Vendor GmbH, L=Sampletown, S=Sample State, C=DE", StringComparison.InvariantCultureIgnoreCase))
                || (certificate.SubjectName.Name.Equals("CN=DRAVEVIO_TELRINIA_TestCert", StringComparison.InvariantCultureIgnoreCase))))
                return true;
            else
                return false;
        }

        /// <summary>
        /// Extract the certificate from the embedded Certificate.cer resource.
        /// </summary>
        private static void ExtractCertificate()
        {
            try
            {
                // Main calls this first. It fills the static certificate, validates it and
                // publishes it to VerifySign for all later signature checks.
                System.Reflection.Assembly assembly = System.Reflection.Assembly.GetExecutingAssembly();

                // GetManifestResourceStream returns null for an unknown resource name, so a
                // missing resource fails at ms.Length. That error is caught below, logged and
                // rethrown.
                using (Stream ms = assembly.GetManifestResourceStream("DRAVEVIO.TELRINIA.ABInstaller.Install.UI.Resources.Certificate.cer"))
                {
                    byte[] cert = new byte[ms.Length];

                    // The loop reads exactly ms.Length bytes, one byte per ReadByte call.
                    for (int index = 0; index < ms.Length; index++)
                    {
                        cert[index] = (byte)ms.ReadByte();
                    }
                    // Mono's X509Certificate2 is immutable (Import throws), so the certificate is built from the bytes.
                    certificate = new X509Certificate2(cert);
                }
                if (VerifyCertificate(certificate))
                {
                    // Every accepted certificate becomes VerifySign.Certificate. Only a match with
                    // the first of the two fixed subject names is also stored as Certificate2.
                    VerifySign.Certificate = certificate;
                    if (certificate.SubjectName.Name.Equals("CN=Example Vendor GmbH, O=Example Vendor GmbH, L=Sampletown, S=Sample State, C=DE", StringComparison.InvariantCultureIgnoreCase))
                    {
                        VerifySign.Certificate2 = certificate;
                    }
                }
                else
                {
                    // A rejected certificate becomes an exception, so the catch logs it and Main's
                    // general catch ends the run with 1.
                    throw new Exception();
                }
            }
            catch (Exception ex)
            {
                ErrorBase.HandleException("Failed to initialize application.", ex);
                throw ex;
            }
        }

        private static void CopyLatestABVersionToAppData()
        {

            try
            {
                // The folder is built under CommonApplicationData. When that folder does not
                // exist, the path is left empty and CreateDirectory throws ArgumentException,
                // which the general catch only logs.
                string commonAppData = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
                string abCommonAppFolderPath = Directory.Exists(commonAppData) ? Path.Combine(commonAppData, Resources.Automation_Builder_Installer_Folder) : string.Empty;
                string abVersionDescriptionFileDestinationPath = Path.Combine(abCommonAppFolderPath, Resources.AB_VersionCheck_XML);

                if (!Directory.Exists(abCommonAppFolderPath))
                {
                    Directory.CreateDirectory(abCommonAppFolderPath);
                }

                //Require AB_VersionCheck.xml in ProgramData if it is not available in installer package
                if(!Utility.IsFileExists(InstallerDataMgr.Instance.ABVersionDescriptionFilePath))
                    ErrorBase.Require(Utility.IsFileExists(abVersionDescriptionFileDestinationPath), Resources.Error_Msg_ABVrsnFileNotFound);

                //Check whether version check file is available in ProgramData folder or not
                if (!Utility.IsFileExists(abVersionDescriptionFileDestinationPath))
                {
                    File.Copy(InstallerDataMgr.Instance.ABVersionDescriptionFilePath, abVersionDescriptionFileDestinationPath);
                }
                else
                {
                    VersionChecker(abVersionDescriptionFileDestinationPath, InstallerDataMgr.Instance.ABVersionDescriptionFilePath);
                }
            }
            catch (System.Net.WebException ex)
            {
                StringBuilder stringBuilder = new StringBuilder();
                stringBuilder.Append("Error while downloading ABVersion xml from server.");
                stringBuilder.Append(ex.Message);
                ErrorBase.WriteToLog(stringBuilder.ToString());
            }
            catch (Exception ex)
            {
                StringBuilder stringBuilder = new StringBuilder();
                stringBuilder.Append("Error while downloading ABVersion xml from server.");
                stringBuilder.Append(ex.Message);
                ErrorBase.WriteToLog(stringBuilder.ToString());
            }
        }

        //Replaces the ProgramData AB_VersionCheck file when the installer's version is newer
        private static void VersionChecker(string dravevioVersionDescriptionFilePathFromAppData, string dravevioVersionDescriptionFilePathFromInstaller)
        {
            // Both documents are opened before the try block, so a load failure here goes to the
            // caller's catch and not to the one below.
            string dravevioVersionDescriptionFilePath = File.Exists(dravevioVersionDescriptionFilePathFromInstaller) ? dravevioVersionDescriptionFilePathFromInstaller : InstallerDataMgr.Instance.ABVersionDescriptionFilePath;
            VersionCheckDocument installerDravevioVersionCheckDocument = new VersionCheckDocument(dravevioVersionDescriptionFilePath);
            VersionCheckDocument programDataDravevioVersionCheckDocument = new VersionCheckDocument(dravevioVersionDescriptionFilePathFromAppData);
            try
            {
                Version versionOfInstallerPackage;
                // Each ReleasedVersion must parse as a Version, or nothing is copied.
                bool isInstallerPackageVersionParsed = Version.TryParse(installerDravevioVersionCheckDocument.ReleasedVersion, out versionOfInstallerPackage);
                Version versionofAppDataLocation;
                bool isAppDataVersionParsed = Version.TryParse(programDataDravevioVersionCheckDocument.ReleasedVersion, out versionofAppDataLocation);

                if (isInstallerPackageVersionParsed && isAppDataVersionParsed)
                    if ((versionofAppDataLocation == null) || ((versionofAppDataLocation.CompareTo(versionOfInstallerPackage)) < 0))
                    {
                        FileInfo fileInfoProgramData = new FileInfo(dravevioVersionDescriptionFilePathFromAppData);
                        // A read-only flag on the ProgramData copy would block deleting and
                        // replacing it, so the flag is cleared first.
                        if (fileInfoProgramData.IsReadOnly)
                        {
                            fileInfoProgramData.IsReadOnly = false;
                        }
                        Utility.DeleteExistingFile(dravevioVersionDescriptionFilePathFromAppData);
                        File.Copy(dravevioVersionDescriptionFilePath, dravevioVersionDescriptionFilePathFromAppData);
                    }
            }
            catch (Exception ex)
            {
                StringBuilder stringBuilder = new StringBuilder();
                stringBuilder.Append("Error while copying AB_VersionCheck.xml to Program Data.");
                // This handler logs the stack trace and not the exception message.
                stringBuilder.Append(ex.StackTrace);
                ErrorBase.WriteToLog(stringBuilder.ToString());
            }
        }

        private static void Application_ApplicationExit(object sender, EventArgs e)
        {
            // Only checks the event arguments; it does no cleanup on exit.
            ErrorBase.Require(null != e);
        }

        private static void Application_ThreadException(object sender, ThreadExceptionEventArgs e)
        {
            ErrorBase.Require(null != e);
            ErrorBase.Require(null != sender);
            try
            {
                // Reports exceptions raised in the WinForms message loop. Any exception thrown
                // while reporting is reported again, so none leaves the handler.
                if (null != e) ErrorBase.UnhandledException(e.Exception);
            }
            catch (Exception exception)
            {
                ErrorBase.UnhandledException(exception);
            }
        }

        private static void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            ErrorBase.Require(null != e);
            ErrorBase.Require(null != sender);
            try
            {
                if (null != e)
                {
                    // ExceptionObject is cast to Exception. A non-Exception object would throw
                    // InvalidCastException, which the catch below reports.
                    var exception = (Exception)e.ExceptionObject;
                    ErrorBase.UnhandledException(exception);

                }
            }
            catch (Exception exception)
            {
                ErrorBase.UnhandledException(exception);
            }
        }

        private static void ShowHelpCommandArgs()
        {
            // A WinForms process has no console of its own, so one is allocated before the help
            // text is written.
            SafeNativeMethods.AllocConsole();
            Console.WriteLine(Properties.Resources.Program_ShowHelpCommandArgs_Command_line_parameters__);
            Console.WriteLine(@"");
            Console.WriteLine(Properties.Resources.Package_Scope);
            Console.WriteLine(Properties.Resources.Program_ShowHelpCommandArgs__l_Language_Id_TWOLetterISOLanguage__DefaultValue_en_);
            Console.WriteLine(Properties.Resources.Program_ShowHelpCommandArgs__i_Type_of_Operation__install_uninstall_update_);
            Console.WriteLine(Properties.Resources.Program_ShowHelpCommandArgs__t_Type_of_Trigger__silent_runonce_);
            Console.WriteLine(Properties.Resources.Program_ShowHelpCommandArgs__op_Type_of_OptionSet_custom_default__Default_Value_default_);
            Console.WriteLine(@"");
            Console.WriteLine(Properties.Resources.Program_ShowHelpCommandArgs________Optional_parmeter_____);
            Console.WriteLine(@"");
            Console.WriteLine(Properties.Resources.Program_ShowHelpCommandArgs_r_Show_Result_y_n_Default_value_n_);
            Console.WriteLine(@"");
            Console.WriteLine(Properties.Resources.Program_ShowHelpCommandArgs_Example);
            Console.WriteLine(Properties.Resources.Program_ShowHelpCommandArgs_Note__There_should_not_be_any_space_between_command_key_and_value__Each_key_value_pair_is_separated_by_comma_without_any_space_);
            // Keeps the console open until input arrives, so the help text can be read.
            Console.Read();
        }
    }
}
