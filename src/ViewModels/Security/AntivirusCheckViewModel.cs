using VeltaLor.Models.Security;

namespace VeltaLor.ViewModels.Security
{
    /// <summary>
    /// Adds download progress and install state on top of the plain check properties.
    /// </summary>
    public class AntivirusCheckViewModel : SecurityCheckViewModel
    {

        private double _downloadProgress = 0;
        public double DownloadProgress
        {
            get { return _downloadProgress; }
            set
            {
                _downloadProgress = value;
                OnPropertyChanged("DownloadProgress");
            }
        }

        private bool _installStarted = false;
        public bool InstallStarted
        {
            get { return _installStarted; }
            set
            {
                _installStarted = value;
                OnPropertyChanged("InstallStarted");
            }
        }
        /// <summary>
        /// The check must be an AntivirusCheck. With any other type the cast gives null and
        /// subscribing throws.
        /// </summary>
        public AntivirusCheckViewModel(SecurityCheck check)
            : base(check)
        {
            (check as AntivirusCheck).DownloadProgressChanged += new AntivirusCheck.DownloadProgressChangedHandler(AntivirusCheckViewModel_DownloadProgressChanged);
            (check as AntivirusCheck).InstallStarted += new AntivirusCheck.InstallStartedHandler(AntivirusCheckViewModel_InstallStarted);
        }

        void AntivirusCheckViewModel_InstallStarted()
        {
            InstallStarted = true;
        }

        void AntivirusCheckViewModel_DownloadProgressChanged(double progress)
        {
            DownloadProgress = progress;
        }
    }
}
