using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using Xunit;

namespace SanDoCar.Tests
{
    /// <summary>
    /// The site folder SanDoCarWebInterface/src under fastcgi-mono-server4 behind nginx with the repo's nginx.conf,
    /// moved to test ports and a temporary folder.
    /// </summary>
    public sealed class Site : IDisposable
    {
        public const string Url = "http://127.0.0.1:18080";
        private readonly string temp = Path.Combine(Path.GetTempPath(), "sandocar-web-" + Guid.NewGuid().ToString("N"));
        private readonly Process fastCgi, nginx;

        public Site()
        {
            string web = Servers.Dir;
            while (!Directory.Exists(Path.Combine(web, "SanDoCarWebInterface"))) web = Path.GetDirectoryName(web);
            web = Path.Combine(web, "SanDoCarWebInterface");
            string appData = Path.Combine(web, "src", "App_Data");
            if (!File.Exists(Path.Combine(appData, "aspnetdb.sqlite")))
                Process.Start(new ProcessStartInfo("sqlite3", "aspnetdb.sqlite \".read aspnetdb.sql\"") { WorkingDirectory = appData, UseShellExecute = false }).WaitForExit();

            Environment.SetEnvironmentVariable("MONO_IOMAP", "all");
            fastCgi = Servers.Start("/usr/lib/mono/4.5/fastcgi-mono-server4.exe", "/applications=/:\"" + Path.Combine(web, "src") + "\" /socket=tcp:127.0.0.1:19000", null);
            Directory.CreateDirectory(temp);
            File.WriteAllText(Path.Combine(temp, "nginx.conf"), File.ReadAllText(Path.Combine(web, "nginx.conf"))
                .Replace("127.0.0.1:8080", "127.0.0.1:18080").Replace("127.0.0.1:9000", "127.0.0.1:19000").Replace("/tmp/sandocar-nginx", temp));
            nginx = Process.Start(new ProcessStartInfo("nginx", "-p \"" + web + "/\" -c \"" + temp + "/nginx.conf\" -g \"master_process off;\"") { UseShellExecute = false });

            for (int i = 0; i < 120; i++, Thread.Sleep(500))
                try { new Browser().Get("/About.aspx"); return; } catch (Exception) { }
        }

        public void Dispose()
        {
            Servers.Stop(nginx);
            Servers.Stop(fastCgi);
            try { Directory.Delete(temp, true); } catch (IOException) { }
        }
    }

    /// <summary>A browser with cookies that follows redirects and posts a page's form back with its hidden fields.</summary>
    public sealed class Browser
    {
        private readonly CookieContainer cookies = new CookieContainer();
        public string Url, Page;

        public string Get(string path)
        {
            Page = Encoding.UTF8.GetString(Download(path));
            return Page;
        }

        /// <summary>Posts the form of the last page to path (the page itself when null); names are those of the content page's controls.</summary>
        public string Post(string path, params string[] fields)
        {
            Dictionary<string, string> form = Regex.Matches(Page, "<input type=\"hidden\" name=\"([^\"]+)\" id=\"[^\"]*\" value=\"([^\"]*)\"").Cast<Match>()
                .ToDictionary(m => m.Groups[1].Value, m => WebUtility.HtmlDecode(m.Groups[2].Value));
            for (int i = 0; i < fields.Length; i += 2)
                form[fields[i].StartsWith("__") ? fields[i] : "ctl00$MainContent$" + fields[i]] = fields[i + 1];
            byte[] body = Encoding.ASCII.GetBytes(string.Join("&", form.Select(f => f.Key + "=" + Uri.EscapeDataString(f.Value))));
            Page = Encoding.UTF8.GetString(Download(path == null ? Url : Site.Url + path, body));
            return Page;
        }

        public byte[] Download(string path, byte[] post = null)
        {
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(path.StartsWith("http") ? path : Site.Url + path);
            request.CookieContainer = cookies;
            if (post != null)
            {
                request.Method = "POST";
                request.ContentType = "application/x-www-form-urlencoded";
                using (Stream s = request.GetRequestStream()) s.Write(post, 0, post.Length);
            }
            try
            {
                using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
                using (MemoryStream m = new MemoryStream())
                {
                    response.GetResponseStream().CopyTo(m);
                    Url = response.ResponseUri.ToString();
                    return m.ToArray();
                }
            }
            catch (WebException e) when (e.Response != null)
            {
                throw new Exception(new StreamReader(e.Response.GetResponseStream()).ReadToEnd(), e);
            }
        }
    }

    [Collection("db")]
    public class WebTests : IClassFixture<Site>
    {
        static WebTests()
        {
            KnihaJizdTests.Sql("insert into car (car_id, car_name) values (@p0, @p1)", 904, "Ford Transit");
            foreach (int day in new[] { 1, 3, 10 })
                KnihaJizdTests.Sql("insert into drive (drive_id, drive_car, drive_start, drive_end, drive_location_start, drive_location_end, drive_km, drive_time, drive_avg_speed, drive_empty_start) "
                    + "values (@p0, 904, @p1, @p2, 'Pardubice', 'Hradec Králové', 24.5, '01:12:00', 20.4, 0)", 9400 + day, new DateTime(2024, 5, day, 8, 0, 0), new DateTime(2024, 5, day, 9, 12, 0));
        }

        private static Browser Admin()
        {
            Browser b = new Browser();
            b.Get("/Login.aspx");
            b.Post(null, "loginTextBox", "admin", "passwordTextBox", "admin", "prihlasitButton", "Přihlásit");
            return b;
        }

        private static string CheckLabel(Browser b)
        {
            return Regex.Match(b.Page, "<span id=\"ctl00_MainContent_checkLabel\"[^>]*>.*?</span>").Value;
        }

        [Fact]
        public void AdminLogsInToTheCarChoice_AlsoManyAtOnce()
        {
            Assert.EndsWith("/Create.aspx", Admin().Url);
            // logins at the same time, each request with its own connection to the database
            string[] urls = new string[24];
            Thread[] threads = Enumerable.Range(0, 8).Select(t => new Thread(() =>
            {
                for (int i = t; i < urls.Length; i += 8)
                    try { urls[i] = Admin().Url; } catch (Exception e) { urls[i] = e.Message; }
            })).ToArray();
            foreach (Thread t in threads) t.Start();
            foreach (Thread t in threads) t.Join();
            Assert.All(urls, u => Assert.EndsWith("/Create.aspx", u));
        }

        [Fact]
        public void EmptyFieldsAndWrongPasswordAreRefused()
        {
            Browser b = new Browser();
            b.Get("/Login.aspx");
            b.Post(null, "prihlasitButton", "Přihlásit");
            Assert.Equal("<span id=\"ctl00_MainContent_checkLabel\" style=\"color:Orange;\">Nevyplnili jste uživatelské jméno nebo heslo!</span>", CheckLabel(b));
            b.Post(null, "loginTextBox", "admin", "passwordTextBox", "nimda", "prihlasitButton", "Přihlásit");
            Assert.Equal("<span id=\"ctl00_MainContent_checkLabel\" style=\"color:Red;\">Špatné uživatelské jméno nebo heslo!</span>", CheckLabel(b));
        }

        [Theory]
        [InlineData("allRadioButton", "", "", 3)]
        [InlineData("dayRadioButton", "3. 5. 2024", "", 1)]
        [InlineData("fromRadioButton", "1. 5. 2024", "4. 5. 2024", 2)]
        public void CarAndPeriodLeadToTheTripList(string period, string from, string to, int trips)
        {
            Browser b = Admin();
            Assert.Contains("<option value=\"Ford Transit (904)\">Ford Transit (904)</option>", b.Page);
            b.Post(null, "carDropDownList", "Ford Transit (904)", "period", period, period == "fromRadioButton" ? "fromTextBox" : "dayTextBox", from,
                "toTextBox", to, "sestavitButton", "Sestavit");
            Assert.EndsWith("/Index.aspx", b.Url);
            Assert.Contains("Výpis jízd pro vozidlo č. 904", b.Page);
            Assert.Equal(trips, Regex.Matches(b.Page, "<td>Pardubice</td>").Count);
        }

        [Fact]
        public void WrongDateIsTold_AFailedQueryLeavesTheDatabaseUsable()
        {
            Browser b = Admin();
            b.Post(null, "carDropDownList", "Ford Transit (904)", "period", "dayRadioButton", "dayTextBox", "32. 5. 2024", "sestavitButton", "Sestavit");
            Assert.EndsWith("/Create.aspx", b.Url);
            Assert.Contains("Datum není zadáno ve tvaru d. m. rrrr!</span>", b.Page);
            // a year SQL Server cannot store makes the query fail; the logins after it still reach the database
            Assert.ThrowsAny<Exception>(() => b.Post(null, "carDropDownList", "Ford Transit (904)", "period", "dayRadioButton", "dayTextBox", "1. 1. 1000", "sestavitButton", "Sestavit"));
            for (int i = 0; i < 8; i++)
                Assert.EndsWith("/Create.aspx", Admin().Url);
        }

        [Fact]
        public void TripListDownloadsAsCsvAndPdf()
        {
            Browser b = Admin();
            b.Post(null, "carDropDownList", "Ford Transit (904)", "period", "allRadioButton", "sestavitButton", "Sestavit");
            string[] csv = Encoding.UTF8.GetString(b.Download("/Index.aspx?action=csv")).TrimStart('\uFEFF').Split(new[] { "\r\n", "\n" }, StringSplitOptions.None);
            Assert.Equal("Výpis jízd pro vozidlo č. 904", csv[0]);
            Assert.Equal("Začátek;Konec;Odkud;Kam;Vzdálenost (km);Doba jízdy;Průměrná rychlost (km/h)", csv[1]);
            Assert.Equal(3, csv.Count(l => l.EndsWith(";Pardubice;Hradec Králové;24,5;01:12:00;20,4")));
            for (int i = 0; i < 2; i++) // the second one too: the first file has to be closed
                Assert.Equal("%PDF", Encoding.ASCII.GetString(b.Download("/Index.aspx?action=pdf"), 0, 4));
        }

        [Fact]
        public void LogOutThroughTheMasterPageLink()
        {
            Browser b = Admin();
            Assert.Contains("admin </span>", b.Page);
            Assert.Contains("[Odhlásit]", b.Page);
            b.Post("/Login.aspx?logout=1", "__EVENTTARGET", "ctl00$loginLink");
            Assert.Contains("[Přihlásit]", b.Page);
            Assert.DoesNotContain("admin </span>", b.Page);
            b.Get("/Index.aspx");
            Assert.EndsWith("/Login.aspx", b.Url);
        }

        [Fact]
        public void AboutShows()
        {
            Assert.Contains("<h2>O aplikaci</h2>", new Browser().Get("/About.aspx"));
        }

        [Fact]
        public void RegisterLogInAndChangePassword()
        {
            string name = "web" + Guid.NewGuid().ToString("N").Substring(0, 8);
            Browser b = new Browser();
            b.Get("/Account/ChangePassword.aspx");
            Assert.Contains("/Account/Login.aspx?ReturnUrl=", b.Url);
            b.Get(Regex.Match(b.Page, "href=\"(Register.aspx[^\"]*)\"").Groups[1].Value.Insert(0, "/Account/").Replace("&amp;", "&"));
            string step = "RegisterUser$ctl03$";
            b.Post(null, step + "UserName", name, step + "Password", "heslo123", step + "ConfirmPassword", "heslo123", step + "Email", name + "@localhost",
                "RegisterUser$CustomNavigationTemplateContainerID0$StepNextButtonButton", "Vytvořit účet");
            Assert.EndsWith("/Account/ChangePassword.aspx", b.Url);

            b = new Browser();
            b.Get("/Account/Login.aspx?ReturnUrl=%2fAccount%2fChangePassword.aspx");
            b.Post(null, "LoginUser$UserName", name, "LoginUser$Password", "heslo123", "LoginUser$LoginButton", "Přihlásit");
            string form = "ChangeUserPassword$ChangePasswordContainerID$";
            b.Post(null, form + "CurrentPassword", "heslo123", form + "NewPassword", "heslo456", form + "ConfirmNewPassword", "heslo456",
                form + "ChangePasswordPushButton", "Změnit heslo");
            Assert.EndsWith("/Account/ChangePasswordSuccess.aspx", b.Url);
            Assert.Contains("Heslo bylo úspěšně změněno.", b.Page);

            // without ReturnUrl the login continues to ~/ (Index.aspx), which sends one not logged in there to Login.aspx
            b = new Browser();
            b.Get("/Account/Login.aspx");
            b.Post(null, "LoginUser$UserName", name, "LoginUser$Password", "heslo456", "LoginUser$LoginButton", "Přihlásit");
            Assert.Equal(Site.Url + "/Login.aspx", b.Url);
        }
    }
}
