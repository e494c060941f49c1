using System;
using System.Linq;
using System.Net.Sockets;
using System.Net;
using Mapy.Model;
using KnihaJizd;
using KnihaJizd.Model;
using System.Runtime.InteropServices;
using Mapy.Properties;

namespace Mapy.Controller
{
    public delegate void EndReceiveUdpDataEventHandler();
  
    /// <summary>
    /// Třída provádí komunikaci prostřednictvím UDP se serverem UdpServer.exe.
    /// </summary>
    class Udp
    {
        public event EndReceiveUdpDataEventHandler EndReceiveUdpData;

        /// <summary>
        /// Vrací novou pozici vozidla.
        /// </summary>
        public DrivePoint DrivePoint { get; private set; }

        private int listenPort = Settings.Default.MapyPort;
        public bool done = false;
        private UdpClient listener;
        private IPEndPoint groupEP;

        /// <summary>
        /// Konstruktor.
        /// </summary>
        public Udp()
        {
            // The listener binds the Mapy port, and SendUdpRequest sends through this same socket,
            // so the GPS konektor's reply comes back to the port the listener holds.
            listener = new UdpClient(listenPort);
            groupEP = new IPEndPoint(IPAddress.Any, listenPort);
        }

        /// <summary>
        /// Posílá UDP žádost na pozici vybraného vozidla.
        /// </summary>
        /// <param name="carId">Evidenční číslo vozidla.</param>
        public void SendUdpRequest(int carId)
        {   
            IPAddress serverIp = IPAddress.Parse(Settings.Default.GpsKonektorIP);
            IPEndPoint endPoint = new IPEndPoint(serverIp, Settings.Default.GpsKonektorPort);
            byte[] bytes = setBuffer(carId);
            try
            {
                listener.Send(bytes, bytes.Length, endPoint);
            }
            catch (Exception e)
            {
                MyMessage.ShowError("Nepodařilo se odeslat žádost o pozici vozidla.\n" + e.Message);
            }
        }

        /// <summary>
        /// Vtoří bajtové pole podle datové struktury a vrací jej.
        /// </summary>
        /// <param name="carId">Evidenční číslo vozidla.</param>
        /// <returns>Datová struktura v Byte[] formátu.</returns>
        private byte[] setBuffer(int carId)
        {
            byte[] sendByteArray;
            //horní bajt: podsíť, 
            //spodní bajt: číslo adresy

            DataSend buffer = new DataSend();

            buffer.MagicNumber = 0xAAAA;
            buffer.Res = 0x00;
            // Car 300 is sent as Id 44 in SubNet 1.
            buffer.Id = (byte)carId;
            buffer.SubNet = (byte)(carId / 256);
            buffer.Type = 0x01;
            sendByteArray = getBytes(buffer);

            // The checksum covers every byte except the last one, which it fills. Adding into the
            // byte field wraps modulo 256.
            for (int i = 0; i < sendByteArray.Length - 1; i++)
                buffer.Sum += sendByteArray[i];

            sendByteArray[sendByteArray.Length - 1] = buffer.Sum;
            return sendByteArray;
        }

        /// <summary>
        /// Převádí datovou strukturu na bajtové pole a vrací jej.
        /// </summary>
        /// <param name="buffer">Datová struktura.</param>
        /// <returns>Datová struktura v Byte[] formátu.</returns>
        private byte[] getBytes(DataSend buffer)
        {
            int rawsize = Marshal.SizeOf(buffer);
            byte[] rawdatas = new byte[rawsize];
            IntPtr handle = Marshal.AllocHGlobal(rawsize);
            // The buffer is freshly allocated, so fDeleteOld=true has no old structure to release.
            Marshal.StructureToPtr(buffer, handle, true);
            Marshal.Copy(handle, rawdatas, 0, rawsize);
            Marshal.FreeHGlobal(handle);
            return rawdatas;
        }

        /// <summary>
        /// Přijímá UDP data a převádí je na bod trasy.
        /// </summary>
        public void ReceivePosition()
        {
            int numberOfBytes;
            DrivePoint dp = null;
            // Each call waits for a new reply, so the flag left by the previous position is cleared.
            done = false;

            // This blocks on Receive until a valid position arrives. A socket error only shows a
            // message and loops again.
            while (!done)
            {

                try
                {
                    Byte[] receivedBytes = listener.Receive(ref groupEP);
                    numberOfBytes = receivedBytes.Length;

                    // Any packet that is not exactly 63 bytes ends the receive loop without a
                    // position. The same applies to a wrong magic number, a wrong command or GPS
                    // status 0.
                    if (numberOfBytes != 63)
                    {
                        MyMessage.ShowError("UDP server vrátil jiný počet bajtů než 63.");
                        return;
                    }

                    DataReceive dr = GetStructFromBytes(receivedBytes);

                    if (dr.MagicNumber != 0xBBBB)
                    {
                        MyMessage.ShowError("Systémová chyba: neplatné magické číslo.");
                        return;
                    }

                    if (dr.Prikaz != 1)
                    {
                        MyMessage.ShowError("Systémová chyba: proměnná Prikaz nemá hodnotu 1.");
                        return;
                    }

                    if (dr.GpsData.Status == 0)
                    {
                        MyMessage.ShowError("GPS konektor vrátil neplatná data.\nNejspíše není připojen na GPS jednotku.");
                        return;
                    }

                    dp = ConvertStructToDrivePoint(dr);

                    DrivePoint = dp;
                    if (dp != null)
                        done = true;
                }
                catch (Exception e)
                {
                    MyMessage.ShowError("Vyskytla se chyba při příjmu dat.\n" + e.Message);
                }
            }
        }

        /// <summary>
        /// Převádí strukturu na bod trasy a vrací jej.
        /// </summary>
        /// <param name="dr">Datové struktury s informacemi o pozici vozidla.</param>
        /// <returns>Bod trasy.</returns>
        private DrivePoint ConvertStructToDrivePoint(DataReceive dr)
        {
            int satCountUsed,
                satCountVisible;
            double latitude,
                longitude;

            int NS = dr.GpsData.NS;
            // NS packs two counts: low nibble = satellites used, high nibble = visible. For
            // example, 0x75 means 5 used and 7 visible.
            satCountUsed = NS % 16;
            satCountVisible = NS / 16;

            int HD = dr.GpsData.HD;
            // If bit 0x80 of HD is clear, the heading is replaced by a fixed 90.
            if ((HD & 0x80) != 0x80)
                HD = 90;

            latitude = setCoordinates(dr.GpsData.LT);
            longitude = setCoordinates(dr.GpsData.LD);

            return new DrivePoint(-1, dr.Id, dr.GpsData.Time, -1,
                latitude, longitude,
            dr.GpsData.SP, HD, satCountUsed, satCountVisible, dr.GpsData.T1,
            dr.GpsData.T2, dr.GpsData.UN, dr.GpsData.I, dr.GpsData.O);
        }

        /// <summary>
        /// Převádí stupně, minuty a vteřiny na desetinný formát.
        /// </summary>
        /// <param name="c">Minuty</param>
        private double setCoordinates(double c)
        {
            // With the factor 1.0/1, the value comes back unchanged, e.g. 49.5 stays 49.5.
            return (int)c + (1.0 / 1) * (c - Math.Truncate(c));
        }

        /// <summary>
        /// Převádí bajtové pole na datovou strukturu a vrací ji.
        /// </summary>
        /// <param name="receiveByteArray">Bajtové pole.</param>
        /// <returns>Datová struktura.</returns>
        private DataReceive GetStructFromBytes(byte[] receiveByteArray)
        {
            DataReceive str = new DataReceive();

            int size = Marshal.SizeOf(str);

            IntPtr ptr = Marshal.AllocHGlobal(size);
            // Exactly Marshal.SizeOf bytes are copied. The byte array must be at least that long,
            // which the 63-byte check is relied on for.
            Marshal.Copy(receiveByteArray, 0, ptr, size);
            str = (DataReceive)Marshal.PtrToStructure(ptr, str.GetType());
            Marshal.FreeHGlobal(ptr);
            return str;
        }
    }
}
