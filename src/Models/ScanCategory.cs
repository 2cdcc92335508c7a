using System.Threading;

namespace VeltaLor.Models
{
    /// <summary>
    /// One part of the scan. Scan and Repair run the category's work on a background thread, so
    /// every event is raised there and handlers must marshal to the UI themselves.
    /// </summary>
    public abstract class ScanCategory
    {
        public delegate void ScanFinishedHandler();
        public event ScanFinishedHandler ScanFinished;

        public delegate void ScanProgressChangedHandler(double progress);
        public event ScanProgressChangedHandler ScanProgressChanged;

        public delegate void RepairFinishedHandler();
        public event RepairFinishedHandler RepairFinished;

        public abstract bool HasRecommendations { get; }

        protected abstract void scan();
        protected abstract void repair();

        public void Scan()
        {
            new Thread(scan) { IsBackground = true }.Start();
        }

        public void Repair()
        {
            new Thread(repair) { IsBackground = true }.Start();
        }

        protected void RaiseScanFinished()
        {
            if (ScanFinished != null)
                ScanFinished();
        }

        protected void RaiseScanProgressChanged(double progress)
        {
            if (ScanProgressChanged != null)
                ScanProgressChanged(progress);
        }

        protected void RaiseRepairFinished()
        {
            if (RepairFinished != null)
                RepairFinished();
        }
    }
}
