using System;
using System.Collections.Generic;
using System.Linq;
using VeltaLor.Models.ScanCategories;

namespace VeltaLor.Models
{
    /// <summary>
    /// Runs the categories one after another: each category's ScanFinished (or RepairFinished)
    /// starts the next. A repair only runs the categories that have recommendations.
    /// </summary>
    public class Scan
    {
        public delegate void CurrentCategoryChangedHandler(ScanCategory category);
        public event CurrentCategoryChangedHandler CurrentCategoryChanged;

        public delegate void ScanFinishedHandler();
        public event ScanFinishedHandler ScanFinished;

        public delegate void RepairFinishedHandler();
        public event RepairFinishedHandler RepairFinished;

        public List<ScanCategory> Categories { get; set; }

        /// <summary>
        /// Whole seconds from the start of the scan (or repair) to its end.
        /// </summary>
        public int ScanTime { get; set; }
        public int RepairTime { get; set; }

        Queue<ScanCategory> _queue;
        ScanCategory _current;
        DateTime _start;
        bool _repairing;

        public Scan()
        {
            Categories = new List<ScanCategory>
            {
                new AutostartsCategory(),
                new HardDriveCleanupCategory(),
                new SecurityCategory(),
                new WebBrowserCategory()
            };
        }

        public void StartScan()
        {
            start(Categories, false);
        }

        public void StartRepair()
        {
            start(Categories.Where(x => x.HasRecommendations), true);
        }

        void start(IEnumerable<ScanCategory> categories, bool repairing)
        {
            _queue = new Queue<ScanCategory>(categories);
            _repairing = repairing;
            _start = DateTime.Now;
            next();
        }

        void next()
        {
            if (_queue.Count == 0)
            {
                var seconds = (int)(DateTime.Now - _start).TotalSeconds;
                if (_repairing)
                {
                    RepairTime = seconds;
                    if (RepairFinished != null)
                        RepairFinished();
                }
                else
                {
                    ScanTime = seconds;
                    if (ScanFinished != null)
                        ScanFinished();
                }
                return;
            }

            _current = _queue.Dequeue();

            if (CurrentCategoryChanged != null)
                CurrentCategoryChanged(_current);

            if (_repairing)
            {
                _current.RepairFinished += category_Finished;
                _current.Repair();
            }
            else
            {
                _current.ScanFinished += category_Finished;
                _current.Scan();
            }
        }

        void category_Finished()
        {
            _current.ScanFinished -= category_Finished;
            _current.RepairFinished -= category_Finished;
            next();
        }
    }
}
