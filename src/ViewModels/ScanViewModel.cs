using System.Collections.ObjectModel;
using System.Linq;
using VeltaLor.Models;
using VeltaLor.Models.ScanCategories;
using VeltaLor.ViewModels.ScanCategories;

namespace VeltaLor.ViewModels
{
    /// <summary>
    /// Drives a Scan for the views. ScanStarted and RepairStarted are raised on the caller's
    /// thread; ScanFinished and RepairFinished come from the worker thread of the last category.
    /// </summary>
    public class ScanViewModel : ViewModelBase
    {
        public Scan Scan { get; private set; }
        public ObservableCollection<ScanCategoryViewModel> Categories { get; private set; }

        private ScanCategoryViewModel _currentCategory;
        public ScanCategoryViewModel CurrentCategory
        {
            get { return _currentCategory; }
            set
            {
                _currentCategory = value;
                OnPropertyChanged("CurrentCategory");
            }
        }

        public ScanViewModel()
        {
            Scan = new Scan();
            Categories = new ObservableCollection<ScanCategoryViewModel>();

            foreach (var category in Scan.Categories)
            {
                if (category is AutostartsCategory)
                    Categories.Add(new AutostartsCategoryViewModel((AutostartsCategory)category));
                else if (category is HardDriveCleanupCategory)
                    Categories.Add(new HardDriveCleanupCategoryViewModel((HardDriveCleanupCategory)category));
                else if (category is SecurityCategory)
                    Categories.Add(new SecurityCategoryViewModel((SecurityCategory)category));
                else if (category is WebBrowserCategory)
                    Categories.Add(new WebBrowserCategoryViewModel((WebBrowserCategory)category));
            }

            Scan.CurrentCategoryChanged += Scan_CurrentCategoryChanged;
            Scan.ScanFinished += Scan_ScanFinished;
            Scan.RepairFinished += Scan_RepairFinished;
        }

        public void StartScan()
        {
            if (ScanStarted != null)
                ScanStarted();

            Scan.StartScan();
        }

        public void StartRepair()
        {
            if (RepairStarted != null)
                RepairStarted();

            Scan.StartRepair();
        }

        void Scan_CurrentCategoryChanged(ScanCategory category)
        {
            // Only the running category is marked current.
            Categories.ToList().ForEach(x => x.IsCurrentCategory = x.IsCategory(category));
            CurrentCategory = Categories.First(x => x.IsCategory(category));
        }

        void Scan_ScanFinished()
        {
            Categories.ToList().ForEach(x => x.IsCurrentCategory = false);

            if (ScanFinished != null)
                ScanFinished();
        }

        void Scan_RepairFinished()
        {
            Categories.ToList().ForEach(x => x.IsCurrentCategory = false);

            if (RepairFinished != null)
                RepairFinished();
        }

        #region Events
        public event ScanStartedHandler ScanStarted;
        public delegate void ScanStartedHandler();

        public event ScanFinishedHandler ScanFinished;
        public delegate void ScanFinishedHandler();

        public event RepairStartedHandler RepairStarted;
        public delegate void RepairStartedHandler();

        public event RepairFinishedHandler RepairFinished;
        public delegate void RepairFinishedHandler();
        #endregion
    }
}
