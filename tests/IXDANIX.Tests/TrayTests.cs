using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Management;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
using QuadaVia.SecondChance.Arsenal;
using QuadaVia.SecondChance.Arsenal.Ammo;
using QuadaVia.SecondChance.Arsenal.Configuration;
using QuadaVia.SecondChance.CommLink;
using QuadaVia.SecondChance.IXDANIX;
using QuadaVia.SecondChance.TrayComm;
using Tests.Shared;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace IXDANIX.Tests
{
    /// <summary>
    /// Starts the API stand-in, points the engine stand-in at a spool folder of its own, and runs a
    /// UI thread that owns the helper form and the context Prompter posts its prompts to; then
    /// engages the engine through the helper, as its licence thread does.
    /// </summary>
    public sealed class TrayFixture : IDisposable
    {
        public static readonly string State = Path.Combine(Path.GetTempPath(), "ixdanix-tests");
        public static readonly string Spool = Path.Combine(State, "spool");
        public readonly string Proxy;
        public IXDANIXHelper Helper;
        private readonly Process _server;

        public TrayFixture()
        {
            if (Directory.Exists(State))
            {
                Directory.Delete(State, true);
            }

            Directory.CreateDirectory(State);
            Environment.SetEnvironmentVariable("SC_ENGINE_SPOOL", Spool);
            this._server = StandIn.StartApiServer(State, out this.Proxy);
            try
            {
                this.Start();
            }
            catch
            {
                this._server.Kill();
                throw;
            }
        }

        private void Start()
        {
            MagicBag.AppFolder = Path.Combine(State, "app");
            IXDANIXConfigCache.Instance.Initialize();
            IXDANIXConfigCache.Instance.Config.ClientProxyUrl = this.Proxy;
            NetworkHelper.IsConnected = true;

            StandIn.StartUiThread(() => this.Helper = new IXDANIXHelper());
            // Engaged from another folder than the one holding Drivers/, as a helper started elsewhere is.
            Directory.SetCurrentDirectory(State);
            this.Helper.EngageSecondChance();
        }

        public void Dispose()
        {
            this.Helper.DisEngageSecondChance();
            this._server.Kill();
        }
    }

    public class TrayTests : IClassFixture<TrayFixture>
    {
        private const string RegFile = "/etc/mono/registry/LocalMachine/software/quadavia/secondchance/values.xml";
        private readonly TrayFixture _f;

        public TrayTests(TrayFixture f)
        {
            this._f = f;
        }

        [DllImport("libc")]
        private static extern int kill(int pid, int sig);

        private static bool Wait(Func<bool> done)
        {
            for (int i = 0; i < 300 && !done(); i++)
            {
                Thread.Sleep(100);
            }

            return done();
        }

        /// <summary>Process state letter from /proc (T stopped, S sleeping, Z zombie), or "gone".</summary>
        private static string StateOf(Process p)
        {
            string status = "/proc/" + p.Id + "/status";
            return File.Exists(status) ? Regex.Match(File.ReadAllText(status), @"State:\s+(\w)").Groups[1].Value : "gone";
        }

        /// <summary>Starts a process, stops it and reports it to the engine with the link it was opening.</summary>
        private static Process Suspended(string url)
        {
            var p = Process.Start(new ProcessStartInfo("sleep", "300") { UseShellExecute = false });
            kill(p.Id, 19);
            Assert.True(Wait(() => StateOf(p) == "T"));
            string entry = Path.Combine(TrayFixture.Spool, "outlook", p.Id.ToString());
            File.WriteAllText(Path.Combine(TrayFixture.Spool, "outlook", ".new"), "pid=" + p.Id + "\nparam=a||b||" + url + "\n");
            File.Move(Path.Combine(TrayFixture.Spool, "outlook", ".new"), entry);
            return p;
        }

        private static BrowserMacroPopup Popup()
        {
            BrowserMacroPopup popup = null;
            Prompter.Context.Send(s => popup = Application.OpenForms.OfType<BrowserMacroPopup>().FirstOrDefault(f => f.Visible), null);
            return popup;
        }

        private static IXDANIXConfig ReadConfig(string file)
        {
            return IXDANIXConfig.FromXmlString(RegistryAssistant.DecryptString(File.ReadAllText(file)));
        }

        /// <summary>Runs the action with the registry value file set to these values, then puts the touched files back.</summary>
        private static void WithRegistry(string values, string[] files, System.Action action)
        {
            files = files.Concat(new[] { RegFile }).ToArray();
            var saved = files.Select(f => File.Exists(f) ? File.ReadAllBytes(f) : null).ToArray();
            try
            {
                Directory.CreateDirectory(Path.GetDirectoryName(RegFile));
                File.WriteAllText(RegFile, "<values>" + values + "</values>");
                action();
            }
            finally
            {
                for (int i = 0; i < files.Length; i++)
                {
                    if (saved[i] == null)
                    {
                        File.Delete(files[i]);
                    }
                    else
                    {
                        File.WriteAllBytes(files[i], saved[i]);
                    }
                }
            }
        }

        private string ProxyValue => "<value name=\"ProxyServer\" type=\"string\">" + this._f.Proxy + "</value>";

        [Fact]
        public void KnownGoodLinkResumesTheProcessWithoutPrompt()
        {
            Assert.True(this._f.Helper.IsSecondChanceEngaged);
            Process p = Suspended("https://www.example.com/report.pdf");
            Assert.True(Wait(() => StateOf(p) == "S"));
            Assert.Null(Popup());
            p.Kill();
        }

        [Fact]
        public void UnknownLinkPromptsAndNoKillsTheProcess()
        {
            Process p = Suspended("https://unheard-of.example/x");
            BrowserMacroPopup popup = null;
            Assert.True(Wait(() => (popup = Popup()) != null));
            Assert.Equal("T", StateOf(p));
            Prompter.Context.Send(s => ((Button)popup.Controls.Find("btnTBT", true)[0]).PerformClick(), null);
            Assert.True(Wait(() => StateOf(p) == "Z" || StateOf(p) == "gone"));
        }

        [Fact]
        public void IeMonitorRestartedDuringItsWaitLeavesOneWorker()
        {
            Func<int> workers = () => Directory.GetDirectories("/proc/self/task").Count(t =>
            {
                try
                {
                    return File.ReadAllText(Path.Combine(t, "comm")).StartsWith("IE_Events");
                }
                catch (IOException)
                {
                    return false;
                }
            });
            Assert.Equal(1, workers());
            NonPrivEventsProcessorSingleton.Instance.StopController();
            NonPrivEventsProcessorSingleton.Instance.StartController();
            Assert.True(Wait(() => workers() == 1));
        }

        [Fact]
        public void CheckRegistryCopiesProxyServerAndReturnsTheLicenceKey()
        {
            IXDANIXConfigCache.Instance.Config.ClientProxyUrl = string.Empty;
            WithRegistry(this.ProxyValue + "<value name=\"LicenseKey\" type=\"string\">LK-12345</value>", new string[0], () =>
            {
                Assert.Equal("LK-12345", StaticMethods.CheckRegistry());
            });
            Assert.Equal(this._f.Proxy, IXDANIXConfigCache.Instance.Config.ClientProxyUrl);
            Assert.Equal(this._f.Proxy, ReadConfig(Path.Combine(MagicBag.GetAppDataPath(), "IXDANIXConfig.xml")).ClientProxyUrl);
        }

        [Fact]
        public void RefusedCheckShutsTheHelperDownWithCteSet()
        {
            string folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "QuadaVia", "SecondChance");
            string config = Path.Combine(folder, "IXDANIXConfig.xml");
            WithRegistry(this.ProxyValue, new[] { config, config + ".old.xml" }, () =>
            {
                Directory.CreateDirectory(folder);
                IXDANIXConfig start = File.Exists(config) ? ReadConfig(config) : new IXDANIXConfig();
                start.CTE = false;
                File.WriteAllText(config, RegistryAssistant.EncryptString(start.ToXmlString()));
                var psi = new ProcessStartInfo("mono", "IXDANIX.exe") { WorkingDirectory = AppDomain.CurrentDomain.BaseDirectory, UseShellExecute = false };
                psi.EnvironmentVariables["MONO_IOMAP"] = "all";
                psi.EnvironmentVariables["MONO_MANAGED_WATCHER"] = "1";
                Process helper = Process.Start(psi);
                Assert.True(helper.WaitForExit(120000));
                Assert.True(ReadConfig(config).CTE);
            });
        }

        [Fact]
        public void GetUserAccountsFindsTheLoggedOnUsersFolders()
        {
            string users = Path.Combine(TrayFixture.State, "drive", "Users");
            var wmi = new ManagementObjectSearcher("SELECT Domain FROM Win32_ComputerSystem").Get().Cast<ManagementBaseObject>().First();
            string user = Environment.UserName.ToLower();
            string domainUser = user + "." + ((string)wmi["Domain"]).ToLower().Split('.')[0];
            foreach (string name in new[] { user, domainUser, "someone-else" })
            {
                Directory.CreateDirectory(Path.Combine(users, name));
            }

            Environment.SetEnvironmentVariable("SystemDrive", Path.GetDirectoryName(users));
            Assert.Equal(new List<string> { user, domainUser }, StaticMethods.GetUserAccounts());
        }
    }
}
