/*
 * A security check that decides whether any firewall is on and, if none is, turns on the Windows
 * Firewall. Scan treats the machine as protected when any firewall product returned by the
 * Security Center query reports itself enabled, or when the Windows Firewall's current profile is
 * enabled. Otherwise it sets ProblemFound. Repair enables the current profile through the
 * HNetCfg.FwMgr COM object, then raises RepairFinished.
 */
using System;
using System.Linq;
using System.Management;
using NetFwTypeLib;

namespace VeltaLor.Models.Security
{
    public class FirewallCheck : SecurityCheck
    {
        public FirewallCheck()
            : base("Firewall")
        {
            DisplayName = "Internet Firewall";
            Description = "It's important to have an internet firewall enabled to protected you from viruses and malware.";
            SummaryDescription = "No firewall is currently enabled, so VeltaLor will turn on the Windows Firewall.";
        }

        public override void Scan()
        {
            // Run through the inherited GetSecurityCenterProducts. If no products come back, the
            // loop leaves enabled false and the Windows Firewall result below decides.
            ObjectQuery queryObj = new ObjectQuery("SELECT * FROM FirewallProduct");

            bool enabled = false;

            foreach (ManagementBaseObject product in GetSecurityCenterProducts(queryObj))
            {
                // SecurityCenter2 has no Enabled property: its productState has the bit 0x1000 set
                // while the product is on.
                if (product.Properties.Cast<PropertyData>().Any(x => x.Name == "productState")
                    ? ((uint)product.GetPropertyValue("productState") & 0x1000) != 0
                    : (bool)product.GetPropertyValue("Enabled"))
                {
                    enabled = true;
                }
            }

            // The Windows Firewall is also read through its own COM manager, so it counts even
            // when no product entry reports it as enabled.
            Type type = Type.GetTypeFromProgID("HNetCfg.FwMgr", false);

            INetFwMgr mgr = (INetFwMgr)Activator.CreateInstance(type);

            var winEnabled = mgr.LocalPolicy.CurrentProfile.FirewallEnabled;

            mgr = null;

            type = null;

            if (winEnabled)
                enabled = true;

            // Example: one product whose productState lacks 0x1000, with the Windows Firewall off,
            // leaves enabled false, so ProblemFound becomes true.
            ProblemFound = !enabled;
        }
        public override void Repair()
        {
            Type type = Type.GetTypeFromProgID("HNetCfg.FwMgr", false);

            INetFwMgr mgr = (INetFwMgr)Activator.CreateInstance(type);

            // Turns the Windows Firewall on and keeps the rest of its configuration.
            mgr.LocalPolicy.CurrentProfile.FirewallEnabled = true;

            mgr = null;

            type = null;

            RaiseRepairFinished();
        }
    }
}
