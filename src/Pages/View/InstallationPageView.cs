using System.Windows.Forms;
using DRAVEVIO.TELRINIA.ABInstaller.Install.Pages.Model;
using DRAVEVIO.TELRINIA.ABInstaller.Wizard.Common;

namespace DRAVEVIO.TELRINIA.ABInstaller.Install.Pages.View
{
    /// <summary>
    /// The Installation page: progress and status of each selected option; the work starts when the page is first shown.
    /// </summary>
    public class InstallationPageView : UserControl, IWizardPageView
    {
        private readonly InstallationPageModel model;
        private SetupProgressControls progressControls;

        public InstallationPageView(InstallationPageModel model)
        {
            this.model = model;
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            progressControls = new SetupProgressControls(this, model);
        }

        public void LoadUIData()
        {
            progressControls.Refresh();
        }

        public void SaveUIData()
        {
        }
    }
}
