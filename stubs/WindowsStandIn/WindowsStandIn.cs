// Stand-in: replaces the few WPF / WindowsFormsIntegration / System.IO.Packaging types the installer names
// (WindowsFormsIntegration, PresentationCore, PresentationFramework, WindowsBase are missing or incomplete in Mono;
// Mono's PackageDigitalSignatureManager.VerifyCertificate throws NotImplementedException). Used only off Windows.
using System.Drawing;
using System.Security.Cryptography.X509Certificates;
using System.Windows.Forms;

namespace System.Windows
{
    public class UIElement
    {
    }

    public enum TextWrapping
    {
        NoWrap,
        Wrap
    }
}

namespace System.Windows.Controls
{
    public class UserControl : UIElement
    {
        public object Content { get; set; }
    }

    public class TextBlock : UIElement
    {
        public string Text { get; set; }
        public TextWrapping TextWrapping { get; set; }
    }
}

namespace System.Windows.Forms.Integration
{
    public class ElementHost : Control
    {
        private UIElement child;

        public ElementHost()
        {
            SetStyle(ControlStyles.SupportsTransparentBackColor, true);
        }

        public UIElement Child
        {
            get { return child; }
            set { child = value; Invalidate(); }
        }

        /// <summary>
        /// In this stub, only the text of a TextBlock set as a UserControl's Content is drawn,
        /// word-wrapped from the top left. The real ElementHost renders any hosted WPF element.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            var userControl = child as System.Windows.Controls.UserControl;
            var textBlock = userControl == null ? null : userControl.Content as System.Windows.Controls.TextBlock;
            if (textBlock != null && !string.IsNullOrEmpty(textBlock.Text))
            {
                TextRenderer.DrawText(e.Graphics, textBlock.Text, Font, ClientRectangle, ForeColor,
                    TextFormatFlags.WordBreak | TextFormatFlags.Left | TextFormatFlags.Top);
            }
        }
    }
}

namespace System.IO.Packaging
{
    public static class PackageDigitalSignatureManager
    {
        public static X509ChainStatusFlags VerifyCertificate(X509Certificate certificate)
        {
            var flags = X509ChainStatusFlags.NoError;
            using (var chain = new X509Chain())
            {
                chain.Build(new X509Certificate2(certificate));
                foreach (X509ChainStatus status in chain.ChainStatus)
                {
                    flags |= status.Status;
                }
            }
            return flags;
        }
    }
}
