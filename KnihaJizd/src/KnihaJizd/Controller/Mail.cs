namespace KnihaJizd.Controller
{
    using System;
    using System.Net.Mail;
    using KnihaJizd.Properties;

    //trida pro odeslani e-mailu uzivateli
    class Mail
    {
        /// <summary>
        /// Metoda odesle uzivateli e-mail s jeho novym heslem pres SMTP server z nastaveni
        /// </summary>
        /// <param name="email">Adresa uzivatele</param>
        /// <param name="login">Prihlasovaci jmeno (prazdne, pokud se nemeni)</param>
        /// <param name="password">Nove heslo</param>
        /// <param name="newUser">true - novy uzivatel, false - zmena hesla</param>
        public static void SendMail(string email, string login, string password, bool newUser)
        {
            string body = newUser ? "Byl Vám vytvořen účet v aplikaci Kniha jízd.\n" : "Vaše heslo v aplikaci Kniha jízd bylo změněno.\n";
            if (login.Length > 0) body += "Uživatelské jméno: " + login + "\n";
            body += "Heslo: " + password + "\n";

            try
            {
                using (MailMessage message = new MailMessage(Settings.Default.SmtpFrom, email, "Kniha jízd - heslo", body))
                using (SmtpClient client = new SmtpClient(Settings.Default.SmtpServer, Settings.Default.SmtpPort))
                {
                    client.Send(message);
                }
            }
            catch (Exception e)
            {
                MyMessage.ShowError("E-mail s heslem se nepodařilo odeslat.\n" + e.Message);
            }
        }
    }
}
