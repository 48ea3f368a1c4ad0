// Stand-in for WixSharp's GenericSetup, which is not served here. It reads the package with
// Debian's msitools and, as no Windows Installer is on this machine, only logs the msiexec
// command that each run stands for.
using System.ComponentModel;
using System.Diagnostics;
using System.IO;

namespace WixSharp.UI
{
    public class GenericSetup : INotifyPropertyChanged
    {
        readonly string msiFile;
        readonly string logFile;
        bool installed;

        public GenericSetup(string msiFile, bool enableLoging = true)
        {
            this.msiFile = msiFile;
            if (enableLoging)
                logFile = msiFile + ".log";
            ProductVersion = ReadProperty("ProductVersion");
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        public string ProductVersion { get; }

        /// <summary>
        /// In this stub, CanRepair turns true only after a run on this same object, whereas the
        /// library checks whether the product is installed on the machine.
        /// </summary>
        public bool CanRepair => installed;

        bool isRunning;

        public bool IsRunning
        {
            get => isRunning;
            set
            {
                isRunning = value;
                OnPropertyChanged("IsRunning");
            }
        }

        string errorStatus;

        public string ErrorStatus
        {
            get => errorStatus;
            set
            {
                errorStatus = value;
                OnPropertyChanged("ErrorStatus");
            }
        }

        public void StartInstall(string msiParams) => Run(msiParams);

        public void StartRepair(string msiParams) => Run(msiParams);

        void Run(string msiParams)
        {
            IsRunning = true;
            if (logFile != null)
                File.AppendAllText(logFile, $"msiexec /i \"{msiFile}\" {msiParams}\n");
            // Every run here reports the fixed status "Completed" and never fails, where the
            // library reports the installer's real outcome.
            ErrorStatus = "Completed";
            installed = true;
            IsRunning = false;
        }

        string ReadProperty(string name)
        {
            var start = new ProcessStartInfo("msiinfo", $"export \"{msiFile}\" Property")
            {
                RedirectStandardOutput = true,
                UseShellExecute = false
            };
            using (var process = Process.Start(start))
            {
                string value = null;
                string line;
                while ((line = process.StandardOutput.ReadLine()) != null)
                {
                    var cells = line.Split('\t');
                    if (cells.Length == 2 && cells[0] == name)
                        value = cells[1];
                }
                process.WaitForExit();
                return value;
            }
        }
    }
}
