using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using QuadaVia.SecondChance.Arsenal;
using QuadaVia.SecondChance.Arsenal.Ammo;
using QuadaVia.SecondChance.Arsenal.Configuration;
using QuadaVia.SecondChance.CommLink;
using QuadaVia.SecondChance.Rpc;
using QuadaVia.SecondChance.TrayComm;
using Tests.Shared;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace CommLink.Tests
{
    /// <summary>
    /// Starts the API stand-in on a free port, points the config's proxy at it, and runs a UI
    /// thread whose context Prompter posts its prompts to.
    /// </summary>
    public sealed class ApiStandIn : IDisposable
    {
        private readonly Process _server;
        public readonly string PostLog;

        public ApiStandIn()
        {
            string state = Path.Combine(Path.GetTempPath(), "commlink-tests");
            Directory.CreateDirectory(state);
            this.PostLog = Path.Combine(state, "postactions.log");
            this._server = StandIn.StartApiServer(state, out string proxy);

            MagicBag.AppFolder = Path.Combine(state, "app");
            IXDANIXConfigCache.Instance.Initialize();
            IXDANIXConfigCache.Instance.Config.ClientProxyUrl = proxy;
            StandIn.StartUiThread(() => { });
        }

        public void Dispose()
        {
            this._server.Kill();
        }
    }

    public class PrompterTests : IClassFixture<ApiStandIn>
    {
        private readonly ApiStandIn _api;
        private static int _tab;

        public PrompterTests(ApiStandIn api)
        {
            this._api = api;
            File.WriteAllText(api.PostLog, string.Empty);
            NetworkHelper.IsConnected = true;
            IXDANIXConfigCache.Instance.Config.PromptOnInternalHosts = false;
        }

        private static GenericPromptData Edge(string url)
        {
            var gpd = new GenericPromptData { OriginalURL = url, tabId = Interlocked.Increment(ref _tab) };
            gpd.SuspensionInfo.ProcessName = "edge";
            gpd.SuspensionInfo.SuspendParameter = "a||b||" + url;
            return gpd;
        }

        private static BrowserMacroPopup WaitForPopup()
        {
            for (int i = 0; i < 200; i++)
            {
                BrowserMacroPopup popup = null;
                Prompter.Context.Send(s => popup = Application.OpenForms.OfType<BrowserMacroPopup>().FirstOrDefault(f => f.Visible), null);
                if (popup != null)
                {
                    return popup;
                }

                Thread.Sleep(100);
            }

            return null;
        }

        private static string Text(Form form, string name)
        {
            string text = null;
            Prompter.Context.Send(s => text = form.Controls.Find(name, true)[0].Text, null);
            return text;
        }

        /// <summary>
        /// Runs the Edge path on a worker, answers the prompt with the named button, and returns
        /// the banner it showed, the decision and the link it showed.
        /// </summary>
        private static Tuple<string, bool, string> Answer(GenericPromptData gpd, string button)
        {
            bool allowed = true;
            var worker = new Thread(() => allowed = Prompter.HandlePromptEvent4Edge(gpd));
            worker.Start();
            BrowserMacroPopup popup = WaitForPopup();
            Assert.NotNull(popup);
            string banner = Text(popup, "lblHeaderBanner");
            string link = Text(popup, "lblMessage");
            Prompter.Context.Send(s => ((Button)popup.Controls.Find(button, true)[0]).PerformClick(), null);
            Assert.True(worker.Join(10000));
            return Tuple.Create(banner, allowed, link);
        }

        [Fact]
        public void KnownGoodLinkIsAllowedWithoutPromptAndPosted()
        {
            Assert.True(Prompter.HandlePromptEvent4Edge(Edge("https://www.example.com/page")));
            string posted = File.ReadAllText(this._api.PostLog);
            Assert.Contains("https://www.example.com/page", posted);
            Assert.Contains("DISP_KNOWN_GOOD", posted);
        }

        [Fact]
        public void UnknownAndKnownBadLinksPromptAndTheButtonsDecide()
        {
            var config = IXDANIXConfigCache.Instance.Config;
            var unknown = Answer(Edge("https://unheard-of.example/x"), "btnTBT");
            Assert.Equal(config.UnkMessageBannerText, unknown.Item1);
            Assert.False(unknown.Item2);
            Assert.Contains("BLOCK_USER", File.ReadAllText(this._api.PostLog));

            var bad = Answer(Edge("https://evil.example.net/x"), "btnKeepGoing");
            Assert.Equal(config.BadMessageBannerText, bad.Item1);
            Assert.True(bad.Item2);
            Assert.Contains("TEMPALLOW_USER", File.ReadAllText(this._api.PostLog));
        }

        [Fact]
        public void InternalHostsPassUnlessPromptOnInternalHosts()
        {
            Assert.True(Prompter.HandlePromptEvent4Edge(Edge("http://10.1.2.3/intranet")));
            Assert.True(Prompter.HandlePromptEvent4Edge(Edge("http://127.0.0.1/local")));
            Assert.Contains("\"internalHost\": true", File.ReadAllText(this._api.PostLog));

            IXDANIXConfigCache.Instance.Config.PromptOnInternalHosts = true;
            Assert.False(Answer(Edge("http://10.1.2.4/intranet"), "btnTBT").Item2);
        }

        [Fact]
        public void OfflineStillPromptsAsUnknown()
        {
            NetworkHelper.IsConnected = false;
            var answer = Answer(Edge("https://www.example.com/offline"), "btnTBT");
            Assert.Equal(IXDANIXConfigCache.Instance.Config.UnkMessageBannerText, answer.Item1);
            Assert.False(answer.Item2);
            Assert.Equal("https://www.example.com/offline", answer.Item3);
        }

        [Fact]
        public void LicenceCallsAreRefused()
        {
            WebResult check = new ApiAccess().ApiCall(ApiAccess.ApiType.Check, null);
            Assert.True(check.IsError);
            Assert.Equal("401", check.Status);
            // Building the register request looks Outlook up by COM ProgID, which Mono cannot do,
            // so the registration stops before it is sent.
            Assert.Throws<NotImplementedException>(() => new ApiAccess().ApiCall(ApiAccess.ApiType.Register, "ABCDEFGHIJ"));
        }

        [Fact]
        public void ProcessSettingsCopiesServerSettingsAndSaves()
        {
            var settings = new Settings { UseOrion = false, PromptOnInternalHosts = true, ShowPromptOptions = Settings.Types.ShowPromptOption.ObserveOnly };
            foreach (var property in typeof(Settings).GetProperties().Where(p => p.PropertyType == typeof(Settings.Types.Component)))
            {
                property.SetValue(settings, new Settings.Types.Component { Text = property.Name });
            }

            string proxy = IXDANIXConfigCache.Instance.Config.ClientProxyUrl;
            Prompter.ProcessSettings(settings, "etag-7");
            IXDANIXConfigCache.Instance.Config.ClientProxyUrl = proxy;

            string saved = RegistryAssistant.DecryptString(File.ReadAllText(Path.Combine(MagicBag.GetAppDataPath(), "IXDANIXConfig.xml")));
            IXDANIXConfig stored = IXDANIXConfig.FromXmlString(saved);
            Assert.Equal("BadMessageBannerText", stored.BadMessageBannerText);
            Assert.Equal("UnkAllowButton", stored.UnkAllowButtonText);
            Assert.Equal("etag-7", stored.SettingsEtag);
            Assert.False(stored.UseOrion);
            Assert.True(stored.PromptOnInternalHosts);
            Assert.Equal(ShowPromptOptionsEnum.ShowPromptOptionEnum_ObserverMode, stored.ShowPromptOptionEnum);
            IXDANIXConfigCache.Instance.Config.ShowPromptOptionEnum = ShowPromptOptionsEnum.ShowPromptOptionEnum_KnownBadAndUnknown;
            IXDANIXConfigCache.Instance.Config.UseOrion = true;
        }

        [DllImport("libc")]
        private static extern int dup(int fd);

        [DllImport("libc")]
        private static extern int dup2(int fd, int fd2);

        [Fact]
        public void WriteFramesOutputWithItsLength()
        {
            string file = Path.GetTempFileName();
            using (var target = new FileStream(file, FileMode.Create))
            {
                int saved = dup(1);
                dup2(target.SafeFileHandle.DangerousGetHandle().ToInt32(), 1);
                Prompter.Write("{\"a\":\"ü\"}");
                dup2(saved, 1);
            }

            byte[] bytes = File.ReadAllBytes(file);
            Assert.Equal(new byte[] { 10, 0, 0, 0 }, bytes.Take(4).ToArray());
            Assert.Equal("{\"a\":\"ü\"}", Encoding.UTF8.GetString(bytes, 4, bytes.Length - 4));
        }
    }
}
