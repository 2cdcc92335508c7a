using Microsoft.Win32;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace VeltaLor.Models.Autostarts
{
    /// <summary>
    /// A value of a Run key. Disabling deletes the value and enabling writes Command back, so a
    /// disabled entry lives only in the DisabledAutostarts file.
    /// </summary>
    public class AutostartRegistry : Autostart
    {
        const string RunKey = @"Software\Microsoft\Windows\CurrentVersion\Run";

        public SerializableRegistryKey Key { get; set; }
        public string Name { get; set; }
        public string Command { get; set; }

        public AutostartRegistry(RegistryKey key, string name, string command, bool user)
            : this(key, name, command, user, split(command))
        { }

        AutostartRegistry(RegistryKey key, string name, string command, bool user, Match parts)
            : base(parts.Groups["path"].Value, parts.Groups["args"].Value, name, user, typeof(AutostartRegistry))
        {
            Key = new SerializableRegistryKey(key);
            Name = name;
            Command = command;
        }

        /// <summary>
        /// XmlSerializer needs a public parameterless constructor to read saved entries back.
        /// </summary>
        public AutostartRegistry() { }

        /// <summary>
        /// The path is the quoted part, or else everything up to ".exe", or else the first word.
        /// </summary>
        static Match split(string command)
        {
            return Regex.Match(command, @"^\s*(""(?<path>[^""]*)""|(?<path>.*?\.exe)|(?<path>\S*))\s*(?<args>.*)$", RegexOptions.IgnoreCase);
        }

        public static List<Autostart> Enumerate()
        {
            var autostarts = new List<Autostart>();

            foreach (var hive in new[] { Registry.CurrentUser, Registry.LocalMachine })
            {
                using (var key = hive.OpenSubKey(RunKey))
                {
                    if (key == null)
                        continue;

                    foreach (var name in key.GetValueNames())
                    {
                        var command = key.GetValue(name) as string;
                        if (command != null)
                            autostarts.Add(new AutostartRegistry(key, name, command, hive == Registry.CurrentUser));
                    }
                }
            }

            return autostarts;
        }

        public bool IsSameValue(AutostartRegistry other)
        {
            return Key.Hive == other.Key.Hive && Key.Subkey == other.Key.Subkey && Name == other.Name;
        }

        protected override void getRecommendation()
        {
            Recommendation = CompanyName == "Microsoft Corporation" ? Recommendations.EnabledDefault : Recommendations.DisabledDefault;
        }

        protected override void disable()
        {
            Key.Key.DeleteValue(Name);
        }

        protected override void enable()
        {
            Key.Key.SetValue(Name, Command);
        }
    }
}
