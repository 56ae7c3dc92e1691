/*
 * Builds a throwaway temp folder for each test and points the shared InstallerDataMgr and
 * CommandLineArgument at it. AddOptionSet writes an option set file whose options refer to zip
 * packages built by MakePackage as file URLs, and then rebuilds the manager's repository. Dispose
 * resets the offline flag, removes the per-user registry key and deletes the folder.
 * SandboxFixture creates and disposes one sandbox around each test.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Xml.Linq;
using DRAVEVIO.TELRINIA.ABInstaller.Core.InstallerDB;
using DRAVEVIO.TELRINIA.ABInstaller.Wizard.Common;
using Microsoft.Win32;

namespace DRAVEVIO.TELRINIA.ABInstaller.Tests
{
    /// <summary>
    /// A temp folder with option descriptions whose packages (the setup stand-in and a payload) are file URLs,
    /// and the installer's data paths pointed into it.
    /// </summary>
    internal class Sandbox : IDisposable
    {
        public static readonly string TestDirectory = Path.GetDirectoryName(typeof(Sandbox).Assembly.Location);
        /// <summary>
        /// The repository root is taken as three folders above the folder that holds the test
        /// assembly.
        /// </summary>
        public static readonly string RepositoryRoot = Path.GetFullPath(Path.Combine(TestDirectory, "../../.."));

        public Sandbox()
        {
            // Formatting the GUID with "N" gives 32 hex digits without hyphens, so every sandbox
            // gets a folder of its own.
            Root = Path.Combine(Path.GetTempPath(), "ABInstallerTests", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path.Combine(Root, "Source"));
            Directory.CreateDirectory(Path.Combine(Root, "OptionDescriptions"));
            // The manager is one shared instance, so these paths stay in force until the next
            // Sandbox sets them again; tests that use it cannot run side by side.
            InstallerDataMgr data = InstallerDataMgr.Instance;
            data.OptionDescriptionScope = Path.Combine(Root, "OptionDescriptions");
            data.PackageScopePath = Path.Combine(Root, "Packages");
            data.PackagesExtractedScopePath = Path.Combine(Root, "Extracted");
            data.ABVersionFilePath = Path.Combine(Root, "ABVersion.xml");
            data.SetUpTempBackupExePath = Path.Combine(Root, "Backup", "ABInstaller.exe");
            // Parsing an empty argument clears any scope, language or trigger left over from an
            // earlier test.
            CommandLineArgument.Instance.CreateArgs(string.Empty);
            CommandLineArgument.Instance.IsOfflineInstallation = false;
            // Passing false means no exception is thrown when the key is absent.
            Registry.CurrentUser.DeleteSubKeyTree(@"Software\DRAVEVIO TELRINIA", false);
        }

        public string Root { get; private set; }

        public string InstallFolder(string optionName)
        {
            return Path.Combine(Root, "Installed", optionName);
        }

        /// <summary>
        /// Writes an option set file; each option is "Name" or "Name:arguments", its package packed from the
        /// setup stand-in unless the name starts with "Missing".
        /// </summary>
        public void AddOptionSet(string setName, bool isAdditionalTools, params string[] options)
        {
            XElement optionSet = new XElement("OptionSet", new XAttribute("Name", setName), new XAttribute("IsAdditionalTools", isAdditionalTools ? "true" : "false"));
            foreach (string option in options)
            {
                // The split stops at the first colon, so "Alpha:/q /r" yields name Alpha with
                // arguments "/dir:<Root>/Installed/Alpha /q /r".
                string[] parts = option.Split(new[] { ':' }, 2);
                string name = parts[0];
                string package = name.ToLowerInvariant() + ".abpkg";
                // A name starting with Missing gets an empty Url and no package is built for it.
                string url = name.StartsWith("Missing") ? string.Empty : new Uri(MakePackage(name, package)).AbsoluteUri;
                string arguments = "/dir:" + InstallFolder(name) + (parts.Length > 1 ? " " + parts[1] : string.Empty);
                optionSet.Add(new XElement("Option", new XAttribute("Name", name), new XAttribute("Version", "2.1.0"),
                    new XAttribute("Default", "true"), new XAttribute("Package", package), new XAttribute("Url", url),
                    new XAttribute("Setup", "Setup.exe"), new XAttribute("Arguments", arguments), new XAttribute("LaunchOnFinish", "")));
            }
            // The file is named after the set, and CreateRepository then reloads the descriptions
            // so the new set is visible to the manager.
            new XDocument(new XElement("Product", optionSet)).Save(Path.Combine(InstallerDataMgr.Instance.OptionDescriptionScope, setName + ".xml"));
            InstallerDataMgr.Instance.CreateRepository(InstallMode.Install);
        }

        private string MakePackage(string optionName, string package)
        {
            string contentFolder = Path.Combine(Root, "Content", optionName);
            Directory.CreateDirectory(contentFolder);
            // Neither File.Copy nor CreateFromDirectory overwrites, so packing the same option
            // name twice in one sandbox throws.
            File.Copy(Path.Combine(TestDirectory, "Setup.exe"), Path.Combine(contentFolder, "Setup.exe"));
            // Each package carries a text file named after the option, which tests can look for in
            // the install folder.
            File.WriteAllText(Path.Combine(contentFolder, optionName + ".txt"), optionName);
            string packagePath = Path.Combine(Root, "Source", package);
            ZipFile.CreateFromDirectory(contentFolder, packagePath);
            return packagePath;
        }

        public void Dispose()
        {
            CommandLineArgument.Instance.IsOfflineInstallation = false;
            Registry.CurrentUser.DeleteSubKeyTree(@"Software\DRAVEVIO TELRINIA", false);
            Directory.Delete(Root, true);
        }
    }

    /// <summary>
    /// A fixture whose every test has a sandbox of its own.
    /// </summary>
    public abstract class SandboxFixture
    {
        /// <summary>
        /// NUnit creates this field before each test and disposes it after, so no test sees
        /// another's files or settings.
        /// </summary>
        internal Sandbox sandbox;

        [NUnit.Framework.SetUp]
        public void CreateSandbox()
        {
            sandbox = new Sandbox();
        }

        [NUnit.Framework.TearDown]
        public void DeleteSandbox()
        {
            sandbox.Dispose();
        }
    }
}
