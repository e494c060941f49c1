using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using KnihaJizd;

namespace Mapy.Controller
{
    /// <summary>
    /// Přepínání na jiné aplikace.
    /// </summary>
    public static class ProcessSet
    {
        [DllImport("user32.dll")]
        private static extern bool SetForegroundWindow(IntPtr hWnd);

        /// <summary>
        /// Přenese fokus na hlavní okno běžící aplikace. Kde knihovna user32 není (Linux: Mono ji nenajde nebo v ní
        /// funkci nenajde), jen oznámí, že aplikace už běží.
        /// </summary>
        /// <param name="process">Proces běžící aplikace.</param>
        public static void GiveSpecifiedAppTheFocus(Process process)
        {
            try
            {
                SetForegroundWindow(process.MainWindowHandle);
            }
            catch (TypeLoadException)
            {
                MyMessage.ShowInfo("Aplikace " + process.ProcessName + " je již spuštěna.");
            }
        }
    }
}
