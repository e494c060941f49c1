/*
 * Starts the Windows Forms main window, MainForm, unless another process with the same name is
 * already running, in which case it shows an error and exits.
 */
using System;
using System.Windows.Forms;
using System.Diagnostics;

namespace KnihaJizd {
    static class Program {
        /// <summary>
        /// Hlavní vstupní bod aplikace.
        /// </summary>
        [STAThread]
        static void Main() {
            if(CheckRunningApp()) {
                MyMessage.ShowError("Aplikace může být spuštěna pouze jednou.");
            } else { 
                Application.EnableVisualStyles();
                Application.SetCompatibleTextRenderingDefault(false);
                Application.Run(new MainForm());
            }
        }

        /// <summary>
        /// The process list includes the current process, so a count above one means another copy
        /// is running.
        /// </summary>
        private static bool CheckRunningApp() {
            Process[] myProcess = Process.GetProcesses();
            Process curr = Process.GetCurrentProcess();
            int i = 0;
            foreach(Process p in myProcess) {
                if(curr.ProcessName == p.ProcessName) i++;
            }
            if(i > 1) return true;
            return false;
        }
    }
}
