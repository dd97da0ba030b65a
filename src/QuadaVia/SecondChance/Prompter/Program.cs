using System;
using System.IO;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Win32;
using Newtonsoft.Json.Linq;
using QuadaVia.SecondChance.Arsenal;
using QuadaVia.SecondChance.Arsenal.Configuration;
using QuadaVia.SecondChance.Arsenal.Logging;
using QuadaVia.SecondChance.TrayComm;

namespace QuadaVia.SecondChance.CommLink
{
    /// <summary>
    /// Chrome's native-messaging host "com.quadavia.secondchance.prompter": each framed request
    /// {targetURL|url, tabId, parentTabId} on stdin goes to Prompter, which answers through Write.
    /// </summary>
    static class PrompterProgram
    {
        [STAThread]
        static void Main()
        {
            MagicBag.AppFolder = "QuadaVia\\SecondChance";
            IXDANIXConfigCache.Instance.Initialize();
            IXDANIXConfigCache.Instance.Config.ClientProxyUrl = Registry.GetValue(@"HKEY_LOCAL_MACHINE\Software\QuadaVia\SecondChance", "ProxyServer", "") as string ?? "";
            IXDANIXConfigCache.Instance.Save();

            Logger.Instance.LogPath = Path.Combine(MagicBag.GetAppDataPath(), "Logs");
            Logger.Instance.AppLogSource = "Prompter";
            Logger.Instance.LogLevel = LoggingLevel.Intense;
            Logger.Instance.Initialize();

            Prompter.Initialize("chrome");
            Prompter.Context = new WindowsFormsSynchronizationContext();
            new Thread(ReadRequests) { IsBackground = true }.Start();
            Application.Run();
        }

        static void ReadRequests()
        {
            var stdIn = Console.OpenStandardInput();
            byte[] length;

            while ((length = ReadExactly(stdIn, 4)) != null)
            {
                var json = ReadExactly(stdIn, BitConverter.ToInt32(length, 0));
                if (json == null)
                {
                    break;
                }

                var request = JObject.Parse(Encoding.UTF8.GetString(json));
                var url = (string)(request["targetURL"] ?? request["url"]);
                var gpd = new GenericPromptData
                {
                    OriginalURL = url,
                    tabId = (int?)request["tabId"] ?? 0,
                    parentTabID = (int?)request["parentTabId"] ?? 0,
                    SuspensionInfo = new SecondChanceOutlookSuspendEntry { ProcessName = "chrome", SuspendParameter = "chrome||||" + url }
                };

                Prompter.HandlePromptEvent(gpd);
            }

            Prompter.Context.Post(_ => Application.ExitThread(), null);
        }

        static byte[] ReadExactly(Stream stream, int count)
        {
            var buffer = new byte[count];
            for (int n = 0, r; n < count; n += r)
            {
                if ((r = stream.Read(buffer, n, count - n)) <= 0)
                {
                    return null;
                }
            }

            return buffer;
        }
    }
}
