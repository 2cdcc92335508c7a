using System;
using System.Diagnostics;

namespace VeltaLor.Models.WebBrowsers.Actions
{
    /// <summary>
    /// Starts the installed browser with its switch that makes it the default browser, and waits.
    /// The path is looked up when the action runs, so that a browser installed by an earlier
    /// action is found.
    /// </summary>
    public class SetAsDefaultAction : WebBrowserAction
    {
        Func<string> _getPath;
        string _arguments;

        public SetAsDefaultAction(string browserDisplayName, string iconName, Func<string> getPath, string arguments)
            : base("Make " + browserDisplayName + " your default web browser", browserDisplayName, iconName)
        {
            _getPath = getPath;
            _arguments = arguments;
        }

        protected override void run()
        {
            using (var process = Process.Start(_getPath(), _arguments))
            {
                process.WaitForExit();
            }
        }
    }
}
