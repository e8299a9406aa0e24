using System;
using System.Xml;
using PELTELOR.ElreVia.Utilities;

namespace InstallerHost
{
    /// <summary>
    /// A tiny installer host for the tests: InstallerHost.exe plug-in.dll report.xml error.txt
    /// writes the plug-in's report through the AppDomainManager its config names; exit code 0 when
    /// written, 2 when the error file was written instead.
    /// </summary>
    static class Program
    {
        static int Main()
        {
            var manager = AppDomain.CurrentDomain.DomainManager as InstallerAppDomainManager;
            if (manager == null)
                manager = CreateManagerDomain();
            string[] files = new CommandLine().Subjects;
            return manager.DumpPlugInInfo(files[0], null, files[1], files[2], null) ? 0 : 2;
        }

        /// <summary>
        /// Mono does not create the AppDomainManager a config names; this does what the CLR does:
        /// the manager sets up a new domain, which then runs it.
        /// </summary>
        static InstallerAppDomainManager CreateManagerDomain()
        {
            var config = new XmlDocument();
            config.Load(AppDomain.CurrentDomain.SetupInformation.ConfigurationFile);
            string assembly = config.SelectSingleNode("/configuration/runtime/appDomainManagerAssembly/@value").Value;
            string type = config.SelectSingleNode("/configuration/runtime/appDomainManagerType/@value").Value;
            var manager = (AppDomainManager)Activator.CreateInstance(assembly, type).Unwrap();
            var setup = new AppDomainSetup { ApplicationBase = AppDomain.CurrentDomain.BaseDirectory };
            manager.InitializeNewDomain(setup);
            AppDomain domain = AppDomain.CreateDomain("Installer", null, setup);
            return (InstallerAppDomainManager)domain.CreateInstanceFromAndUnwrap(manager.GetType().Assembly.Location, type);
        }
    }
}
