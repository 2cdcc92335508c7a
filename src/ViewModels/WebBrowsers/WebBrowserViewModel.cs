/*
 * Wraps a WebBrowser model for display. The name, icon paths and whether it offers actions read
 * straight through to the model, and IsCurrentBrowser is UI state with change notification.
 * Actions stays null until the browser raises ScanFinished. It is then rebuilt with one view model
 * per model action, chosen by the action's type.
 */
using System.Collections.ObjectModel;
using VeltaLor.Models.Autostarts;
using VeltaLor.Models.WebBrowsers;
using VeltaLor.Models.WebBrowsers.Actions;
namespace VeltaLor.ViewModels.WebBrowsers
{
    public class WebBrowserViewModel : ViewModelBase
    {
        private WebBrowser _browser;
        private bool _isCurrentBrowser;

        public string DisplayName
        {
            get
            {
                return this._browser.DisplayName;
            }
        }

        public bool IsCurrentBrowser
        {
            get { return _isCurrentBrowser; }
            set 
            { 
                _isCurrentBrowser = value;

                OnPropertyChanged("IsCurrentBrowser");
            }
        }
        public string IconPath24
        {
            get
            {
                return "pack://application:,,,/Images/" + _browser.IconName + " 24x24.png";
            }
        }
        public string IconPath32
        {
            get
            {
                return "pack://application:,,,/Images/" + _browser.IconName + " 32x32.png";
            }
        }
        public bool HasActions
        {
            get
            {
                return _browser.HasActions;
            }           
        }
        /// <summary>
        /// Auto-property with no change notification, so a new collection assigned after a scan is
        /// not announced to bindings.
        /// </summary>
        public ObservableCollection<WebBrowserActionViewModel> Actions
        {
            get;
            set;
        }

        public WebBrowserViewModel(WebBrowser browser)
        {
            _browser = browser;
            _browser.ScanFinished += new WebBrowser.ScanFinishedHandler(_browser_ScanFinished);
        }

        void _browser_ScanFinished()
        {
            // A new collection on every scan, so repeated scans do not pile up actions.
            Actions = new ObservableCollection<WebBrowserActionViewModel>();

            foreach (var action in _browser.Actions)
            {
                if (action is InstallAction)
                    Actions.Add(new InstallActionViewModel(action));
                else if (action is SetAsDefaultAction)
                    Actions.Add(new SetAsDefaultActionViewModel(action));
                else
                    throw new System.NotImplementedException();
            }
        }
    }
}
