using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using DRAVEVIO.TELRINIA.ABInstaller.Wizard.Common;
using DRAVEVIO.TELRINIA.ABInstaller.Install.Pages.Model;
using DRAVEVIO.TELRINIA.ABInstaller.Install.Pages.View;
using DRAVEVIO.TELRINIA.ABInstaller.Core.InstallerDB;
using DRAVEVIO.TELRINIA.ABInstaller.Core;
using DRAVEVIO.TELRINIA.ABInstaller.Utilities;
using DRAVEVIO.TELRINIA.ABInstaller.Wizard.Common.XmlModel;
using Microsoft.Win32;
using System.Globalization;

namespace DRAVEVIO.TELRINIA.ABInstaller.Install.UI
{
    /// <summary>
    /// Defines the Installation Wizard Pages (All data properties & Methods) which are used to prepare and navigate through Wizard pages.
    /// </summary>
    public class FrmWizardBaseData : IDisposable
    {
        #region Events

        /// <summary>
        /// Event emitted when page changes.
        /// </summary>
        public event EventHandler<PageFooterStateChangedEventArgs> OnRefreshNavigationControls;

        /// <summary>
        /// Event emitted when setup is completed in current page.
        /// </summary>
        public event EventHandler OnSetupCompleted;

        #endregion

        #region Data Members

        #region Public

        /// <summary>
        /// Gets or sets the option set list.
        /// </summary>
        /// <value>The option set list.</value>
        public IList<OptionSetDocument> OptionSetList { get; private set; }

        /// <summary>
        /// Gets the wzd workflow pages.
        /// </summary>
        /// <value>The wzd workflow pages.</value>
        public IDictionary<WizardWorkflowTypes, WizardPagesList> WzdWorkflowPages { get; private set; }
        #endregion

        #region Private
        
        private WizardWorkflowTypes currentWzdWorkflowType;

        #endregion

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the type of the current WZD workflow.
        /// </summary>
        /// <value>The type of the current WZD workflow.</value>
        public WizardWorkflowTypes CurrentWzdWorkflowType
        {
            get
            {
                return currentWzdWorkflowType;
            }
            // Page lists are built on first use per workflow and cached in WzdWorkflowPages.
            // Modify, Repair and Uninstall have no entry there, so setting one of them makes the
            // indexer throw KeyNotFoundException.
            private set
            {
                currentWzdWorkflowType = value;
                // An empty cached list counts as not yet built. OfflineForAdditionalTools builds
                // no pages, so it is rebuilt on every set.
                if(0 == WzdWorkflowPages[currentWzdWorkflowType].Count)
                {
                    wzdPageList = GetAllWzdWorkflowPages(currentWzdWorkflowType);
                    WzdWorkflowPages[currentWzdWorkflowType] = wzdPageList;
                }
                else
                {
                    wzdPageList = WzdWorkflowPages[currentWzdWorkflowType];
                }
                WzdPagesCount = WzdWorkflowPages[currentWzdWorkflowType].Count;
                // Switching workflow always restarts navigation from the reset position of the
                // chosen list. A list reused from the cache keeps the page models, and their
                // state, from its earlier visit.
                ResetWizardPageIndex();
                // Every workflow except NotSelected, OfflineInstallation and AdditionalTools is
                // advanced one page past the reset position. That step also saves the data of the
                // view just set by the reset.
                if (WizardWorkflowTypes.NotSelected != currentWzdWorkflowType)
                {
                    if (WizardWorkflowTypes.OfflineInstallation != currentWzdWorkflowType)
                    {
                        if (WizardWorkflowTypes.AdditionalTools != currentWzdWorkflowType)
                        {
                            MoveToNextWizardPage();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets the navigation XML path.
        /// </summary>
        /// <value>The navigation XML path.</value>
        public string NavigationXmlPath { get; private set; }

        /// <summary>
        /// Gets or sets the page count.
        /// </summary>
        /// <value>The page count.</value>
        public int WzdPagesCount { get; private set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is run once instance.
        /// </summary>
        /// <value>
        /// 	<c>true</c> if this instance is run once instance; otherwise, <c>false</c>.
        /// </value>
        public bool IsRunOnceInstance { get; private set; }

        /// <summary>
        /// Gets or sets the index of the current page.
        /// </summary>
        /// <value>The index of the current page.</value>
        public int CurrentPageIndex { get; private set; }        

        /// <summary>
        /// Gets or sets the current page model.
        /// </summary>
        /// <value>The current page model.</value>
        public AbstractPageModel CurrentPageModel { get; private set; }

        /// <summary>
        /// Gets or sets the current type of the page.
        /// </summary>
        /// <value>The type of the current page.</value>
        public WizardPageType CurrentPageType { get; private set; }
        
        /// <summary>
        /// Gets or sets the current page view.
        /// </summary>
        /// <value>The current page view.</value>
        public IWizardPageView CurrentPageView { get; private set; } 
        
        #endregion

        #region Construction/Destruction

        private WizardPagesList wzdPageList = null;
        
        /// <summary>
        /// Initializes a new instance of the <see cref="FrmWizardBaseData"/> class.
        /// </summary>
        /// <param name="isRunOnceInstance">if set to <c>true</c> [is run once instance].</param>
        public FrmWizardBaseData(bool isRunOnceInstance,WizardWorkflowTypes wzdWorkflowType)
        {
            wzdPageList = null;
            IsRunOnceInstance = isRunOnceInstance;
            // SystemEvents is static, so while subscribed it holds a reference to this instance.
            if (CommandLineArgument.Instance.IsInstallationSilent)
            {
                SystemEvents.SessionEnding += new SessionEndingEventHandler(SystemEvents_SessionEnding);
            }
            // The dictionary must exist before CurrentWzdWorkflowType is set, because the setter
            // indexes it.
            InitializeWzdWorkflowPagesDictionary();
            // Fills OptionSetList for the starting workflow. GetAllWzdWorkflowPages refills it for
            // each workflow it builds.
            InitializeWorkflowSpecificData(wzdWorkflowType);
            CurrentWzdWorkflowType = wzdWorkflowType;
            if (CommandLineArgument.Instance.IsInstallationSilent)
            {
                if (CommandLineArgument.Instance.TypeOfInstall == InstallType.Install)
                {
                    // A silent install with no workflow chosen defaults to online installation,
                    // which rebuilds wzdPageList for that workflow.
                    if (CurrentWzdWorkflowType == WizardWorkflowTypes.NotSelected)
                    {
                        CurrentWzdWorkflowType = WizardWorkflowTypes.OnlineInstallation;
                    }
                }
                // Only the pages of the final workflow's list are prepared for silent mode.
                foreach (AbstractPageModel item in wzdPageList)
                {
                    item.PrepareModelDataInSilentMode();
                }
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="FrmWizardBaseData"/> class.
        /// </summary>
        /// <param name="navigationXmlPath">The navigation XML path.</param>
        public FrmWizardBaseData(string navigationXmlPath)
        {
            // This overload builds no page list or workflow dictionary; only NavigationXmlPath is
            // set.
            this.NavigationXmlPath = navigationXmlPath;  
        }

        #endregion

        #region Common Methods

        /// <summary>
        /// Resets wizard page index.
        /// </summary>
        public void ResetWizardPageIndex()
        {
            wzdPageList.Reset();
            SetCurrentPageIndex();
            // The model must be set before the view, because SetCurrentPageView reads
            // CurrentPageModel.
            SetCurrentPageModel();
            SetCurrentPageType();
            SetCurrentPageView();
        }

        /// <summary>
        /// Moves to Next Wizard Page.
        /// </summary>
        /// <returns></returns>
        public bool MoveToNextWizardPage()
        {
            bool isSuccess = false;
            // The leaving view writes its UI data to its model before Current moves. On failure
            // the Current* properties keep their old values.
            SaveCurrentPageData();
            isSuccess = wzdPageList.MoveNext();
            if (isSuccess)
            {
                SetCurrentPageIndex();
                SetCurrentPageModel();
                SetCurrentPageType();
                SetCurrentPageView();
            }
            return isSuccess;
        }

        /// <summary>
        /// Moves to Previous Wizard Page.
        /// </summary>
        /// <returns></returns>
        public bool MoveToPreviousWizardPage()
        {
            bool isSuccess = false;
            SaveCurrentPageData();
            isSuccess = wzdPageList.MoveBack();
            if (isSuccess)
            {
                SetCurrentPageIndex();
                SetCurrentPageModel();
                SetCurrentPageType();
                SetCurrentPageView();
            }
            return isSuccess;
        }

        /// <summary>
        /// Moves to wizard page.
        /// </summary>
        /// <param name="fromPageIndex">From page index.</param>
        /// <param name="toPageIndex">To page index.</param>
        /// <returns></returns>
        public bool MoveToWizardPage(int fromPageIndex, int toPageIndex)
        {
            bool isSuccess = false;
            // Page data is saved even when SetCurrentIndex rejects toPageIndex and the move fails.
            SaveCurrentPageData();
            isSuccess = wzdPageList.SetCurrentIndex(toPageIndex);
            if (isSuccess)
            {
                wzdPageList.MoveToPage(fromPageIndex);
                SetCurrentPageIndex();
                SetCurrentPageModel();
                SetCurrentPageType();
                SetCurrentPageView();
            }
            return isSuccess;
        }

        /// <summary>
        /// Determines whether [is previous page start].
        /// </summary>
        /// <returns>
        /// 	<c>true</c> if [is previous page start]; otherwise, <c>false</c>.
        /// </returns>
        public bool IsPreviousPageStart()
        {
            bool isCurrentOptionsPage = typeof(OptionsPageModel) == CurrentPageModel.GetType();
            // The && short-circuit keeps PreviousModel from being read unless the current page is
            // the options page.
            bool isPreviousStartPageNew = isCurrentOptionsPage && typeof(StartPageNewModel) == CurrentPageModel.PreviousModel.GetType();

            return isCurrentOptionsPage && isPreviousStartPageNew;
        }

        /// <summary>
        /// Determines whether [is previous page finish].
        /// </summary>
        /// <returns>
        /// 	<c>true</c> if [is previous page finish]; otherwise, <c>false</c>.
        /// </returns>
        public bool IsPreviousPageFinish()
        {
            // PreviousModel must be non-null here, or GetType throws NullReferenceException.
            return typeof(FinishPageModel) == CurrentPageModel.PreviousModel.GetType();
        }

        /// <summary>
        /// Launches the process, if we finished.
        /// </summary>
        public void LaunchProcessesOnFinish()
        {
            // Type checks in this class compare exact types, so a subclass of a page model does
            // not match.
            if (typeof(FinishPageModel) == CurrentPageModel.GetType())
            {
                ((FinishPageModel)CurrentPageModel).LaunchProcessOnFinish();
            }
        }

        /// <summary>
        /// Pauses the setup running thread.
        /// </summary>
        public void PauseSetupRunningThread()
        {
            if (typeof(InstallationPageModel) == CurrentPageModel.GetType())
            {
                ((InstallationPageModel)CurrentPageModel).PauseSetupRunningProcess();
            }
            else if (typeof(DownloadPageModel) == CurrentPageModel.GetType())
            {
                ((DownloadPageModel)CurrentPageModel).PauseSetupRunningProcess();
            }
        }

        /// <summary>
        /// Pauses the download thread.
        /// </summary>
        /// <param name="isPaused">if set to <c>true</c> [is paused].</param>
        public void PauseDownloadThread(bool isPaused)
        {
            // Has no effect unless the current page is the download page.
            if (typeof(DownloadPageModel) == CurrentPageModel.GetType())
            {
                if (isPaused)
                {
                    ((DownloadPageModel)CurrentPageModel).Pause();
                }
                else
                {
                    ((DownloadPageModel)CurrentPageModel).Resume();
                }
            }
        }

        /// <summary>
        /// Saves the setup status.
        /// </summary>
        public void SaveSetupResumedStatus()
        {
            // Builds the RunOnce command line: the quoted exe path, a space, then comma-separated
            // arguments. Example with an English UI: "<exe>" <scopePath>,/l:en,/t:RunOnce.
            StringBuilder strBuilder = new StringBuilder();
            strBuilder.Append("\"");
            // Online and WorkflowForAdditionalTools relaunch from the temp backup exe path; every
            // other workflow relaunches the running application.
            if (currentWzdWorkflowType==WizardWorkflowTypes.OnlineInstallation || currentWzdWorkflowType==WizardWorkflowTypes.WorkflowForAdditionalTools)
            {
                strBuilder.Append(InstallerDataMgr.Instance.SetUpTempBackupExePath);
            }
            else
            {
                strBuilder.Append(Utility.GetApplicationFullPath());
            }
            strBuilder.Append("\"");
            strBuilder.Append(" ");
            strBuilder.Append(InstallerDataMgr.Instance.PackagesExtractedScopePath);
            strBuilder.Append(",");
            strBuilder.Append("/l:" + CultureInfo.CurrentUICulture.TwoLetterISOLanguageName);
            strBuilder.Append(",");
            strBuilder.Append("/t:RunOnce");
            // This file name must match the one the Prepare methods hand to InstallationPageModel
            // on a RunOnce launch, or the resumed run finds no status.
            string fullFilePath = Utility.GetCombinedPath(Utility.GetDirectoryPath(Utility.GetAppLogFilePath()), "ABInstaller_Resume_Status.xml");
            // Status is persisted only from the installation or finish page, and never for an
            // aborted setup. The XML is written before the RunOnce entry that will relaunch setup
            // to read it.
            if ((typeof(InstallationPageModel) == CurrentPageModel.GetType() || typeof(FinishPageModel) == CurrentPageModel.GetType()) && !CurrentPageModel.IsSetupProcessAborted)
            {
                if (WizardPageType.Installation == CurrentPageModel.PageType)
                {
                    ((InstallationPageModel)CurrentPageModel).XmlTvModel.SaveAsXml(fullFilePath, Wizard.Common.XmlModel.InstallationMode.Installation);
                }
                else if (WizardPageType.Finish == CurrentPageModel.PageType)
                {
                    ((FinishPageModel)CurrentPageModel).XmlTvModel.SaveAsXml(fullFilePath, Wizard.Common.XmlModel.InstallationMode.Installation);
                }
                ErrorBase.WriteToLog("The current setup resumed status is successfully added to ABInstaller_Resume_Status.xml file.");
                // Windows runs an HKCU RunOnce entry once at the next logon of this user and then
                // removes it.
                Utility.WriteToHKCURunOnceRegistry(Utility.GetAppProductName(), strBuilder.ToString());
                ErrorBase.WriteToLog("CmdLine arguments to launch setup is successfully added to HKCU - RunOnce registry key.");
            }
            else
            {
                ErrorBase.WriteToLog(CurrentPageModel.IsSetupProcessAborted ? "Setup process contains aborted status: skipped saving its information to xml file and to HKCU RunOnce registry." : 
                    "Current page model is neither InstallationPageModel nor FinishPageModel");
            }
        }

        #endregion

        #region Initialization Wizard Pages

        private void InitializeWzdWorkflowPagesDictionary()
        {
            WzdWorkflowPages = new Dictionary<WizardWorkflowTypes, WizardPagesList>();
            // Every enum value is either given an empty list or deliberately skipped. An unlisted
            // value fails through ErrorBase.Require.
            foreach (WizardWorkflowTypes item in Enum.GetValues(typeof(WizardWorkflowTypes)))
            {
                switch (item)
                {
                    case WizardWorkflowTypes.NotSelected:
                    case WizardWorkflowTypes.OnlineInstallation:
                    case WizardWorkflowTypes.DownloadOnly:
                    case WizardWorkflowTypes.OfflineInstallation:
                    case WizardWorkflowTypes.WorkflowForAdditionalTools:
                    case WizardWorkflowTypes.DownloadOnlyForAdditionalTools:
                    case WizardWorkflowTypes.OfflineForAdditionalTools:
                    case WizardWorkflowTypes.AdditionalTools:
                        WzdWorkflowPages.Add(item, new WizardPagesList());
                        break;
                    case WizardWorkflowTypes.Modify:
                    case WizardWorkflowTypes.Repair:
                    case WizardWorkflowTypes.Uninstall:
                        break;
                    default:
                        {
                            ErrorBase.Require(false, string.Format(CultureInfo.CurrentUICulture, 
                                "The given wizard workflow: {0} is not handled programatically!", CurrentWzdWorkflowType.ToString()));
                            break;
                        }
                }
            }
        }

        /// <summary>
        /// Initializes the workflow specific data.
        /// </summary>
        /// <param name="wzdWorkflowType">Type of the WZD workflow.</param>
        private void InitializeWorkflowSpecificData(WizardWorkflowTypes wzdWorkflowType)
        {
            switch (wzdWorkflowType)
            {
                case WizardWorkflowTypes.NotSelected:
                case WizardWorkflowTypes.OnlineInstallation:
                case WizardWorkflowTypes.DownloadOnly:
                case WizardWorkflowTypes.OfflineInstallation:
                    OptionSetList = InstallerDataMgr.Instance.GetAllOptionSets();
                    break;
                case WizardWorkflowTypes.WorkflowForAdditionalTools:
                case WizardWorkflowTypes.DownloadOnlyForAdditionalTools:
                case WizardWorkflowTypes.AdditionalTools:
                    OptionSetList = InstallerDataMgr.Instance.GetAllAdditionalOptionSets();
                    break;
                // Leaves OptionSetList as it was set by an earlier call.
                case WizardWorkflowTypes.OfflineForAdditionalTools:
                    break;
                default:
                    {
                        ErrorBase.Require(false, string.Format(CultureInfo.CurrentUICulture,
                            "The given wizard workflow: {0} is not handled programatically!", wzdWorkflowType.ToString()));
                        break;
                    }
            }
        }
        
        private WizardPagesList GetAllWzdWorkflowPages(WizardWorkflowTypes workflowType)
        {
            // OfflineForAdditionalTools returns this list empty.
            WizardPagesList pageList = new WizardPagesList();
            
            InitializeWorkflowSpecificData(workflowType);

            switch (workflowType)
            {
                // The NotSelected workflow holds only the start page, which reports the user's
                // workflow choice back through OnWzdWorkflowSelectionChanged.
                case WizardWorkflowTypes.NotSelected:
                    {
                        StartPageNewModel startPageModel = new StartPageNewModel(workflowType);
                        startPageModel.OnPageFooterStateChanged += Model_OnPageFooterStateChanged;
                        startPageModel.OnWzdWorkflowSelectionChanged += new EventHandler<WorkflowSelectionChangedEventArgs>(startPageModel_OnWzdWorkflowSelectionChanged);
                        pageList.Add(startPageModel);
                    }
                    break;
                case WizardWorkflowTypes.OnlineInstallation:
                    pageList = PrepareOnlineInstWorkflowPages(workflowType);
                    break;
                case WizardWorkflowTypes.DownloadOnly:
                    pageList = PrepareDownloadOfflineWorkflowPages(workflowType);
                    break;
                case WizardWorkflowTypes.OfflineInstallation:
                // AdditionalTools uses the offline layout: no download page.
                case WizardWorkflowTypes.AdditionalTools:
                    pageList = PrepareOfflineInstWorkflowPages(workflowType);
                    break;
                case WizardWorkflowTypes.WorkflowForAdditionalTools:
            	    pageList = PrepareWorkflowForAdditionalToolsInstWorkflowPages(workflowType);
                    break;
                case WizardWorkflowTypes.DownloadOnlyForAdditionalTools:
                    pageList = PrepareDownloadOfflineWorkflowPages(workflowType);
                    break;
                case WizardWorkflowTypes.OfflineForAdditionalTools:
                    break;
                default:
                    {
                        ErrorBase.Require(false, string.Format(CultureInfo.CurrentUICulture,
                            "The given wizard workflow: {0} is not handled programatically!", workflowType.ToString()));
                        break;
                    }
            }

            return pageList;
        }
   
        /// <summary>
        /// Prepares the online inst workflow pages.
        /// </summary>
        /// <param name="workflowType">Type of the workflow.</param>
        private WizardPagesList PrepareOnlineInstWorkflowPages(WizardWorkflowTypes workflowType)
        {
            //Create all pages
            StartPageNewModel startPageModel = new StartPageNewModel(workflowType);
            startPageModel.OnPageFooterStateChanged += Model_OnPageFooterStateChanged;
            startPageModel.OnWzdWorkflowSelectionChanged += new EventHandler<WorkflowSelectionChangedEventArgs>(startPageModel_OnWzdWorkflowSelectionChanged);

            LicensePageModel licensePageModel = new LicensePageModel(workflowType);
            licensePageModel.OnPageFooterStateChanged += Model_OnPageFooterStateChanged;

            OptionsPageModel optionsPageModel = new OptionsPageModel(OptionSetList, workflowType);
            optionsPageModel.OnPageFooterStateChanged += Model_OnPageFooterStateChanged;

            DownloadPageModel downloadPageModel = new DownloadPageModel(workflowType);
            downloadPageModel.OnPageFooterStateChanged += Model_OnPageFooterStateChanged;
            downloadPageModel.OnSetupProgressCompleted += progressModel_OnSetupProgressCompleted;

            //Resumed path shall be common if the resume available path crosses folder on installation pages.
            //Intention of below code is to delete the ABInstaller_resume_status.xml file if it is running in Event mode
            string resumedStatusFilePath = Utility.GetCombinedPath(Utility.GetDirectoryPath(Utility.GetAppLogFilePath()), "ABInstaller_Resume_Status.xml");
            // Construction must stay ahead of the delete. A RunOnce model is given the resume
            // file's path, and the file is removed right afterwards whether or not this is a
            // RunOnce run.
            InstallationPageModel installationPageModel = IsRunOnceInstance ? new InstallationPageModel(resumedStatusFilePath, workflowType) :
                new InstallationPageModel(workflowType);
            // Deleting in every run means a resume file from an earlier session is never picked up
            // by a normal launch.
            Utility.DeleteExistingFile(resumedStatusFilePath);
            installationPageModel.OnPageFooterStateChanged += Model_OnPageFooterStateChanged;
            installationPageModel.OnSetupProgressCompleted += progressModel_OnSetupProgressCompleted;

            FinishPageModel finishPageModel = new FinishPageModel(workflowType);
            finishPageModel.OnPageFooterStateChanged += Model_OnPageFooterStateChanged;

            //Add pages to the WizardManager
            WizardPagesList wzdPageList = new WizardPagesList();
            wzdPageList.Add(startPageModel);
            // Skipping the license page shifts every later index down by one. The online list has
            // 6 pages with it and 5 without, so indices passed to MoveToWizardPage depend on this
            // check.
            if (licensePageModel.IsAcceptedLicense && !licensePageModel.ShowLicenseAlways)
            {
                //Skip license page here
            }
            else
            {
                wzdPageList.Add(licensePageModel);
            }
            wzdPageList.Add(optionsPageModel);
            wzdPageList.Add(downloadPageModel);
            wzdPageList.Add(installationPageModel);
            wzdPageList.Add(finishPageModel);

            return wzdPageList;
        }

        /// <summary>
        /// Prepares the download offline workflow pages.
        /// </summary>
        /// <param name="workflowType">Type of the workflow.</param>
        private WizardPagesList PrepareDownloadOfflineWorkflowPages(WizardWorkflowTypes workflowType)
        {
            //Create all pages
            StartPageNewModel startPageModel = new StartPageNewModel(workflowType);
            startPageModel.OnPageFooterStateChanged += Model_OnPageFooterStateChanged;
            startPageModel.OnWzdWorkflowSelectionChanged += new EventHandler<WorkflowSelectionChangedEventArgs>(startPageModel_OnWzdWorkflowSelectionChanged);

            LicensePageModel licensePageModel = new LicensePageModel(workflowType);
            licensePageModel.OnPageFooterStateChanged += Model_OnPageFooterStateChanged;

            OptionsPageModel optionsPageModel = new OptionsPageModel(OptionSetList, workflowType);
            optionsPageModel.OnPageFooterStateChanged += Model_OnPageFooterStateChanged;

            DownloadPageModel downloadPageModel = new DownloadPageModel(workflowType);
            downloadPageModel.OnPageFooterStateChanged += Model_OnPageFooterStateChanged;
            downloadPageModel.OnSetupProgressCompleted += progressModel_OnSetupProgressCompleted;
            
            FinishPageModel finishPageModel = new FinishPageModel(workflowType);
            finishPageModel.OnPageFooterStateChanged += Model_OnPageFooterStateChanged;

            //Add pages to the WizardManager
            WizardPagesList wzdPageList = new WizardPagesList();
            wzdPageList.Add(startPageModel);
            if (licensePageModel.IsAcceptedLicense && !licensePageModel.ShowLicenseAlways)
            {
                //Skip license page here
            }
            else
            {
                wzdPageList.Add(licensePageModel);
            }
            wzdPageList.Add(optionsPageModel);
            wzdPageList.Add(downloadPageModel);
            wzdPageList.Add(finishPageModel);

            return wzdPageList;
        }

        /// <summary>
        /// Prepares the offline workflow pages.
        /// </summary>
        /// <param name="workflowType">Type of the workflow.</param>
        private WizardPagesList PrepareOfflineInstWorkflowPages(WizardWorkflowTypes workflowType)
        {
            //Create all pages
            StartPageNewModel startPageModel = new StartPageNewModel(workflowType);
            startPageModel.OnPageFooterStateChanged += Model_OnPageFooterStateChanged;
            startPageModel.OnWzdWorkflowSelectionChanged += new EventHandler<WorkflowSelectionChangedEventArgs>(startPageModel_OnWzdWorkflowSelectionChanged);
            
            LicensePageModel licensePageModel = new LicensePageModel(workflowType);
            licensePageModel.OnPageFooterStateChanged += Model_OnPageFooterStateChanged;
            
            OptionsPageModel optionsPageModel = new OptionsPageModel(OptionSetList, workflowType);
            optionsPageModel.OnPageFooterStateChanged += Model_OnPageFooterStateChanged;
            
            string resumedStatusFilePath = Utility.GetCombinedPath(Utility.GetDirectoryPath(Utility.GetAppLogFilePath()), "ABInstaller_Resume_Status.xml");
            InstallationPageModel installationPageModel = IsRunOnceInstance ? new InstallationPageModel(resumedStatusFilePath, workflowType) :
                new InstallationPageModel(workflowType);
            Utility.DeleteExistingFile(resumedStatusFilePath);
           
            installationPageModel.OnPageFooterStateChanged += Model_OnPageFooterStateChanged;
            installationPageModel.OnSetupProgressCompleted += progressModel_OnSetupProgressCompleted;
            
            FinishPageModel finishPageModel = new FinishPageModel(workflowType);
            finishPageModel.OnPageFooterStateChanged += Model_OnPageFooterStateChanged;
            
            //Add pages to the WizardManager
            WizardPagesList wzdPageList = new WizardPagesList();
            wzdPageList.Add(startPageModel);
            if (licensePageModel.IsAcceptedLicense && !licensePageModel.ShowLicenseAlways)
            {
                //Skip license page here
            }
            else
            {
                wzdPageList.Add(licensePageModel);
            }
            wzdPageList.Add(optionsPageModel);
            wzdPageList.Add(installationPageModel);
            wzdPageList.Add(finishPageModel);

            return wzdPageList;
        }

		/// <summary>
        /// Prepares the workflow for additional tools inst workflow pages.
        /// </summary>
        /// <param name="workflowType">Type of the workflow.</param>
        private WizardPagesList PrepareWorkflowForAdditionalToolsInstWorkflowPages(WizardWorkflowTypes workflowType)
        {
            //Create all pages
            StartPageNewModel startPageModel = new StartPageNewModel(workflowType);
            startPageModel.OnPageFooterStateChanged += Model_OnPageFooterStateChanged;
            startPageModel.OnWzdWorkflowSelectionChanged += new EventHandler<WorkflowSelectionChangedEventArgs>(startPageModel_OnWzdWorkflowSelectionChanged);
            
            LicensePageModel licensePageModel = new LicensePageModel(workflowType);
            licensePageModel.OnPageFooterStateChanged += Model_OnPageFooterStateChanged;
            
            OptionsPageModel optionsPageModel = new OptionsPageModel(OptionSetList, workflowType);
            optionsPageModel.OnPageFooterStateChanged += Model_OnPageFooterStateChanged;
            
            DownloadPageModel downloadPageModel = new DownloadPageModel(workflowType);
            downloadPageModel.OnPageFooterStateChanged += Model_OnPageFooterStateChanged;
            downloadPageModel.OnSetupProgressCompleted += progressModel_OnSetupProgressCompleted;

            //Resumed path shall be common if the resume available path crosses folder on installation pages.
            //Intention of below code is to delete the ABInstaller_resume_status.xml file if it is running in Event mode
            string resumedStatusFilePath = Utility.GetCombinedPath(Utility.GetDirectoryPath(Utility.GetAppLogFilePath()), "ABInstaller_Resume_Status.xml");
            InstallationPageModel installationPageModel = IsRunOnceInstance ? new InstallationPageModel(resumedStatusFilePath, workflowType) :
                new InstallationPageModel(workflowType);
            Utility.DeleteExistingFile(resumedStatusFilePath);
            
            installationPageModel.OnPageFooterStateChanged += Model_OnPageFooterStateChanged;
            installationPageModel.OnSetupProgressCompleted += progressModel_OnSetupProgressCompleted;
            
            FinishPageModel finishPageModel = new FinishPageModel(workflowType);
            finishPageModel.OnPageFooterStateChanged += Model_OnPageFooterStateChanged;
            
            //Add pages to the WizardManager
            WizardPagesList wzdPageList = new WizardPagesList();
            wzdPageList.Add(startPageModel);
            if (licensePageModel.IsAcceptedLicense && !licensePageModel.ShowLicenseAlways)
            {
                //Skip license page here
            }
            else
            {
                wzdPageList.Add(licensePageModel);
            }
            wzdPageList.Add(optionsPageModel);
            wzdPageList.Add(downloadPageModel);
            wzdPageList.Add(installationPageModel);
            wzdPageList.Add(finishPageModel);

            return wzdPageList;
        }

        #endregion

        #region Event Handler Methods

        private void SetCurrentPageIndex()
        {
            CurrentPageIndex = wzdPageList.CurrentIndex;
        }

        private void SetCurrentPageModel()
        {
            CurrentPageModel = wzdPageList.Current;
        }

        private void SetCurrentPageType()
        {
            // A list with no current page maps to NotSelected rather than throwing.
            CurrentPageType = null != wzdPageList.Current ? wzdPageList.Current.PageType : WizardPageType.NotSelected;
        }

        private void SetCurrentPageView()
        {
            CurrentPageView = null;

            if (null != CurrentPageModel)
            {
                Type modelType = CurrentPageModel.GetType();
                // Only the first WizardPageViewAttribute declared on the concrete model class
                // counts; inherited ones are ignored.
                WizardPageViewAttribute[] attributeArray = (WizardPageViewAttribute[])modelType.GetCustomAttributes(typeof(WizardPageViewAttribute), false);
                Console.WriteLine("Class:\t{0}", modelType.Name);
                if (0 == attributeArray.Length)
                {
                    ErrorBase.Require(false, "The given page model is not having WizardPageViewAttribute!");
                }
                else
                {
                    WizardPageViewAttribute attrib = attributeArray[0];
                    // A new view is created on every navigation, so the view type needs a public
                    // constructor taking the model.
                    CurrentPageView = (IWizardPageView)System.Activator.CreateInstance(attrib.ViewObjType, CurrentPageModel);
                }
            }

        }
        
        /// <summary>
        /// Saves the current page data.
        /// </summary>
        private void SaveCurrentPageData()
        {
            if (null != CurrentPageView)
            {
                CurrentPageView.SaveUIData();
            }
        }

        /// <summary>
        /// Raised only in silent mode, since the subscription is made only then. It records
        /// installed status to ABInstaller_Status.xml, which is not the resume file, and adds no
        /// RunOnce entry. The shutdown is not cancelled.
        /// </summary>
        private void SystemEvents_SessionEnding(object sender, SessionEndingEventArgs e)
        {
            if (e.Reason == SessionEndReasons.SystemShutdown || e.Reason == SessionEndReasons.Logoff)
            {
                // CurrentPageModel is refreshed from the list so the saved state reflects the
                // list's current page.
                CurrentPageModel = wzdPageList.Current;
                ErrorBase.WriteToLog("Windows shutdown is triggered during Silent Installation and application is closing...");
                string xmlFileName = @"ABInstaller_Status.xml";
                string fullFilePath = Utility.GetCombinedPath(Utility.GetDirectoryPath(Utility.GetAppLogFilePath()), xmlFileName);
                if(typeof(InstallationPageModel) == CurrentPageModel.GetType() ||
                typeof(FinishPageModel) == CurrentPageModel.GetType())
                {
                    if (CurrentPageModel.GetType() == typeof(InstallationPageModel))
                    {
                        ((InstallationPageModel)CurrentPageModel).XmlTvModel.SaveAsXml(fullFilePath, Wizard.Common.XmlModel.InstallationMode.Installation);
                    }
                    else if (CurrentPageModel.GetType() == typeof(FinishPageModel))
                    {
                       ((FinishPageModel)CurrentPageModel).XmlTvModel.SaveAsXml(fullFilePath, Wizard.Common.XmlModel.InstallationMode.Installation);
                    }

                ErrorBase.WriteToLog("Set up is stopped during silent installation due to Windows shutdown/restart. The current setup installed status is successfully written to ABInstaller_Status.xml file.");
                }
                else
                {
                    ErrorBase.WriteToLog("Silent Installation of Setup process contains aborted status. There is no component installed during this session as Current page model is neither InstallationPageModel nor FinishPageModel");
                }

            }
        }

        private void Model_OnPageFooterStateChanged(object sender, PageFooterStateChangedEventArgs e)
        {
            ErrorBase.Require(null != e);
            ErrorBase.Require(null != sender);
            // Page events are forwarded with the page model as sender, not this object.
            if (null != OnRefreshNavigationControls)
            {
                OnRefreshNavigationControls(sender, e);
            }
        }

        private void progressModel_OnSetupProgressCompleted(object sender, EventArgs e)
        {
            ErrorBase.Require(null != e);
            ErrorBase.Require(null != sender);
            if (null != OnSetupCompleted)
            {
                OnSetupCompleted(sender, e);
            }
        }

        private void startPageModel_OnWzdWorkflowSelectionChanged(object sender, WorkflowSelectionChangedEventArgs e)
        {
            ErrorBase.Require(null != e);
            ErrorBase.Require(null != sender);
            // Rebuilds or reuses the chosen workflow's list and resets navigation, replacing the
            // list that raised this event.
            CurrentWzdWorkflowType = e.WorkFlowType;
        }

        #endregion

        #region FrmWizardBaseData - Disposable support 

        /// <summary>
        /// Performs application-defined tasks associated with freeing, releasing, or resetting unmanaged resources.
        /// </summary>
        public void Dispose()
        {
            // This object will be cleaned up by the Dispose method. 
            // Therefore, you should call GC.SupressFinalize to take this object off the finalization queue and prevent finalization code for this object from executing a second time.
            Dispose(true);
            // Prevents the finalizer from running after an explicit Dispose.
            GC.SuppressFinalize(this);
        }

        // Dispose(bool disposing) executes in two distinct scenarios. 
        // If disposing equals true, the method has been called directly or indirectly by a user's code. 
        // Managed and unmanaged resources can be disposed. 
        // If disposing equals false, the method has been called by the runtime from inside the finalizer and you should not reference other objects. 
        // Only unmanaged resources can be disposed. 
        /// <summary>
        /// Releases unmanaged and - optionally - managed resources.
        /// </summary>
        /// <param name="disposing">
        /// <c>true</c> to release both managed and unmanaged resources; <c>false</c> to release only unmanaged resources.
        /// </param>
        protected virtual void Dispose(bool disposing)
        {
            // Every cached workflow's list is disposed here; the current list is one of them.
            if (disposing && null != wzdPageList)
            {
                // Dispose of managed resources.
                foreach (WizardPagesList pageList in WzdWorkflowPages.Values)
                    pageList.Dispose();
                SystemEvents.SessionEnding -= new SessionEndingEventHandler(SystemEvents_SessionEnding);
            }
        }

        /// <summary>
        /// This destructor will run only if the Dispose method
        /// does not get called.
        /// It gives your base class the opportunity to finalize.
        /// Do not provide destructors in types derived from this class.
        /// </summary>
        ~FrmWizardBaseData()
        {
            // With disposing false the guarded branch is skipped, so finalization releases
            // nothing.
            Dispose(false);
        }
        #endregion
    }
}
