/*
 * Code-behind for the firewall check's repair view; it only loads its markup and adds no behaviour
 * of its own.
 */
using System.Windows;
using System.Windows.Controls;

namespace VeltaLor.Views.ScanCategoryRepairViews.Security
{
    /// <summary>
    /// Interaction logic for FirewallCheckRepairView.xaml
    /// </summary>
    public partial class FirewallCheckRepairView : UserControl
    {
        public FirewallCheckRepairView()
        {
            InitializeComponent();
        }
    }
}
