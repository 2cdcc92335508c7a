using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Threading;
using System.Xml.Serialization;
using VeltaLor.Models;
using VeltaLor.Models.ScanCategories;
using VeltaLor.Models.Security;
using Xunit;

namespace VeltaLor.Tests
{
    public class ScanTests : RegistryTest
    {
        [Fact]
        public void AScanRunsItsCategoriesInOrderThenRepairsOnlyThoseWithRecommendations()
        {
            var autostarts = new AutostartsCategory();
            var problem = new TestCheck(true, 600);
            var withProblem = new SecurityCategory { SecurityChecks = new List<SecurityCheck> { problem } };
            var withoutProblem = new SecurityCategory { SecurityChecks = new List<SecurityCheck> { new TestCheck(false, 600) } };
            var scan = new Scan { Categories = new List<ScanCategory> { autostarts, withProblem, withoutProblem } };
            var current = new List<ScanCategory>();
            scan.CurrentCategoryChanged += x => current.Add(x);
            var done = new ManualResetEvent(false);
            scan.ScanFinished += () => done.Set();
            scan.RepairFinished += () => done.Set();

            scan.StartScan();
            Assert.True(done.WaitOne(10000));

            Assert.Equal(new ScanCategory[] { autostarts, withProblem, withoutProblem }, current);
            Assert.InRange(scan.ScanTime, 1, 3);

            current.Clear();
            done.Reset();
            problem.Delay = 1100;
            scan.StartRepair();
            Assert.True(done.WaitOne(10000));

            Assert.Equal(new ScanCategory[] { withProblem }, current);
            Assert.Equal(1, problem.Repairs);
            Assert.InRange(scan.RepairTime, 1, 3);
        }

        [Fact]
        public void ScanInfoCountsTheAutostartsAndChromesStateOfAScan()
        {
            TestRegistry.SetValue(TestRegistry.RunKey, "VeltaLorTestMissing", "/nonexistent/missing.exe");
            var scan = new Scan();
            var autostarts = (AutostartsCategory)scan.Categories[0];
            autostarts.Scan(false);
            foreach (var browser in ((WebBrowserCategory)scan.Categories[3]).WebBrowsers)
                browser.Scan();

            var info = ScanInfo.GetScanInfo(scan);

            Assert.Equal(1, info.Autostarts);
            Assert.Equal(1, info.AutostartsDisable);
            Assert.False(info.ChromeInstalled);
            Assert.False(info.ChromeDefault);
            Assert.Equal(Environment.ProcessorCount, info.SystemInfo.ProcessorCount);

            // MturkView uploads it as XML.
            var stream = new MemoryStream();
            new XmlSerializer(typeof(ScanInfo)).Serialize(stream, info);
            Assert.Contains("<ChromeInstalled>false</ChromeInstalled>", Encoding.UTF8.GetString(stream.ToArray()));
        }
    }
}
