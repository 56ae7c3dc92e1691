using System;
using System.Windows.Forms;
using DRAVEVIO.TELRINIA.ABInstaller.Install.Pages.Model;
using DRAVEVIO.TELRINIA.ABInstaller.Wizard.Common.XmlModel;

namespace DRAVEVIO.TELRINIA.ABInstaller.Install.Pages.View
{
    /// <summary>
    /// The controls of a page that works through the options: the current step, a progress bar and the
    /// status tree. The model's work starts when the page is first shown.
    /// </summary>
    internal class SetupProgressControls
    {
        private readonly SetupProgressPageModel model;
        private readonly UserControl page;
        private readonly Label lblProgress;
        private readonly ProgressBar pbProgress;
        private readonly TreeView tvStatus;

        public SetupProgressControls(UserControl page, SetupProgressPageModel model)
        {
            this.page = page;
            this.model = model;
            lblProgress = new Label { Dock = DockStyle.Top, Height = 30 };
            pbProgress = new ProgressBar { Dock = DockStyle.Top, Height = 24 };
            tvStatus = new TreeView { Dock = DockStyle.Fill };
            page.Controls.Add(tvStatus);
            page.Controls.Add(pbProgress);
            page.Controls.Add(lblProgress);
            page.Padding = new Padding(10);
            page.Load += page_Load;
            model.OnProgressChanged += model_OnProgressChanged;
            page.Disposed += (sender, e) => model.OnProgressChanged -= model_OnProgressChanged;
        }

        /// <summary>
        /// Fills a tree view with the option sets, their options and each option's status.
        /// </summary>
        public static void FillStatusTree(TreeView treeView, XmlTvModel statusTree)
        {
            treeView.BeginUpdate();
            treeView.Nodes.Clear();
            if (null != statusTree)
            {
                foreach (OptionSetDocument optionSet in statusTree.OptionSets)
                {
                    TreeNode setNode = treeView.Nodes.Add(optionSet.Name);
                    foreach (OptionItem option in optionSet.Options)
                        setNode.Nodes.Add(option.Name + " " + option.Version + ": " + option.Status);
                }
            }
            treeView.ExpandAll();
            treeView.EndUpdate();
        }

        public void Refresh()
        {
            lblProgress.Text = model.ProgressText;
            pbProgress.Value = Math.Max(0, Math.Min(100, model.ProgressPercent));
            FillStatusTree(tvStatus, model.XmlTvModel);
        }

        private void page_Load(object sender, EventArgs e)
        {
            Refresh();
            model.StartWork(page);
        }

        private void model_OnProgressChanged(object sender, EventArgs e)
        {
            if (!page.IsDisposed)
                Refresh();
        }
    }
}
