using BaseErr = DRAVEVIO.TELRINIA.ABInstaller.Utilities.ErrorBase;
using RsrString = DRAVEVIO.TELRINIA.ABInstaller.Install.UI.Properties.Resources;
using WzCommon = DRAVEVIO.TELRINIA.ABInstaller.Wizard.Common;
using Controls = DRAVEVIO.TELRINIA.ABInstaller.Install.Pages.View;

namespace DRAVEVIO.TELRINIA.ABInstaller.Install.UI
{
    using System;
    using System.Drawing;
    using System.Globalization;
    using System.Windows.Forms;
    using DRAVEVIO.TELRINIA.ABInstaller.Install.Pages;
    using DRAVEVIO.TELRINIA.ABInstaller.Install.Pages.Model;
    using DRAVEVIO.TELRINIA.ABInstaller.Install.Pages.View;
    using DRAVEVIO.TELRINIA.ABInstaller.Utilities;
    using DRAVEVIO.TELRINIA.ABInstaller.Wizard.Common;
    /// <summary>
    /// Represents wizard base form of AB install application
    /// </summary>
    public partial class FrmWizardBase : Form
    {
        #region Member Variables

        /// <summary>
        /// Wizard base form data
        /// </summary>
        private FrmWizardBaseData data = null;
        /// <summary>
        /// Variable to store the value of IsInstallationSkipped
        /// </summary>
        private bool IsInstallationSkipped = false; 
        /// <summary>
        /// Variable to store the value of AppInfo
        /// </summary>
        private string AppInfo = "";

        #endregion Member Variables

        #region Contructor

        /// <summary>
        /// Initializes a new instance of the FrmWizardBase class
        /// </summary>
        /// <param name="wzdFrmData">Takes FrmWizardBaseData</param>
        public FrmWizardBase(FrmWizardBaseData wzdFrmData)
        {
            //set the wizard base form data obj (singleton)
            this.data = wzdFrmData;

            //initialize all components
            this.InitializeComponent();
        }
        #endregion Contructor

        #region Internal Methods

        /// <summary>
        /// Loads Current WizardPage User Interface
        /// </summary>
        private void LoadCurrentPageView()
        {
            // Nothing is shown when there is no current view.
            IWizardPageView currPgUIObj = this.data.CurrentPageView;

            //Only type of UserControl can be hosted inside the wizard base container
            if (null != currPgUIObj && typeof(UserControl) == currPgUIObj.GetType().BaseType)
            {
                // Only views whose direct base type is UserControl get here. A view deriving from
                // a subclass of UserControl fails the check above and is silently not shown.
                UserControl currPageView = (UserControl)currPgUIObj;

                // add content on to wizard base page container
                currPageView.Dock = System.Windows.Forms.DockStyle.Fill;
                currPageView.Location = new System.Drawing.Point(3, 70);
                currPageView.Size = new System.Drawing.Size(648, 327);
                currPageView.TabIndex = 2;

                //remove existing page view, if any (Note: zeroth place is Page Header)
                if (4 < this.tpnlWzdBase.Controls.Count)
                {
                    // The designer adds four fixed controls to tpnlWzdBase (header, header
                    // separator, footer separator and footer navigation), so a count above four
                    // means a page view is already hosted. It was the last one added, so the last
                    // index is removed.
                    this.tpnlWzdBase.Controls.RemoveAt(this.tpnlWzdBase.Controls.Count - 1);
                }

                // Row 2 sits between the header separator in row 1 and the footer separator in row
                // 3, which is where page content goes.
                this.tpnlWzdBase.Controls.Add(currPageView, 0, 2);

                //set focus only to page(not for frame)
                if (0 != currPageView.Controls.Count)
                {
                    // Focus goes to the page's first child rather than the page container, so
                    // keyboard input lands inside the page.
                    currPageView.Controls[0].Focus();
                }

                //update header information
                this.UpdateHeaderInfo(this.data.CurrentPageModel);

                //Set page footer navigation properties
                this.data.CurrentPageModel.SetPageFooterBehavior();
            }
        }

        /// <summary>
        /// Update Header Information
        /// </summary>
        /// <param name="headerInfo">instance of IWzdPgHeaderInfo</param>
        private void UpdateHeaderInfo(IWizardPageHeaderInfo headerInfo)
        {
            // A null header is rejected here, before the title or banner is touched.
            BaseErr.Require(null != headerInfo);

            //set page title(form)
            this.Text = this.AppInfo + " - " + headerInfo.PageTitle;
            // Set banner image
            this.picWzdHdrBanner.Image = headerInfo.BannerImage;
        }

        /// <summary>
        /// Update Footer Information
        /// </summary>
        /// <param name="footerInfo">instance of IWzdPgFooterInfo</param>
        private void UpdateFooterInfo(IWizardPageFooterInfo footerInfo)
        {


            BaseErr.Require(null != footerInfo);
            // The start page uses no header, so the 75-pixel header row collapses to zero height.
            // Every other page restores it.
            if (typeof(StartPageNewModel) == this.data.CurrentPageModel.GetType())
                tpnlWzdBase.RowStyles[0].Height = 0;
            else
                tpnlWzdBase.RowStyles[0].Height = 75;
            
                
            // This matches the literal, untranslated title string. The description host appears
            // only when PageTitle equals it exactly.
            if (this.data.CurrentPageModel.PageTitle.Equals("Selection Page"))
                this.elementHostDescription.Visible = true;
            else
                this.elementHostDescription.Visible = false;


            //configure back button
            this.btnPrevious.Enabled = footerInfo.IsEnableBackBtn;
            this.btnPrevious.Visible = footerInfo.IsVisibleBackBtn;
            this.btnPrevious.Text = footerInfo.BackBtnText;
            this.btnNext.Text = footerInfo.NextBtnText;
            //configure next button
            this.btnNext.Enabled = footerInfo.IsEnableNextBtn;
            this.btnNext.Visible = footerInfo.IsVisibleNextBtn;

            //configure cancel button
            this.btnCancel.Text = footerInfo.CancelBtnText;
            this.btnCancel.Enabled = footerInfo.IsEnableCancelBtn;
            // The window's close (X) button mirrors the cancel button, so closing from the title
            // bar is allowed exactly when cancel is.
            Utility.EnableWinCloseButton(this.Handle, this.btnCancel.Enabled);
            this.btnCancel.Visible = footerInfo.IsVisibleCancelBtn;

            //configure pause button
            this.btnPause.Text = footerInfo.PauseResumeBtnText;
            this.btnPause.Enabled = footerInfo.IsEnablePauseResumeBtn;
            // The pause button is hidden whatever the footer info says. Its text and enabled state
            // are still copied across, and btnPause_Click and the closing logic read them.
            this.btnPause.Visible = false;

            //configure nevigation bar
            this.tpnlWzdFtrNavigation.Visible = footerInfo.IsVisibleNavigationBar;

            /** Reset next button auto adjustment */
            //set next button auto size
            Graphics screenGraphics = this.CreateGraphics();
            // A Graphics object is created for each measurement and disposed in finally, so
            // repeated footer refreshes do not hold on to device contexts.
            try
            {
                //get Size of next button text
                SizeF size = screenGraphics.MeasureString(btnNext.Text, btnNext.Font);
                //next button
                tpnlWzdFtrNavigation.ColumnStyles[7].Width = 85;
                // Worked numbers for the next column, which starts at 85. A text width of 110
                // gives 135, and a width of 100 gives 125. A width of
                // 70 gives 70 + 25 + 15 = 110. A width of 62 misses the "under 20 short" branch
                // and gets 62 + 25 = 87. A width of 50 matches no branch and stays at 85.
                if ((int)size.Width > 85)
                {
                    tpnlWzdFtrNavigation.ColumnStyles[7].Width = (int)size.Width + 25;
                }
                else if (((int)size.Width < 85) && ((int)size.Width - 85 < 10) && (85 - (int)size.Width < 20))
                    tpnlWzdFtrNavigation.ColumnStyles[7].Width = (int)size.Width + 25 + (85 - (int)size.Width);
                else if ((int)size.Width > 60)
                {
                    tpnlWzdFtrNavigation.ColumnStyles[7].Width = (int)size.Width + 25;
                }
            }
            finally
            {
                if (screenGraphics != null)
                    screenGraphics.Dispose();
            }

            /** Reset pause button auto adjustment */
            //set pause button auto size
            if (!btnPause.Visible)
            {
                // btnPause.Visible was just set to false above, so this branch runs on every
                // footer refresh and the pause columns collapse to zero.
                tpnlWzdFtrNavigation.ColumnStyles[9].Width = 0;
                tpnlWzdFtrNavigation.ColumnStyles[10].Width = 0;
            }
            else
            {
                tpnlWzdFtrNavigation.ColumnStyles[9].Width = 85;
                tpnlWzdFtrNavigation.ColumnStyles[10].Width = 5;
            }

            /**Reset cancel button auto adjustment */
            //set cancel button auto size
            screenGraphics = this.CreateGraphics();
            try
            {
                //get Size of cancel button text
                SizeF size = screenGraphics.MeasureString(btnCancel.Text, btnNext.Font);
                // The cancel column allows 20 pixels of padding in the test and 25 when widened. A
                // width of 70 gives 90, over 85, so the column becomes 95. A width of 60 gives 80,
                // so the column stays at 85. The text is measured with btnNext's font.
                if ((int)size.Width + 20 > 85)
                    tpnlWzdFtrNavigation.ColumnStyles[11].Width = (int)size.Width + 25;
                else
                {
                    tpnlWzdFtrNavigation.ColumnStyles[11].Width = 85;
                }
            }
            finally
            {
                if (screenGraphics != null)
                    screenGraphics.Dispose();
            }
        }

        /// <summary>
        /// public interface to call wizard next button (remote operation)
        /// </summary>
        public void ShowNextWizardPage()
        {
            // This lets code outside the form trigger the same navigation as a click on Next.
            this.btnNext_Click(this.btnNext, EventArgs.Empty);
        }


        /// <summary>
        /// public interface to move to the installation page (remote operation)
        /// </summary>
        public void ShowInstallationPage()
        {
            // The first argument is the index being left and the second is the target index. If
            // the move fails, Next is disabled so the user cannot advance.
            if (this.data.MoveToWizardPage(this.data.CurrentPageIndex, 2))
            {
                this.LoadCurrentPageView();
            }
            else
            {
                //disable navigation controls
                this.btnNext.Enabled = false;
            }
        }

        /// <summary>
        /// public interface to move to the links and information page (remote operation)
        /// </summary>
        public void ShowLinksAndInformationPage()
        {
            if (this.data.MoveToWizardPage(this.data.CurrentPageIndex, 1))
            {
                this.LoadCurrentPageView();
            }
            else
            {
                //disable navigation controls
                this.btnNext.Enabled = false;
            }
        }
        #endregion Internal Methods

        #region Winform Events
        /// <summary>
        /// get called before loading the form
        /// </summary>
        /// <param name="sender">subscribed owner</param>
        /// <param name="e">event arguments</param>
        private void FrmWizardBase_Load(object sender, EventArgs e)
        {
            BaseErr.Require(null != e);
            BaseErr.Require(null != sender);

            try
            {
                System.Version version = new System.Version(Application.ProductVersion);

                this.AppInfo = Utility.GetAppProductName() + " " + version.Major.ToString() + "." + version.Minor.ToString() + "." + version.Build.ToString() + " Build " + version.Revision.ToString();

                // Add icon
                this.Icon = RsrString.Logo_DRAVEVIO;

                //register OnRefreshNavigationControls event
                this.data.OnRefreshNavigationControls += new EventHandler<PageFooterStateChangedEventArgs>(this.data_OnRefreshNavigationControls);
                this.data.OnSetupCompleted += new EventHandler(this.data_OnSetupCompleted);

                // A run-once instance skips the earlier pages and steps forward until it reaches
                // the Setup page. The loop is bounded by the page count. If no Setup page is
                // reached, no view is loaded.
                if (this.data.IsRunOnceInstance)
                {
                    //load setup page
                    for (int pgNo = 0; pgNo < this.data.WzdPagesCount; pgNo++)
                    {
                        // Each successful move advances the current index, so the pages before
                        // Setup are passed over without being shown.
                        if (true == this.data.MoveToNextWizardPage())
                        {
                            if (WzCommon.WizardPageType.Setup == this.data.CurrentPageType)
                            {
                                // load Setup page
                                this.LoadCurrentPageView();
                                break;
                            }
                        }
                    }
                }
                else
                {
                    //load current page view
                    if (true == this.data.MoveToNextWizardPage())
                    {
                        this.LoadCurrentPageView();
                    }
                }

                // The form is raised to the front so that a wizard started from another process is
                // not left behind other windows.
                this.Activate();
                this.BringToFront();
            }
            catch (Exception ex)
            {
                BaseErr.HandleException("Failed to load wizard control!", ex);
            }
        }

        /// <summary>
        /// get called whenever there is a change in footer info
        /// </summary>
        /// <param name="sender">subscribed owner</param>
        /// <param name="e">Gets the footer navigation datastructure</param>
        private void data_OnRefreshNavigationControls(object sender, PageFooterStateChangedEventArgs e)
        {
            BaseErr.Require(null != e);
            BaseErr.Require(null != sender);
            
            try
            {
                // update footer information for changed page info
                this.UpdateFooterInfo(e.PageFooterInfo);
            }
            catch (Exception ex)
            {
                BaseErr.HandleException("Failed to update navigation control(s) state!", ex);
            }
        }

        /// <summary>
        /// get called, after setup job is done
        /// </summary>
        /// <param name="sender">subscribed owner</param>
        /// <param name="e">event arguments</param>
        private void data_OnSetupCompleted(object sender, EventArgs e)
        {
            BaseErr.Require(null != e);
            BaseErr.Require(null != sender);
            try
            {
                // When setup finishes, the wizard moves on exactly as if Next had been pressed.
                this.btnNext_Click(this.btnNext, e);
            }
            catch (Exception ex)
            {
                BaseErr.HandleException("Failed to notify setup progress completed state!", ex);
            }
        }

        /// <summary>
        /// get called whenever form resize happens
        /// </summary>
        /// <param name="sender">object/machine who raised the event</param>
        /// <param name="e">eventargs contained passed along for this event</param>
        private void FrmWizardBase_SizeChanged(object sender, EventArgs e)
        {
            BaseErr.Require(null != e);
            BaseErr.Require(null != sender);

            try
            {
                //always enable winform close button (X) if cancel button is enable
                Utility.EnableWinCloseButton(this.Handle, this.btnCancel.Enabled);
            }
            catch (Exception ex)
            {
                BaseErr.HandleException("Failed to update winform close button state during form resize!", ex);
            }
        }

        /// <summary>
        /// get called during form close event
        /// </summary>
        /// <param name="sender">subscribed owner</param>
        /// <param name="e">Gets the close reason</param>
        private void FrmWizardBase_FormClosing(object sender, FormClosingEventArgs e)
        {
            BaseErr.Require(null != e);
            BaseErr.Require(null != sender);

            try
            {
                string msg;

                DialogResult tmpDlgResult;

                //always allow shutdown activity if shutdown/restart/logoff reason
                if (CloseReason.WindowsShutDown == e.CloseReason)
                {
                    BaseErr.WriteToLog("Windows shutdown is triggered and application is closing...");

                    //do not show any confirmation box
                    this.data.SaveSetupResumedStatus();
                    e.Cancel = false;//dont cancel app
                    return;
                }
                // Closing is decided by the current page type. Early pages ask first, Download and
                // Setup never close here, and Finish launches follow-up processes and lets the
                // close proceed.
                switch(this.data.CurrentPageType)
                {
                    case WzCommon.WizardPageType.Welcome:
                    case WzCommon.WizardPageType.Start:
                    case WzCommon.WizardPageType.Options:
                        msg = string.Format(CultureInfo.CurrentUICulture, RsrString.Exit_AB_Installation);
                        tmpDlgResult = Utility.AskYesNoConfirmation(msg, this.Text, this);
                        // Only an explicit No keeps the wizard open. Any other answer lets the
                        // close continue.
                        if (DialogResult.No == tmpDlgResult)
                        {
                            e.Cancel = true;
                        }
                        break;
                    case WzCommon.WizardPageType.Download:
                        msg = RsrString.Abort_AB_Download_Process;
                        // While cancel is disabled, a close request only shows a wait message; the
                        // running work is not interrupted.
                        if (!btnCancel.Enabled)
                        {
                            msg = string.Format(CultureInfo.CurrentUICulture, RsrString.Wait_AB_Installation_Process);
                            Utility.DisplayMessage(msg, this.Text, this);
                        }
                        else
                        {
                            msg = string.Format(CultureInfo.CurrentUICulture, RsrString.Abort_AB_Download_Process);
                            tmpDlgResult = Utility.AskYesNoConfirmation(msg, this.Text, this);
                            if (DialogResult.Yes == tmpDlgResult)
                            {
                                // After confirming an abort, cancel, pause and the X button are
                                // disabled, so a further close attempt takes the wait-message
                                // branch instead of asking again.
                                btnCancel.Enabled = false;
                                btnPause.Enabled = false;
                                Utility.EnableWinCloseButton(this.Handle, this.btnCancel.Enabled);
                                // The running setup thread is told to stop instead of closing the
                                // form here.
                                this.data.PauseSetupRunningThread();
                            }
                        }
                        // Closing from the Download page is always cancelled. The form stays open
                        // while the background work winds down.
                        e.Cancel = true;
                        break;
                    case WzCommon.WizardPageType.Setup:
                        msg = RsrString.Abort_AB_Installation_Process;
                        if (!btnCancel.Enabled)
                        {
                            msg = string.Format(CultureInfo.CurrentUICulture, RsrString.Wait_AB_Installation_Process);
                            Utility.DisplayMessage(msg, this.Text, this);
                        }
                        else
                        {
                            msg = string.Format(CultureInfo.CurrentUICulture, RsrString.Abort_AB_Installation_Process);
                            tmpDlgResult = Utility.AskYesNoConfirmation(msg, this.Text, this);
                            if (DialogResult.Yes == tmpDlgResult)
                            {
                                btnCancel.Enabled = false;
                                btnPause.Enabled = false;
                                Utility.EnableWinCloseButton(this.Handle, this.btnCancel.Enabled);
                                this.data.PauseSetupRunningThread();
                            }
                        }
                        // As with Download, closing from the Setup page is always refused here,
                        // whatever the user answered.
                        e.Cancel = true;
                        break;
                    case WzCommon.WizardPageType.Finish:
                        // On the Finish page, the follow-up processes are launched and the form is
                        // allowed to close.
                        this.data.LaunchProcessesOnFinish();
                        break;
                    default:
                        // Any page type not listed fails the Require check, and the catch below
                        // handles it.
                        BaseErr.Require(false, string.Format(CultureInfo.CurrentUICulture, "The given pagetype: {0} is not handled programatically!", this.data.CurrentPageType.ToString()));
                        break;
                }
            }
            catch (Exception ex)
            {
                BaseErr.HandleException("Failed to close wizard application!", ex);
            }
        }

        #endregion

        #region WizarPage Events

        /// <summary>
        /// Reset To Default button event handler
        /// </summary>
        /// <param name="sender">subscribed owner</param>
        /// <param name="e">Gets the EventArgs data</param>
        private void btnResetToDefault_Click(object sender, EventArgs e)
        {
            BaseErr.Require(null != e);
            BaseErr.Require(null != sender);

            try
            {
                DialogResult dlgResult = Utility.AskYesNoConfirmation(RsrString.Info_Reset, this);
                if (DialogResult.Yes == dlgResult)
                {
                    // reset to default for current page
                    this.data.CurrentPageModel.ResetModelDataToDefault();
                    // The model is reset first and the view then reloads from it, so the page
                    // shows the default values.
                    this.data.CurrentPageView.LoadUIData();
                }
            }
            catch (Exception ex)
            {
                BaseErr.HandleException("Failed to reset page UI data in wizard control!", ex);
            }
        }

        /// <summary>
        /// Start button event hander
        /// </summary>
        /// <param name="sender">subscribed owner</param>
        /// <param name="e">Gets the event data</param>
        private void btnStart_Click(object sender, EventArgs e)
        {
            BaseErr.Require(null != e);
            BaseErr.Require(null != sender);

            try
            {
                //reset to origin
                this.data.ResetWizardPageIndex();

                //load first page
                if (true == this.data.MoveToNextWizardPage())
                {
                    // load view
                    this.LoadCurrentPageView();
                }
                else
                {
                    //disable navigation controls
                    this.btnPrevious.Enabled = false;
                    this.btnNext.Enabled = false;
                }
            }
            catch (Exception ex)
            {
                BaseErr.HandleException("Failed to load first page in wizard control!", ex);
            }
        }

        /// <summary>
        /// Previous button event handler
        /// </summary>
        /// <param name="sender">subscribed owner</param>
        /// <param name="e">Gets the event data</param>
        private void btnPrevious_Click(object sender, EventArgs e)
        {
            BaseErr.Require(null != e);
            BaseErr.Require(null != sender);

            try
            {
                // Going back to the start page jumps straight to index 0 instead of stepping back
                // one page.
                if (this.data.IsPreviousPageStart())
                {
                    //load first page
                    if (true == this.data.MoveToWizardPage(this.data.CurrentPageIndex, 0))//Start page index
                    {
                        // load view
                        this.LoadCurrentPageView();
                    }
                }
                else if (this.data.IsPreviousPageFinish())
                {
                    //load options page
                    if (true == this.data.MoveToWizardPage(this.data.CurrentPageIndex, 4))//Options page index
                    {
                        // load view
                        this.LoadCurrentPageView();
                    }
                }
                else
                {
                    //load previous page
                    if (true == this.data.MoveToPreviousWizardPage())
                    {
                        // load view
                        this.LoadCurrentPageView();
                    }
                    else
                    {
                        //disable navigation controls
                        this.btnPrevious.Enabled = false;
                    }
                }
            }
            catch (Exception ex)
            {
                BaseErr.HandleException("Failed to load previous page in wizard control!", ex);
            }
        }

        /// <summary>
        /// Next button event hander
        /// </summary>
        /// <param name="sender">subscribed owner</param>
        /// <param name="e">Gets the event data</param>
        private void btnNext_Click(object sender, EventArgs e)
        {
            BaseErr.Require(null != e);
            BaseErr.Require(null != sender);

            try
            {
                // Offline workflows leave the Download page straight for the Finish page. The
                // Finish model is marked as having skipped installation, and offline installation
                // data is copied once the view is loaded.
                if (this.data.CurrentPageType == WzCommon.WizardPageType.Download && (this.data.CurrentWzdWorkflowType == WzCommon.WizardWorkflowTypes.DownloadOnly || this.data.CurrentWzdWorkflowType == WzCommon.WizardWorkflowTypes.DownloadOnlyForAdditionalTools))
                {
                    // Every one of these skip loops is bounded by the page count, so a missing
                    // target page ends the loop without loading a view.
                    for (int pgNo = 0; pgNo < this.data.WzdPagesCount; pgNo++)
                    {
                        if (this.data.MoveToNextWizardPage())
                        {
                            if (WzCommon.WizardPageType.Finish == this.data.CurrentPageType)
                            {
                                // The flag is set on the Finish page model before its view loads,
                                // so the view and footer are set up for the skipped-installation
                                // case.
                                this.data.CurrentPageModel.IsInstallationPageSkipped = true;
                                this.LoadCurrentPageView();
                                ((Controls.FinishPageView)this.data.CurrentPageView).CopyOfflineInstallationData();
                                break;
                            }
                        }
                    }
                }
                else if (this.data.CurrentPageType == WzCommon.WizardPageType.Download && this.data.CurrentPageModel.IsInstallationPageSkipped)
                {
                    for (int pgNo = 0; pgNo < this.data.WzdPagesCount; pgNo++)
                    {
                        if (this.data.MoveToNextWizardPage())
                        {
                            if (WzCommon.WizardPageType.Finish == this.data.CurrentPageType)
                            {
                                this.data.CurrentPageModel.IsInstallationPageSkipped = true;
                                this.LoadCurrentPageView();
                                break;
                            }
                        }
                    }
                }
                else if ((typeof(OptionsPageModel) == this.data.CurrentPageModel.GetType()) && (CommandLineArgument.Instance.IsOfflineInstallation))
                {
                    for (int pgNo = 0; pgNo < this.data.WzdPagesCount; pgNo++)
                    {
                        if (this.data.MoveToNextWizardPage())
                        {
                            if (WzCommon.WizardPageType.Setup == this.data.CurrentPageType)
                            {
                                this.LoadCurrentPageView();
                                break;
                            }
                        }
                    }
                    
                }
                else if (true == this.data.MoveToNextWizardPage())
                {
                    //load next page
                    // load view
                    this.LoadCurrentPageView();
                }
                else
                {
                    //disable navigation controls
                    this.btnNext.Enabled = false;
                }
            }
            catch (Exception ex)
            {
                BaseErr.HandleException("Failed to load next page in wizard control!", ex);
            }
        }

        /// <summary>
        /// Cancel button event handler
        /// </summary>
        /// <param name="sender">subscribed owner</param>
        /// <param name="e">Gets the event data</param>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            BaseErr.Require(null != e);
            BaseErr.Require(null != sender);

            try
            {
                // Close() raises FormClosing, so cancelling goes through the same confirmation and
                // abort rules as the X button and the Escape key.
                this.Close();//to raise on close event
            }
            catch (Exception ex)
            {
                BaseErr.HandleException("Failed to close wizard control!", ex);
            }
        }
        
        /// <summary>
        /// Download button event handler
        /// </summary>
        /// <param name="sender">subscribed owner</param>
        /// <param name="e">Gets the event data</param>
        private void btnDownload_Click(object sender, EventArgs e)
        {
            BaseErr.Require(null != e);
            BaseErr.Require(null != sender);

            try
            {
                IsInstallationSkipped = true;
                if (true == this.data.MoveToNextWizardPage())
                {
                    //load next page
                    // load view
                    this.LoadCurrentPageView();
                }
            }
            catch (Exception ex)
            {
                BaseErr.HandleException("Failed to load download page in wizard control!", ex);
            }
        }

        /// <summary>
        /// pause/resume button
        /// </summary>
        /// <param name="sender">subscribed owner</param>
        /// <param name="e">Gets the event data</param>
        private void btnPause_Click(object sender, EventArgs e)
        {
            BaseErr.Require(null != e);
            BaseErr.Require(null != sender);

            try
            {
                // The pause state is read from the button text, so the text must equal the
                // Button_Pause resource exactly for a pause to be sent.
                if (btnPause.Text == RsrString.Button_Pause)
                {
                    this.data.PauseDownloadThread(true);
                }
                else
                {
                    this.data.PauseDownloadThread(false);
                }
                // The text flips after the thread call, so if that call throws, the button keeps
                // its old label.
                btnPause.Text = (btnPause.Text == RsrString.Button_Pause) ? RsrString.Button_Resume : RsrString.Button_Pause;
            }
            catch (Exception ex)
            {
                BaseErr.HandleException("Failed to load download page in wizard control!", ex);
            }
        }
        #endregion

  
    }
}
