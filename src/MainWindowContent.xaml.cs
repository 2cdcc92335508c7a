/*
 * Hosts the main screen and swaps the view shown in its Content presenter as one ScanViewModel
 * moves through scanning and repair. The constructor creates that view model and makes it the
 * DataContext, so each swapped-in view inherits it for its bindings. It then subscribes to the
 * four lifecycle events and starts on StartView.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using VeltaLor.ViewModels;
using VeltaLor.Views;

namespace VeltaLor
{
    /// <summary>
    /// Interaction logic for MainWindowContent.xaml
    /// </summary>
    public partial class MainWindowContent : UserControl
    {
        ScanViewModel _scanViewModel;

        public MainWindowContent()
        {
            InitializeComponent();

            _scanViewModel = new ScanViewModel();

            this.DataContext = _scanViewModel;

            // Each handler replaces the whole view. The views follow the order in which the view
            // model raises these events.
            _scanViewModel.ScanStarted += new ScanViewModel.ScanStartedHandler(_scanViewModel_ScanStarted);
            _scanViewModel.ScanFinished += new ScanViewModel.ScanFinishedHandler(_scanViewModel_ScanFinished);
            _scanViewModel.RepairStarted += new ScanViewModel.RepairStartedHandler(_scanViewModel_RepairStarted);
            _scanViewModel.RepairFinished += new ScanViewModel.RepairFinishedHandler(_scanViewModel_RepairFinished);

            Content.Content = new StartView();

            this.Loaded += new RoutedEventHandler(MainWindowContent_Loaded);
        }

        void MainWindowContent_Loaded(object sender, RoutedEventArgs e)
        {
            // Done on Loaded and not in the constructor, because GetWindow only finds the hosting
            // window once the control is in a visual tree.
            Window.GetWindow(this).ShowInTaskbar = true;
        }

        void _scanViewModel_RepairFinished()
        {

        }

        void _scanViewModel_RepairStarted()
        {
            Content.Content = new RepairView();
        }

        void _scanViewModel_ScanFinished()
        {
            // Queued through the Dispatcher so the results view is created on the UI thread,
            // whichever thread raised ScanFinished. The other handlers set Content directly, so
            // their events must already arrive on the UI thread.
            this.Dispatcher.BeginInvoke((Action)(() =>
            {
                Content.Content = new ScanResultsView();
            }));
        }

        void _scanViewModel_ScanStarted()
        {
            Content.Content = new ScanView();
        }
    }
}
