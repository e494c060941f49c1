using System;
using System.IO;
using System.IO.Pipes;
using System.Text;
using System.Threading;

namespace Mapy.Controller
{
    /// <summary>
    /// Server pojmenované roury, kterou Kniha jízd posílá jízdy k zobrazení.
    /// </summary>
    public class PipeServer
    {
        /// <summary>
        /// Přišla zpráva; volá se na vlákně serveru.
        /// </summary>
        public event NewMessageDelegate PipeMessage;

        private NamedPipeServerStream server;

        /// <summary>
        /// Na pozadí přijímá zprávu za zprávou: pro každého klienta nová roura, zpráva je celý text (UTF-8) až do jeho odpojení.
        /// </summary>
        /// <param name="pipeName">Jméno roury.</param>
        public void Listen(string pipeName)
        {
            Thread thread = new Thread(() => this.listen(pipeName));
            thread.IsBackground = true;
            thread.Start();
        }

        private void listen(string pipeName)
        {
            try
            {
                while (true)
                {
                    using (this.server = new NamedPipeServerStream(pipeName, PipeDirection.In))
                    {
                        this.server.WaitForConnection();
                        string message = new StreamReader(this.server, Encoding.UTF8).ReadToEnd();
                        if (this.PipeMessage != null) this.PipeMessage(message);
                    }
                }
            }
            catch (ObjectDisposedException)
            {
                // roura byla zavřena, naslouchání končí
            }
        }
    }
}
