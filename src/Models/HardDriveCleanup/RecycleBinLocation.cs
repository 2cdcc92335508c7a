using System;
using System.Runtime.InteropServices;

namespace VeltaLor.Models.HardDriveCleanup
{
    /// <summary>
    /// The recycle bin of all drives, read and emptied through the shell.
    /// </summary>
    public class RecycleBinLocation : CleanableFileLocation
    {
        const int SHERB_NOCONFIRMATION = 0x1;
        const int SHERB_NOPROGRESSUI = 0x2;
        const int SHERB_NOSOUND = 0x4;

        /// <summary>
        /// The 64-bit layout: the program builds as AnyCPU without Prefer32Bit, so it runs as a
        /// 64-bit process on 64-bit Windows.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        struct SHQUERYRBINFO
        {
            public int cbSize;
            public long i64Size;
            public long i64NumItems;
        }

        [DllImport("shell32.dll", CharSet = CharSet.Unicode)]
        static extern int SHQueryRecycleBin(string pszRootPath, ref SHQUERYRBINFO pSHQueryRBInfo);

        [DllImport("shell32.dll", CharSet = CharSet.Unicode)]
        static extern int SHEmptyRecycleBin(IntPtr hwnd, string pszRootPath, int dwFlags);

        public RecycleBinLocation()
            : base("Recycle Bin", "Deleted files stay in the recycle bin, and keep using disk space, until it is emptied.", new string[0], "RecycleBin")
        { }

        public override void Scan()
        {
            var info = new SHQUERYRBINFO();
            info.cbSize = Marshal.SizeOf(typeof(SHQUERYRBINFO));
            Marshal.ThrowExceptionForHR(SHQueryRecycleBin(null, ref info));

            FreeableBytes = info.i64Size;
            FileCount = (int)info.i64NumItems;
        }

        /// <summary>
        /// Empties the bin without asking; an empty bin is not an error.
        /// </summary>
        public override void DeleteAllFiles()
        {
            SHEmptyRecycleBin(IntPtr.Zero, null, SHERB_NOCONFIRMATION | SHERB_NOPROGRESSUI | SHERB_NOSOUND);
            RaiseCurrentFileNumberChanged(FileCount);
        }
    }
}
