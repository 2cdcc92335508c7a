using System;
using System.Web;
using Xunit;

namespace VeltaLor.Tests
{
    public class CrashReportTests
    {
        [Fact]
        public void TheReportsXmlCarriesTheExceptionAndTheAdditionalInformation()
        {
            var ex = new InvalidOperationException("outer failure", new ArgumentException("inner failure"));
            var xml = new CrashReport(ex, "while testing größe", false).ToXml();

            Assert.StartsWith("<?xml", xml);
            Assert.Contains("<ExceptionType>System.InvalidOperationException</ExceptionType>", xml);
            Assert.Contains("<ExceptionMessage>outer failure</ExceptionMessage>", xml);
            Assert.Contains("inner failure", xml);
            Assert.Contains("<AdditionalInformation>while testing größe</AdditionalInformation>", xml);
            Assert.Contains("<Silent>False</Silent>", xml);
        }

        [Fact]
        public void SilentlyReportCrashPostsTheReportToTheCrashServer()
        {
            using (var proxy = new LocalProxy(url => ""))
            {
                CrashReport.SilentlyReportCrash(new Exception("silent failure"), "during enumeration");

                // Silent reports of earlier tests may still come in: wait for this one.
                int index = -1;
                while (index < 0 && proxy.Received.WaitOne(10000))
                    lock (proxy.Requests)
                        index = proxy.Bodies.FindIndex(x => x.Contains("silent+failure"));

                Assert.True(index >= 0);
                Assert.Equal("POST www.crash-reports.example/cr/0", proxy.Requests[index]);
                var report = HttpUtility.ParseQueryString(proxy.Bodies[index])["report"];
                Assert.Contains("<ExceptionMessage>silent failure</ExceptionMessage>", report);
                Assert.Contains("<AdditionalInformation>during enumeration</AdditionalInformation>", report);
                Assert.Contains("<Silent>True</Silent>", report);
            }
        }
    }
}
