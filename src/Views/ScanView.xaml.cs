using System;
using System.Windows;
using System.Windows.Controls;
using VeltaLor.ViewModels;

namespace VeltaLor.Views
{
    /// <summary>
    /// Shows the categories while they are scanned. The ScanViewModel comes from the window's
    /// DataContext; when the scan ends, the window shows the results.
    /// </summary>
    public partial class ScanView : UserControl
    {
        ScanViewModel _scan;

        public ScanView()
        {
            InitializeComponent();
            Loaded += ScanView_Loaded;
        }

        private void ScanView_Loaded(object sender, RoutedEventArgs e)
        {
            _scan = DataContext as ScanViewModel;
            _scan.ScanFinished += _scan_ScanFinished;
            _scan.StartScan();
        }

        private void _scan_ScanFinished()
        {
            // ScanFinished comes from a worker thread.
            Dispatcher.BeginInvoke((Action)(() =>
            {
                var window = Window.GetWindow(this) as BorderlessWindow;
                window.Content.Content = new ScanResultsView();
            }));
        }
    }
}
