using System;
using System.Drawing;
using System.Windows.Forms;
using DRAVEVIO.TELRINIA.ABInstaller.Install.Pages.Model;
using DRAVEVIO.TELRINIA.ABInstaller.Install.UI.Properties;
using DRAVEVIO.TELRINIA.ABInstaller.Wizard.Common;

namespace DRAVEVIO.TELRINIA.ABInstaller.Install.Pages.View
{
    /// <summary>
    /// The Start page: one choice per offered workflow.
    /// </summary>
    public class StartPageView : UserControl, IWizardPageView
    {
        private readonly StartPageNewModel model;
        private FlowLayoutPanel pnlWorkflows;

        public StartPageView(StartPageNewModel model)
        {
            this.model = model;
            InitializeComponent();
            LoadUIData();
        }

        private void InitializeComponent()
        {
            Label lblTitle = new Label { Text = Resources.SplashFormText, Font = new Font(Font.FontFamily, 16F, FontStyle.Bold), AutoSize = true, Location = new Point(30, 30) };
            Label lblChoose = new Label { Text = Resources.StartPage_Choose, AutoSize = true, Location = new Point(30, 80) };
            pnlWorkflows = new FlowLayoutPanel { FlowDirection = FlowDirection.TopDown, Location = new Point(45, 110), Size = new Size(500, 180) };
            Controls.AddRange(new Control[] { pnlWorkflows, lblTitle, lblChoose });
            BackColor = SystemColors.Window;
        }

        public void LoadUIData()
        {
            pnlWorkflows.Controls.Clear();
            foreach (WizardWorkflowTypes workflow in model.AvailableWorkflows)
            {
                RadioButton rbWorkflow = new RadioButton
                {
                    Text = WorkflowText(workflow),
                    Tag = workflow,
                    AutoSize = true,
                    Checked = workflow == model.SelectedWorkflow
                };
                rbWorkflow.CheckedChanged += rbWorkflow_CheckedChanged;
                pnlWorkflows.Controls.Add(rbWorkflow);
            }
        }

        private static string WorkflowText(WizardWorkflowTypes workflow)
        {
            switch (workflow)
            {
                case WizardWorkflowTypes.OnlineInstallation:
                    return Resources.Workflow_OnlineInstallation;
                case WizardWorkflowTypes.DownloadOnly:
                    return Resources.Workflow_DownloadOnly;
                case WizardWorkflowTypes.WorkflowForAdditionalTools:
                    return Resources.Workflow_WorkflowForAdditionalTools;
                case WizardWorkflowTypes.DownloadOnlyForAdditionalTools:
                    return Resources.Workflow_DownloadOnlyForAdditionalTools;
                case WizardWorkflowTypes.AdditionalTools:
                    return Resources.Workflow_AdditionalTools;
                default:
                    return Resources.Workflow_OfflineInstallation;
            }
        }

        public void SaveUIData()
        {
        }

        private void rbWorkflow_CheckedChanged(object sender, EventArgs e)
        {
            RadioButton rbWorkflow = (RadioButton)sender;
            if (rbWorkflow.Checked)
                model.SelectWorkflow((WizardWorkflowTypes)rbWorkflow.Tag);
        }
    }
}
