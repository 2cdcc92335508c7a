using VeltaLor.Models.WebBrowsers.Actions;

namespace VeltaLor.ViewModels.WebBrowsers
{
    public class InstallActionViewModel : WebBrowserActionViewModel
    {
        private double _downloadProgress = 0;
        private bool _installStarted = false;

        public double DownloadProgress
        {
            get { return _downloadProgress; }
            set
            {
                _downloadProgress = value;
                OnPropertyChanged("DownloadProgress");
            }
        }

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
        /// The action must be an InstallAction. With any other type the cast gives null and
        /// subscribing throws.
        /// </summary>
        public InstallActionViewModel(WebBrowserAction action)
            : base(action)
        {
            (action as InstallAction).DownloadProgressChanged += new InstallAction.DownloadProgressChangedHandler(InstallActionViewModel_DownloadProgressChanged);
            (action as InstallAction).InstallStarted += new InstallAction.InstallStartedHandler(InstallActionViewModel_InstallStarted);
        }

        void InstallActionViewModel_InstallStarted()
        {
            InstallStarted = true;
        }

        /// <summary>
        /// Progress is forwarded unchanged, so its scale is whatever InstallAction reports.
        /// </summary>
        void InstallActionViewModel_DownloadProgressChanged(double progress)
        {
            DownloadProgress = progress;
        }
    }
}
