// Stand-in: replaces a package's vendor setup program (the real ones are vendor installers) so that the
// installer's download, installation and finish steps can be tried. It copies the payload files of its own
// folder into an install folder.
// Build: mcs -out:Setup.exe Setup.cs
// Usage: mono Setup.exe [/dir:<folder>] [/quiet]   copy the payload (default folder <TEMP>/ABInstalled)
//        mono Setup.exe /fail                      fail (exit 1) without copying anything
//        mono Setup.exe /launched                  write Launched.txt into its own folder (follow-up program)
//        /wait:<seconds> first waits, as a long setup does
using System;
using System.IO;

static class Setup
{
    static int Main(string[] args)
    {
        string ownDir = Path.GetDirectoryName(Path.GetFullPath(typeof(Setup).Assembly.Location));
        string installDir = Path.Combine(Path.GetTempPath(), "ABInstalled");

        foreach (string arg in args)
        {
            if (string.Equals(arg, "/fail", StringComparison.OrdinalIgnoreCase))
            {
                Console.Error.WriteLine("Setup: failed as asked (/fail).");
                return 1;
            }
            if (string.Equals(arg, "/launched", StringComparison.OrdinalIgnoreCase))
            {
                File.WriteAllText(Path.Combine(ownDir, "Launched.txt"), DateTime.Now.ToString("o") + Environment.NewLine);
                return 0;
            }
            if (arg.StartsWith("/wait:", StringComparison.OrdinalIgnoreCase))
                System.Threading.Thread.Sleep(int.Parse(arg.Substring(6)) * 1000);
            if (arg.StartsWith("/dir:", StringComparison.OrdinalIgnoreCase) && arg.Length > 5)
            {
                installDir = arg.Substring(5);
            }
        }

        if (Path.DirectorySeparatorChar != '\\')
        {
            installDir = installDir.Replace('\\', Path.DirectorySeparatorChar);
        }
        installDir = Path.GetFullPath(installDir);

        try
        {
            Directory.CreateDirectory(installDir);
            foreach (string file in Directory.GetFiles(ownDir))
            {
                string target = Path.Combine(installDir, Path.GetFileName(file));
                if (string.Equals(Path.GetFullPath(file), target, StringComparison.Ordinal))
                {
                    continue;
                }
                File.Copy(file, target, true);
                Console.WriteLine("Setup: copied " + Path.GetFileName(file) + " to " + installDir);
            }
        }
        catch (Exception ex)
        {
            Console.Error.WriteLine("Setup: " + ex.Message);
            return 1;
        }
        return 0;
    }
}
