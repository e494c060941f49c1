using System;
using System.Globalization;
using System.Net;
using System.Xml;
using KnihaJizd.Properties;

namespace KnihaJizd.Controller {
    /// <summary>
    /// Reverse geocoding through the web service of Settings.GeocodingUrl (Google Geocoding API, XML
    /// answer).
    /// </summary>
    class GoogleReverseGeocoding {
        /// <summary>
        /// Returns the address of the point, or an empty string when the service does not answer
        /// or finds nothing, so a trip is imported without it. The arguments come from
        /// double.ToString() in the current culture, so a decimal comma becomes a point.
        /// </summary>
        public static string getReverse(string lat, string lng) {
            string url = String.Format(CultureInfo.InvariantCulture, Settings.Default.GeocodingUrl,
                lat.Replace(',', '.'), lng.Replace(',', '.'));
            try {
                XmlDocument doc = new XmlDocument();
                using(WebClient client = new WebClient()) {
                    client.Encoding = System.Text.Encoding.UTF8;
                    doc.LoadXml(client.DownloadString(url));
                }
                XmlNode status = doc.SelectSingleNode("/GeocodeResponse/status");
                XmlNode address = doc.SelectSingleNode("/GeocodeResponse/result/formatted_address");
                if(status == null || status.InnerText != "OK" || address == null)
                    return String.Empty;
                return address.InnerText;
            } catch(Exception) {
                return String.Empty;
            }
        }
    }
}
