using System;
using System.IO;
using System.Reflection;
using System.Windows;

namespace Stimulsoft.Reports.Setup
{
    public partial class App : Application
    {
        private void Application_Startup(object sender, StartupEventArgs e)
        {
            var msiBytes = Stimulsoft.Reports.Setup.Properties.Resources.Stimulsoft_Reports;

            // A log that cannot be deleted is ignored, but failures deleting or writing the
            // package below end startup.
            try
            {
                var logPath = MsiPath.GetLogPath();
                if (File.Exists(logPath))
                    File.Delete(logPath);
            }
            catch
            {
            }

            MsiFile = MsiPath.GetMsiFilePath();

            if (File.Exists(MsiFile))
                File.Delete(MsiFile);

            File.WriteAllBytes(MsiFile, msiBytes);

            // Startup runs before the StartupUri window is created, so this handler is in place
            // before it. Any unresolved assembly, whatever its name, gets the embedded library.
            AppDomain.CurrentDomain.AssemblyResolve += CurrentDomain_AssemblyResolve;
        }

        private Assembly CurrentDomain_AssemblyResolve(object sender, ResolveEventArgs args)
        {
            return Assembly.Load(Stimulsoft.Reports.Setup.Properties.Resources.WixSharp_Msi);
        }

        public static string MsiFile { get; set; }
    }
}
