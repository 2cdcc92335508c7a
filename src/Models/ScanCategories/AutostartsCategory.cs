/*
 * Finds the startup entries, attaches a recommendation to each and applies the user's choices.
 * scan enumerates the entries and then walks them, while a side thread reports progress timed
 * against the configured delays. EnumFinished fires once the list is ready, and
 * CurrentAutostartChanged fires once per entry. repair enables or disables each entry whose Keep
 * differs from Enabled, then writes the disabled entries to an XML file in the settings directory.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Xml.Serialization;
using VeltaLor.Models.Autostarts;

namespace VeltaLor.Models.ScanCategories
{
    public class AutostartsCategory : ScanCategory
    {
        public List<Autostart> Autostarts { get; set; }

        public delegate void EnumFinishedHandler();
        public event EnumFinishedHandler EnumFinished;

        public delegate void CurrentAutostartChangedHandler(Autostart autostart);
        public event CurrentAutostartChangedHandler CurrentAutostartChanged;

        int _autostartDelay;
        int _enumDelay;
        int _recommendationDelay;

        public override bool HasRecommendations
        {
            get
            {
                // True when repair would change at least one entry, that is, when an entry's Keep
                // differs from its Enabled flag. It reads the list that scan builds, so scan has
                // to run first.
                return Autostarts.Where(x => x.Keep != x.Enabled).Count() > 0;
            }
        }

        /// <summary>
        /// All delays are in milliseconds. They default to zero, and then the scan runs without
        /// pauses.
        /// </summary>
        public AutostartsCategory(int enumDelay = 0, int autostartDelay = 0, int recommendationDelay = 0)
        {
            _enumDelay = enumDelay;
            _autostartDelay = autostartDelay;
            _recommendationDelay = recommendationDelay;
        }

        /// <summary>
        /// A call with no arguments binds to this constructor rather than to the one with optional
        /// parameters; both leave every delay at zero.
        /// </summary>
        public AutostartsCategory()
        {
            _enumDelay = 0;
            _autostartDelay = 0;
            _recommendationDelay = 0;
        }

        /// <summary>
        /// With async set to true, the scan runs on a background thread and this method returns at
        /// once. Every event, including ScanFinished, is then raised on that thread, and the thread
        /// doesn't keep the process alive.
        /// </summary>
        public void Scan(bool async = true, bool includeDisabled = false)
        {
            if (async)
            {
                new Thread(() =>
                    {
                        scan(includeDisabled);
                    })
                {
                    IsBackground = true
                }.Start();
            }
            else
            {
                scan(includeDisabled);
            }
        }

        protected override void scan()
        {
            scan(false);
        }

        protected void scan(bool includeDisabled = false)
        {
            double progress = 0;
            RaiseScanProgressChanged(progress);

            Autostarts = Autostart.EnumerateAll(includeDisabled);

            var progressStart = DateTime.Now;
            // Example: an enum delay of 1000, an autostart delay of 200, a recommendation delay of
            // 100 and 10 entries give 1000 + 300 × 10 = 4000 ms, so after 2 seconds the progress
            // thread reports 50.
            var totalScanMilliseconds = _enumDelay + ((_autostartDelay + _recommendationDelay) * Autostarts.Count);

            // Progress is timed against the estimate every 100 ms, whatever the real work does;
            // without delays there is nothing to time, and it is 100 at once. The thread is
            // aborted after the loop and 100 is reported explicitly.
            var progressThread = new Thread(new ParameterizedThreadStart((b) =>
            {
                var scanStart = (DateTime)b;
                while (progress < 100)
                {
                    progress = totalScanMilliseconds > 0 ? ((DateTime.Now - scanStart).TotalMilliseconds / totalScanMilliseconds) * 100 : 100;
                    RaiseScanProgressChanged(progress);
                    Thread.Sleep(100);
                }
            })) { IsBackground = true };
            progressThread.Start(progressStart);

            var delayStart = DateTime.Now;
            // delayStart is taken just before this line, so the elapsed part is close to zero and
            // nearly the whole enum delay is slept.
            var delay = _enumDelay - (int)(DateTime.Now - delayStart).TotalMilliseconds;
            if (delay > 0)
            {
                Thread.Sleep(delay);
            }

            // Handlers run on the scanning thread, after the list exists and before any
            // recommendation is made.
            if (EnumFinished != null)
            {
                EnumFinished.Invoke();
            }

            foreach (Autostart autostart in Autostarts)
            {
                if (CurrentAutostartChanged != null)
                {
                    CurrentAutostartChanged(autostart);
                }

                delayStart = DateTime.Now;
                delay = _autostartDelay - (int)(DateTime.Now - delayStart).TotalMilliseconds;
                if (delay > 0)
                {
                    Thread.Sleep(delay);
                }

                autostart.GetRecommendation();
                // An entry that is already off always gets Keep false. Keep then equals Enabled,
                // so repair and HasRecommendations leave it alone whatever GetRecommendation
                // chose.
                if (!autostart.Enabled)
                    autostart.Keep = false;

                if (_recommendationDelay > 0)
                {
                    Thread.Sleep(_recommendationDelay);
                }
            }

            progressThread.Abort();
            RaiseScanProgressChanged(100);

            RaiseScanFinished();
        }

        protected override void repair()
        {
            RaiseScanProgressChanged(0);

            // ToList takes the set once. It is counted for progress and reused when saving, after
            // the loop has changed the Enabled values that a lazy query would test.
            var changingAutostarts = Autostarts.Where(x => x.Enabled != x.Keep).ToList();
            double repairProgress = 0;
            double autosForRepair = changingAutostarts.Count;
            foreach (Autostart autostart in changingAutostarts)
            {
                if (CurrentAutostartChanged != null)
                {
                    CurrentAutostartChanged(autostart);
                }

                // A failure is reported silently; the entry keeps its Enabled state.
                if (autostart.Keep)
                {
                    try
                    {
                        autostart.Enable();
                    }
                    catch (Exception e)
                    {
                        CrashReport.SilentlyReportCrash(e, "Error enabling autostart " + autostart.DisplayName);
                    }
                }
                else
                {
                    try
                    {
                        autostart.Disable();
                    }
                    catch (Exception e)
                    {
                        CrashReport.SilentlyReportCrash(e, "Error disabling autostart " + autostart.DisplayName);
                    }
                }

                repairProgress++;
                // Example: with 4 entries to change, progress goes 25, 50, 75, 100. With none, the
                // loop never runs and nothing is divided by zero.
                var repairProgressInPercent = ((repairProgress / autosForRepair) * 100);
                RaiseScanProgressChanged(repairProgressInPercent);
            }

            // write not enabled autostarts to file
            var disableds = new DisabledAutostartCollection();
            // Entries already disabled, and the scheduled tasks, are re-enumerated after the
            // changes. The registry entries this repair disabled exist nowhere else, so they are
            // added; an entry that failed to change is listed as it really is.
            disableds.Autostarts.AddRange(Autostart.EnumerateAll(true).Where(x => !x.Enabled));
            disableds.Autostarts.AddRange(changingAutostarts.OfType<AutostartRegistry>().Where(x => !x.Enabled));

            var s = new XmlSerializer(typeof(DisabledAutostartCollection));
            var savePath = Path.Combine(Program.SettingsDirectory, "DisabledAutostarts");
            // File.Create replaces any earlier file, so the file holds only this run's list.
            using (var f = File.Create(savePath))
            {
                s.Serialize(f, disableds);
            }

            RaiseRepairFinished();
        }
    }
}
