using Microsoft.Win32;
using System.Collections.Generic;
using System.Threading;
using VeltaLor.Models.ScanCategories;
using VeltaLor.Models.Security;
using Xunit;

namespace VeltaLor.Tests
{
    public class SecurityTests
    {
        const string AutoUpdateKey = @"SOFTWARE\Microsoft\Windows\CurrentVersion\WindowsUpdate\Auto Update";

        [Fact]
        public void UpdateCheckFindsUpdatesTurnedOffAndItsRepairTurnsThemOn()
        {
            try
            {
                using (var key = Registry.LocalMachine.CreateSubKey(AutoUpdateKey))
                    key.SetValue("AUOptions", 1, RegistryValueKind.DWord);
                var check = new UpdateCheck();
                var finished = false;
                check.RepairFinished += () => finished = true;

                check.Scan();
                Assert.True(check.ProblemFound);

                check.Repair();
                Assert.True(finished);
                using (var key = Registry.LocalMachine.OpenSubKey(AutoUpdateKey))
                    Assert.Equal(4, key.GetValue("AUOptions"));
                check.Scan();
                Assert.False(check.ProblemFound);

                Registry.LocalMachine.DeleteSubKeyTree(AutoUpdateKey);
                check.Scan();
                Assert.False(check.ProblemFound);
            }
            finally
            {
                Registry.LocalMachine.DeleteSubKeyTree(AutoUpdateKey, false);
            }
        }

        [Fact]
        public void TheCategoryRepairsOnlyTheChecksWithAProblemThatAreNotIgnored()
        {
            var problem = new TestCheck(true);
            var ignored = new TestCheck(true) { Ignore = true };
            var fine = new TestCheck(false);
            var category = new SecurityCategory { SecurityChecks = new List<SecurityCheck> { problem, ignored, fine } };
            var done = new ManualResetEvent(false);
            var repairs = 0;
            category.ScanFinished += () => done.Set();
            category.RepairFinished += () => { repairs++; done.Set(); };

            category.Scan();
            Assert.True(done.WaitOne(10000));
            Assert.True(category.HasRecommendations);

            done.Reset();
            category.Repair();
            Assert.True(done.WaitOne(10000));

            Assert.Equal(new[] { 1, 0, 0 }, new[] { problem.Repairs, ignored.Repairs, fine.Repairs });

            // A second repair of the same category repairs and finishes once, too.
            done.Reset();
            category.Repair();
            Assert.True(done.WaitOne(10000));
            Thread.Sleep(200);
            Assert.Equal(2, problem.Repairs);
            Assert.Equal(2, repairs);
        }
    }
}
