using System.Reflection;
using System.Runtime.InteropServices;

[assembly: AssemblyTitle("DRAVEVIO TELRINIA AB Installer")]
[assembly: AssemblyDescription("Installer wizard of DRAVEVIO TELRINIA AB")]
[assembly: AssemblyCompany("DRAVEVIO TELRINIA")]
[assembly: AssemblyProduct("DRAVEVIO TELRINIA AB Installer")]
[assembly: AssemblyCopyright("DRAVEVIO TELRINIA")]
[assembly: ComVisible(false)]
[assembly: AssemblyVersion("2.1.0.100")]
[assembly: AssemblyFileVersion("2.1.0.100")]
