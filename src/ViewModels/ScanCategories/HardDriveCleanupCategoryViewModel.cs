/*
 * Presents the hard drive cleanup category to the views by wrapping each CleanableFileLocation of
 * the model in a CleanableFileLocationViewModel. The category's CurrentFileLocationChanged event
 * names a model, and a lookup table from model to wrapper lets that event highlight the matching
 * wrapper. Every wrapper's IsCurrentLocation is cleared, then the matching one is set and exposed
 * as CurrentLocation. ScanFinished clears the highlight, and FreeableBytes reads through to the
 * model each time it is asked for.
 */
using System.Collections.Generic;
using System.Linq;
using VeltaLor.Models;
using VeltaLor.ViewModels.ScanCategories;
using VeltaLor.Models.ScanCategories;
using VeltaLor.ViewModels.HardDriveCleanup;
using VeltaLor.Models.HardDriveCleanup;
using System.Collections.ObjectModel;

namespace VeltaLor.ViewModels.ScanCategories
{
    public class HardDriveCleanupCategoryViewModel : ScanCategoryViewModel
    {
        private HardDriveCleanupCategory _category;
        /// <summary>
        /// Keyed by model instance. It is filled in the same loop as CleanableFileLocations, so
        /// both hold the same wrappers.
        /// </summary>
        private Dictionary<CleanableFileLocation, CleanableFileLocationViewModel> _locationLookupTable;
        private CleanableFileLocationViewModel _currentLocation;

        public ObservableCollection<CleanableFileLocationViewModel> CleanableFileLocations { get; set; }
        public CleanableFileLocationViewModel CurrentLocation
        {
            get
            {
                return this._currentLocation;
            }
            set
            {
                this._currentLocation = value;
                this.OnPropertyChanged("CurrentLocation");
            }
        }
        /// <summary>
        /// Reads through to the model with no change notification of its own, so bindings only see
        /// a new total when they read it again.
        /// </summary>
        public long FreeableBytes
        {
            get
            {
                return this._category.FreeableBytes;
            }
        }
        public HardDriveCleanupCategoryViewModel(HardDriveCleanupCategory category)
            : base(category)
        {
            _category = category;
            _category.CurrentFileLocationChanged += new HardDriveCleanupCategory.CurrentFileLocationChangedHandler(_category_CurrentFileLocationChanged);
            _category.ScanFinished += new ScanCategory.ScanFinishedHandler(_category_ScanFinished);

            ScanDescription = "Different types of files can accumulate on your computer over time and use up a lot of disk space.";
            DisplayName = "Hard Drive Cleanup";
            ResultsDescription = "Deleting unnecessary files perioodically is recommended to free up disk space. Click on a category to enable or disable it.";
            RepairDescription = "VeltaLor is now cleaning out your hard drive by deleting unnecessary files.";

            // No progress bar while scanning, but one while repairing.
            ProgressBar = false;
            RepairProgressBar = true;

            CleanableFileLocations = new ObservableCollection<CleanableFileLocationViewModel>();
            _locationLookupTable = new Dictionary<CleanableFileLocation, CleanableFileLocationViewModel>();

            foreach (var location in _category.CleanableFileLocations)
            {
                CleanableFileLocations.Add(new CleanableFileLocationViewModel(location));
                // Dictionary.Add throws on a duplicate key, so the model's list must hold each
                // location instance only once.
                _locationLookupTable.Add(location, CleanableFileLocations[CleanableFileLocations.Count - 1]);
            }
        }

        void _category_CurrentFileLocationChanged(CleanableFileLocation location)
        {
            // ToList copies the collection so that List.ForEach can be used on it.
            CleanableFileLocations.ToList().ForEach(x => x.IsCurrentLocation = false);

            // The indexer throws KeyNotFoundException for a location that was not in the model's
            // list when this view model was built.
            _locationLookupTable[location].IsCurrentLocation = true;

            CurrentLocation = _locationLookupTable[location];
        }
        void _category_ScanFinished()
        {
            // Only the highlight is cleared; CurrentLocation still points to the last wrapper.
            CleanableFileLocations.ToList().ForEach(x => x.IsCurrentLocation = false);

        }
    }
}
