/*
 * Scans each installed browser in turn, then repairs the browsers that have actions, one at a
 * time. The scan runs synchronously and gives each browser a minimum time. Repair is a chain
 * driven by each browser's RepairFinished event, with _repairQueue holding the browsers still
 * waiting. CurrentWebBrowserChanged fires as each browser starts, in both phases.
 */
using System;
using System.Collections.Generic;
using System.IO.Compression;
using System.Linq;
using System.Threading;
using VeltaLor.Models.WebBrowsers;

namespace VeltaLor.Models.ScanCategories
{
    public class WebBrowserCategory : ScanCategory
    {
        public List<WebBrowser> WebBrowsers { get; set; }
        public delegate void CurrentWebBrowserChangedHandler(WebBrowser browser);
        public event CurrentWebBrowserChangedHandler CurrentWebBrowserChanged;

        Queue<WebBrowser> _repairQueue;
        int _browserScanDelay;

        public override bool HasRecommendations
        {
            get
            {
                // True when at least one browser has an action that isn't marked Ignore.
                return WebBrowsers.Where(x => x.Actions.Where(a => !a.Ignore).Count() > 0).Count() > 0;
            }
        }

        public WebBrowserCategory(int browserScanDelay = 0)
        {
            _browserScanDelay = browserScanDelay;
            int actionDelay = 2500;
            // The browser list is built once here, so scan and repair work on the same objects.
            WebBrowsers = WebBrowser.GetBrowsers(actionDelay);
        }

        protected override void scan()
        {
            foreach (var browser in WebBrowsers)
            {
                if (CurrentWebBrowserChanged != null)
                {
                    CurrentWebBrowserChanged.Invoke(browser);
                }

                var delayStart = DateTime.Now;
                browser.Scan();
                // Example: with a 1000 ms delay and a scan that took 300 ms, 700 ms is slept. A
                // scan that takes over 1000 ms adds no wait.
                var delayTime = _browserScanDelay - (int)(DateTime.Now - delayStart).TotalMilliseconds;
                if (delayTime > 0)
                {
                    Thread.Sleep(delayTime);
                }
            }

            RaiseScanFinished();
        }

        protected override void repair()
        {
            _repairQueue = new Queue<WebBrowser>();
            foreach (var browser in WebBrowsers.Where(x => x.HasActions))
            {
                _repairQueue.Enqueue(browser);
            }

            repairNextBrowser();
        }

        void repairNextBrowser()
        {
            // An empty queue, as when no browser has actions, finishes the repair at once.
            if (_repairQueue.Count == 0)
            {
                RaiseRepairFinished();
                return;
            }

            var browser = _repairQueue.Dequeue();
            // Each browser's RepairFinished starts the next one, so browsers are repaired one
            // after another. The handler is taken off first, so that a browser repaired before is
            // not subscribed twice.
            browser.RepairFinished -= browser_RepairFinished;
            browser.RepairFinished += browser_RepairFinished;

            if (CurrentWebBrowserChanged != null)
            {
                CurrentWebBrowserChanged.Invoke(browser);
            }

            browser.Repair();
        }

        void browser_RepairFinished()
        {
            if (_repairQueue.Count > 0)
            {
                repairNextBrowser();
                return;
            }

            RaiseRepairFinished();
        }
    }
}
