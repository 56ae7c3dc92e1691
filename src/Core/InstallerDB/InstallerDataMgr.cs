using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using DRAVEVIO.TELRINIA.ABInstaller.Install.UI.Properties;
using DRAVEVIO.TELRINIA.ABInstaller.Utilities;
using DRAVEVIO.TELRINIA.ABInstaller.Wizard.Common.XmlModel;

namespace DRAVEVIO.TELRINIA.ABInstaller.Core.InstallerDB
{
    /// <summary>
    /// The mode the repository is built for.
    /// </summary>
    public enum InstallMode
    {
        Install
    }

    /// <summary>
    /// The installer's data: paths, the option descriptions (repository) and the installed record ABVersion.xml.
    /// </summary>
    public sealed class InstallerDataMgr
    {
        private static readonly InstallerDataMgr instance = new InstallerDataMgr();
        private static readonly object recordLock = new object();
        private List<OptionSetDocument> optionSets = new List<OptionSetDocument>();

        private InstallerDataMgr()
        {
            string installerFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), Resources.Automation_Builder_Installer_Folder);
            ABVersionFilePath = Path.Combine(installerFolder, "ABVersion.xml");
            string tempFolder = Path.Combine(Path.GetTempPath(), "ABInstaller");
            PackagesExtractedScopePath = Path.Combine(tempFolder, "Extracted");
            SetUpTempBackupExePath = Path.Combine(Path.Combine(tempFolder, "Backup"), Path.GetFileName(Utility.GetApplicationFullPath()));
        }

        public static InstallerDataMgr Instance
        {
            get { return instance; }
        }

        /// <summary>Where packages are downloaded to, or taken from offline.</summary>
        public string PackageScopePath { get; set; }

        /// <summary>The version file AB_VersionCheck.xml.</summary>
        public string ABVersionDescriptionFilePath { get; set; }

        /// <summary>The folder of the option descriptions.</summary>
        public string OptionDescriptionScope { get; set; }

        public InstallMode InstallationMode { get; set; }

        /// <summary>The installed record ABVersion.xml.</summary>
        public string ABVersionFilePath { get; set; }

        /// <summary>Where packages are unzipped.</summary>
        public string PackagesExtractedScopePath { get; set; }

        /// <summary>The installer copy in temp that a RunOnce restart runs.</summary>
        public string SetUpTempBackupExePath { get; set; }

        /// <summary>
        /// Loads every option description of OptionDescriptionScope, marking the installed options.
        /// </summary>
        public void CreateRepository(InstallMode mode)
        {
            InstallationMode = mode;
            HashSet<string> installed = new HashSet<string>(GetInstalledOptions().Select(option => option.Name));
            optionSets = Directory.GetFiles(OptionDescriptionScope, "*.xml").OrderBy(path => path, StringComparer.Ordinal)
                .SelectMany(OptionSetDocument.Load).ToList();
            foreach (OptionItem option in optionSets.SelectMany(set => set.Options))
                option.IsInstalled = installed.Contains(option.Name);
        }

        public IList<OptionSetDocument> GetAllOptionSets()
        {
            return optionSets.Where(set => !set.IsAdditionalTools).ToList();
        }

        public IList<OptionSetDocument> GetAllAdditionalOptionSets()
        {
            return optionSets.Where(set => set.IsAdditionalTools).ToList();
        }

        /// <summary>
        /// The options that ABVersion.xml lists.
        /// </summary>
        public List<OptionItem> GetInstalledOptions()
        {
            lock (recordLock)
            {
                return File.Exists(ABVersionFilePath)
                    ? OptionSetDocument.Load(ABVersionFilePath).SelectMany(set => set.Options).ToList()
                    : new List<OptionItem>();
            }
        }

        /// <summary>
        /// Adds an option to ABVersion.xml under its option set, or replaces its entry.
        /// </summary>
        public void RecordInstalledOption(string optionSetName, OptionItem option)
        {
            lock (recordLock)
            {
                XDocument record = File.Exists(ABVersionFilePath) ? XDocument.Load(ABVersionFilePath) : new XDocument(new XElement("Product"));
                XElement optionSet = record.Root.Elements("OptionSet").FirstOrDefault(set => (string)set.Attribute("Name") == optionSetName);
                if (null == optionSet)
                {
                    optionSet = new XElement("OptionSet", new XAttribute("Name", optionSetName));
                    record.Root.Add(optionSet);
                }
                optionSet.Elements("Option").Where(element => (string)element.Attribute("Name") == option.Name).Remove();
                optionSet.Add(new XElement("Option", new XAttribute("Name", option.Name), new XAttribute("Version", option.Version ?? string.Empty)));
                Directory.CreateDirectory(Path.GetDirectoryName(ABVersionFilePath));
                record.Save(ABVersionFilePath);
            }
        }

        /// <summary>
        /// Adds each Codesys package found in the AppData folder "Complete Codesys" that ABVersion.xml lacks.
        /// </summary>
        public void UpdateCodesysInstalledPackagesToXml()
        {
            string codesysFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Complete Codesys");
            if (!Directory.Exists(codesysFolder))
                return;
            HashSet<string> installed = new HashSet<string>(GetInstalledOptions().Select(option => option.Name));
            foreach (string packagePath in Directory.GetFiles(codesysFolder, "*.package"))
            {
                string name = Path.GetFileNameWithoutExtension(packagePath);
                if (!installed.Contains(name))
                {
                    RecordInstalledOption("Codesys", new OptionItem { Name = name, Version = string.Empty });
                    ErrorBase.WriteToLog("Codesys package " + name + " is added to " + ABVersionFilePath + ".");
                }
            }
        }

        /// <summary>
        /// Copies the installer folder to the folder of SetUpTempBackupExePath, for a restart after a reboot.
        /// </summary>
        public void CreateTempBackupOfInstaller()
        {
            string sourceFolder = Path.GetDirectoryName(Utility.GetApplicationFullPath());
            string targetFolder = Path.GetDirectoryName(SetUpTempBackupExePath);
            // A restart runs from the copy itself.
            if (Path.GetFullPath(sourceFolder) == Path.GetFullPath(targetFolder))
                return;
            foreach (string sourcePath in Directory.GetFiles(sourceFolder, "*", SearchOption.AllDirectories))
            {
                string targetPath = Path.Combine(targetFolder, sourcePath.Substring(sourceFolder.Length).TrimStart(Path.DirectorySeparatorChar));
                Directory.CreateDirectory(Path.GetDirectoryName(targetPath));
                File.Copy(sourcePath, targetPath, true);
            }
        }
    }
}
