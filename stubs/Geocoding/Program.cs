// Náhrada webové služby Google Geocoding API (zpětné geokódování), protože skutečná služba je na
// internetu a chce klíč. Odpovídá na GET /maps/api/geocode/xml?latlng=LAT,LNG ve formátu XML té
// služby (GeocodeResponse/status, result/formatted_address) nejbližším místem ze souboru gazetteer.
// Spuštění: mono Geocoding.exe [--port 8090] [--gazetteer gazetteer.txt]
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net;
using System.Text;
using System.Xml;

namespace Geocoding
{
    class Place
    {
        public string Name;
        public double Lat;
        public double Lng;
    }

    static class Program
    {
        static int Main(string[] args)
        {
            int port = 8090;
            string gazetteer = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "gazetteer.txt");
            for (int i = 0; i + 1 < args.Length; i++)
            {
                if (args[i] == "--port") port = int.Parse(args[++i]);
                else if (args[i] == "--gazetteer") gazetteer = args[++i];
            }
            List<Place> places = Load(gazetteer);

            HttpListener listener = new HttpListener();
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            listener.Start();
            Console.WriteLine("Geocoding: http://127.0.0.1:" + port + "/maps/api/geocode/xml, " + places.Count + " míst z " + gazetteer);
            while (true)
            {
                HttpListenerContext context = listener.GetContext();
                try
                {
                    Answer(context, places);
                }
                catch (Exception e)
                {
                    Console.Error.WriteLine(e.Message);
                }
            }
        }

        /// <summary>Řádky "místo;šířka;délka"; prázdné a začínající '#' se přeskočí.</summary>
        static List<Place> Load(string file)
        {
            List<Place> places = new List<Place>();
            foreach (string line in File.ReadAllLines(file, Encoding.UTF8))
            {
                if (line.Trim().Length == 0 || line.StartsWith("#")) continue;
                string[] p = line.Split(';');
                places.Add(new Place { Name = p[0].Trim(), Lat = double.Parse(p[1], CultureInfo.InvariantCulture), Lng = double.Parse(p[2], CultureInfo.InvariantCulture) });
            }
            return places;
        }

        static void Answer(HttpListenerContext context, List<Place> places)
        {
            HttpListenerResponse response = context.Response;
            string status = "OK";
            Place found = null;
            double lat = 0, lng = 0;
            // No key parameter is read here. The real service answers REQUEST_DENIED without a
            // valid key.
            string[] latlng = (context.Request.QueryString["latlng"] ?? "").Split(',');
            if (context.Request.Url.AbsolutePath != "/maps/api/geocode/xml")
            {
                response.StatusCode = 404;
                response.Close();
                return;
            }
            if (latlng.Length != 2
                || !double.TryParse(latlng[0], NumberStyles.Float, CultureInfo.InvariantCulture, out lat)
                || !double.TryParse(latlng[1], NumberStyles.Float, CultureInfo.InvariantCulture, out lng)
                || Math.Abs(lat) > 90 || Math.Abs(lng) > 180)
                status = "INVALID_REQUEST";
            else
            {
                double best = double.MaxValue;
                foreach (Place p in places)
                {
                    double d = Distance(lat, lng, p.Lat, p.Lng);
                    if (d < best) { best = d; found = p; }
                }
                if (found == null) status = "ZERO_RESULTS";
            }

            StringBuilder xml = new StringBuilder();
            using (XmlWriter w = XmlWriter.Create(xml, new XmlWriterSettings { Indent = true, OmitXmlDeclaration = true }))
            {
                w.WriteStartElement("GeocodeResponse");
                w.WriteElementString("status", status);
                if (found != null)
                {
                    // Only one result with formatted_address is written. The real service also
                    // sends geometry, address_components and usually several results.
                    w.WriteStartElement("result");
                    w.WriteElementString("formatted_address", found.Name);
                    w.WriteEndElement();
                }
                w.WriteEndElement();
            }
            byte[] body = Encoding.UTF8.GetBytes("<?xml version=\"1.0\" encoding=\"UTF-8\"?>\n" + xml);
            response.ContentType = "application/xml; charset=UTF-8";
            response.ContentLength64 = body.Length;
            response.OutputStream.Write(body, 0, body.Length);
            response.Close();
        }

        /// <summary>Vzdálenost dvou bodů po kouli v km.</summary>
        static double Distance(double lat1, double lng1, double lat2, double lng2)
        {
            double r = Math.PI / 180;
            double a = Math.Pow(Math.Sin((lat2 - lat1) * r / 2), 2)
                + Math.Cos(lat1 * r) * Math.Cos(lat2 * r) * Math.Pow(Math.Sin((lng2 - lng1) * r / 2), 2);
            return 2 * 6371 * Math.Asin(Math.Sqrt(a));
        }
    }
}
