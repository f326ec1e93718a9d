/*
 * Finds the calling application's update entry, downloads the file it names into the temp folder,
 * starts that file and shuts the WPF application down. DoUpdate runs every step inside one try, so
 * a missing entry or an XML, network or launch failure ends in a message box over the caller's
 * window, and the application keeps running.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Windows;

namespace AutoUpdater
{
    /// <summary>
    /// Downloads the application's update named in its update.xml and starts it
    /// </summary>
    public class AutoUpdater
    {
        public AutoUpdater(IAutoUpdater applicationInfo)
        {
        }

        public void DoUpdate(IAutoUpdater applicationInfo)
        {
            try
            {
                AutoUpdaterXml update = AutoUpdaterXml.Parse(applicationInfo.UpdateXmlLocation, applicationInfo.ApplicationID);
                if (update == null)
                {
                    throw new Exception("The update information has no entry for " + applicationInfo.ApplicationID + ".");
                }
                // A URL path of /files/Setup.exe saves to Setup.exe in the temp folder, replacing
                // any file of that name.
                string filePath = Path.Combine(Path.GetTempPath(), Path.GetFileName(update.Uri.LocalPath));
                using (WebClient client = new WebClient())
                {
                    client.DownloadFile(update.Uri, filePath);
                }
                Process.Start(filePath);
                Application.Current.Shutdown();
            }
            catch (Exception ex)
            {
                MessageBox.Show(applicationInfo.Context, "The update could not be installed:\n" + ex.Message, applicationInfo.ApplicationName + " Update", MessageBoxButton.OK, MessageBoxImage.Hand);
            }
        }
    }
}
