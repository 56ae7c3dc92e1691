using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace DRAVEVIO.TELRINIA.ABInstaller.Wizard.Common.XmlModel
{
    /// <summary>
    /// What a status tree is saved for.
    /// </summary>
    public enum InstallationMode
    {
        Installation
    }

    /// <summary>
    /// The status tree of the Installation and Finish pages: option set, option, status.
    /// </summary>
    public class XmlTvModel
    {
        public XmlTvModel()
        {
            OptionSets = new List<OptionSetDocument>();
        }

        /// <summary>
        /// A tree of the selected options of the given sets, each Pending.
        /// </summary>
        public XmlTvModel(IEnumerable<OptionSetDocument> optionSets)
            : this()
        {
            foreach (OptionSetDocument optionSet in optionSets)
            {
                OptionSetDocument node = new OptionSetDocument { Name = optionSet.Name, IsAdditionalTools = optionSet.IsAdditionalTools };
                foreach (OptionItem option in optionSet.SelectedOptions)
                {
                    OptionItem copy = option.Copy();
                    copy.Status = OptionStatus.Pending;
                    node.Options.Add(copy);
                }
                if (0 < node.Options.Count)
                    OptionSets.Add(node);
            }
        }

        /// <summary>
        /// A tree loaded from a status file.
        /// </summary>
        public XmlTvModel(string statusFilePath)
            : this()
        {
            OptionSets.AddRange(OptionSetDocument.Load(statusFilePath));
            foreach (OptionItem option in Options)
                option.IsSelected = true;
        }

        public List<OptionSetDocument> OptionSets { get; private set; }

        public IEnumerable<OptionItem> Options
        {
            get { return OptionSets.SelectMany(optionSet => optionSet.Options); }
        }

        public void SaveAsXml(string path, InstallationMode mode)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(path)));
            new XDocument(new XElement("Product", new XAttribute("Mode", mode),
                OptionSets.Select(optionSet => optionSet.ToXml(optionSet.Options, true)))).Save(path);
        }
    }
}
