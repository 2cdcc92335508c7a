using VeltaLor.Models.Security;

namespace VeltaLor.ViewModels.Security
{
    /// <summary>
    /// Exposes a SecurityCheck for binding. Every property except IsCurrentCheck reads or writes
    /// the model itself.
    /// </summary>
    public class SecurityCheckViewModel : ViewModelBase
    {
        private SecurityCheck _check;

        /// <summary>
        /// This flag is kept only in the view model, and nothing in this class sets it.
        /// </summary>
        bool isCurrentCheck;
        public bool IsCurrentCheck
        {
            get { return isCurrentCheck; }
            set
            {
                isCurrentCheck = value;
                OnPropertyChanged("IsCurrentCheck");
            }
        }

        public string DisplayName
        {
            get
            {
                return _check.DisplayName;
            }
        }

        public string Description
        {
            get
            {
                return _check.Description;
            }
        }

        public bool ProblemFound
        {
            get
            {
                return _check.ProblemFound;
            }
        }

        public string IconPath24
        {
            get
            {
                return "pack://application:,,,/Images/" + _check.IconName + " 24x24.png";
            }
        }

        public string IconPath32
        {
            get
            {
                return "pack://application:,,,/Images/" + _check.IconName + " 32x32.png";
            }
        }

        public string SummaryDescription
        {
            get
            {
                return _check.SummaryDescription;
            }
        }

        /// <summary>
        /// Writes through to the model, so ignoring a check here changes the SecurityCheck itself.
        /// </summary>
        public bool Ignore
        {
            get { return _check.Ignore; }
            set
            {
                _check.Ignore = value;
                OnPropertyChanged("Ignore");
            }
        }

        public SecurityCheckViewModel(SecurityCheck check)
        {
            _check = check;
        }
    }
}
