using Microsoft.Win32;
using System.Collections.Generic;
using VeltaLor.Models.WebBrowsers.Actions;

namespace VeltaLor.Models.WebBrowsers
{
    public class Chrome : WebBrowser
    {
        const string AppPathKey = @"SOFTWARE\Microsoft\Windows\CurrentVersion\App Paths\chrome.exe";
        const string HttpChoiceKey = @"Software\Microsoft\Windows\Shell\Associations\UrlAssociations\http\UserChoice";

        public Chrome(int actionDelay) : base("Chrome", "Google Chrome", actionDelay) { }

        /// <summary>
        /// A missing Chrome gets an install action; one that is not the default browser (missing or
        /// not) gets a set-as-default action, which finds the path once it runs.
        /// </summary>
        public override void Scan()
        {
            Actions = new List<WebBrowserAction>();

            if (GetPath() == null)
                Actions.Add(new InstallAction(DisplayName, IconName, "https://dl.google.com/chrome/install/ChromeStandaloneSetup.exe", "ChromeStandaloneSetup.exe", "/silent /install"));

            if (!isDefault())
                Actions.Add(new SetAsDefaultAction(DisplayName, IconName, GetPath, "--make-default-browser"));

            RaiseScanFinished();
        }

        /// <summary>
        /// The path registered for chrome.exe on the machine or for this user, or null.
        /// </summary>
        public static string GetPath()
        {
            foreach (var hive in new[] { Registry.LocalMachine, Registry.CurrentUser })
            {
                using (var key = hive.OpenSubKey(AppPathKey))
                {
                    var path = key == null ? null : key.GetValue("") as string;
                    if (!string.IsNullOrEmpty(path))
                        return path;
                }
            }

            return null;
        }

        static bool isDefault()
        {
            using (var key = Registry.CurrentUser.OpenSubKey(HttpChoiceKey))
            {
                return key != null && key.GetValue("ProgId") as string == "ChromeHTML";
            }
        }
    }
}
