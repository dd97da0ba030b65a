using System;
using System.IO;
using QuadaVia.SecondChance.Arsenal;
using QuadaVia.SecondChance.Arsenal.Ammo;
using QuadaVia.SecondChance.Arsenal.Logging;

namespace ServiceCalls
{
    /// <summary>
    /// The Arsenal calls the engine's service makes at start, in its order, against its install
    /// folder. Usage: ServiceCalls.exe [downloadUrl] [AppFolder]
    /// </summary>
    static class Program
    {
        static void Main(string[] args)
        {
            string url = args.Length > 0 ? args[0] : "http://127.0.0.1:8000/update.zip";
            MagicBag.AppFolder = args.Length > 1 ? args[1] : "QuadaVia\\SecondChance";

            Logger.Instance.LogPath = Path.Combine(MagicBag.GetAppDataPath(), "Logs");
            Logger.Instance.AppLogSource = "ServiceCalls";
            Logger.Instance.LogLevel = LoggingLevel.Intense;
            Logger.Instance.Initialize();

            string installDir = MagicBag.GetInstallDir();
            Logger.Instance.Message("Install folder: {0}", installDir);

            if (DriverSupport.VerifySecondChanceLibraries())
            {
                Logger.Instance.Error("DriversNew was not promoted");
            }

            DriverSupport.DeleteDriversOld();
            DriverSupport.InstallDrivers(0, "Drivers");

            string destination = Path.Combine(installDir, "Downloads", Path.GetFileName(new Uri(url).LocalPath));
            Logger.Instance.Message("DownloadFileTo returned {0}", DriverSupport.DownloadFileTo(url, destination));

            VCRedistHelper.InstallVCRedistIfNeeded();
            WindowsFirewall.AlterWindowsFirewallRule(Path.Combine(installDir, "kb4scsvc.exe"), "SecondChance Service");
            RegistryAssistant.CreateChromeKeyForUsers();
            Logger.Instance.Message("OS revision: {0}", RegistryAssistant.GetOSRevision());

            Console.WriteLine("Log: {0}", Path.GetFullPath(Path.Combine(Logger.Instance.LogPath, Logger.Instance.AppLogSource + ".log")));
        }
    }
}
