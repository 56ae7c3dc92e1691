using System;
using System.Drawing;

namespace DRAVEVIO.TELRINIA.ABInstaller.Wizard.Common
{
    /// <summary>
    /// A page view: fills its controls from its model and writes them back.
    /// </summary>
    public interface IWizardPageView
    {
        void LoadUIData();
        void SaveUIData();
    }

    /// <summary>
    /// What the wizard header shows for a page.
    /// </summary>
    public interface IWizardPageHeaderInfo
    {
        string PageTitle { get; }
        Image BannerImage { get; }
    }

    /// <summary>
    /// What the wizard footer shows for a page.
    /// </summary>
    public interface IWizardPageFooterInfo
    {
        bool IsEnableBackBtn { get; }
        bool IsVisibleBackBtn { get; }
        string BackBtnText { get; }
        bool IsEnableNextBtn { get; }
        bool IsVisibleNextBtn { get; }
        string NextBtnText { get; }
        bool IsEnableCancelBtn { get; }
        bool IsVisibleCancelBtn { get; }
        string CancelBtnText { get; }
        bool IsEnablePauseResumeBtn { get; }
        string PauseResumeBtnText { get; }
        bool IsVisibleNavigationBar { get; }
    }

    /// <summary>
    /// Names the view type that shows a page model.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = false)]
    public sealed class WizardPageViewAttribute : Attribute
    {
        public WizardPageViewAttribute(Type viewObjType)
        {
            ViewObjType = viewObjType;
        }

        public Type ViewObjType { get; private set; }
    }

    public class PageFooterStateChangedEventArgs : EventArgs
    {
        public PageFooterStateChangedEventArgs(IWizardPageFooterInfo pageFooterInfo)
        {
            PageFooterInfo = pageFooterInfo;
        }

        public IWizardPageFooterInfo PageFooterInfo { get; private set; }
    }

    public class WorkflowSelectionChangedEventArgs : EventArgs
    {
        public WorkflowSelectionChangedEventArgs(WizardWorkflowTypes workFlowType)
        {
            WorkFlowType = workFlowType;
        }

        public WizardWorkflowTypes WorkFlowType { get; private set; }
    }
}
