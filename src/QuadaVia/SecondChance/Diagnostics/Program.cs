using System;
using System.Windows.Forms;
using System.IO;
using System.Resources;

namespace QuadaVia.SecondChance.Diagnostics
{
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main()
        {
            // The three library assemblies are embedded as resources and written into the exe's
            // own folder before any form code runs, so the runtime, which probes there, can
            // resolve them when they are first loaded, whatever the working directory.
            string dir = AppDomain.CurrentDomain.BaseDirectory;
            try
            {
                byte[] dll = QuadaVia.SecondChance.Diagnostics.Properties.Resources.Newtonsoft_Json;
                File.WriteAllBytes(Path.Combine(dir, "Newtonsoft.Json.dll"), dll);
                dll = QuadaVia.SecondChance.Diagnostics.Properties.Resources.ZendeskApi_v2;
                File.WriteAllBytes(Path.Combine(dir, "ZendeskAPI_v2.dll"), dll);
                dll = QuadaVia.SecondChance.Diagnostics.Properties.Resources.DotNetZip;
                File.WriteAllBytes(Path.Combine(dir, "DotNetZip.dll"), dll);
                
                Application.EnableVisualStyles();
                Application.SetCompatibleTextRenderingDefault(false);
                Application.Run(new DiagnosticsForm());
            }
            finally
            {
                // Each delete is wrapped separately so a failure on one file, for example one
                // still locked, does not stop removal of the others or mask an exception from the
                // try block.
                try { File.Delete(Path.Combine(dir, "DotNetZip.dll")); } catch { }
                try { File.Delete(Path.Combine(dir, "Newtonsoft.Json.dll")); } catch { }
                try { File.Delete(Path.Combine(dir, "ZendeskAPI_v2.dll")); } catch { }
            }
        }
    }
}
