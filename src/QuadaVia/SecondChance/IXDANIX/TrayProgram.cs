/*
 * Entry point that runs the IXDANIXHelper tray application, allowing one instance per machine
 * through a named mutex.
 */
using System;
using System.Threading;
using System.Windows.Forms;
using QuadaVia.SecondChance.Arsenal.Configuration;
using QuadaVia.SecondChance.Arsenal.Logging;
using QuadaVia.SecondChance.TrayComm;

namespace QuadaVia.SecondChance.IXDANIX
{
    internal static class TrayProgram
    {
        /// <summary>
        /// Created initially owned; if another process already holds this name, WaitOne with zero
        /// timeout returns false at once and Main exits without UI.
        /// </summary>
        static Mutex mutex = new Mutex(true, "QuadaViaGateKeeper");

        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main()
        {
            if (mutex.WaitOne(TimeSpan.Zero, true))
            {
                Application.EnableVisualStyles();
                Application.SetCompatibleTextRenderingDefault(false);
                Application.Run(new IXDANIXHelper());
            }
        }
    }
}
