/*
 * Code-behind for the hard drive cleanup results, where a click on a location's border toggles
 * that location's Ignore flag.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using VeltaLor.ViewModels.HardDriveCleanup;
using VeltaLor.Models.HardDriveCleanup;

namespace VeltaLor.Views.ScanCategoryResultsViews
{
    /// <summary>
    /// Interaction logic for HardDriveCleanupResultsView.xaml
    /// </summary>
    public partial class HardDriveCleanupResultsView : UserControl
    {
        public HardDriveCleanupResultsView()
        {
            InitializeComponent();
        }
        private void Border_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // The clicked Border's DataContext must be a location view model; the cast throws if
            // it is anything else.
            CleanableFileLocationViewModel location = (CleanableFileLocationViewModel)((Border)sender).DataContext;

            // Each click flips the flag: false becomes true on the first click and goes back to
            // false on the second.
            location.Ignore = !location.Ignore;
        }
    }
}
