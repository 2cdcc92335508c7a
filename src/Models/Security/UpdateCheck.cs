using Microsoft.Win32;

namespace VeltaLor.Models.Security
{
    /// <summary>
    /// Windows' automatic update setting: AUOptions 1 means never check for updates.
    /// </summary>
    public class UpdateCheck : SecurityCheck
    {
        const string AutoUpdateKey = @"SOFTWARE\Microsoft\Windows\CurrentVersion\WindowsUpdate\Auto Update";

        public UpdateCheck()
            : base("Updates")
        {
            DisplayName = "Automatic Updates";
            Description = "Windows updates fix security holes that viruses and malware use to get into your computer.";
            SummaryDescription = "Automatic updates are turned off, so VeltaLor will turn them on.";
        }

        public override void Scan()
        {
            using (var key = Registry.LocalMachine.OpenSubKey(AutoUpdateKey))
            {
                var options = key == null ? null : key.GetValue("AUOptions");
                ProblemFound = options is int && (int)options == 1;
            }
        }

        /// <summary>
        /// AUOptions 4 downloads and installs updates automatically.
        /// </summary>
        public override void Repair()
        {
            using (var key = Registry.LocalMachine.CreateSubKey(AutoUpdateKey))
            {
                key.SetValue("AUOptions", 4, RegistryValueKind.DWord);
            }

            RaiseRepairFinished();
        }
    }
}
