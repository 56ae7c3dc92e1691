using System;
using System.Collections.Generic;
using DRAVEVIO.TELRINIA.ABInstaller.Install.Pages.View;
using DRAVEVIO.TELRINIA.ABInstaller.Install.UI.Properties;
using DRAVEVIO.TELRINIA.ABInstaller.Wizard.Common;

namespace DRAVEVIO.TELRINIA.ABInstaller.Install.Pages.Model
{
    /// <summary>
    /// The Start page: the choice of workflow.
    /// </summary>
    [WizardPageView(typeof(StartPageView))]
    public class StartPageNewModel : AbstractPageModel
    {
        private static readonly WizardWorkflowTypes[] onlineWorkflows =
        {
            WizardWorkflowTypes.OnlineInstallation,
            WizardWorkflowTypes.DownloadOnly,
            WizardWorkflowTypes.WorkflowForAdditionalTools,
            WizardWorkflowTypes.DownloadOnlyForAdditionalTools
        };

        public StartPageNewModel(WizardWorkflowTypes workflowType)
            : base(workflowType)
        {
            PageTitle = Resources.StartPage_Title;
            SelectedWorkflow = workflowType;
            IsEnableBackBtn = false;
            IsEnableNextBtn = WizardWorkflowTypes.NotSelected != workflowType;
        }

        /// <summary>
        /// Raised when the user chooses another workflow.
        /// </summary>
        public event EventHandler<WorkflowSelectionChangedEventArgs> OnWzdWorkflowSelectionChanged;

        public WizardWorkflowTypes SelectedWorkflow { get; private set; }

        /// <summary>
        /// The workflows offered: all online ones when started from the online family, else the fixed one.
        /// </summary>
        public IList<WizardWorkflowTypes> AvailableWorkflows
        {
            get
            {
                bool isOnlineFamily = WizardWorkflowTypes.NotSelected == WorkflowType || Array.IndexOf(onlineWorkflows, WorkflowType) >= 0;
                return isOnlineFamily ? onlineWorkflows : new[] { WorkflowType };
            }
        }

        /// <summary>
        /// Chooses a workflow: tells the wizard, then refreshes the footer.
        /// </summary>
        public void SelectWorkflow(WizardWorkflowTypes workflowType)
        {
            if (workflowType == SelectedWorkflow)
                return;
            SelectedWorkflow = workflowType;
            IsEnableNextBtn = true;
            EventHandler<WorkflowSelectionChangedEventArgs> handler = OnWzdWorkflowSelectionChanged;
            if (null != handler)
                handler(this, new WorkflowSelectionChangedEventArgs(workflowType));
            SetPageFooterBehavior();
        }
    }
}
