using System.Linq;
using System.Xml.Linq;

namespace DRAVEVIO.TELRINIA.ABInstaller.Core.InstallerDB.Model
{
    /// <summary>
    /// A version file (AB_VersionCheck.xml) or a release info: the released version and where the product is.
    /// </summary>
    public class VersionCheckDocument
    {
        public static readonly XNamespace Namespace = "http://www150.example/spaces/TELRINIA-1/ProdDev/Shared%20Documents/40%20TELRINIA%20Installer/Design/XML%20Descriptions/TELRINIAInstaller_Description_StyleSheet";

        public VersionCheckDocument(string path)
            : this(XDocument.Load(path))
        {
        }

        public VersionCheckDocument(XDocument document)
        {
            ReleasedVersion = ValueOf(document, "ReleasedVersion");
            ProductLink = ValueOf(document, "ProductLink");
        }

        public string ReleasedVersion { get; private set; }

        public string ProductLink { get; private set; }

        private static string ValueOf(XDocument document, string name)
        {
            XElement element = document.Root.Elements(Namespace + name).FirstOrDefault();
            return null != element ? element.Value.Trim() : string.Empty;
        }
    }
}
