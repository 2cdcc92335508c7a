using VeltaLor.Models;

namespace VeltaLor.ViewModels.Autostarts
{
    /// <summary>
    /// Exposes one startup entry; Keep writes through to the model.
    /// </summary>
    public class AutostartViewModel : ViewModelBase
    {
        private Autostart _autostart;

        public string FilePath
        {
            get { return _autostart.FilePath; }
        }

        public string Arguments
        {
            get { return _autostart.Arguments; }
        }

        public string DisplayName
        {
            get { return _autostart.DisplayName; }
        }

        public string CompanyName
        {
            get { return _autostart.CompanyName; }
        }

        public Autostart.Recommendations Recommendation
        {
            get { return _autostart.Recommendation; }
        }

        public bool Keep
        {
            get { return _autostart.Keep; }
            set
            {
                _autostart.Keep = value;
                OnPropertyChanged("Keep");
            }
        }

        public AutostartViewModel(Autostart autostart)
        {
            _autostart = autostart;
        }
    }
}
