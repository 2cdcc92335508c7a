using System;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using VeltaLor.ViewModels;

namespace VeltaLor.Views
{
    /// <summary>
    /// Shows the categories being repaired. When the repair ends it offers a restart, shows the
    /// Mechanical Turk report in that mode, and closes its window.
    /// </summary>
    public partial class RepairView : UserControl
    {
        ScanViewModel _scan;

        public RepairView()
        {
            InitializeComponent();
            Loaded += RepairView_Loaded;
        }

        private void RepairView_Loaded(object sender, RoutedEventArgs e)
        {
            _scan = DataContext as ScanViewModel;
            _scan.RepairFinished += _scan_RepairFinished;
            _scan.StartRepair();
        }

        private void _scan_RepairFinished()
        {
            // RepairFinished comes from a worker thread.
            Dispatcher.BeginInvoke((Action)(() =>
            {
                var window = Window.GetWindow(this);

                var popup = new RepairFinishedPopup();
                popup.Owner = window;
                popup.ShowDialog();

                if (Program.Mturk)
                {
                    var mturkView = new MturkView(_scan.Scan);
                    mturkView.Owner = window;
                    mturkView.ShowDialog();
                }

                window.Close();

                // The restart comes last, so the Mechanical Turk report is sent first.
                if (popup.RestartNow)
                    Process.Start("shutdown.exe", "/r /t 0");
            }));
        }
    }
}
