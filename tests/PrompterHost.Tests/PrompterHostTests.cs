using System;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Threading.Tasks;
using Xunit;

namespace PrompterHost.Tests
{
    /// <summary>Starts the API stand-in (stubs/ApiServer/start.sh), which also sets the client's proxy.</summary>
    public class ApiServer : IDisposable
    {
        public static readonly string Root = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../.."));
        public static readonly string State = Environment.GetEnvironmentVariable("SC_API_STATE") ?? "/tmp/sc-api";
        readonly int pid;

        public ApiServer()
        {
            var start = PrompterHostTests.Run("bash", Path.Combine(Root, "stubs/ApiServer/start.sh") + " 0");
            pid = int.Parse(start.StandardOutput.ReadToEnd().Split(' ')[1]);
        }

        public void Dispose()
        {
            Process.GetProcessById(pid).Kill();
        }
    }

    public class PrompterHostTests : IClassFixture<ApiServer>
    {
        static readonly string Host = Path.Combine(ApiServer.Root, "src/QuadaVia/SecondChance/Prompter/bin/Debug/QuadaVia.SecondChance.Prompter.exe");

        public static Process Run(string file, string args, bool stdin = false)
        {
            return Process.Start(new ProcessStartInfo(file, args) { UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardInput = stdin });
        }

        static string Reply(string url, int tabId, int parentTabId)
        {
            return "\"" + $"{{\"targetRequest\":\"RequestPrompt\",\"targetURL\":\"{url}\",\"tabId\":\"{tabId}\",\"parentTabId\":\"{parentTabId}\"}}".Replace("\"", "\\\"") + "\"";
        }

        static byte[] Read(Stream stream, int count)
        {
            var buffer = new byte[count];
            for (int n = 0, r; n < count; n += r)
            {
                if ((r = stream.Read(buffer, n, count - n)) <= 0)
                {
                    throw new EndOfStreamException();
                }
            }
            return buffer;
        }

        /// <summary>Sends one framed request as the browser does; keys, if given, are typed into the prompt.</summary>
        static string Ask(string json, string keys = null)
        {
            using (var host = Run("mono", "\"" + Host + "\"", true))
            {
                var body = Encoding.UTF8.GetBytes(json);
                var stdIn = host.StandardInput.BaseStream;
                stdIn.Write(BitConverter.GetBytes(body.Length), 0, 4);
                stdIn.Write(body, 0, body.Length);
                stdIn.Flush();
                var reply = Task.Run(() => Encoding.UTF8.GetString(Read(host.StandardOutput.BaseStream, BitConverter.ToInt32(Read(host.StandardOutput.BaseStream, 4), 0))));
                if (keys != null)
                {
                    Run("timeout", "30 xdotool search --sync --onlyvisible --name \"QuadaVia Second Chance\" sleep 1 windowfocus --sync key " + keys).WaitForExit();
                }
                Assert.True(reply.Wait(30000), "no reply");
                stdIn.Close();
                host.WaitForExit(30000);
                return reply.Result;
            }
        }

        [Fact]
        public void KnownGoodAndInvalidUrlsAreAnsweredAtOnceWithTheUrl()
        {
            var url = "https://www.example.com/" + Guid.NewGuid();

            Assert.Equal(Reply(url, 7, 3), Ask("{\"targetURL\":\"" + url + "\",\"tabId\":7,\"parentTabId\":3}"));
            Assert.Contains("\"url\": \"" + url + "\", \"kb4Disposition\": \"DISP_KNOWN_GOOD\"", File.ReadAllText(Path.Combine(ApiServer.State, "postactions.log")));
            Assert.Equal(Reply("not a url", 4, 1), Ask("{\"targetURL\":\"not a url\",\"tabId\":4,\"parentTabId\":1}"));
        }

        [Fact]
        public void PromptAnsweredNoIsAnsweredWithAnEmptyUrl()
        {
            Assert.Equal(Reply("", 5, 2), Ask("{\"targetURL\":\"https://unknown.example.net/\",\"tabId\":5,\"parentTabId\":2}", "Return"));
        }
    }
}
