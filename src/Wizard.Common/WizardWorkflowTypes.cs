namespace DRAVEVIO.TELRINIA.ABInstaller.Wizard.Common
{
    /// <summary>
    /// The workflows of the wizard. FrmWizardBaseData iterates every value, so each one is a case of its own.
    /// </summary>
    public enum WizardWorkflowTypes
    {
        NotSelected,
        OnlineInstallation,
        DownloadOnly,
        OfflineInstallation,
        WorkflowForAdditionalTools,
        DownloadOnlyForAdditionalTools,
        OfflineForAdditionalTools,
        AdditionalTools,
        Modify,
        Repair,
        Uninstall
    }
}
