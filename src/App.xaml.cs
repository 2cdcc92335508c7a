using System;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Threading;
using System.Windows;
using System.Windows.Threading;
using VeltaLor.Views;

namespace VeltaLor
{
    /// <summary>
    /// The program's start: reads the switches, fetches the user id and checks for an update in the
    /// background, and opens the main window.
    /// </summary>
    public partial class App : Application
    {
        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);

            Program.Mturk = e.Args.Any(x => x.Equals("/mturk", StringComparison.OrdinalIgnoreCase));
            DispatcherUnhandledException += App_DispatcherUnhandledException;

            if (Program.GetUserId() == "0")
            {
                new Thread(() =>
                {
                    // Without a connection there is no user id yet; the next start tries again.
                    try
                    {
                        Program.GetUserIdFromInstallId();
                    }
                    catch (WebException)
                    {
                    }
                }) { IsBackground = true }.Start();
            }

            new Thread(checkForUpdate) { IsBackground = true }.Start();

            MainWindow = new BorderlessWindow(new MainWindowContent(), false);
            MainWindow.Show();
        }

        /// <summary>
        /// A newer release is shown on the UI thread; network and XML errors are ignored.
        /// </summary>
        void checkForUpdate()
        {
            Release release;
            try
            {
                release = Release.GetCurrentReleaseInfo();
            }
            catch (WebException)
            {
                return;
            }
            catch (InvalidOperationException)
            {
                return;
            }

            if (new Version(release.Version) > Assembly.GetExecutingAssembly().GetName().Version)
            {
                Dispatcher.BeginInvoke((Action)(() => MessageBoxWindow.Show(release.Description, false)));
            }
        }

        void App_DispatcherUnhandledException(object sender, DispatcherUnhandledExceptionEventArgs e)
        {
            e.Handled = true;
            new CrashReportView(e.Exception).ShowDialog();
            Shutdown();
        }
    }
}
