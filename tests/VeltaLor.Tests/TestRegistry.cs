using Microsoft.Win32;
using System;
using System.IO;
using VeltaLor.Models.Security;

namespace VeltaLor.Tests
{
    /// <summary>
    /// Keys the tests seed in Mono's file-backed registry, removed again after each test.
    /// </summary>
    static class TestRegistry
    {
        public const string RunKey = @"Software\Microsoft\Windows\CurrentVersion\Run";
        public const string ChromePathKey = @"SOFTWARE\Microsoft\Windows\CurrentVersion\App Paths\chrome.exe";
        public const string HttpChoiceKey = @"Software\Microsoft\Windows\Shell\Associations\UrlAssociations\http\UserChoice";

        public static readonly string DisabledAutostartsFile = Path.Combine(Program.SettingsDirectory, "DisabledAutostarts");

        public static void SetValue(string key, string name, object value)
        {
            using (var k = Registry.CurrentUser.CreateSubKey(key))
                k.SetValue(name, value);
        }

        public static object GetValue(string key, string name)
        {
            using (var k = Registry.CurrentUser.OpenSubKey(key))
                return k == null ? null : k.GetValue(name);
        }

        public static void Clear()
        {
            Registry.CurrentUser.DeleteSubKeyTree(RunKey, false);
            Registry.CurrentUser.DeleteSubKeyTree(ChromePathKey, false);
            Registry.CurrentUser.DeleteSubKeyTree(HttpChoiceKey, false);
            File.Delete(DisabledAutostartsFile);
        }
    }

    /// <summary>
    /// A test that seeds the registry: the seeded keys are cleared before and after it.
    /// </summary>
    public abstract class RegistryTest : IDisposable
    {
        protected RegistryTest()
        {
            TestRegistry.Clear();
        }

        public void Dispose()
        {
            TestRegistry.Clear();
        }
    }

    /// <summary>
    /// A check whose problem and repair the test decides; it waits a little in both so that a
    /// scan's and a repair's time can be seen.
    /// </summary>
    class TestCheck : SecurityCheck
    {
        readonly bool _problem;
        public int Repairs;

        public TestCheck(bool problem, int delay = 0) : base("Test")
        {
            _problem = problem;
            Delay = delay;
        }

        public int Delay { get; set; }

        public override void Scan()
        {
            System.Threading.Thread.Sleep(Delay);
            ProblemFound = _problem;
        }

        public override void Repair()
        {
            System.Threading.Thread.Sleep(Delay);
            Repairs++;
            RaiseRepairFinished();
        }
    }
}
