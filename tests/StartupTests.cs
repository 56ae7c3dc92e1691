/*
 * Tests covering command-line parsing, package scope validation and signature checks done at
 * startup. CreateArgs fills the shared CommandLineArgument instance from one comma-packed string,
 * and each call replaces the previous values. VerifySign keeps its certificates in static fields,
 * so every test that relies on them sets them itself before verifying.
 */
using System.IO;
using System.Security.Cryptography.X509Certificates;
using DRAVEVIO.TELRINIA.ABInstaller.Core;
using DRAVEVIO.TELRINIA.ABInstaller.Wizard.Common;
using NUnit.Framework;

namespace DRAVEVIO.TELRINIA.ABInstaller.Tests
{
    [TestFixture]
    public class StartupTests
    {
        private static string VersionFile
        {
            get { return Path.Combine(Sandbox.RepositoryRoot, "src", "AB_VersionCheck.xml"); }
        }

        [Test]
        public void PackedArgumentGivesScopeLanguageTriggerInstallTypeAndVersionFile()
        {
            CommandLineArgument args = CommandLineArgument.Instance;
            // Here the second item becomes the scope, the /l, /t, /i and /v switches are read, and
            // the trailing path does not replace the scope.
            args.CreateArgs("relaunch,/tmp/scope,/l:de,/t:silent,/i:update,/v:/tmp/v.xml,/tmp/other");
            Assert.AreEqual("/tmp/scope", args.PackageScope);
            Assert.AreEqual("de", args.SelectedLanguage);
            Assert.AreEqual(TriggerType.Silent, args.TypeOfTrigger);
            Assert.IsTrue(args.IsInstallationSilent);
            Assert.AreEqual(InstallType.Update, args.TypeOfInstall);
            Assert.AreEqual("/tmp/v.xml", args.ABVersionDescriptionFile);

            // This second parse shows that values missing from the new string fall back to their
            // defaults instead of keeping the earlier ones; RunOnce maps to Run_Once.
            args.CreateArgs("/l:en,/t:RunOnce");
            Assert.AreEqual(string.Empty, args.PackageScope);
            Assert.AreEqual(TriggerType.Run_Once, args.TypeOfTrigger);
            Assert.IsFalse(args.IsInstallationSilent);
            Assert.AreEqual(InstallType.Install, args.TypeOfInstall);
            Assert.AreEqual(string.Empty, args.ABVersionDescriptionFile);
        }

        [Test]
        public void PackageScopeIsValidOnlyWithOptionDescriptions()
        {
            using (Sandbox sandbox = new Sandbox())
            {
                CommandLineArgument.Instance.CreateArgs("x,/t:silent");
                string scope = Path.Combine(sandbox.Root, "OptionDescriptions");
                // The options folder exists but is still empty, so it is not valid until
                // AddOptionSet writes a description into it.
                Assert.IsFalse(CommandLineArgument.Instance.IsPackageScopeValid(scope));
                Assert.IsFalse(CommandLineArgument.Instance.IsPackageScopeValid(Path.Combine(sandbox.Root, "none")));
                sandbox.AddOptionSet("Main", false, "Alpha");
                Assert.IsTrue(CommandLineArgument.Instance.IsPackageScopeValid(scope));
            }
        }

        [Test]
        public void VersionFileSignatureVerifiesOnlyUntouchedAndWithItsCertificate()
        {
            VerifySign.Certificate = new X509Certificate2(Path.Combine(Sandbox.RepositoryRoot, "src", "Resources", "Certificate.cer"));
            // Clearing the second certificate makes the checks below depend on the first one
            // alone.
            VerifySign.Certificate2 = null;
            Assert.AreEqual(VerifySignResult.Success, VerifySign.VerifySignature(VersionFile, true));
            // With false the check must not accept the file, which leaves it with no certificate
            // to verify against.
            Assert.AreEqual(VerifySignResult.Failure, VerifySign.VerifySignature(VersionFile, false), "no external certificate");

            using (Sandbox sandbox = new Sandbox())
            {
                string tampered = Path.Combine(sandbox.Root, "tampered.xml");
                // Changing only the version text must break the signature, even though the file is
                // still well-formed.
                File.WriteAllText(tampered, File.ReadAllText(VersionFile).Replace("2.1.0", "2.1.1"));
                Assert.AreEqual(VerifySignResult.Failure, VerifySign.VerifySignature(tampered, true));

                string unsigned = Path.Combine(sandbox.Root, "unsigned.xml");
                File.WriteAllText(unsigned, "<VersionCheck><ReleasedVersion>2.1.0</ReleasedVersion></VersionCheck>");
                Assert.AreEqual(VerifySignResult.Failure, VerifySign.VerifySignature(unsigned, true));
            }
        }

        [Test]
        public void SignedInstallerIsRecognisedAsInternal()
        {
            VerifySign.Certificate = new X509Certificate2(Path.Combine(Sandbox.RepositoryRoot, "src", "Resources", "Certificate.cer"));
            Assert.AreEqual(VerifySignCertificate.Internal, VerifySign.VerifyApplicationCertificate());
        }
    }
}
