using System;
using System.Diagnostics;
using System.IO;
using System.Net;

namespace VeltaLor.Models
{
    /// <summary>
    /// Downloads an installer to the temp folder and runs it, for the antivirus check and the
    /// browser install action.
    /// </summary>
    public static class Installer
    {
        /// <summary>
        /// Reports download progress from 0 to 100, calls installStarted once the download is
        /// done, runs the installer with the given arguments, waits and returns its exit code.
        /// </summary>
        public static int DownloadAndRun(string url, string fileName, string arguments, Action<double> progressChanged, Action installStarted)
        {
            var path = Path.Combine(Path.GetTempPath(), fileName);

            var client = new WebClient();
            client.DownloadProgressChanged += (sender, e) => progressChanged(e.ProgressPercentage);
            client.DownloadFileTaskAsync(url, path).Wait();
            progressChanged(100);

            installStarted();
            using (var process = Process.Start(path, arguments))
            {
                process.WaitForExit();
                return process.ExitCode;
            }
        }
    }
}
