using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading;
using DRAVEVIO.TELRINIA.ABInstaller.Core.InstallerDB;
using DRAVEVIO.TELRINIA.ABInstaller.Utilities;
using DRAVEVIO.TELRINIA.ABInstaller.Wizard.Common;
using DRAVEVIO.TELRINIA.ABInstaller.Wizard.Common.XmlModel;

namespace DRAVEVIO.TELRINIA.ABInstaller.Install.Pages.Model
{
    /// <summary>
    /// A page that works through the selected options on a worker thread (Download, Installation).
    /// Progress and completion reach the UI thread through the page's control (Mono's WindowsFormsSynchronizationContext
    /// posts to the thread that made the process's first control, here the splash's, so it is not used).
    /// </summary>
    public abstract class SetupProgressPageModel : AbstractPageModel
    {
        private volatile bool isAbortRequested;
        private ISynchronizeInvoke uiThread;

        protected SetupProgressPageModel(WizardWorkflowTypes workflowType)
            : base(workflowType)
        {
            IsEnableBackBtn = false;
            IsEnableNextBtn = false;
            ProgressText = string.Empty;
        }

        /// <summary>
        /// Raised on the UI thread when the work is done or aborted.
        /// </summary>
        public event EventHandler OnSetupProgressCompleted;

        /// <summary>
        /// Raised on the UI thread when ProgressPercent or ProgressText changed.
        /// </summary>
        public event EventHandler OnProgressChanged;

        /// <summary>
        /// The model whose work finished last; the Finish page reads it when no page precedes it (silent mode).
        /// </summary>
        internal static SetupProgressPageModel LastCompleted { get; private set; }

        public XmlTvModel XmlTvModel { get; protected set; }
        public int ProgressPercent { get; private set; }
        public string ProgressText { get; private set; }
        public bool IsStarted { get; private set; }
        public bool IsCompleted { get; private set; }

        protected bool IsAbortRequested
        {
            get { return isAbortRequested; }
        }

        /// <summary>
        /// The option sets of this workflow: the additional tools or the main ones.
        /// </summary>
        protected IList<OptionSetDocument> WorkflowOptionSets
        {
            get
            {
                return WizardWorkflowTypes.WorkflowForAdditionalTools == WorkflowType || WizardWorkflowTypes.DownloadOnlyForAdditionalTools == WorkflowType
                    || WizardWorkflowTypes.AdditionalTools == WorkflowType
                    ? InstallerDataMgr.Instance.GetAllAdditionalOptionSets()
                    : InstallerDataMgr.Instance.GetAllOptionSets();
            }
        }

        /// <summary>
        /// Starts the work on a worker thread, once; its events reach the thread of the given control.
        /// </summary>
        public void StartWork(ISynchronizeInvoke uiControl)
        {
            if (IsStarted)
                return;
            IsStarted = true;
            uiThread = uiControl;
            Thread worker = new Thread(() =>
            {
                RunWork();
                RunOnUIContext(() =>
                {
                    EventHandler handler = OnSetupProgressCompleted;
                    if (null != handler)
                        handler(this, EventArgs.Empty);
                });
            });
            worker.IsBackground = true;
            worker.Start();
        }

        /// <summary>
        /// Silent mode: the same work, on this thread.
        /// </summary>
        public override void PrepareModelDataInSilentMode()
        {
            IsStarted = true;
            RunWork();
        }

        /// <summary>
        /// Asks the work to stop; the page is then aborted and the installation skipped.
        /// </summary>
        public virtual void PauseSetupRunningProcess()
        {
            isAbortRequested = true;
            IsSetupProcessAborted = true;
            IsInstallationPageSkipped = true;
        }

        protected void ReportProgress(int percent, string text)
        {
            ProgressPercent = percent;
            ProgressText = text;
            ErrorBase.WriteToLog(text);
            RunOnUIContext(() =>
            {
                EventHandler handler = OnProgressChanged;
                if (null != handler)
                    handler(this, EventArgs.Empty);
            });
        }

        protected abstract void DoWork();

        private void RunOnUIContext(Action action)
        {
            if (null != uiThread && uiThread.InvokeRequired)
                uiThread.BeginInvoke(action, null);
            else
                action();
        }

        private void RunWork()
        {
            try
            {
                DoWork();
            }
            catch (Exception ex)
            {
                ErrorBase.WriteToLog(PageTitle + " failed: " + ex);
            }
            IsCompleted = true;
            LastCompleted = this;
        }
    }
}
