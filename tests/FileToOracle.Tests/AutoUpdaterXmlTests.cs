/*
 * Checks how update manifests are handled, using temporary files reached through file URIs.
 * Parsing must pick the entry whose appId matches and return null when none does. IsNewerThan must
 * be strictly greater, and a missing file must count as absent.
 */
using System;
using System.IO;
using AutoUpdater;
using Xunit;

namespace FileToOracle.Tests
{
    public class AutoUpdaterXmlTests
    {
        [Fact]
        public void ParsePicksThisApplicationsEntry()
        {
            // Writes two entries, so the parse must skip the first one and pick the matching
            // appId.
            string path = Path.GetTempFileName();
            File.WriteAllText(path,
                "<updates>" +
                "<update appId=\"File to SQL\"><version>9.0.0.0</version><url>http://apps.example/sql.exe</url><description>Other</description></update>" +
                "<update appId=\"File to Oracle\"><version>1.0.1.0</version><url>http://apps.example/oracle.exe</url><description>Fixes</description></update>" +
                "</updates>");
            Uri location = new Uri(path);

            AutoUpdaterXml update = AutoUpdaterXml.Parse(location, "File to Oracle");
            Assert.Equal(new Version(1, 0, 1, 0), update.Version);
            Assert.Equal("Fixes", update.Description);
            Assert.Equal(new Uri("http://apps.example/oracle.exe"), update.Uri);
            // An appId that appears in no entry gives null rather than an exception.
            Assert.Null(AutoUpdaterXml.Parse(location, "File to Excel"));
            Assert.True(AutoUpdaterXml.ExistsOnServer(location));
            File.Delete(path);
        }

        [Fact]
        public void IsNewerThanComparesBothWays()
        {
            // Only a lower version counts as older: the equal and the higher version both give
            // false.
            AutoUpdaterXml update = new AutoUpdaterXml(new Version(1, 0, 1, 0), new Uri("http://apps.example/oracle.exe"), "");
            Assert.True(update.IsNewerThan(new Version(1, 0, 0, 0)));
            Assert.False(update.IsNewerThan(new Version(1, 0, 1, 0)));
            Assert.False(update.IsNewerThan(new Version(1, 1, 0, 0)));
        }

        [Fact]
        public void ExistsOnServerIsFalseForAMissingFile()
        {
            // A fresh GUID as the directory name gives a path whose folder does not exist.
            Uri location = new Uri(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"), "update.xml"));
            Assert.False(AutoUpdaterXml.ExistsOnServer(location));
        }
    }
}
