using VeltaLor.Models.WebBrowsers.Actions;

namespace VeltaLor.ViewModels.WebBrowsers
{
    /// <summary>
    /// Wraps a WebBrowserAction for binding. Description, names and Ignore read or write the model
    /// directly, while IsCurrentAction exists only here.
    /// </summary>
    public class WebBrowserActionViewModel : ViewModelBase
    {
        private WebBrowserAction _action;
        private bool _isCurrentAction = false;

        public string Description
        {
            get
            {
                return _action.Description;
            }
        }

        public string BrowserDisplayName
        {
            get
            {
                return _action.BrowserDisplayName;
            }
        }

        public string IconPath24
        {
            get
            {
                return "pack://application:,,,/Images/" + _action.IconName + " 24x24.png";
            }
        }

        public string IconPath32
        {
            get
            {
                return "pack://application:,,,/Images/" + _action.IconName + " 32x32.png";
            }
        }

        public bool IsCurrentAction
        {
            get { return _isCurrentAction; }
            set
            {
                _isCurrentAction = value;
                OnPropertyChanged("IsCurrentAction");
            }
        }

        public bool Ignore
        {
            get { return _action.Ignore; }
            set
            {
                _action.Ignore = value;
                OnPropertyChanged("Ignore");
            }
        }

        public WebBrowserActionViewModel(WebBrowserAction action)
        {
            _action = action;

            // IsCurrentAction follows the model's start and finish events, so it is true only
            // while this action is running.
            _action.ActionStarted += new WebBrowserAction.ActionStartedHandler(_action_ActionStarted);
            _action.ActionFinished += new WebBrowserAction.ActionFinishedHandler(_action_ActionFinished);
        }

        void _action_ActionStarted()
        {
            IsCurrentAction = true;
        }

        void _action_ActionFinished()
        {
            IsCurrentAction = false;
        }
    }
}
