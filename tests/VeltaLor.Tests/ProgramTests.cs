using System.IO;
using System.Reflection;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace VeltaLor.Tests
{
    public class ProgramTests
    {
        static readonly string ProgramDirectory = Path.GetDirectoryName(typeof(Program).Assembly.Location);

        [Fact]
        public void GetUserIdFromInstallIdAsksTheServerForTheInstallIdsUser()
        {
            var iid = Path.Combine(ProgramDirectory, "iid");
            var userIdFile = Path.Combine(ProgramDirectory, "veltalor");
            File.WriteAllText(iid, "install-42");
            try
            {
                using (var proxy = new LocalProxy(url => url == "www.helpdesk-portal.example/iu/install-42" ? "1234" : "unknown"))
                {
                    Program.GetUserIdFromInstallId();

                    Assert.Equal("1234", Program.GetUserId());
                }
            }
            finally
            {
                File.Delete(iid);
                File.Delete(userIdFile);
            }
        }

        [Fact]
        public void TheMturkVerificationCodeIsTheUpperCaseMd5OfTheUserId()
        {
            // Without a user id file the user id is "0".
            Assert.Equal("0", Program.GetUserId());
            Assert.Equal("CFCD208495D565EF66E7DFF9F98764DA", Program.GetMturkVerificationCode());
        }

        [Fact]
        public void GetCurrentReleaseInfoParsesTheUpdateServersRelease()
        {
            var version = typeof(Program).Assembly.GetName().Version;
            var xml = "<?xml version=\"1.0\"?><Release><Description>Faster scans</Description><Version>9.1.0.0</Version>" +
                "<Type>Stable</Type><Timestamp>2026-12-01T10:00:00</Timestamp></Release>";

            using (var proxy = new LocalProxy(url => url == "www.updates.example/uc/0/" + version ? xml : ""))
            {
                var release = Release.GetCurrentReleaseInfo();

                Assert.Equal("Faster scans", release.Description);
                Assert.Equal("9.1.0.0", release.Version);
                Assert.Equal("Stable", release.Type);
                Assert.Equal(2026, release.Timestamp.Year);
            }
        }
    }
}
