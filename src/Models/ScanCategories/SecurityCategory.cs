using System.Collections.Generic;
using System.Linq;
using VeltaLor.Models.Security;

namespace VeltaLor.Models.ScanCategories
{
    public class SecurityCategory : ScanCategory
    {
        public List<SecurityCheck> SecurityChecks { get; set; }

        Queue<SecurityCheck> _repairQueue;

        public override bool HasRecommendations
        {
            get { return checksToRepair().Any(); }
        }

        public SecurityCategory()
        {
            SecurityChecks = new List<SecurityCheck> { new FirewallCheck(), new AntivirusCheck(), new UpdateCheck() };
        }

        IEnumerable<SecurityCheck> checksToRepair()
        {
            return SecurityChecks.Where(x => x.ProblemFound && !x.Ignore);
        }

        protected override void scan()
        {
            RaiseScanProgressChanged(0);

            for (int i = 0; i < SecurityChecks.Count; i++)
            {
                SecurityChecks[i].Scan();
                RaiseScanProgressChanged((i + 1) * 100.0 / SecurityChecks.Count);
            }

            RaiseScanFinished();
        }

        /// <summary>
        /// Each check's RepairFinished starts the next one, so the checks are repaired one after
        /// another.
        /// </summary>
        protected override void repair()
        {
            _repairQueue = new Queue<SecurityCheck>(checksToRepair());
            repairNextCheck();
        }

        void repairNextCheck()
        {
            if (_repairQueue.Count == 0)
            {
                RaiseRepairFinished();
                return;
            }

            var check = _repairQueue.Dequeue();
            // Taken off first, so that a check repaired before is not subscribed twice.
            check.RepairFinished -= check_RepairFinished;
            check.RepairFinished += check_RepairFinished;
            check.Repair();
        }

        void check_RepairFinished()
        {
            repairNextCheck();
        }
    }
}
