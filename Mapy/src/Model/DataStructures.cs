using KnihaJizd;

namespace Mapy.Model
{
    /// <summary>
    /// Delegát pro zpracování přijaté zprávy od serveru UdpServer.exe.
    /// </summary>
    /// <param name="Reply">Přijatá zpráva od serveru.</param>
    public delegate void DelegateMessage(string Reply);
}
