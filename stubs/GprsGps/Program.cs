// Náhrada GPS konektoru (GprsGps.exe), serveru, který zde není k dispozici (spojuje se se skutečnými GPS
// jednotkami ve vozidlech). Poslouchá na UDP portu (výchozí 15000 jako Settings.GpsKonektorPort Map), ověří
// u žádosti magické číslo 0xAAAA a kontrolní součet a odpoví odesílateli 63bajtovou odpovědí (magické číslo
// 0xBBBB, Prikaz 1) s polohou žádaného vozidla ze souboru poloh, který čte při každé žádosti; vozidlu, které
// v souboru není, odpoví se Status 0.
// Spuštění: mono GprsGps.exe [--port 15000] [--positions positions.txt]
using System;
using System.Globalization;
using System.IO;
using System.Net;
using System.Net.Sockets;

namespace GprsGps
{
    static class Program
    {
        static void Main(string[] args)
        {
            int port = 15000;
            string positions = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "positions.txt");
            for (int i = 0; i + 1 < args.Length; i += 2)
            {
                if (args[i] == "--port") port = int.Parse(args[i + 1]);
                if (args[i] == "--positions") positions = args[i + 1];
            }

            UdpClient server = new UdpClient(port);
            Console.WriteLine("GPS konektor poslouchá na UDP portu " + port + ", polohy ze souboru " + positions);
            while (true)
            {
                IPEndPoint sender = new IPEndPoint(IPAddress.Any, 0);
                byte[] request = server.Receive(ref sender);
                // žádost: MagicNumber (2 B), Res, Id, SubNet, Type, Sum = součet předchozích bajtů modulo 256
                byte sum = 0;
                for (int i = 0; i < request.Length - 1; i++) sum += request[i];
                if (request.Length != 7 || BitConverter.ToUInt16(request, 0) != 0xAAAA || request[6] != sum)
                {
                    Console.WriteLine("Neplatná žádost od " + sender);
                    continue;
                }
                // číslo vozidla: SubNet horní bajt, Id spodní bajt
                int id = request[3] + 256 * request[4];
                byte[] reply = Answer(id, positions);
                server.Send(reply, reply.Length, sender);
                Console.WriteLine("Poloha vozidla " + id + " odeslána na " + sender);
            }
        }

        /// <summary>
        /// Odpověď na žádost o polohu vozidla id: MagicNumber, Prikaz, Id a údaje GPS v pořadí a velikosti
        /// struktur Mapy.Model.DataReceive a GpsData (little-endian, bez zarovnání), celkem 63 bajtů.
        /// </summary>
        static byte[] Answer(int id, string positions)
        {
            string[] car = null;
            foreach (string line in File.ReadAllLines(positions))
            {
                string[] f = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
                if (f.Length >= 8 && !f[0].StartsWith("#") && int.Parse(f[0]) == id) car = f;
            }

            MemoryStream stream = new MemoryStream(new byte[63]);
            BinaryWriter w = new BinaryWriter(stream);
            w.Write((ushort)0xBBBB);
            w.Write((byte)1);
            w.Write((ushort)id);
            if (car == null) return stream.ToArray();   // Status 0: neplatná data

            CultureInfo c = CultureInfo.InvariantCulture;
            w.Write((byte)1);                                                  // Status
            w.Write((byte)(int.Parse(car[5]) + 16 * int.Parse(car[6])));       // NS: použité | viditelné << 4
            w.Write(int.Parse(car[4]));                                        // HD
            w.Write(double.Parse(car[1], c));                                  // LT
            w.Write(double.Parse(car[2], c));                                  // LD
            w.Write(DateTime.Now.ToOADate());                                  // Time
            w.Write((ushort)int.Parse(car[3]));                                // SP
            w.Write(0d);                                                       // T1
            w.Write(0d);                                                       // T2
            w.Write(0d);                                                       // UN
            w.Write((byte)(car[7] == "1" ? 128 : 0));                          // I: bit 128 = klíček
            w.Write((byte)0);                                                  // O
            return stream.ToArray();
        }
    }
}
