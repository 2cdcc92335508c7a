using System.Collections.Generic;

namespace VeltaLor.Models.Autostarts
{
    /// <summary>
    /// The list of disabled entries saved in the DisabledAutostarts file.
    /// </summary>
    public class DisabledAutostartCollection
    {
        public List<Autostart> Autostarts { get; set; }

        public DisabledAutostartCollection()
        {
            Autostarts = new List<Autostart>();
        }
    }
}
