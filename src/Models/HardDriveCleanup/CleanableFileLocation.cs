/*
 * Describes a set of folders whose files can be deleted to reclaim disk space; both scanning and
 * deletion walk each folder tree recursively. Scan totals the size and count of files that can be
 * opened exclusively. DeleteAllFiles deletes every file it meets and reports a running file number
 * through CurrentFileNumberChanged. That number is capped at FileCount from the last Scan, so Scan
 * must run first for the progress to mean anything. GetLocations builds the default list: the temp
 * folders and a RecycleBinLocation.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace VeltaLor.Models.HardDriveCleanup
{
    public class CleanableFileLocation
    {
        public delegate void CurrentFileNumberChangedHandler(int number);
        public event CurrentFileNumberChangedHandler CurrentFileNumberChanged;

        /// <summary>
        /// Running position during DeleteAllFiles. It is reset once per call and shared across the
        /// recursive calls for every path.
        /// </summary>
        private int _currentFile;

        /// <summary>
        /// Starts as true in the constructor, so every new location is selected for cleaning.
        /// </summary>
        public bool Clean { get; set; }
        public long FreeableBytes { get; set; }
        public int FileCount { get; set; }
        public string DisplayName { get; set; }
        public string Description { get; set; }
        public string[] Paths { get; set; }
        public string IconName { get; set; }
        public bool Ignore { get; set; }

        public CleanableFileLocation(string displayName, string description, string[] paths, string iconName)
        {
            DisplayName = displayName;
            Description = description;
            Paths = paths;
            IconName = iconName;
            Clean = true;
        }

        public virtual void DeleteAllFiles()
        {
            _currentFile = 0;

            foreach (var path in Paths)
                deleteFiles(path);
        }

        public virtual void Scan()
        {
            // Both totals are reset, so a repeated Scan replaces the earlier results and does not
            // add to them.
            FreeableBytes = 0;
            FileCount = 0;

            foreach (var path in Paths)
                scan(path);
        }

        protected void RaiseCurrentFileNumberChanged(int number)
        {
            if (CurrentFileNumberChanged != null)
                CurrentFileNumberChanged(number);
        }

        private void deleteFiles(string path)
        {
            var current = new DirectoryInfo(path);

            foreach (var file in current.GetFiles())
            {
                _currentFile++;

                // Clamped because deletion counts every file, including locked files that Scan
                // skipped and files created since. For example, with FileCount 10 and 12 files
                // present, it reports 1 to 10 and then 10 twice.
                if (_currentFile > FileCount)
                    _currentFile = FileCount;

                RaiseCurrentFileNumberChanged(_currentFile);

                // A failed delete is swallowed so the walk goes on; that file simply stays on
                // disk.
                try
                {
                    File.Delete(file.FullName);
                }
                catch { }
            }

            // Subfolders are walked but never removed; only files are deleted.
            foreach (var subfolder in current.GetDirectories())
                deleteFiles(subfolder.FullName);
        }

        private void scan(string path)
        {
            var current = new DirectoryInfo(path);

            foreach (var file in current.GetFiles())
            {
                // Files that cannot be opened exclusively are left out of both totals.
                if (!isFileLocked(file))
                {
                    FreeableBytes += file.Length;
                    FileCount += 1;
                }
            }

            foreach (var subfolder in current.GetDirectories())
                scan(subfolder.FullName);
        }
        private bool isFileLocked(FileInfo file)
        {
            FileStream stream = null;

            try
            {
                // Opening read-write with FileShare.None succeeds only if no other handle is open,
                // and that is the lock test. The finally block closes the stream straight away.
                stream = file.Open(FileMode.Open, FileAccess.ReadWrite, FileShare.None);
            }
            catch (IOException)
            {
                //the file is unavailable because it is:
                //still being written to
                //or being processed by another thread
                //or does not exist (has already been processed)
                return true;
            }
            catch(UnauthorizedAccessException)
            {
                return true;
            }
            finally
            {
                if (stream != null)
                    stream.Close();
            }

            //file is not locked
            return false;
        }
        public static List<CleanableFileLocation> GetLocations()
        {
            var list = new List<CleanableFileLocation>();
            string[] tempPaths;
            // Both paths are expanded to full paths and lowercased, so the comparison below
            // ignores differences in case.
            string tempPath = Path.GetFullPath(Environment.ExpandEnvironmentVariables("%TEMP%")).ToLower();
            string windowsTempPath = Path.GetFullPath(Path.Combine(Environment.ExpandEnvironmentVariables("%SYSTEMROOT%"), "TEMP")).ToLower();

                // When TEMP and the system Temp folder resolve to the same place, the folder is
                // listed once so its files are not counted or deleted twice.
                if (tempPath == windowsTempPath)
                    tempPaths = new string[] { tempPath };
                else
                    tempPaths = new string[] { tempPath, windowsTempPath };

            list.Add(new CleanableFileLocation("Temporary files", "Programs often create temporary files and don't automatically delete them. Over time, the amount of space used up by temporary files can become significant.", tempPaths, "Folder"));
            list.Add(new RecycleBinLocation());

            return list;
        }
    }
}
