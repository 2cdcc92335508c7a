namespace VeltaLor.Models.WebBrowsers.Actions
{
    /// <summary>
    /// Downloads the browser's installer and runs it silently.
    /// </summary>
    public class InstallAction : WebBrowserAction
    {
        public delegate void DownloadProgressChangedHandler(double progress);
        public event DownloadProgressChangedHandler DownloadProgressChanged;

        public delegate void InstallStartedHandler();
        public event InstallStartedHandler InstallStarted;

        string _installerUrl;
        string _installerFileName;
        string _installerArguments;

        public InstallAction(string browserDisplayName, string iconName, string installerUrl, string installerFileName, string installerArguments)
            : base("Install " + browserDisplayName, browserDisplayName, iconName)
        {
            _installerUrl = installerUrl;
            _installerFileName = installerFileName;
            _installerArguments = installerArguments;
        }

        protected override void run()
        {
            Installer.DownloadAndRun(_installerUrl, _installerFileName, _installerArguments,
                progress => { if (DownloadProgressChanged != null) DownloadProgressChanged(progress); },
                () => { if (InstallStarted != null) InstallStarted(); });
        }
    }
}
