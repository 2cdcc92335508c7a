using System.Collections.Generic;
using System.Linq;
using VeltaLor.Models.HardDriveCleanup;

namespace VeltaLor.Models.ScanCategories
{
    /// <summary>
    /// Scans each cleanable location in turn; repair deletes the files of the locations that are
    /// to be cleaned and not ignored.
    /// </summary>
    public class HardDriveCleanupCategory : ScanCategory
    {
        public delegate void CurrentFileLocationChangedHandler(CleanableFileLocation location);
        public event CurrentFileLocationChangedHandler CurrentFileLocationChanged;

        public List<CleanableFileLocation> CleanableFileLocations { get; set; }

        public long FreeableBytes
        {
            get { return CleanableFileLocations.Sum(x => x.FreeableBytes); }
        }

        public override bool HasRecommendations
        {
            get { return locationsToClean().Any(x => x.FreeableBytes > 0); }
        }

        public HardDriveCleanupCategory()
        {
            CleanableFileLocations = CleanableFileLocation.GetLocations();
        }

        IEnumerable<CleanableFileLocation> locationsToClean()
        {
            return CleanableFileLocations.Where(x => x.Clean && !x.Ignore);
        }

        void raiseCurrentFileLocationChanged(CleanableFileLocation location)
        {
            if (CurrentFileLocationChanged != null)
                CurrentFileLocationChanged(location);
        }

        protected override void scan()
        {
            RaiseScanProgressChanged(0);

            for (int i = 0; i < CleanableFileLocations.Count; i++)
            {
                raiseCurrentFileLocationChanged(CleanableFileLocations[i]);
                CleanableFileLocations[i].Scan();
                RaiseScanProgressChanged((i + 1) * 100.0 / CleanableFileLocations.Count);
            }

            RaiseScanFinished();
        }

        /// <summary>
        /// Progress runs over the files of all the locations being cleaned together.
        /// </summary>
        protected override void repair()
        {
            RaiseScanProgressChanged(0);

            var locations = locationsToClean().ToList();
            double totalFiles = locations.Sum(x => x.FileCount);
            int filesDone = 0;
            CleanableFileLocation.CurrentFileNumberChangedHandler progress = number =>
            {
                if (totalFiles > 0)
                    RaiseScanProgressChanged((filesDone + number) / totalFiles * 100);
            };

            foreach (var location in locations)
            {
                raiseCurrentFileLocationChanged(location);
                location.CurrentFileNumberChanged += progress;
                location.DeleteAllFiles();
                location.CurrentFileNumberChanged -= progress;
                filesDone += location.FileCount;
            }

            RaiseRepairFinished();
        }
    }
}
