using System.Collections.Generic;
using System.Linq;
using DRAVEVIO.TELRINIA.ABInstaller.Install.Pages.View;
using DRAVEVIO.TELRINIA.ABInstaller.Install.UI.Properties;
using DRAVEVIO.TELRINIA.ABInstaller.Wizard.Common;
using DRAVEVIO.TELRINIA.ABInstaller.Wizard.Common.XmlModel;

namespace DRAVEVIO.TELRINIA.ABInstaller.Install.Pages.Model
{
    /// <summary>
    /// The Options page: which options of the option sets to take.
    /// </summary>
    [WizardPageView(typeof(OptionsPageView))]
    public class OptionsPageModel : AbstractPageModel
    {
        public OptionsPageModel(IList<OptionSetDocument> optionSets, WizardWorkflowTypes workflowType)
            : base(workflowType)
        {
            PageTitle = Resources.OptionsPage_Title;
            OptionSets = optionSets ?? new List<OptionSetDocument>();
            UpdateNextButton();
        }

        public IList<OptionSetDocument> OptionSets { get; private set; }

        /// <summary>
        /// Selects or clears an option; Next is enabled while any option is selected.
        /// </summary>
        public void SetOptionSelected(OptionItem option, bool isSelected)
        {
            option.IsSelected = isSelected;
            UpdateNextButton();
            SetPageFooterBehavior();
        }

        public override void ResetModelDataToDefault()
        {
            foreach (OptionItem option in OptionSets.SelectMany(set => set.Options))
                option.IsSelected = option.IsDefault;
            UpdateNextButton();
        }

        public override void PrepareModelDataInSilentMode()
        {
            ResetModelDataToDefault();
        }

        private void UpdateNextButton()
        {
            IsEnableNextBtn = OptionSets.Any(set => set.SelectedOptions.Any());
        }
    }
}
