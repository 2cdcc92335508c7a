using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Web;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Xml.Serialization;
using VeltaLor.Views;

namespace VeltaLor
{
    public partial class CrashReportView : Window
    {
        Exception _ex;
        CrashReport _crashReport;
        public CrashReportView(Exception ex)
        {
            _ex = ex;
            InitializeComponent();
            this.Loaded += new RoutedEventHandler(CrashReportView_Loaded);
            okay.MouseLeftButtonUp += new MouseButtonEventHandler(okay_MouseLeftButtonUp);
        }

        void okay_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Building and uploading the report run on a background thread so the window stays
        /// responsive. Every UI change is marshalled back through Dispatcher.BeginInvoke.
        /// </summary>
        private void CrashReportView_Loaded(object sender, RoutedEventArgs e)
        {
            Thread thread = new Thread(delegate()
            {

                //Extract crash information and create a CrashReport object containing this information
                _crashReport = new CrashReport(_ex, "", false);
                string xml = _crashReport.ToXml();

                Dispatcher.BeginInvoke((Action)delegate()
                {
                    LoadingText.Text = "(Sending Crash Report)";
                });

                //Send the crash report to the report server
                try
                {
                    CrashReport.Upload(xml);
                }
                catch (Exception crashReportEx)
                {
                    // A failed upload is shown to the user, but the window still finishes below.
                    Dispatcher.BeginInvoke((Action)delegate()
                        {
                            MessageBoxWindow.Show("There was a problem sending the crash report:\n\n<Italic>" + crashReportEx.Message + "</Italic>", false);
                        });
                }

                // This runs whether or not the upload succeeded, so the OK button appears in both
                // cases.
                Dispatcher.BeginInvoke((Action)delegate()
                    {
                        // The verification code and its title are shown only when Program.Mturk is
                        // set.
                        if (Program.Mturk)
                        {
                            verificationCode.Text = Program.GetMturkVerificationCode();
                            verificationCode.Visibility = System.Windows.Visibility.Visible;
                            vcTitle.Visibility = System.Windows.Visibility.Visible;
                        }

                        LoadingText.Visibility = System.Windows.Visibility.Collapsed;
                        okay.Visibility = System.Windows.Visibility.Visible;
                    });
            });

            // As a background thread, it lets the process exit without waiting for an unfinished
            // upload.
            thread.IsBackground = true;
            thread.Start();
        }
    }
}
