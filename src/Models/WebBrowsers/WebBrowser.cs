using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using VeltaLor.Models.WebBrowsers.Actions;

namespace VeltaLor.Models.WebBrowsers
{
    /// <summary>
    /// A browser whose Scan builds the Actions that would improve its setup. Repair runs the
    /// actions that are not ignored one after another on a background thread.
    /// </summary>
    public abstract class WebBrowser
    {
        public delegate void ScanFinishedHandler();
        public event ScanFinishedHandler ScanFinished;

        public delegate void RepairFinishedHandler();
        public event RepairFinishedHandler RepairFinished;

        public string DisplayName { get; private set; }
        public string IconName { get; private set; }
        public List<WebBrowserAction> Actions { get; protected set; }

        public bool HasActions
        {
            get { return Actions.Count > 0; }
        }

        int _actionDelay;

        /// <summary>
        /// The delay is a minimum time per action, in milliseconds.
        /// </summary>
        protected WebBrowser(string iconName, string displayName, int actionDelay)
        {
            IconName = iconName;
            DisplayName = displayName;
            _actionDelay = actionDelay;
            Actions = new List<WebBrowserAction>();
        }

        /// <summary>
        /// Chrome comes first: ScanInfo reads the first browser as Chrome.
        /// </summary>
        public static List<WebBrowser> GetBrowsers(int actionDelay)
        {
            return new List<WebBrowser> { new Chrome(actionDelay), new InternetExplorer(actionDelay) };
        }

        public abstract void Scan();

        public void Repair()
        {
            new Thread(() =>
            {
                foreach (var action in Actions.Where(x => !x.Ignore).ToList())
                {
                    var delayStart = DateTime.Now;
                    action.Run();
                    var delayTime = _actionDelay - (int)(DateTime.Now - delayStart).TotalMilliseconds;
                    if (delayTime > 0)
                    {
                        Thread.Sleep(delayTime);
                    }
                }

                RaiseRepairFinished();
            }) { IsBackground = true }.Start();
        }

        protected void RaiseScanFinished()
        {
            if (ScanFinished != null)
                ScanFinished();
        }

        protected void RaiseRepairFinished()
        {
            if (RepairFinished != null)
                RepairFinished();
        }
    }
}
