namespace DRAVEVIO.TELRINIA.ABInstaller.Install.UI
{
    public partial class FrmWizardBase
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmWizardBase));
            this.btnPrevious = new System.Windows.Forms.Button();
            this.tpnlWzdFtrNavigation = new System.Windows.Forms.TableLayoutPanel();
            this.btnNext = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.elementHostDescription = new System.Windows.Forms.Integration.ElementHost();
            this.actionDescriptions1 = new DRAVEVIO.TELRINIA.ABInstaller.Install.Pages.View.ActionDescriptions();
            this.btnPause = new System.Windows.Forms.Button();
            this.lblWzdFtrSeparator = new System.Windows.Forms.Label();
            this.tpnlWzdBase = new System.Windows.Forms.TableLayoutPanel();
            this.tpnlWzdHeader = new System.Windows.Forms.TableLayoutPanel();
            this.picWzdHdrBanner = new System.Windows.Forms.PictureBox();
            this.lblVersion = new System.Windows.Forms.Label();
            this.lblWzdHdrSeparator = new System.Windows.Forms.Label();
            this.tpnlWzdFtrNavigation.SuspendLayout();
            this.tpnlWzdBase.SuspendLayout();
            this.tpnlWzdHeader.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picWzdHdrBanner)).BeginInit();
            this.SuspendLayout();
            // 
            // btnPrevious
            // 
            this.btnPrevious.BackColor = System.Drawing.SystemColors.ButtonFace;
            resources.ApplyResources(this.btnPrevious, "btnPrevious");
            this.btnPrevious.Name = "btnPrevious";
            this.btnPrevious.Text = DRAVEVIO.TELRINIA.ABInstaller.Install.UI.Properties.Resources.btnPreviousText;
            this.btnPrevious.UseVisualStyleBackColor = false;
            this.btnPrevious.Click += new System.EventHandler(this.btnPrevious_Click);
            // 
            // tpnlWzdFtrNavigation
            // 
            this.tpnlWzdFtrNavigation.BackgroundImage = DRAVEVIO.TELRINIA.ABInstaller.Install.UI.Properties.Resources.Footer;
            resources.ApplyResources(this.tpnlWzdFtrNavigation, "tpnlWzdFtrNavigation");
            this.tpnlWzdFtrNavigation.Controls.Add(this.btnNext, 7, 1);
            this.tpnlWzdFtrNavigation.Controls.Add(this.btnCancel, 11, 1);
            this.tpnlWzdFtrNavigation.Controls.Add(this.elementHostDescription, 0, 1);
            this.tpnlWzdFtrNavigation.Controls.Add(this.btnPause, 9, 1);
            this.tpnlWzdFtrNavigation.Controls.Add(this.btnPrevious, 5, 1);
            this.tpnlWzdFtrNavigation.Name = "tpnlWzdFtrNavigation";
            // 
            // btnNext
            // 
            this.btnNext.BackColor = System.Drawing.SystemColors.ButtonFace;
            resources.ApplyResources(this.btnNext, "btnNext");
            this.btnNext.Name = "btnNext";
            this.btnNext.Text = DRAVEVIO.TELRINIA.ABInstaller.Install.UI.Properties.Resources.btnNextText;
            this.btnNext.UseVisualStyleBackColor = false;
            this.btnNext.Click += new System.EventHandler(this.btnNext_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.BackColor = System.Drawing.SystemColors.ButtonFace;
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Text = DRAVEVIO.TELRINIA.ABInstaller.Install.UI.Properties.Resources.BtnCancel;
            this.btnCancel.UseVisualStyleBackColor = false;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // elementHostDescription
            // 
            this.elementHostDescription.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.elementHostDescription, "elementHostDescription");
            this.elementHostDescription.Name = "elementHostDescription";
            this.tpnlWzdFtrNavigation.SetRowSpan(this.elementHostDescription, 2);
            this.elementHostDescription.Child = this.actionDescriptions1;
            // 
            // btnPause
            // 
            this.btnPause.BackColor = System.Drawing.SystemColors.ButtonFace;
            resources.ApplyResources(this.btnPause, "btnPause");
            this.btnPause.Name = "btnPause";
            this.btnPause.Text = DRAVEVIO.TELRINIA.ABInstaller.Install.UI.Properties.Resources.btnPauseText;
            this.btnPause.UseVisualStyleBackColor = false;
            this.btnPause.Click += new System.EventHandler(this.btnPause_Click);
            // 
            // lblWzdFtrSeparator
            // 
            resources.ApplyResources(this.lblWzdFtrSeparator, "lblWzdFtrSeparator");
            this.lblWzdFtrSeparator.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblWzdFtrSeparator.Name = "lblWzdFtrSeparator";
            // 
            // tpnlWzdBase
            // 
            this.tpnlWzdBase.BackColor = System.Drawing.SystemColors.Window;
            resources.ApplyResources(this.tpnlWzdBase, "tpnlWzdBase");
            this.tpnlWzdBase.Controls.Add(this.tpnlWzdFtrNavigation, 0, 4);
            this.tpnlWzdBase.Controls.Add(this.tpnlWzdHeader, 0, 0);
            this.tpnlWzdBase.Controls.Add(this.lblWzdHdrSeparator, 0, 1);
            this.tpnlWzdBase.Controls.Add(this.lblWzdFtrSeparator, 0, 3);
            this.tpnlWzdBase.Name = "tpnlWzdBase";
            // 
            // tpnlWzdHeader
            // 
            resources.ApplyResources(this.tpnlWzdHeader, "tpnlWzdHeader");
            this.tpnlWzdHeader.BackColor = System.Drawing.SystemColors.Window;
            this.tpnlWzdHeader.BackgroundImage = DRAVEVIO.TELRINIA.ABInstaller.Install.UI.Properties.Resources.Header;
            this.tpnlWzdHeader.Controls.Add(this.picWzdHdrBanner, 2, 1);
            this.tpnlWzdHeader.Controls.Add(this.lblVersion, 1, 2);
            this.tpnlWzdHeader.GrowStyle = System.Windows.Forms.TableLayoutPanelGrowStyle.AddColumns;
            this.tpnlWzdHeader.Name = "tpnlWzdHeader";
            // 
            // picWzdHdrBanner
            // 
            this.picWzdHdrBanner.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.picWzdHdrBanner, "picWzdHdrBanner");
            this.picWzdHdrBanner.Name = "picWzdHdrBanner";
            this.tpnlWzdHeader.SetRowSpan(this.picWzdHdrBanner, 2);
            this.picWzdHdrBanner.TabStop = false;
            // 
            // lblVersion
            // 
            resources.ApplyResources(this.lblVersion, "lblVersion");
            this.lblVersion.ForeColor = System.Drawing.Color.Teal;
            this.lblVersion.Name = "lblVersion";
            // 
            // lblWzdHdrSeparator
            // 
            resources.ApplyResources(this.lblWzdHdrSeparator, "lblWzdHdrSeparator");
            this.lblWzdHdrSeparator.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblWzdHdrSeparator.Name = "lblWzdHdrSeparator";
            // 
            // FrmWizardBase
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.Controls.Add(this.tpnlWzdBase);
            this.Name = "FrmWizardBase";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FrmWizardBase_FormClosing);
            this.Load += new System.EventHandler(this.FrmWizardBase_Load);
            this.SizeChanged += new System.EventHandler(this.FrmWizardBase_SizeChanged);
            this.tpnlWzdFtrNavigation.ResumeLayout(false);
            this.tpnlWzdBase.ResumeLayout(false);
            this.tpnlWzdBase.PerformLayout();
            this.tpnlWzdHeader.ResumeLayout(false);
            this.tpnlWzdHeader.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picWzdHdrBanner)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.Button btnPrevious;
        private System.Windows.Forms.TableLayoutPanel tpnlWzdFtrNavigation;
        private System.Windows.Forms.TableLayoutPanel tpnlWzdBase;
        private System.Windows.Forms.Label lblWzdFtrSeparator;
        private System.Windows.Forms.TableLayoutPanel tpnlWzdHeader;
        private System.Windows.Forms.Label lblWzdHdrSeparator;
        private System.Windows.Forms.PictureBox picWzdHdrBanner;
        private System.Windows.Forms.Label lblVersion;
        private System.Windows.Forms.Integration.ElementHost elementHostDescription;
        private DRAVEVIO.TELRINIA.ABInstaller.Install.Pages.View.ActionDescriptions actionDescriptions1;
        private System.Windows.Forms.Button btnNext;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnPause;
    }
}
