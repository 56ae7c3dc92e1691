using System;
using System.IO;
using DRAVEVIO.TELRINIA.ABInstaller.Core.InstallerDB;
using DRAVEVIO.TELRINIA.ABInstaller.Install.Pages.View;
using DRAVEVIO.TELRINIA.ABInstaller.Install.UI.Properties;
using DRAVEVIO.TELRINIA.ABInstaller.Utilities;
using DRAVEVIO.TELRINIA.ABInstaller.Wizard.Common;
using Microsoft.Win32;

namespace DRAVEVIO.TELRINIA.ABInstaller.Install.Pages.Model
{
    /// <summary>
    /// The License page: the licence text and its acceptance.
    /// </summary>
    [WizardPageView(typeof(LicensePageView))]
    public class LicensePageModel : AbstractPageModel
    {
        private const string LicenseRegistryKey = @"Software\DRAVEVIO TELRINIA\AB Installer";
        private const string LicenseRegistryValue = "LicenseAccepted";

        public LicensePageModel(WizardWorkflowTypes workflowType)
            : base(workflowType)
        {
            PageTitle = Resources.LicensePage_Title;
            string licensePath = Path.Combine(InstallerDataMgr.Instance.OptionDescriptionScope ?? string.Empty, "License.txt");
            LicenseText = File.Exists(licensePath) ? File.ReadAllText(licensePath) : string.Empty;
            bool showLicenseAlways;
            bool.TryParse(Utility.GetValueFromAppSettings("ShowLicenseAlways"), out showLicenseAlways);
            ShowLicenseAlways = showLicenseAlways;
            using (RegistryKey key = Registry.CurrentUser.OpenSubKey(LicenseRegistryKey))
            {
                IsAcceptedLicense = null != key && "true".Equals(key.GetValue(LicenseRegistryValue) as string, StringComparison.OrdinalIgnoreCase);
            }
            IsEnableNextBtn = IsAcceptedLicense;
        }

        public string LicenseText { get; private set; }

        public bool IsAcceptedLicense { get; private set; }

        public bool ShowLicenseAlways { get; private set; }

        /// <summary>
        /// Accepting the licence enables Next.
        /// </summary>
        public void SetLicenseAccepted(bool isAccepted)
        {
            IsAcceptedLicense = isAccepted;
            IsEnableNextBtn = isAccepted;
            SetPageFooterBehavior();
        }

        public override void PrepareModelDataInSilentMode()
        {
            IsAcceptedLicense = true;
            IsEnableNextBtn = true;
        }

        /// <summary>
        /// Remembers in HKCU that the licence was accepted for an installation.
        /// </summary>
        public static void RememberAcceptedLicense()
        {
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(LicenseRegistryKey))
            {
                key.SetValue(LicenseRegistryValue, "true");
            }
        }
    }
}
