using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using VeltaLor.Models.HardDriveCleanup;
using VeltaLor.Models.ScanCategories;
using Xunit;

namespace VeltaLor.Tests
{
    public class HardDriveCleanupTests : IDisposable
    {
        readonly string _root = Path.Combine(Path.GetTempPath(), "VeltaLorTests-" + Guid.NewGuid());

        public void Dispose()
        {
            Directory.Delete(_root, true);
        }

        string file(string relativePath, int bytes)
        {
            var path = Path.Combine(_root, relativePath);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllBytes(path, new byte[bytes]);
            return path;
        }

        [Fact]
        public void TheCategoryScansALocationsFilesAndTheRepairDeletesThemButNotTheFolders()
        {
            var top = file("clean/a.tmp", 100);
            var nested = file("clean/sub/b.tmp", 50);
            var kept = file("ignored/c.tmp", 7);
            var location = new CleanableFileLocation("Test files", "", new[] { Path.Combine(_root, "clean") }, "Folder");
            var ignored = new CleanableFileLocation("Ignored files", "", new[] { Path.Combine(_root, "ignored") }, "Folder") { Ignore = true };
            var category = new HardDriveCleanupCategory { CleanableFileLocations = new List<CleanableFileLocation> { location, ignored } };
            var current = new List<CleanableFileLocation>();
            var progress = new List<double>();
            category.CurrentFileLocationChanged += x => current.Add(x);
            category.ScanProgressChanged += x => progress.Add(x);
            var done = new ManualResetEvent(false);
            category.ScanFinished += () => done.Set();
            category.RepairFinished += () => done.Set();

            category.Scan();
            Assert.True(done.WaitOne(10000));

            Assert.Equal(150, location.FreeableBytes);
            Assert.Equal(2, location.FileCount);
            Assert.Equal(157, category.FreeableBytes);
            Assert.Equal(new[] { location, ignored }, current);
            Assert.Equal(100, progress[progress.Count - 1]);
            Assert.True(category.HasRecommendations);

            done.Reset();
            progress.Clear();
            category.Repair();
            Assert.True(done.WaitOne(10000));

            Assert.False(File.Exists(top));
            Assert.False(File.Exists(nested));
            Assert.True(Directory.Exists(Path.GetDirectoryName(nested)));
            Assert.True(File.Exists(kept));
            Assert.Equal(100, progress[progress.Count - 1]);
        }

        [Fact]
        public void OnlyALocationToCleanWithBytesToFreeIsARecommendation()
        {
            file("clean/a.tmp", 10);
            var location = new CleanableFileLocation("Test files", "", new[] { Path.Combine(_root, "clean") }, "Folder");
            var category = new HardDriveCleanupCategory { CleanableFileLocations = new List<CleanableFileLocation> { location } };
            location.Scan();

            location.Ignore = true;
            Assert.False(category.HasRecommendations);
            location.Ignore = false;
            location.Clean = false;
            Assert.False(category.HasRecommendations);
            location.Clean = true;
            Assert.True(category.HasRecommendations);
        }
    }
}
