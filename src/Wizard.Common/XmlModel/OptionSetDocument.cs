/*
 * Maps the OptionSet and Option elements of the installer's XML files to objects and back.
 * OptionSetDocument.Load collects every OptionSet element in a file. FromXml reads the set's Name,
 * its IsAdditionalTools flag and its Option children, and OptionItem.FromXml reads each option's
 * attributes, starting the option selected if it is a default. ToXml writes a set with whatever
 * options the caller passes, such as only the selected ones, and adds each option's Status only
 * when asked.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace DRAVEVIO.TELRINIA.ABInstaller.Wizard.Common.XmlModel
{
    /// <summary>
    /// The state of an option in a status tree.
    /// </summary>
    public enum OptionStatus
    {
        Pending,
        Downloaded,
        Installed,
        Failed,
        Skipped
    }

    /// <summary>
    /// One option of an option set, with its runtime selection.
    /// </summary>
    public class OptionItem
    {
        public string Name { get; set; }
        public string Version { get; set; }
        public bool IsDefault { get; set; }
        public string Package { get; set; }
        public string Url { get; set; }
        public string Setup { get; set; }
        public string Arguments { get; set; }
        public string LaunchOnFinish { get; set; }
        public bool IsSelected { get; set; }
        public bool IsInstalled { get; set; }
        public OptionStatus Status { get; set; }

        public static OptionItem FromXml(XElement element)
        {
            OptionStatus status;
            // A missing or unparseable Status leaves the status at Pending, because Enum.TryParse
            // sets its out value to the default on failure. Names compare case-sensitively here.
            Enum.TryParse((string)element.Attribute("Status") ?? string.Empty, out status);
            bool isDefault;
            // A missing attribute, or any value other than true or false in any casing, gives
            // false.
            bool.TryParse((string)element.Attribute("Default"), out isDefault);
            // IsSelected starts equal to IsDefault. IsInstalled isn't read from the XML, so it
            // stays false.
            return new OptionItem
            {
                Name = (string)element.Attribute("Name") ?? string.Empty,
                Version = (string)element.Attribute("Version") ?? string.Empty,
                IsDefault = isDefault,
                Package = (string)element.Attribute("Package") ?? string.Empty,
                Url = (string)element.Attribute("Url") ?? string.Empty,
                Setup = (string)element.Attribute("Setup") ?? string.Empty,
                Arguments = (string)element.Attribute("Arguments") ?? string.Empty,
                LaunchOnFinish = (string)element.Attribute("LaunchOnFinish") ?? string.Empty,
                IsSelected = isDefault,
                Status = status
            };
        }

        public XElement ToXml(bool withStatus)
        {
            // Every attribute is always written. A property set to null would make XAttribute
            // throw, but FromXml never leaves any of them null.
            XElement element = new XElement("Option",
                new XAttribute("Name", Name), new XAttribute("Version", Version),
                new XAttribute("Default", IsDefault ? "true" : "false"), new XAttribute("Package", Package),
                new XAttribute("Url", Url), new XAttribute("Setup", Setup),
                new XAttribute("Arguments", Arguments), new XAttribute("LaunchOnFinish", LaunchOnFinish));
            // Status is written by its enum name, for example "Downloaded", which FromXml parses
            // back.
            if (withStatus)
                element.Add(new XAttribute("Status", Status));
            return element;
        }

        public OptionItem Copy()
        {
            // Shallow copy. All fields are strings, bools or the enum, so the copy's selection and
            // status change independently of the original.
            return (OptionItem)MemberwiseClone();
        }
    }

    /// <summary>
    /// One option set of an option-description file (or of the installed record, offline data or a status file,
    /// which share its shape).
    /// </summary>
    public class OptionSetDocument
    {
        public OptionSetDocument()
        {
            Name = string.Empty;
            Options = new List<OptionItem>();
        }

        public string Name { get; set; }
        public bool IsAdditionalTools { get; set; }
        public List<OptionItem> Options { get; private set; }

        public IEnumerable<OptionItem> SelectedOptions
        {
            get { return Options.Where(option => option.IsSelected); }
        }

        /// <summary>
        /// Reads every option set of a file of the shared shape.
        /// </summary>
        public static List<OptionSetDocument> Load(string path)
        {
            // Descendants finds OptionSet elements at any depth, so the root's name and nesting
            // don't matter. A file with none gives an empty list.
            return XDocument.Load(path).Descendants("OptionSet").Select(FromXml).ToList();
        }

        public static OptionSetDocument FromXml(XElement element)
        {
            OptionSetDocument document = new OptionSetDocument();
            document.Name = (string)element.Attribute("Name") ?? string.Empty;
            bool isAdditionalTools;
            bool.TryParse((string)element.Attribute("IsAdditionalTools"), out isAdditionalTools);
            document.IsAdditionalTools = isAdditionalTools;
            document.Options.AddRange(element.Elements("Option").Select(OptionItem.FromXml));
            return document;
        }

        /// <summary>
        /// The options need not be this set's own Options, which lets callers write a subset.
        /// </summary>
        public XElement ToXml(IEnumerable<OptionItem> options, bool withStatus)
        {
            return new XElement("OptionSet", new XAttribute("Name", Name),
                new XAttribute("IsAdditionalTools", IsAdditionalTools ? "true" : "false"),
                options.Select(option => option.ToXml(withStatus)));
        }
    }
}
