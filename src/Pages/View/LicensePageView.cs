using System;
using System.Windows.Forms;
using DRAVEVIO.TELRINIA.ABInstaller.Install.Pages.Model;
using DRAVEVIO.TELRINIA.ABInstaller.Install.UI.Properties;
using DRAVEVIO.TELRINIA.ABInstaller.Wizard.Common;

namespace DRAVEVIO.TELRINIA.ABInstaller.Install.Pages.View
{
    /// <summary>
    /// The License page: the licence text and the check box that accepts it.
    /// </summary>
    public class LicensePageView : UserControl, IWizardPageView
    {
        private readonly LicensePageModel model;
        private TextBox txtLicense;
        private CheckBox chkAccept;

        public LicensePageView(LicensePageModel model)
        {
            this.model = model;
            InitializeComponent();
            LoadUIData();
        }

        private void InitializeComponent()
        {
            txtLicense = new TextBox { Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Vertical, Dock = DockStyle.Fill };
            chkAccept = new CheckBox { Text = Resources.LicensePage_Accept, Dock = DockStyle.Bottom, Height = 30 };
            chkAccept.CheckedChanged += chkAccept_CheckedChanged;
            Controls.Add(txtLicense);
            Controls.Add(chkAccept);
            Padding = new Padding(10);
        }

        public void LoadUIData()
        {
            txtLicense.Text = model.LicenseText.Replace("\r\n", "\n").Replace("\n", Environment.NewLine);
            chkAccept.Checked = model.IsAcceptedLicense;
        }

        public void SaveUIData()
        {
        }

        private void chkAccept_CheckedChanged(object sender, EventArgs e)
        {
            if (chkAccept.Checked != model.IsAcceptedLicense)
                model.SetLicenseAccepted(chkAccept.Checked);
        }
    }
}
