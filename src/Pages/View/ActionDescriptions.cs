using System.Windows;
using System.Windows.Controls;
using DRAVEVIO.TELRINIA.ABInstaller.Install.UI.Properties;

namespace DRAVEVIO.TELRINIA.ABInstaller.Install.Pages.View
{
    /// <summary>
    /// The footer's explanation of the marks in the Options tree (a WPF control, written in code).
    /// </summary>
    public class ActionDescriptions : UserControl
    {
        public ActionDescriptions()
        {
            Content = new TextBlock { Text = Resources.ActionDescriptions_Text, TextWrapping = TextWrapping.Wrap };
        }
    }
}
