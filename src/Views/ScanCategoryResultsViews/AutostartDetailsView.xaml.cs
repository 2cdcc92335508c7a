using System;
using System.Windows;
using System.Windows.Controls;
using VeltaLor.ViewModels.Autostarts;

namespace VeltaLor.Views.ScanCategoryResultsViews
{
    public partial class AutostartDetailsView : System.Windows.Controls.UserControl
    {
        AutostartViewModel _autostart;

        /// <summary>
        /// The view model becomes the DataContext before InitializeComponent, so bindings in the
        /// markup resolve against it from the start.
        /// </summary>
        public AutostartDetailsView(AutostartViewModel autostart)
        {
            _autostart = autostart;
            this.DataContext = _autostart;
            InitializeComponent();

            this.Loaded += new RoutedEventHandler(AutostartDetailsView_Loaded);
        }

        /// <summary>
        /// Window.GetWindow finds the host only once the control is placed in a window, so sizing
        /// waits for Loaded instead of running in the constructor.
        /// </summary>
        private void AutostartDetailsView_Loaded(object sender, RoutedEventArgs e)
        {
            var window = System.Windows.Window.GetWindow(this);
            window.ResizeMode = System.Windows.ResizeMode.NoResize;
            window.SizeToContent = System.Windows.SizeToContent.Height;
        }

        private void fileCommand_MouseLeftButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            try
            {
                var result = MessageBoxWindow.Show("VeltaLor will now launch this autostart. Because many autostarts are designed to run silently in the background, it may look like nothing happened, even though the autostart was successfully launched.", true);
                if (result == MessageBoxResult.OK)
                {
                    // The autostart is launched only after the user confirms with OK. Errors from
                    // Process.Start fall to the catch below.
                    System.Diagnostics.Process.Start(_autostart.FilePath, _autostart.Arguments);
                }
            }
            catch (Exception ex)
            {
                MessageBoxWindow.Show("There was an error launching the autostart\n\n<Italic>" + ex.Message + "</Italic>", false);
            }
        }

        private void fileDirectory_MouseLeftButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // The path is quoted so that Explorer's /select treats a path containing spaces as one
            // argument.
            System.Diagnostics.Process.Start("explorer.exe", "/select,\"" + _autostart.FilePath + "\"");
        }
    }
}
