using System;
using System.Management;

namespace VeltaLor.Models.Security
{
    /// <summary>
    /// Asks Security Center for a registered antivirus product; the repair installs Microsoft
    /// Security Essentials.
    /// </summary>
    public class AntivirusCheck : SecurityCheck
    {
        public delegate void DownloadProgressChangedHandler(double progress);
        public event DownloadProgressChangedHandler DownloadProgressChanged;

        public delegate void InstallStartedHandler();
        public event InstallStartedHandler InstallStarted;

        /// <summary>
        /// The installer's exit code, or the error that stopped the install.
        /// </summary>
        public string InstallerExitCode { get; set; }

        public AntivirusCheck()
            : base("Antivirus")
        {
            DisplayName = "Antivirus";
            Description = "An antivirus program protects you from viruses and malware.";
            SummaryDescription = "No antivirus program is installed, so VeltaLor will install the free Microsoft Security Essentials.";
        }

        public override void Scan()
        {
            ProblemFound = GetSecurityCenterProducts(new ObjectQuery("SELECT * FROM AntiVirusProduct")).Count == 0;
        }

        public override void Repair()
        {
            var url = string.Format("https://download.microsoft.com/download/A/3/8/A38FFBF2-1122-48B4-AF60-E44F6DC28BD8/ENUS/{0}/MSEInstall.exe", Environment.Is64BitOperatingSystem ? "amd64" : "x86");

            try
            {
                InstallerExitCode = Installer.DownloadAndRun(url, "MSEInstall.exe", "/s /runwgacheck /o",
                    progress => { if (DownloadProgressChanged != null) DownloadProgressChanged(progress); },
                    () => { if (InstallStarted != null) InstallStarted(); }).ToString();
            }
            catch (Exception e)
            {
                InstallerExitCode = e.GetBaseException().Message;
                CrashReport.SilentlyReportCrash(e, "Error installing the antivirus");
            }

            RaiseRepairFinished();
        }
    }
}
