using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using VeltaLor.Models.Autostarts;

namespace VeltaLor.Models
{
    /// <summary>
    /// A program that starts with Windows. Keep is what the user wants: repair enables or disables
    /// the entry when Keep differs from Enabled.
    /// </summary>
    [XmlInclude(typeof(AutostartRegistry))]
    [XmlInclude(typeof(AutostartScheduledTask))]
    public abstract class Autostart
    {
        public enum Recommendations { EnabledDefault, DisabledDefault, DisabledCommunity, DisabledEditor, DisabledMissing }

        public string FilePath { get; set; }
        public string Arguments { get; set; }
        public string DisplayName { get; set; }
        public bool User { get; set; }
        public bool Enabled { get; set; }
        public bool Keep { get; set; }
        public Recommendations Recommendation { get; set; }
        public string CompanyName { get; set; }
        [XmlIgnore]
        public Type Type { get; private set; }

        /// <summary>
        /// Environment variables in the path are expanded and surrounding quotes dropped, so that
        /// the file can be found. CompanyName is read from the file's version information.
        /// </summary>
        protected Autostart(string filePath, string arguments, string displayName, bool user, Type type)
        {
            FilePath = Environment.ExpandEnvironmentVariables(filePath).Trim('"');
            Arguments = arguments;
            DisplayName = displayName;
            User = user;
            Type = type;
            Enabled = true;

            if (File.Exists(FilePath))
                CompanyName = FileVersionInfo.GetVersionInfo(FilePath).CompanyName;
        }

        protected Autostart()
        { }

        /// <summary>
        /// An entry whose file is gone is always recommended to be disabled. Keep follows the
        /// recommendation.
        /// </summary>
        public void GetRecommendation()
        {
            if (!File.Exists(FilePath))
                Recommendation = Recommendations.DisabledMissing;
            else
                getRecommendation();

            Keep = Recommendation == Recommendations.EnabledDefault;
        }

        public void Enable()
        {
            enable();
            Enabled = true;
        }

        public void Disable()
        {
            disable();
            Enabled = false;
        }

        protected abstract void getRecommendation();
        protected abstract void enable();
        protected abstract void disable();

        /// <summary>
        /// Lists the registry entries and the scheduled tasks. A source that fails is reported
        /// silently and the others are still listed. Disabled registry entries exist only in the
        /// DisabledAutostarts file, so with includeDisabled they are read back from it; without it,
        /// only enabled entries are returned.
        /// </summary>
        public static List<Autostart> EnumerateAll(bool includeDisabled)
        {
            var autostarts = new List<Autostart>();

            try
            {
                autostarts.AddRange(AutostartRegistry.Enumerate());
            }
            catch (Exception e)
            {
                CrashReport.SilentlyReportCrash(e, "Error enumerating registry autostarts");
            }

            try
            {
                autostarts.AddRange(AutostartScheduledTask.Enumerate());
            }
            catch (Exception e)
            {
                CrashReport.SilentlyReportCrash(e, "Error enumerating scheduled task autostarts");
            }

            if (!includeDisabled)
                return autostarts.Where(x => x.Enabled).ToList();

            var savePath = Path.Combine(Program.SettingsDirectory, "DisabledAutostarts");
            if (File.Exists(savePath))
            {
                DisabledAutostartCollection disableds;
                using (var f = File.OpenRead(savePath))
                {
                    disableds = (DisabledAutostartCollection)new XmlSerializer(typeof(DisabledAutostartCollection)).Deserialize(f);
                }

                // The file can list an entry twice, and an entry enabled again stays in it until the
                // next save: each registry value is listed once, and a live one wins.
                foreach (AutostartRegistry saved in disableds.Autostarts.OfType<AutostartRegistry>())
                {
                    if (!autostarts.OfType<AutostartRegistry>().Any(x => x.IsSameValue(saved)))
                    {
                        saved.Enabled = false;
                        autostarts.Add(saved);
                    }
                }
            }

            return autostarts;
        }
    }
}
