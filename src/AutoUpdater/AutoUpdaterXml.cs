/*
 * Reads an update.xml document and turns the entry whose appId matches into a read-only record of
 * version, download URI and description. Parse builds the record, IsNewerThan compares its version
 * with another, and ExistsOnServer probes whether a location answers a request.
 */
using System;
using System.Net;
using System.Xml;

namespace AutoUpdater
{
    /// <summary>
    /// One application's entry in the update.xml:
    /// &lt;updates&gt;&lt;update appId="..."&gt;&lt;version/&gt;&lt;url/&gt;&lt;description/&gt;&lt;/update&gt;&lt;/updates&gt;
    /// </summary>
    public class AutoUpdaterXml
    {
        private Version m_version;
        private Uri m_uri;
        private string m_description;

        public AutoUpdaterXml(Version version, Uri uri, string description)
        {
            this.m_version = version;
            this.m_uri = uri;
            this.m_description = description;
        }

        public Version Version
        {
            get { return m_version; }
        }

        public Uri Uri
        {
            get { return m_uri; }
        }

        public string Description
        {
            get { return m_description; }
        }

        public bool IsNewerThan(Version version)
        {
            // Versions compare component by component, so 1.2.10 is newer than 1.2.9.
            return m_version > version;
        }

        public static bool ExistsOnServer(Uri location)
        {
            try
            {
                // Any response counts as present; an exception while creating the request or from
                // GetResponse, such as an HTTP error status, yields false.
                using (WebResponse response = WebRequest.Create(location).GetResponse())
                {
                    return true;
                }
            }
            catch (Exception)
            {
                return false;
            }
        }

        public static AutoUpdaterXml Parse(Uri location, string appId)
        {
            XmlDocument doc = new XmlDocument();
            doc.Load(location.AbsoluteUri);
            // Entries are scanned in document order, and the first one whose appId matches wins;
            // entries without appId are skipped, and no match returns null. A match that lacks
            // version, url or description, or that holds a malformed version or URL, throws.
            foreach (XmlNode update in doc.SelectNodes("/updates/update"))
            {
                XmlAttribute updateAppId = update.Attributes["appId"];
                if (updateAppId != null && updateAppId.Value == appId)
                {
                    return new AutoUpdaterXml(new Version(update["version"].InnerText),
                        new Uri(update["url"].InnerText),
                        update["description"].InnerText);
                }
            }
            return null;
        }
    }
}
