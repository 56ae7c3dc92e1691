/*
 * Runs the built installer as a separate Mono process with comma-packed arguments, then checks its
 * exit code, its standard output and the log it writes under the temp folder given to it. Start
 * launches the process with that folder as TEMP and TMPDIR, and Run waits for it to end and
 * collects its output. The tests cover a silent install, a scope with no option descriptions, the
 * relaunch when administrator rights are missing, and a second instance. InstallerProcesses finds
 * leftover installer processes through /proc, so these tests need Linux.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using NUnit.Framework;

namespace DRAVEVIO.TELRINIA.ABInstaller.Tests
{
    /// <summary>
    /// Runs the built installer as a user would, from the command line.
    /// </summary>
    [TestFixture]
    public class ProgramTests
    {
        /// <summary>
        /// The Release build output is used, so the installer must be built in Release before these
        /// tests run.
        /// </summary>
        private static readonly string Installer = Path.Combine(Sandbox.RepositoryRoot, "src", "bin", "Release", "ABInstaller.exe");

        private static Process Start(string argument, string tempFolder)
        {
            // The whole comma-packed argument is quoted as one parameter, because the installer
            // parses its scope, language and trigger out of that single string.
            ProcessStartInfo startInfo = new ProcessStartInfo("mono", "\"" + Installer + "\" \"" + argument + "\"")
            {
                UseShellExecute = false,
                RedirectStandardOutput = true
            };
            // With TEMP and TMPDIR set to this folder, the installer writes its log to
            // ABInstaller/ABInstaller.log inside it, which is where the tests read it.
            startInfo.EnvironmentVariables["TEMP"] = tempFolder;
            startInfo.EnvironmentVariables["TMPDIR"] = tempFolder;
            // Mono's path mapping is turned on so that Windows-style paths inside the installer
            // still resolve.
            startInfo.EnvironmentVariables["MONO_IOMAP"] = "all";
            return Process.Start(startInfo);
        }

        private static int Run(string argument, string tempFolder, out string output)
        {
            using (Process installer = Start(argument, tempFolder))
            {
                // After two minutes the process is killed and the test fails; Assert.Fail throws,
                // so its output is never read.
                if (!installer.WaitForExit(120000))
                {
                    installer.Kill();
                    Assert.Fail("the installer did not end");
                }
                // Standard output is read only once the process has exited, so it holds everything
                // the installer printed.
                output = installer.StandardOutput.ReadToEnd();
                return installer.ExitCode;
            }
        }

        [Test]
        public void SilentInstallationInstallsTheDefaultOptionsWithoutAWindow()
        {
            // The installer records what it installed in the machine's ABVersion.xml; the test puts it back.
            string record = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "DRAVEVIO TELRINIA AB Installer", "ABVersion.xml");
            // A null value means no record existed before the run, so the finally block deletes
            // the record the run creates instead of restoring it.
            byte[] recorded = File.Exists(record) ? File.ReadAllBytes(record) : null;
            using (Sandbox sandbox = new Sandbox())
            {
                try
                {
                    sandbox.AddOptionSet("Main", false, "SilentAlpha", "SilentBeta");
                    string output;
                    // The scope, language en and the silent trigger go in one argument, and the
                    // sandbox root serves as the temp folder that receives the log.
                    int exitCode = Run(Path.Combine(sandbox.Root, "OptionDescriptions") + ",/l:en,/t:silent", sandbox.Root, out output);
                    Assert.AreEqual(0, exitCode, output);
                    StringAssert.Contains("0 - Pass", output);
                    // Only SilentBeta's file is checked on disk; the log line below confirms that
                    // both default options were installed.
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
                // No option set has been added, so the Source folder holds no descriptions and the
                // scope check ends the run with exit code 1.
                Assert.AreEqual(1, Run(Path.Combine(sandbox.Root, "Source") + ",/l:en,/t:silent", sandbox.Root, out output));
                StringAssert.Contains("holds no option descriptions", File.ReadAllText(Path.Combine(sandbox.Root, "ABInstaller", "ABInstaller.log")));
            }
        }

        [Test]
        public void StartWithoutAdministratorRightsRelaunchesOnceAndEndsWithOne()
        {
            using (Sandbox sandbox = new Sandbox())
            {
                // An ordinary user (nobody when the tests run as root) runs a copy it can read, under a process limit so that a fault ends.
                string asUser = Environment.UserName == "root" ? "setpriv --reuid=nobody --regid=nogroup --clear-groups " : string.Empty;
                string xauthority = Environment.GetEnvironmentVariable("XAUTHORITY");
                // The output folder is copied into the sandbox and opened to everyone so the other
                // user can run it, and exec hands the bash process over to mono, which makes the
                // process waited on the installer itself; no argument is passed.
                ProcessStartInfo startInfo = new ProcessStartInfo("bash", "-c \"cp -r '" + Path.GetDirectoryName(Installer) + "' '" + sandbox.Root + "/Installer' && chmod -R a+rwX '" + sandbox.Root
                    + "' && ulimit -u 40 && exec " + asUser + "mono '" + sandbox.Root + "/Installer/ABInstaller.exe'\"")
                {
                    UseShellExecute = false
                };
                startInfo.EnvironmentVariables["TEMP"] = sandbox.Root;
                startInfo.EnvironmentVariables["TMPDIR"] = sandbox.Root;
                // HOME points into the sandbox too, so anything the installer writes under the
                // user's home stays inside the folder that is deleted afterwards.
                startInfo.EnvironmentVariables["HOME"] = sandbox.Root;
                if (null != xauthority)
                {
                    // The display's authority file is copied where the other user can read it, so
                    // the installer can still open a window.
                    File.Copy(xauthority, Path.Combine(sandbox.Root, "Xauthority"));
                    startInfo.EnvironmentVariables["XAUTHORITY"] = Path.Combine(sandbox.Root, "Xauthority");
                }
                string log = Path.Combine(sandbox.Root, "ABInstaller", "ABInstaller.log");
                try
                {
                    using (Process installer = Process.Start(startInfo))
                    {
                        Assert.IsTrue(installer.WaitForExit(60000), "the installer did not end");
                        Assert.AreEqual(1, installer.ExitCode);
                    }
                    // The loop polls up to 60 times at 500 ms, about 30 s, until no installer
                    // process is left and the log shows two starts; the further 2 s give a late
                    // relaunch time to appear.
                    for (int wait = 0; wait < 60 && (InstallerProcesses().Any() || File.ReadAllText(log).Split('\n').Count(line => line.Contains("started")) < 2); wait++)
                        Thread.Sleep(500);
                    Thread.Sleep(2000);
                    string[] lines = File.ReadAllText(log).Split('\n');
                    // Exactly two starts and one relaunch line show that the relaunched copy did
                    // not relaunch again.
                    Assert.AreEqual(2, lines.Count(line => line.Contains("started")), "the start and one relaunched copy");
                    Assert.AreEqual(1, lines.Count(line => line.Contains("relaunching elevated")));
                    Assert.IsEmpty(InstallerProcesses().ToArray(), "no installer is left running");
                }
                finally
                {
                    // Leftover processes are killed even when an assertion fails, so they cannot
                    // disturb later tests.
                    foreach (Process left in InstallerProcesses())
                        left.Kill();
                }
            }
        }

        private static System.Collections.Generic.IEnumerable<Process> InstallerProcesses()
        {
            // The query is lazy, so each call takes a fresh process list; a process that ends
            // between listing and reading its cmdline throws IOException and counts as not
            // matching.
            return Process.GetProcesses().Where(process =>
            {
                try
                {
                    return File.ReadAllText("/proc/" + process.Id + "/cmdline").Contains("ABInstaller.exe");
                }
                catch (IOException)
                {
                    return false;
                }
            });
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
                        // The 3 s head start lets the first instance be running before the second
                        // one starts.
                        System.Threading.Thread.Sleep(3000);
                        Assert.IsFalse(first.HasExited, "the first one waits in its language dialog");
                        string output;
                        // The second run gets no scope, only language and the silent trigger, and
                        // must end with 1 while the first is still running.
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
