namespace VeltaLor.Models.Security
{
    /// <summary>
    /// One security setting. Scan sets ProblemFound; Repair fixes it and raises RepairFinished,
    /// possibly from another thread.
    /// </summary>
    public abstract class SecurityCheck
    {
        public delegate void RepairFinishedHandler();
        public event RepairFinishedHandler RepairFinished;

        public string DisplayName { get; protected set; }
        public string Description { get; protected set; }
        public string SummaryDescription { get; protected set; }
        public string IconName { get; private set; }
        public bool ProblemFound { get; protected set; }
        public bool Ignore { get; set; }

        protected SecurityCheck(string iconName)
        {
            IconName = iconName;
        }

        public abstract void Scan();
        public abstract void Repair();

        protected void RaiseRepairFinished()
        {
            if (RepairFinished != null)
                RepairFinished();
        }
    }
}
