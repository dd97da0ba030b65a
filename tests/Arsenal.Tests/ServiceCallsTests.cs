using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using Microsoft.Win32;
using QuadaVia.SecondChance.Arsenal;
using QuadaVia.SecondChance.Arsenal.Ammo;
using QuadaVia.SecondChance.Arsenal.Logging;
using Xunit;

namespace Arsenal.Tests
{
    /// <summary>
    /// The calls of the engine's service (examples/ServiceCalls) that run under Mono.
    /// </summary>
    public class ServiceCallsTests : IDisposable
    {
        private readonly string _dir = Path.Combine(Path.GetTempPath(), "svccalls-" + Guid.NewGuid().ToString("N"));
        private readonly List<KeyValuePair<RegistryKey, string>> _added = new List<KeyValuePair<RegistryKey, string>>();

        public ServiceCallsTests()
        {
            Directory.CreateDirectory(this._dir);
            MagicBag.AppFolder = this._dir;
        }

        public void Dispose()
        {
            for (int i = this._added.Count - 1; i >= 0; i--)
            {
                this._added[i].Key.DeleteSubKeyTree(this._added[i].Value, false);
            }

            Directory.Delete(this._dir, true);
        }

        private string StartLog()
        {
            Logger.Instance.LogPath = Path.Combine(this._dir, "Logs");
            Logger.Instance.AppLogSource = "ServiceCallsTest";
            Logger.Instance.Initialize();
            return Path.Combine(this._dir, "Logs", "ServiceCallsTest.log");
        }

        // Creates the key and remembers the topmost key it added, for Dispose.
        private RegistryKey Seed(RegistryKey hive, string path)
        {
            string[] parts = path.Split('\\');
            for (int i = 1; i <= parts.Length; i++)
            {
                string sub = string.Join("\\", parts, 0, i);
                using (RegistryKey key = hive.OpenSubKey(sub))
                {
                    if (key == null)
                    {
                        this._added.Add(new KeyValuePair<RegistryKey, string>(hive, sub));
                        break;
                    }
                }
            }

            return hive.CreateSubKey(path);
        }

        [Fact]
        public void ChromeHostKeyIsWrittenOnlyForProfilesWithChrome()
        {
            string log = this.StartLog();
            string sid = "S-1-5-21-" + Guid.NewGuid().ToString("N");
            foreach (string s in new[] { sid + "-1001", sid + "-1002", sid + "-1003" })
            {
                this.Seed(Registry.LocalMachine, @"SOFTWARE\Microsoft\Windows NT\CurrentVersion\ProfileList\" + s).Dispose();
            }

            // 1001 has Chrome, 1002 has a hive without Chrome, 1003 has no hive loaded.
            this.Seed(Registry.Users, sid + @"-1001\Software\Google\Chrome").Dispose();
            this.Seed(Registry.Users, sid + @"-1002\Software").Dispose();

            RegistryAssistant.CreateChromeKeyForUsers();
            RegistryAssistant.CreateChromeKeyForUsers();

            using (RegistryKey host = Registry.Users.OpenSubKey(sid + @"-1001\Software\Google\Chrome\NativeMessagingHosts\com.quadavia.secondchance.prompter"))
            {
                Assert.EndsWith(@"QuadaVia\SecondChance\com.quadavia.secondchance.prompter.json", (string)host.GetValue(""));
            }

            using (RegistryKey software = Registry.Users.OpenSubKey(sid + @"-1002\Software"))
            {
                Assert.Empty(software.GetSubKeyNames());
            }

            Assert.Null(Registry.Users.OpenSubKey(sid + "-1003"));
            // The second run finds the value already set and writes nothing.
            Assert.Single(File.ReadAllLines(log), l => l.Contains("Set value for Chrome Extension"));
        }

        [Fact]
        public void VCRedistIsNotRunWhenBothRuntimesAreInstalled()
        {
            string log = this.StartLog();
            foreach (string path in new[] { @"Software\Wow6432Node\Microsoft\VisualStudio\14.0\VC\Runtimes\x86", @"Software\Microsoft\VisualStudio\14.0\VC\Runtimes\x64" })
            {
                using (RegistryKey key = this.Seed(Registry.LocalMachine, path))
                {
                    key.SetValue("Installed", 1);
                }
            }

            File.WriteAllText(Path.Combine(this._dir, "vc_redist.x86.exe"), "");
            File.WriteAllText(Path.Combine(this._dir, "vc_redist.x64.exe"), "");

            VCRedistHelper.InstallVCRedistIfNeeded();

            Assert.Contains("Verifying VCRedist Installation", File.ReadAllText(log));
            Assert.DoesNotContain("install started", File.ReadAllText(log));
        }

        [Fact]
        public void DownloadFileToFetchesFromLocalServerAndFailsWhenNoneAnswers()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            string url = "http://127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port + "/update.zip";
            Task server = Task.Run(() =>
            {
                using (TcpClient client = listener.AcceptTcpClient())
                using (NetworkStream stream = client.GetStream())
                {
                    var reader = new StreamReader(stream);
                    while (!string.IsNullOrEmpty(reader.ReadLine()))
                    {
                    }

                    byte[] reply = Encoding.ASCII.GetBytes("HTTP/1.0 200 OK\r\nContent-Length: 7\r\nConnection: close\r\n\r\npayload");
                    stream.Write(reply, 0, reply.Length);
                }
            });
            string destination = Path.Combine(this._dir, "Downloads", "update.zip");

            Assert.True(DriverSupport.DownloadFileTo(url, destination));
            Assert.True(server.Wait(5000));
            listener.Stop();
            Assert.Equal("payload", File.ReadAllText(destination));

            // Nothing listens now: the direct retry fails too.
            Assert.False(DriverSupport.DownloadFileTo(url, destination));
        }
    }
}
