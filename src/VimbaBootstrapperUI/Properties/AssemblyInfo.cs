using System.Reflection;
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;
using VimbaBootstrapperUI;

[assembly: AssemblyTitle("VimbaBootstrapperUI")]
[assembly: AssemblyVersion("1.0.0.0")]

// Burn's managed host looks for this attribute to find the bootstrapper application class.
[assembly: BootstrapperApplication(typeof(BootstrapperUI))]
