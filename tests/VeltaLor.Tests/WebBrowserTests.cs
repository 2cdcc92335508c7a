using System;
using System.Linq;
using System.Threading;
using VeltaLor.Models.ScanCategories;
using VeltaLor.Models.WebBrowsers;
using VeltaLor.Models.WebBrowsers.Actions;
using Xunit;

namespace VeltaLor.Tests
{
    public class WebBrowserTests : RegistryTest
    {
        static void scan(WebBrowserCategory category)
        {
            var done = new ManualResetEvent(false);
            category.ScanFinished += () => done.Set();
            category.Scan();
            Assert.True(done.WaitOne(10000));
        }

        [Fact]
        public void AnInstalledChromeThatIsNotTheDefaultGetsOnlyASetAsDefaultAction()
        {
            TestRegistry.SetValue(TestRegistry.ChromePathKey, "", "/opt/google/chrome/chrome.exe");
            TestRegistry.SetValue(TestRegistry.HttpChoiceKey, "ProgId", "IE.HTTP");
            var category = new WebBrowserCategory();

            scan(category);

            Assert.IsType<Chrome>(category.WebBrowsers[0]);
            Assert.IsType<SetAsDefaultAction>(Assert.Single(category.WebBrowsers[0].Actions));
            Assert.IsType<InternetExplorer>(category.WebBrowsers[1]);
            Assert.Empty(category.WebBrowsers[1].Actions);

            TestRegistry.SetValue(TestRegistry.HttpChoiceKey, "ProgId", "ChromeHTML");
            scan(category);
            Assert.False(category.HasRecommendations);
        }

        [Fact]
        public void AMissingChromeGetsAnInstallActionAndIgnoredActionsAreNotRun()
        {
            var category = new WebBrowserCategory();
            scan(category);

            var chrome = category.WebBrowsers[0];
            Assert.IsType<InstallAction>(chrome.Actions[0]);
            Assert.True(category.HasRecommendations);

            var started = 0;
            foreach (var action in chrome.Actions)
            {
                action.Ignore = true;
                action.ActionStarted += () => started++;
            }
            Assert.False(category.HasRecommendations);

            var finished = new Semaphore(0, 10);
            category.RepairFinished += () => finished.Release();
            category.Repair();

            Assert.True(finished.WaitOne(10000));
            Assert.Equal(0, started);

            // A second repair of the same category finishes once, too.
            category.Repair();
            Assert.True(finished.WaitOne(10000));
            Assert.False(finished.WaitOne(500));
        }
    }
}
