/*
 * Code-behind for the cleanup category's repair view. It only loads the XAML layout and holds no
 * logic of its own.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Resources;
using System.Xml.Serialization;

namespace VeltaLor.Views.ScanCategoryRepairViews
{
    /// <summary>
    /// Interaction logic for HardDriveCleanupCategoryRepairView.xaml
    /// </summary>
    public partial class HardDriveCleanupCategoryRepairView : UserControl
    {
        public HardDriveCleanupCategoryRepairView()
        {
            InitializeComponent();
        }
    }
}
