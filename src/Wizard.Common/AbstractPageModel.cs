/*
 * Holds the state every wizard page shares: its workflow, its page type, a link to the page shown
 * before it, its title and banner, and the visibility, enabled state and captions of the footer's
 * Back, Next, Cancel and Pause/Resume buttons. The constructor shows and enables Back, Next,
 * Cancel and the navigation bar, and loads the captions from resources. Pause/Resume starts
 * disabled because its flag is left at false. Derived pages change these values through the
 * protected setters. They then call SetPageFooterBehavior, which hands this model to the
 * subscriber of OnPageFooterStateChanged in the event arguments.
 */
using System;
using System.Drawing;
using DRAVEVIO.TELRINIA.ABInstaller.Install.UI.Properties;

namespace DRAVEVIO.TELRINIA.ABInstaller.Wizard.Common
{
    /// <summary>
    /// Base of every wizard page model: its place in the page list, header and footer values.
    /// </summary>
    public abstract class AbstractPageModel : IWizardPageHeaderInfo, IWizardPageFooterInfo
    {
        /// <summary>
        /// Never null, because the setter turns null into an empty string.
        /// </summary>
        private string pageTitle = string.Empty;

        protected AbstractPageModel(WizardWorkflowTypes workflowType)
        {
            WorkflowType = workflowType;
            IsVisibleBackBtn = true;
            IsEnableBackBtn = true;
            IsVisibleNextBtn = true;
            IsEnableNextBtn = true;
            IsVisibleCancelBtn = true;
            IsEnableCancelBtn = true;
            IsVisibleNavigationBar = true;
            BackBtnText = Resources.btnPreviousText;
            NextBtnText = Resources.btnNextText;
            CancelBtnText = Resources.BtnCancel;
            PauseResumeBtnText = Resources.Button_Pause;
        }

        public event EventHandler<PageFooterStateChangedEventArgs> OnPageFooterStateChanged;

        public WizardWorkflowTypes WorkflowType { get; private set; }
        public WizardPageType PageType { get; set; }
        public AbstractPageModel PreviousModel { get; set; }
        public virtual bool IsDownloadPage { get { return false; } }
        public virtual bool IsProcessingPage { get { return false; } }
        public bool IsSetupProcessAborted { get; protected set; }
        public bool IsInstallationPageSkipped { get; set; }

        public string PageTitle
        {
            get { return pageTitle; }
            protected set { pageTitle = value ?? string.Empty; }
        }

        public Image BannerImage { get; protected set; }

        public bool IsEnableBackBtn { get; protected set; }
        public bool IsVisibleBackBtn { get; protected set; }
        public string BackBtnText { get; protected set; }
        public bool IsEnableNextBtn { get; protected set; }
        public bool IsVisibleNextBtn { get; protected set; }
        public string NextBtnText { get; protected set; }
        public bool IsEnableCancelBtn { get; protected set; }
        public bool IsVisibleCancelBtn { get; protected set; }
        public string CancelBtnText { get; protected set; }
        public bool IsEnablePauseResumeBtn { get; protected set; }
        public string PauseResumeBtnText { get; protected set; }
        public bool IsVisibleNavigationBar { get; protected set; }

        /// <summary>
        /// Tells the wizard this page's footer values.
        /// </summary>
        public void SetPageFooterBehavior()
        {
            // The delegate is copied to a local before the null check. A handler removed by
            // another thread between the check and the call then can't cause a
            // NullReferenceException.
            EventHandler<PageFooterStateChangedEventArgs> handler = OnPageFooterStateChanged;
            if (null != handler)
            {
                handler(this, new PageFooterStateChangedEventArgs(this));
            }
        }

        /// <summary>
        /// These hooks are empty by default, so a page that doesn't override them does nothing on
        /// reset or in silent mode.
        /// </summary>
        public virtual void ResetModelDataToDefault()
        {
        }

        public virtual void PrepareModelDataInSilentMode()
        {
        }
    }
}
