using System.Collections.ObjectModel;
using VeltaLor.Models.ScanCategories;
using VeltaLor.Models.Security;
using VeltaLor.ViewModels.Security;

namespace VeltaLor.ViewModels.ScanCategories
{
    public class SecurityCategoryViewModel : ScanCategoryViewModel
    {
        public ObservableCollection<SecurityCheckViewModel> SecurityChecks { get; set; }

        public SecurityCategoryViewModel(SecurityCategory category)
            : base(category)
        {
            ScanDescription = "A firewall, an antivirus program and automatic updates keep viruses and malware out of your computer.";
            DisplayName = "Security";
            ResultsDescription = "VeltaLor recommends fixing the following security settings. Click on an item to enable or disable it.";
            RepairDescription = "VeltaLor is now fixing your security settings.";

            ProgressBar = true;
            RepairProgressBar = false;

            SecurityChecks = new ObservableCollection<SecurityCheckViewModel>();
            foreach (var check in category.SecurityChecks)
            {
                if (check is AntivirusCheck)
                    SecurityChecks.Add(new AntivirusCheckViewModel(check));
                else
                    SecurityChecks.Add(new SecurityCheckViewModel(check));
            }
        }
    }
}
