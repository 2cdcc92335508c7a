using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using VeltaLor.ViewModels;
using VeltaLor.ViewModels.Autostarts;
using VeltaLor.Views.ScanCategoryResultsViews;

namespace VeltaLor.Views
{
    /// <summary>
    /// Interaction logic for ScanResultsView.xaml
    /// </summary>
    public partial class ScanResultsView : UserControl
    {
        ScanViewModel _scan;

        public ScanResultsView()
        {
            InitializeComponent();
            this.Loaded += ScanResultsView_Loaded;
            this.DataContextChanged += ScanResultsView_DataContextChanged;
            performCleanup.MouseLeftButtonUp += performCleanup_MouseLeftButtonUp;
        }

        private void performCleanup_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            var window = Window.GetWindow(this) as BorderlessWindow;
            window.Content.Content = new RepairView();
        }

        private void ScanResultsView_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            _scan = e.NewValue as ScanViewModel;
        }

        private void ScanResultsView_Loaded(object sender, RoutedEventArgs e)
        {
            var window = Window.GetWindow(this);
            window.ResizeMode = ResizeMode.CanResize;
            window.WindowState = WindowState.Maximized;
        }

        private void Category_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            var category = (sender as TextBlock).DataContext as ScanCategoryViewModel;
            _scan.CurrentCategory = category;
            overview.Visibility = Visibility.Collapsed;
            currentCategory.Visibility = Visibility.Visible;
        }

        private void Autostart_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            var autostart = (sender as FrameworkElement).DataContext as AutostartViewModel;
            var window = new BorderlessWindow(new AutostartDetailsView(autostart), true);
            window.Owner = Window.GetWindow(this);
            window.ShowDialog();
        }

        private void Back_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            currentCategory.Visibility = Visibility.Collapsed;
            overview.Visibility = Visibility.Visible;
        }
    }
}
