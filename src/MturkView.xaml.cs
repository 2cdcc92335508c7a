/*
 * A window shown after a scan that sends a report of the scan and then shows a verification code.
 * On load, a background thread builds the scan info, serializes it to XML and posts it
 * form-encoded to a report address keyed by the user ID; any upload error is ignored. The code,
 * its title and the OK button are then shown on the UI thread. OK closes the window only after the
 * user confirms with Yes.
 */
using System;
using System.IO;
using System.Management;
using System.Net;
using System.Reflection;
using System.Threading;
using System.Web;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Xml.Serialization;
using VeltaLor.Models;
using VeltaLor.Views;

namespace VeltaLor
{
    public partial class MturkView : Window
    {
        private Scan _scan;
        private ScanInfo _scanInfo;

        public MturkView(Scan scan)
        {
            _scan = scan;
            InitializeComponent();

            okay.MouseLeftButtonUp += okay_MouseLeftButtonUp;
            Loaded += MturkView_Loaded;
        }

        void okay_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Answering No leaves the window open, so the code can still be read.
            if (MessageBox.Show("Have you entered the verification code into Mechanical Turk?", "VeltaLor", MessageBoxButton.YesNo) == MessageBoxResult.No)
            {
                return;
            }

            Close();
        }

        void MturkView_Loaded(object sender, RoutedEventArgs e)
        {
            var thread = new Thread(() =>
            {
                _scanInfo = ScanInfo.GetScanInfo(_scan);

                // upload scan info
                var ser = new XmlSerializer(typeof(ScanInfo));
                var ms = new MemoryStream();
                ser.Serialize(ms, _scanInfo);
                // The serializer writes UTF-8 with a byte-order mark: it is read back as such,
                // without the mark.
                ms.Position = 0;
                var reportStr = new StreamReader(ms).ReadToEnd();
                try
                {
                    using (var wc = new WebClient())
                    {
                        var address = "http://www.scan-reports.example/si/" + Program.GetUserId();
                        // The whole XML is URL-encoded as the value of a single form field named
                        // report.
                        var postData = "report=" + HttpUtility.UrlEncode(reportStr);

                        wc.Headers.Add("User-Agent", "VeltaLor Mturk Reporter " + Assembly.GetExecutingAssembly().GetName().Version.ToString());
                        wc.Headers["Content-type"] = "application/x-www-form-urlencoded";
                        wc.UploadString(address, postData);
                    }
                }
                catch
                {
                }

                // The controls belong to the UI thread, so they are updated through the
                // dispatcher. This runs whether or not the upload succeeded.
                Dispatcher.BeginInvoke(new Action(() =>
                {
                    verificationCode.Text = Program.GetMturkVerificationCode();
                    verificationCode.Visibility = Visibility.Visible;
                    vcTitle.Visibility = Visibility.Visible;
                    LoadingText.Visibility = Visibility.Collapsed;

                    verificationCode.Visibility = Visibility.Visible;
                    okay.Visibility = Visibility.Visible;
                }));
            })
            {
                IsBackground = true
            };

            thread.Start();
        }
    }
}
