using System;
using System.Diagnostics;
using System.IO;
using NUnit.Framework;

namespace DRAVEVIO.TELRINIA.ABInstaller.Tests
{
    /// <summary>
    /// Runs the built installer as a user would, from the command line.
    /// </summary>
    [TestFixture]
    public class ProgramTests
    {
        private static readonly string Installer = Path.Combine(Sandbox.RepositoryRoot, "src", "bin", "Release", "ABInstaller.exe");

        private static Process Start(string argument, string tempFolder)
        {
            ProcessStartInfo startInfo = new ProcessStartInfo("mono", "\"" + Installer + "\" \"" + argument + "\"")
            {
                UseShellExecute = false,
                RedirectStandardOutput = true
            };
            startInfo.EnvironmentVariables["TEMP"] = tempFolder;
            startInfo.EnvironmentVariables["TMPDIR"] = tempFolder;
            startInfo.EnvironmentVariables["MONO_IOMAP"] = "all";
            return Process.Start(startInfo);
        }

        private static int Run(string argument, string tempFolder, out string output)
        {
            using (Process installer = Start(argument, tempFolder))
            {
                if (!installer.WaitForExit(120000))
                {
                    installer.Kill();
                    Assert.Fail("the installer did not end");
                }
                output = installer.StandardOutput.ReadToEnd();
                return installer.ExitCode;
            }
        }

        [Test]
        public void SilentInstallationInstallsTheDefaultOptionsWithoutAWindow()
        {
            // The installer records what it installed in the machine's ABVersion.xml; the test puts it back.
            string record = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "DRAVEVIO TELRINIA AB Installer", "ABVersion.xml");
            byte[] recorded = File.Exists(record) ? File.ReadAllBytes(record) : null;
            using (Sandbox sandbox = new Sandbox())
            {
                try
                {
                    sandbox.AddOptionSet("Main", false, "SilentAlpha", "SilentBeta");
                    string output;
                    int exitCode = Run(Path.Combine(sandbox.Root, "OptionDescriptions") + ",/l:en,/t:silent", sandbox.Root, out output);
                    Assert.AreEqual(0, exitCode, output);
                    StringAssert.Contains("0 - Pass", output);
                    Assert.IsTrue(File.Exists(Path.Combine(sandbox.InstallFolder("SilentBeta"), "SilentBeta.txt")));
                    string log = File.ReadAllText(Path.Combine(sandbox.Root, "ABInstaller", "ABInstaller.log"));
                    StringAssert.Contains("Installed: SilentAlpha, SilentBeta", log);
                }
                finally
                {
                    if (null != recorded)
                        File.WriteAllBytes(record, recorded);
                    else
                        File.Delete(record);
                }
            }
        }

        [Test]
        public void ScopeWithoutOptionDescriptionsEndsWithOne()
        {
            using (Sandbox sandbox = new Sandbox())
            {
                string output;
                Assert.AreEqual(1, Run(Path.Combine(sandbox.Root, "Source") + ",/l:en,/t:silent", sandbox.Root, out output));
                StringAssert.Contains("holds no option descriptions", File.ReadAllText(Path.Combine(sandbox.Root, "ABInstaller", "ABInstaller.log")));
            }
        }

        [Test]
        public void SecondInstanceEndsWithOne()
        {
            using (Sandbox sandbox = new Sandbox())
            {
                sandbox.AddOptionSet("Main", false, "Alpha");
                using (Process first = Start(Path.Combine(sandbox.Root, "OptionDescriptions"), sandbox.Root))
                {
                    try
                    {
                        System.Threading.Thread.Sleep(3000);
                        Assert.IsFalse(first.HasExited, "the first one waits in its language dialog");
                        string output;
                        Assert.AreEqual(1, Run("/l:en,/t:silent", sandbox.Root, out output));
                        StringAssert.Contains("1 - Failed", output);
                    }
                    finally
                    {
                        first.Kill();
                    }
                }
            }
        }
    }
}
