using System.Collections.Generic;
using System.Linq;
using System.Management;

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

        /// <summary>
        /// The products that answer a query to Security Center. SecurityCenter2 is tried first. On a
        /// ManagementException, the older SecurityCenter namespace is queried the same way, and
        /// errors there are not caught.
        /// </summary>
        protected static List<ManagementBaseObject> GetSecurityCenterProducts(ObjectQuery query)
        {
            try
            {
                return getProducts("\\root\\SecurityCenter2", query);
            }
            catch (ManagementException)
            {
                return getProducts("\\root\\SecurityCenter", query);
            }
        }

        static List<ManagementBaseObject> getProducts(string scope, ObjectQuery query)
        {
            var mgmtScope = new ManagementScope(scope);
            mgmtScope.Connect();
            return new ManagementObjectSearcher(mgmtScope, query).Get().Cast<ManagementBaseObject>().ToList();
        }

        protected void RaiseRepairFinished()
        {
            if (RepairFinished != null)
                RepairFinished();
        }
    }
}
