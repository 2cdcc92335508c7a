namespace VeltaLor.Models.WebBrowsers.Actions
{
    /// <summary>
    /// One change to a browser's setup. Run raises ActionStarted and ActionFinished around the
    /// work.
    /// </summary>
    public abstract class WebBrowserAction
    {
        public delegate void ActionStartedHandler();
        public event ActionStartedHandler ActionStarted;

        public delegate void ActionFinishedHandler();
        public event ActionFinishedHandler ActionFinished;

        public string Description { get; private set; }
        public string BrowserDisplayName { get; private set; }
        public string IconName { get; private set; }
        public bool Ignore { get; set; }

        protected WebBrowserAction(string description, string browserDisplayName, string iconName)
        {
            Description = description;
            BrowserDisplayName = browserDisplayName;
            IconName = iconName;
        }

        /// <summary>
        /// A failure is reported silently, so the remaining actions still run.
        /// </summary>
        public void Run()
        {
            if (ActionStarted != null)
                ActionStarted();

            try
            {
                run();
            }
            catch (System.Exception e)
            {
                CrashReport.SilentlyReportCrash(e, Description);
            }

            if (ActionFinished != null)
                ActionFinished();
        }

        protected abstract void run();
    }
}
