using System;
using System.Collections.Generic;
using System.Linq;
using VeltaLor.Models;
using VeltaLor.Models.HardDriveCleanup;
using VeltaLor.Models.ScanCategories;
using VeltaLor.Models.Security;
using VeltaLor.Models.WebBrowsers;
using VeltaLor.Models.WebBrowsers.Actions;

namespace VeltaLor
{
    [Serializable]
    public class ScanInfo
    {
        public SystemInfo SystemInfo { set; get; }
        public int ScanTime { set; get; }
        public int RepairTime { set; get; }
        public int Autostarts { set; get; }
        public int AutostartsDisable { set; get; }
        public long TempFileSize { set; get; }
        public long RecycleBinBytes { set; get; }
        public bool UpdatesEnabled { set; get; }
        public bool FirewallEnabled { set; get; }
        public bool AntivirusInstalled { set; get; }
        public string MseExitCode { set; get; }
        public bool ChromeInstalled { set; get; }
        public bool ChromeDefault { set; get; }

        public static ScanInfo GetScanInfo(Scan scan)
        {
            ScanInfo si = new ScanInfo();
            si.SystemInfo = SystemInfo.GetSystemInfo();
            si.ScanTime = scan.ScanTime;
            si.RepairTime = scan.RepairTime;

            var autostartsCategory = scan.Categories.Where(x => x is AutostartsCategory).First() as AutostartsCategory;
            si.Autostarts = autostartsCategory.Autostarts.Count;
            var disabled = new List<Models.Autostart.Recommendations>() { Models.Autostart.Recommendations.DisabledCommunity, Models.Autostart.Recommendations.DisabledDefault, Models.Autostart.Recommendations.DisabledEditor, Models.Autostart.Recommendations.DisabledMissing };
            si.AutostartsDisable = autostartsCategory.Autostarts.Where(x => disabled.Contains(x.Recommendation)).Count();

            var hdCategory = scan.Categories.Where(x => x is HardDriveCleanupCategory).First() as HardDriveCleanupCategory;
            var tempFiles = hdCategory.CleanableFileLocations.Where(x => x.DisplayName == "Temporary files").First();
            si.TempFileSize = tempFiles.FreeableBytes;

            var recycleBin = hdCategory.CleanableFileLocations.Where(x => x is RecycleBinLocation).First() as RecycleBinLocation;
            si.RecycleBinBytes = recycleBin.FreeableBytes;

            var securityCategory = scan.Categories.Where(x => x is SecurityCategory).First() as SecurityCategory;
            si.UpdatesEnabled = !(securityCategory.SecurityChecks.Where(x => x is UpdateCheck).First() as UpdateCheck).ProblemFound;

            si.FirewallEnabled = !(securityCategory.SecurityChecks.Where(x => x is FirewallCheck).First() as FirewallCheck).ProblemFound;

            si.AntivirusInstalled = !(securityCategory.SecurityChecks.Where(x => x is AntivirusCheck).First() as AntivirusCheck).ProblemFound;

            si.MseExitCode = (securityCategory.SecurityChecks.Where(x => x is AntivirusCheck).First() as AntivirusCheck).InstallerExitCode;

            var wbCategory = scan.Categories.Where(x => x is WebBrowserCategory).First() as WebBrowserCategory;
            Chrome chrome = wbCategory.WebBrowsers[0] as Chrome;
            si.ChromeInstalled = chrome.Actions.Where(x => x is InstallAction).Count() == 0;

            si.ChromeDefault = chrome.Actions.Where(x => x is SetAsDefaultAction).Count() == 0;
            return si;
        }
    }
}
