using Microsoft.Win32;
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Threading;
using System.Xml.Serialization;
using VeltaLor.Models;
using VeltaLor.Models.Autostarts;
using VeltaLor.Models.ScanCategories;
using Xunit;

namespace VeltaLor.Tests
{
    public class AutostartTests : RegistryTest
    {
        const string Missing = "VeltaLorTestMissing";
        const string Microsoft = "VeltaLorTestMicrosoft";
        static readonly string MicrosoftFile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Microsoft.VisualStudio.TestPlatform.ObjectModel.dll");

        static void repair(AutostartsCategory category)
        {
            var done = new ManualResetEvent(false);
            category.RepairFinished += () => done.Set();
            category.Repair();
            Assert.True(done.WaitOne(10000));
        }

        [Fact]
        public void RunValuesAreScannedDisabledByRepairAndEnabledAgainFromTheManager()
        {
            TestRegistry.SetValue(TestRegistry.RunKey, Missing, "\"/nonexistent/missing app.exe\" /quiet");
            TestRegistry.SetValue(TestRegistry.RunKey, Microsoft, "\"" + MicrosoftFile + "\" --tray");

            var category = new AutostartsCategory();
            var progress = new ConcurrentQueue<double>();
            category.ScanProgressChanged += x => progress.Enqueue(x);
            // A listener that takes a moment lets the progress timer tick during the scan.
            category.EnumFinished += () => Thread.Sleep(150);
            category.Scan(false);

            // The scan has no delays to time its progress against: it still reports plain numbers.
            Assert.All(progress, x => Assert.InRange(x, 0, 100));
            var missing = category.Autostarts.Single(x => x.DisplayName == Missing);
            Assert.Equal("/nonexistent/missing app.exe", missing.FilePath);
            Assert.Equal("/quiet", missing.Arguments);
            Assert.Equal(Autostart.Recommendations.DisabledMissing, missing.Recommendation);
            Assert.False(missing.Keep);
            var microsoft = category.Autostarts.Single(x => x.DisplayName == Microsoft);
            Assert.Equal(Autostart.Recommendations.EnabledDefault, microsoft.Recommendation);
            Assert.True(microsoft.Keep);
            Assert.True(category.HasRecommendations);

            repair(category);

            Assert.Null(TestRegistry.GetValue(TestRegistry.RunKey, Missing));
            Assert.NotNull(TestRegistry.GetValue(TestRegistry.RunKey, Microsoft));
            Assert.True(File.Exists(TestRegistry.DisabledAutostartsFile));
            Assert.DoesNotContain(Autostart.EnumerateAll(false), x => x.DisplayName == Missing);
            Assert.False(Autostart.EnumerateAll(true).Single(x => x.DisplayName == Missing).Enabled);

            // The autostart manager scans with the disabled entries; a disabled one stays off
            // unless the user keeps it.
            var manager = new AutostartsCategory();
            manager.Scan(false, true);
            var disabled = manager.Autostarts.Single(x => x.DisplayName == Missing);
            Assert.False(disabled.Keep);
            Assert.False(manager.HasRecommendations);
            disabled.Keep = true;

            repair(manager);

            Assert.Equal("\"/nonexistent/missing app.exe\" /quiet", TestRegistry.GetValue(TestRegistry.RunKey, Missing));
            Assert.True(Autostart.EnumerateAll(true).Single(x => x.DisplayName == Missing).Enabled);
        }

        [Fact]
        public void ASecondRepairDoesNotListADisabledEntryTwice()
        {
            TestRegistry.SetValue(TestRegistry.RunKey, Missing, "/nonexistent/missing.exe");
            var category = new AutostartsCategory();
            category.Scan(false);
            repair(category);

            var manager = new AutostartsCategory();
            manager.Scan(false, true);
            repair(manager);

            Assert.Single(Autostart.EnumerateAll(true), x => x.DisplayName == Missing);
        }

        [Fact]
        public void ACommandWithoutQuotesIsSplitAfterTheExe()
        {
            TestRegistry.SetValue(TestRegistry.RunKey, Missing, "/opt/my tools/updater.exe -silent -check");

            var autostart = Autostart.EnumerateAll(false).Single(x => x.DisplayName == Missing);

            Assert.Equal("/opt/my tools/updater.exe", autostart.FilePath);
            Assert.Equal("-silent -check", autostart.Arguments);
        }

        [Fact]
        public void AnEntryThatCannotBeDisabledStaysEnabledAndIsNotSavedAsDisabled()
        {
            TestRegistry.SetValue(TestRegistry.RunKey, Missing, "/nonexistent/missing.exe");
            var category = new AutostartsCategory();
            category.Scan(false);
            // Without the right to change the Run key, deleting the value fails.
            var entry = (AutostartRegistry)category.Autostarts.Single(x => x.DisplayName == Missing);
            entry.Key.Key = Registry.CurrentUser.OpenSubKey(TestRegistry.RunKey);

            repair(category);

            Assert.True(entry.Enabled);
            Assert.True(category.HasRecommendations);
            Assert.DoesNotContain(Missing, File.ReadAllText(TestRegistry.DisabledAutostartsFile));
        }

        [Fact]
        public void AScheduledTaskReadBackFromTheDisabledListKeepsItsNameAndPath()
        {
            var saved = new DisabledAutostartCollection();
            saved.Autostarts.Add(new AutostartScheduledTask("/nonexistent/updater.exe", "", "Updater", @"\Vendor\Updater", true, false));
            var serializer = new XmlSerializer(typeof(DisabledAutostartCollection));
            var stream = new MemoryStream();
            serializer.Serialize(stream, saved);
            stream.Position = 0;

            var task = (AutostartScheduledTask)Assert.Single(((DisabledAutostartCollection)serializer.Deserialize(stream)).Autostarts);

            Assert.Equal("Updater", task.Name);
            Assert.Equal(@"\Vendor\Updater", task.Path);
        }
    }
}
