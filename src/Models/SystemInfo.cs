using System;

namespace VeltaLor.Models
{
    /// <summary>
    /// The machine facts sent with the scan report.
    /// </summary>
    [Serializable]
    public class SystemInfo
    {
        public string OSVersion { get; set; }
        public bool Is64BitOperatingSystem { get; set; }
        public int ProcessorCount { get; set; }

        public SystemInfo()
        { }

        public static SystemInfo GetSystemInfo()
        {
            return new SystemInfo
            {
                OSVersion = Environment.OSVersion.ToString(),
                Is64BitOperatingSystem = Environment.Is64BitOperatingSystem,
                ProcessorCount = Environment.ProcessorCount
            };
        }
    }
}
