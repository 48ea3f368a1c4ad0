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
            // before it. Only a request for WixSharp.Msi gets the embedded library, loaded once.
            AppDomain.CurrentDomain.AssemblyResolve += CurrentDomain_AssemblyResolve;
        }

        private static Assembly wixSharpMsi;

        private Assembly CurrentDomain_AssemblyResolve(object sender, ResolveEventArgs args)
        {
            if (new AssemblyName(args.Name).Name != "WixSharp.Msi")
                return null;

            return wixSharpMsi ?? (wixSharpMsi = Assembly.Load(Stimulsoft.Reports.Setup.Properties.Resources.WixSharp_Msi));
        }

        public static string MsiFile { get; set; }
    }
}
