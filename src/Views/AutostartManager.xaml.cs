using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using VeltaLor.Models.ScanCategories;
using VeltaLor.ViewModels.Autostarts;
using VeltaLor.ViewModels.ScanCategories;
using VeltaLor.Views.ScanCategoryResultsViews;

namespace VeltaLor.Views
{
    /// <summary>
    /// Lists every startup entry, disabled ones included. Apply runs the category's repair, which
    /// enables or disables each entry whose Keep was changed.
    /// </summary>
    public partial class AutostartManager : UserControl
    {
        AutostartsCategory _category;
        AutostartsCategoryViewModel _viewModel;

        public AutostartManager()
        {
            InitializeComponent();

            _category = new AutostartsCategory();
            _viewModel = new AutostartsCategoryViewModel(_category);
            _category.ScanFinished += _category_ScanFinished;
            _category.RepairFinished += _category_RepairFinished;

            Loaded += AutostartManager_Loaded;
            apply.MouseLeftButtonUp += apply_MouseLeftButtonUp;
        }

        private void AutostartManager_Loaded(object sender, RoutedEventArgs e)
        {
            _category.Scan(true, true);
        }

        /// <summary>
        /// The list is bound only once every entry has its recommendation, so each Keep box shows
        /// the final value.
        /// </summary>
        private void _category_ScanFinished()
        {
            Dispatcher.BeginInvoke((Action)(() =>
            {
                DataContext = _viewModel;
                scanning.Visibility = Visibility.Collapsed;
                apply.Visibility = Visibility.Visible;
            }));
        }

        private void _category_RepairFinished()
        {
            Dispatcher.BeginInvoke((Action)(() => MessageBoxWindow.Show("Your changes have been applied.", false)));
        }

        private void apply_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            _category.Repair();
        }

        private void Autostart_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            var autostart = (sender as FrameworkElement).DataContext as AutostartViewModel;
            var window = new BorderlessWindow(new AutostartDetailsView(autostart), true);
            window.Owner = Window.GetWindow(this);
            window.ShowDialog();
        }
    }
}
