using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using QuadaVia.SecondChance.CommLink;

namespace Tests.Shared
{
    /// <summary>
    /// Shared by the test projects that talk to the API stand-in and show prompts: starts the
    /// stand-in and runs the UI thread whose context Prompter posts its prompts to.
    /// </summary>
    public static class StandIn
    {
        public static readonly string Root = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../.."));

        /// <summary>
        /// Makes the certificate in state and starts the API stand-in on a free port, logging post
        /// actions to state/postactions.log; proxy is its address for the config.
        /// </summary>
        public static Process StartApiServer(string state, out string proxy)
        {
            Process.Start(new ProcessStartInfo("bash", "stubs/ApiServer/make-cert.sh " + state) { WorkingDirectory = Root, UseShellExecute = false }).WaitForExit();
            Process server = Process.Start(new ProcessStartInfo("mono", "stubs/ApiServer/bin/Debug/ApiServer.exe --port 0 --hosts stubs/ApiServer/hosts.txt"
                + " --pfx " + Path.Combine(state, "server.pfx") + " --postlog " + Path.Combine(state, "postactions.log"))
            { WorkingDirectory = Root, UseShellExecute = false, RedirectStandardOutput = true });
            try
            {
                proxy = "http://" + server.StandardOutput.ReadLine().Split(' ')[1];
                return server;
            }
            catch
            {
                server.Kill();
                throw;
            }
        }

        /// <summary>
        /// Starts an STA message loop, sets Prompter.Context to its context and runs onStart on it
        /// before returning.
        /// </summary>
        public static void StartUiThread(Action onStart)
        {
            var ready = new ManualResetEvent(false);
            var ui = new Thread(() =>
            {
                Prompter.Context = new WindowsFormsSynchronizationContext();
                onStart();
                ready.Set();
                Application.Run();
            });
            ui.SetApartmentState(ApartmentState.STA);
            ui.IsBackground = true;
            ui.Start();
            ready.WaitOne();
        }
    }
}
