using System.Windows.Forms;
using DRAVEVIO.TELRINIA.ABInstaller.Install.Pages.Model;
using DRAVEVIO.TELRINIA.ABInstaller.Install.UI.Properties;
using DRAVEVIO.TELRINIA.ABInstaller.Wizard.Common;
using DRAVEVIO.TELRINIA.ABInstaller.Wizard.Common.XmlModel;

namespace DRAVEVIO.TELRINIA.ABInstaller.Install.Pages.View
{
    /// <summary>
    /// The Options page: the option sets as a tree with check boxes; installed options are marked.
    /// </summary>
    public class OptionsPageView : UserControl, IWizardPageView
    {
        private readonly OptionsPageModel model;
        private TreeView tvOptions;
        private bool isLoading;

        public OptionsPageView(OptionsPageModel model)
        {
            this.model = model;
            InitializeComponent();
            LoadUIData();
        }

        private void InitializeComponent()
        {
            tvOptions = new TreeView { CheckBoxes = true, Dock = DockStyle.Fill };
            tvOptions.AfterCheck += tvOptions_AfterCheck;
            Controls.Add(tvOptions);
            Padding = new Padding(10);
        }

        public void LoadUIData()
        {
            isLoading = true;
            tvOptions.Nodes.Clear();
            foreach (OptionSetDocument optionSet in model.OptionSets)
            {
                TreeNode setNode = tvOptions.Nodes.Add(optionSet.Name);
                bool isAllSelected = true;
                foreach (OptionItem option in optionSet.Options)
                {
                    string text = option.Name + " " + option.Version + (option.IsInstalled ? " " + Resources.OptionsPage_Installed : string.Empty);
                    TreeNode optionNode = new TreeNode(text) { Tag = option, Checked = option.IsSelected };
                    setNode.Nodes.Add(optionNode);
                    isAllSelected &= option.IsSelected;
                }
                setNode.Checked = isAllSelected && 0 < optionSet.Options.Count;
            }
            tvOptions.ExpandAll();
            isLoading = false;
        }

        public void SaveUIData()
        {
            foreach (TreeNode setNode in tvOptions.Nodes)
                foreach (TreeNode optionNode in setNode.Nodes)
                    ((OptionItem)optionNode.Tag).IsSelected = optionNode.Checked;
        }

        private void tvOptions_AfterCheck(object sender, TreeViewEventArgs e)
        {
            if (isLoading)
                return;
            OptionItem option = e.Node.Tag as OptionItem;
            if (null != option)
            {
                model.SetOptionSelected(option, e.Node.Checked);
                return;
            }
            // An option set's box checks or clears all its options.
            foreach (TreeNode optionNode in e.Node.Nodes)
                optionNode.Checked = e.Node.Checked;
        }
    }
}
