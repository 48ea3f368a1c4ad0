using System.IO;

namespace Stimulsoft.Reports.Setup
{
    /// <summary>
    /// Where startup writes the embedded package, and the log the installer library keeps beside it.
    /// </summary>
    static class MsiPath
    {
        public static string GetMsiFilePath()
        {
            return Path.Combine(Path.GetTempPath(), "Setup.msi");
        }

        public static string GetLogPath()
        {
            return GetMsiFilePath() + ".log";
        }
    }
}
