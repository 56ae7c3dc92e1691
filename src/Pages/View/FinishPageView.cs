using System.Windows.Forms;
using DRAVEVIO.TELRINIA.ABInstaller.Install.Pages.Model;
using DRAVEVIO.TELRINIA.ABInstaller.Install.UI.Properties;
using DRAVEVIO.TELRINIA.ABInstaller.Wizard.Common;

namespace DRAVEVIO.TELRINIA.ABInstaller.Install.Pages.View
{
    /// <summary>
    /// The Finish page: the result and the status tree of the page before.
    /// </summary>
    public class FinishPageView : UserControl, IWizardPageView
    {
        private readonly FinishPageModel model;
        private Label lblResult;
        private TreeView tvStatus;

        public FinishPageView(FinishPageModel model)
        {
            this.model = model;
            InitializeComponent();
            LoadUIData();
        }

        private void InitializeComponent()
        {
            lblResult = new Label { Dock = DockStyle.Top, Height = 90 };
            tvStatus = new TreeView { Dock = DockStyle.Fill };
            Controls.Add(tvStatus);
            Controls.Add(lblResult);
            Padding = new Padding(10);
        }

        public void LoadUIData()
        {
            lblResult.Text = model.ResultText;
            SetupProgressControls.FillStatusTree(tvStatus, model.XmlTvModel);
        }

        public void SaveUIData()
        {
        }

        /// <summary>
        /// Download-only workflows: writes the offline kit, unless the download was aborted.
        /// </summary>
        public void CopyOfflineInstallationData()
        {
            string kitFolder = model.WriteOfflineInstallationData();
            if (null != kitFolder)
                lblResult.Text = model.ResultText + System.Environment.NewLine + string.Format(Resources.FinishPage_OfflineKit, kitFolder);
        }
    }
}
