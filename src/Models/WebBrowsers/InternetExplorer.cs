using System.Collections.Generic;
using VeltaLor.Models.WebBrowsers.Actions;

namespace VeltaLor.Models.WebBrowsers
{
    public class InternetExplorer : WebBrowser
    {
        public InternetExplorer(int actionDelay) : base("InternetExplorer", "IE", actionDelay) { }

        public override void Scan()
        {
            // for the sake of safety, we're not going to automatically reset IE's list of search providers/accelerators/browser helper objects since it's going to be a long shitty process
            Actions = new List<WebBrowserAction>();
            RaiseScanFinished();
        }
    }
}
