/*
 * Code-behind for the security category's repair view; it loads its markup and adds no behaviour
 * of its own.
 */
using System.Windows;
using System.Windows.Controls;
using VeltaLor.Models.Security;

namespace VeltaLor.Views.ScanCategoryRepairViews
{
    /// <summary>
    /// Interaction logic for SecurityCategoryRepairView.xaml
    /// </summary>
    public partial class SecurityCategoryRepairView : UserControl
    {
        public SecurityCategoryRepairView()
        {
            InitializeComponent();
        }
    }
}
