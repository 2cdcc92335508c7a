/*
 * Data about the latest release, fetched from the update server and deserialized from XML.
 * GetCurrentReleaseInfo sends a request that identifies this build and user, and maps the returned
 * XML onto a new Release.
 */
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Xml;
using System.Xml.Serialization;

namespace VeltaLor
{
    [Serializable]
    public class Release
    {
        public string Description { get; set; }
        public string Version { get; set; }
        public string Type { get; set; }
        public DateTime Timestamp { get; set; }

        /// <summary>
        /// Parameterless constructor required by XmlSerializer.
        /// </summary>
        public Release()
        { }

        public static Release GetCurrentReleaseInfo()
        {
            WebClient client = new WebClient();

                client.Headers.Add("User-Agent", "VeltaLor Updater " + System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString());

                // The URL ends with the user id from Program.GetUserId and the running assembly
                // version; the same version also goes in the User-Agent header.
                string releaseString =
                    client.DownloadString("http://www.updates.example/uc/" + Program.GetUserId() +
                    "/" + System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString());

                MemoryStream releaseXMLStream = new MemoryStream(Encoding.UTF8.GetBytes(releaseString));

                XmlSerializer releaseSerializer = new XmlSerializer(typeof(Release));

                // DTDs are ignored and no resolver is set, so the response cannot pull in external
                // entities.
                XmlReader releaseReader = XmlReader.Create(releaseXMLStream, new XmlReaderSettings { DtdProcessing = DtdProcessing.Ignore, XmlResolver = null });

                // Properties are filled by element name. Network and XML errors reach the caller,
                // since nothing here catches them.
                Release release = (Release)releaseSerializer.Deserialize(releaseReader);

                releaseXMLStream.Close();
            
            return release;
        }
    }
}
