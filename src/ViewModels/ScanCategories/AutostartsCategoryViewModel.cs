using System.Collections.Generic;
using System.Collections.ObjectModel;
using VeltaLor.Models;
using VeltaLor.Models.ScanCategories;
using VeltaLor.ViewModels.Autostarts;

namespace VeltaLor.ViewModels.ScanCategories
{
    public class AutostartsCategoryViewModel : ScanCategoryViewModel
    {
        private AutostartsCategory _category;
        private Dictionary<Autostart, AutostartViewModel> _autostartLookupTable;

        private ObservableCollection<AutostartViewModel> _autostarts;
        /// <summary>
        /// Built anew each time the category has enumerated the entries.
        /// </summary>
        public ObservableCollection<AutostartViewModel> Autostarts
        {
            get { return _autostarts; }
            set
            {
                _autostarts = value;
                OnPropertyChanged("Autostarts");
            }
        }

        private AutostartViewModel _currentAutostart;
        public AutostartViewModel CurrentAutostart
        {
            get { return _currentAutostart; }
            set
            {
                _currentAutostart = value;
                OnPropertyChanged("CurrentAutostart");
            }
        }

        public AutostartsCategoryViewModel(AutostartsCategory category)
            : base(category)
        {
            _category = category;
            _category.EnumFinished += _category_EnumFinished;
            _category.CurrentAutostartChanged += _category_CurrentAutostartChanged;

            ScanDescription = "Programs that start with Windows slow down its start and use up memory while running in the background.";
            DisplayName = "Autostarts";
            ResultsDescription = "VeltaLor recommends keeping only the programs that need to start with Windows. Untick a program to stop it from starting with Windows.";
            RepairDescription = "VeltaLor is now changing which programs start with Windows.";

            ProgressBar = true;
            RepairProgressBar = true;

            Autostarts = new ObservableCollection<AutostartViewModel>();
            _autostartLookupTable = new Dictionary<Autostart, AutostartViewModel>();
        }

        void _category_EnumFinished()
        {
            var autostarts = new ObservableCollection<AutostartViewModel>();
            _autostartLookupTable = new Dictionary<Autostart, AutostartViewModel>();

            foreach (var autostart in _category.Autostarts)
            {
                autostarts.Add(new AutostartViewModel(autostart));
                _autostartLookupTable.Add(autostart, autostarts[autostarts.Count - 1]);
            }

            Autostarts = autostarts;
        }

        void _category_CurrentAutostartChanged(Autostart autostart)
        {
            AutostartViewModel current;
            if (_autostartLookupTable.TryGetValue(autostart, out current))
                CurrentAutostart = current;
        }
    }
}
