namespace DRAVEVIO.TELRINIA.ABInstaller.Wizard.Common
{
    /// <summary>
    /// The kinds of wizard pages; the position names used by WizardPagesList are aliases of them.
    /// </summary>
    public enum WizardPageType
    {
        NotSelected,
        Welcome,
        Start,
        Options,
        Download,
        Setup,
        Finish,
        FirstPage = Start,
        IntermediatePage = Options,
        DownloadPage = Download,
        ProcessingPage = Setup,
        Installation = Setup,
        LastPage = Finish
    }
}
