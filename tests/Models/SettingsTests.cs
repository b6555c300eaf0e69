/*
 * Round-trips the stored credentials and the window configuration through their JSON files in the
 * temp folder, and deletes both files in finally so that later runs start without them.
 */
using System.IO;
using Tallenex.LANTAVIA.Pelvodor.Models.DTO;
using Xunit;

namespace LANTAVIA.Tests.Models
{
    public class SettingsTests
    {
        [Fact]
        public void CredsAndWindowConfiguration_AreWrittenAndReadBack()
        {
            // These paths must match where WriteCreds and WriteConfig store their files, or the
            // cleanup and the plain-text check would look at the wrong files.
            var credsPath = Path.Combine(Path.GetTempPath(), "Lantavia.json");
            var configPath = Path.Combine(Path.GetTempPath(), "LantaviaWindowConfiguration.json");
            try
            {
                new Creds { Eml = "me@localhost", Ky = "key" }.WriteCreds();
                var creds = Creds.GetCreds();
                Assert.Equal("me@localhost", creds.Eml);
                Assert.Equal("key", creds.Ky);
                // The stored file must not contain the email in the form it was given.
                Assert.DoesNotContain("me@localhost", File.ReadAllText(credsPath));

                File.Delete(configPath);
                // With the configuration file gone, GetConfig gives a configuration whose
                // SelectedClassifierID is 0.
                Assert.Equal(0, LantaviaConfiguration.GetConfig().SelectedClassifierID);

                new LantaviaConfiguration { SelectedSegmentUUID = "19ed", SelectedClassifierID = 30, SelectedTableID = 7 }.WriteConfig();
                var config = LantaviaConfiguration.GetConfig();
                Assert.Equal("19ed", config.SelectedSegmentUUID);
                Assert.Equal(7, config.SelectedTableID);
            }
            finally
            {
                File.Delete(credsPath);
                File.Delete(configPath);
            }
        }
    }
}
