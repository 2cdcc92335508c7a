using VeltaLor.Models.HardDriveCleanup;

namespace VeltaLor.ViewModels.HardDriveCleanup
{
    /// <summary>
    /// Exposes one cleanable location; Ignore writes through to the model.
    /// </summary>
    public class CleanableFileLocationViewModel : ViewModelBase
    {
        private CleanableFileLocation _location;

        private bool _isCurrentLocation;
        public bool IsCurrentLocation
        {
            get { return _isCurrentLocation; }
            set
            {
                _isCurrentLocation = value;
                OnPropertyChanged("IsCurrentLocation");
            }
        }

        public bool Ignore
        {
            get { return _location.Ignore; }
            set
            {
                _location.Ignore = value;
                OnPropertyChanged("Ignore");
            }
        }

        public string DisplayName
        {
            get { return _location.DisplayName; }
        }

        public string Description
        {
            get { return _location.Description; }
        }

        public long FreeableBytes
        {
            get { return _location.FreeableBytes; }
        }

        public CleanableFileLocationViewModel(CleanableFileLocation location)
        {
            _location = location;
        }
    }
}
