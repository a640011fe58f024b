using System;
using System.Windows.Forms;
using System.Security.Principal;
using System.IO;
using System.Diagnostics;

namespace yasaCS
{
    static class Program
    {
        /// <summary>
        /// 應用程式的主要進入點。
        /// </summary>
        [STAThread]
        static void Main()
        {
            // Admin rights are required for the registry writes under HKLM; an unelevated start
            // relaunches itself through the elevation prompt and exits, also when the prompt is
            // declined.
            if (!IsAdministrator())
            {
                // Restart program and run as admin
                using (Process exeProcess = new Process())
                {
                    exeProcess.StartInfo.Verb = "runas";
                    exeProcess.StartInfo.WorkingDirectory = Application.StartupPath;
                    // The relaunch assumes the executable keeps this file name in the startup
                    // folder.
                    exeProcess.StartInfo.FileName = Path.Combine(Application.StartupPath,"yasaCS.exe");
                    exeProcess.StartInfo.UseShellExecute = true;
                    try
                    {
                        exeProcess.Start();
                    }
                    catch (System.ComponentModel.Win32Exception)
                    {
                    }
                }
                return;
            }

            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new frmMain());
        }

        public static bool IsAdministrator()
        {
            WindowsIdentity identity = WindowsIdentity.GetCurrent();
            WindowsPrincipal principal = new WindowsPrincipal(identity);

            return principal.IsInRole(WindowsBuiltInRole.Administrator);
        }
    }
}
