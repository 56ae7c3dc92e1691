using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading;
using DRAVEVIO.TELRINIA.ABInstaller.Core.InstallerDB;
using DRAVEVIO.TELRINIA.ABInstaller.Install.Pages.View;
using DRAVEVIO.TELRINIA.ABInstaller.Install.UI.Properties;
using DRAVEVIO.TELRINIA.ABInstaller.Utilities;
using DRAVEVIO.TELRINIA.ABInstaller.Wizard.Common;
using DRAVEVIO.TELRINIA.ABInstaller.Wizard.Common.XmlModel;

namespace DRAVEVIO.TELRINIA.ABInstaller.Install.Pages.Model
{
    /// <summary>
    /// The Download page: fetches the package of each selected option into the package scope.
    /// </summary>
    [WizardPageView(typeof(DownloadPageView))]
    public class DownloadPageModel : SetupProgressPageModel
    {
        private readonly ManualResetEvent resumed = new ManualResetEvent(true);
        private volatile WebRequest runningDownload;

        public DownloadPageModel(WizardWorkflowTypes workflowType)
            : base(workflowType)
        {
            PageTitle = Resources.DownloadPage_Title;
        }

        public override bool IsDownloadPage
        {
            get { return true; }
        }

        /// <summary>
        /// Holds the worker before its next package.
        /// </summary>
        public void Pause()
        {
            resumed.Reset();
        }

        public void Resume()
        {
            resumed.Set();
        }

        public override void PauseSetupRunningProcess()
        {
            base.PauseSetupRunningProcess();
            resumed.Set();
            WebRequest request = runningDownload;
            if (null != request)
                request.Abort();
        }

        protected override void DoWork()
        {
            XmlTvModel = new XmlTvModel(WorkflowOptionSets);
            string packageScopePath = InstallerDataMgr.Instance.PackageScopePath;
            Directory.CreateDirectory(packageScopePath);
            OptionItem[] options = XmlTvModel.Options.ToArray();
            for (int index = 0; index < options.Length; index++)
            {
                resumed.WaitOne();
                OptionItem option = options[index];
                if (IsAbortRequested)
                {
                    option.Status = OptionStatus.Skipped;
                    continue;
                }
                ReportProgress(index * 100 / options.Length, string.Format(Resources.DownloadPage_Downloading, option.Name));
                try
                {
                    ErrorBase.Require(!string.IsNullOrEmpty(option.Url), "The option has no package URL.");
                    runningDownload = WebRequest.Create(new Uri(option.Url));
                    using (WebResponse response = runningDownload.GetResponse())
                    using (Stream source = response.GetResponseStream())
                    using (FileStream target = File.Create(Path.Combine(packageScopePath, option.Package)))
                    {
                        source.CopyTo(target);
                    }
                    option.Status = OptionStatus.Downloaded;
                }
                catch (Exception ex)
                {
                    // An abort cancels the running download.
                    option.Status = IsAbortRequested ? OptionStatus.Skipped : OptionStatus.Failed;
                    ErrorBase.WriteToLog(string.Format(Resources.DownloadPage_Failed, option.Name, ex.GetBaseException().Message));
                }
                finally
                {
                    runningDownload = null;
                }
            }
            ReportProgress(100, IsAbortRequested ? Resources.DownloadPage_Aborted : Resources.DownloadPage_Done);
        }
    }
}
