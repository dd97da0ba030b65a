/*
 * Starts a Windows Forms app with visual styles on and runs the license key installer form until
 * the process exits.
 */
using System;
using System.Windows.Forms;

namespace QuadaVia.SecondChance.InstallService
{
    static class Program
    {
        /// <summary>
        /// Main Program Run
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false); 
            Application.Run(new frmServiceInstaller()); 
        }
    }
}
