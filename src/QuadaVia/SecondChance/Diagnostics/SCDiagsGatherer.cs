using System;
using System.IO;

namespace QuadaVia.SecondChance.Diagnostics
{
    public class SCDiagsGatherer : BaseDiagsGatherer
    {
        public SCDiagsGatherer()
        {
            AppDataPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), @"QuadaVia\SecondChance");
            SupportPath = Path.Combine(AppDataPath, "Support");
            TempDirectoryPath = Path.Combine(SupportPath, "Temp");
            ZipPrefix = "KB4SC";
            InstallDir = GetInstallDir();
        }

        /// <summary>
        /// The application data folder holds the config and the Logs folder; its Support folder is
        /// skipped by the copy.
        /// </summary>
        public override void GatherData()
        {
            GatherServiceLogs(AppDataPath);
            GatherInstallDirDirectoryInfo();
            GatherRegistry();
            base.GatherData();
        }

        public override string GetInstallDir()
        {
            return Path.Combine(Environment.GetFolderPath(Environment.Is64BitOperatingSystem
                ? Environment.SpecialFolder.ProgramFilesX86 : Environment.SpecialFolder.ProgramFiles), @"QuadaVia\SecondChance");
        }
    }
}
