using System;
using System.IO;
using System.Net;
using System.Reflection;
using System.Threading;
using System.Web;
using System.Xml.Serialization;

namespace VeltaLor
{
    /// <summary>
    /// What is sent to the crash report server. Every member is a public string so that
    /// XmlSerializer writes it.
    /// </summary>
    [Serializable]
    public class CrashReport
    {
        public string ExceptionType { get; set; }
        public string ExceptionMessage { get; set; }
        /// <summary>
        /// The exception's full text, inner exceptions and their stack traces included.
        /// </summary>
        public string StackTrace { get; set; }
        public string AdditionalInformation { get; set; }
        public string Silent { get; set; }
        public string Version { get; set; }
        public string OperatingSystem { get; set; }
        public string Time { get; set; }

        public CrashReport()
        { }

        public CrashReport(Exception ex, string additionalInformation, bool silent)
        {
            ExceptionType = ex.GetType().FullName;
            ExceptionMessage = ex.Message;
            StackTrace = ex.ToString();
            AdditionalInformation = additionalInformation;
            Silent = silent.ToString();
            Version = Assembly.GetExecutingAssembly().GetName().Version.ToString();
            OperatingSystem = Environment.OSVersion.ToString();
            Time = DateTime.Now.ToString("o");
        }

        /// <summary>
        /// The serializer writes UTF-8 with a byte-order mark: it is read back as such, without the
        /// mark, before being form-encoded.
        /// </summary>
        public string ToXml()
        {
            var stream = new MemoryStream();
            new XmlSerializer(typeof(CrashReport)).Serialize(stream, this);
            stream.Position = 0;
            return new StreamReader(stream).ReadToEnd();
        }

        /// <summary>
        /// Sends a serialized report to the report server. The XML is URL-encoded because it is
        /// sent as the value of the form field "report".
        /// </summary>
        public static void Upload(string xml)
        {
            using (WebClient client = new WebClient())
            {
                client.Headers.Add("User-Agent", "VeltaLor Crash Reporter " + Assembly.GetExecutingAssembly().GetName().Version.ToString());
                client.Headers["Content-type"] = "application/x-www-form-urlencoded";
                client.UploadString("http://www.crash-reports.example/cr/" + Program.GetUserId(), "report=" + HttpUtility.UrlEncode(xml));
            }
        }

        /// <summary>
        /// Sends the report on a background thread, the way CrashReportView does, without showing
        /// anything; any failure is swallowed.
        /// </summary>
        public static void SilentlyReportCrash(Exception ex, string additionalInformation)
        {
            new Thread(() =>
            {
                try
                {
                    Upload(new CrashReport(ex, additionalInformation, true).ToXml());
                }
                catch
                {
                }
            }) { IsBackground = true }.Start();
        }
    }
}
