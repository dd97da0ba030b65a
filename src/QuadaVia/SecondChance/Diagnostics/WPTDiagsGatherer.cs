/*
 * Sets up diagnostics gathering for the Weak Password Test product. The constructor puts the
 * ProgramData-based folders, the zip prefix and the install folder on the base class. GatherData
 * then adds the log, install-folder and registry steps before calling the base gathering.
 */
using System;
using System.IO;

namespace QuadaVia.SecondChance.Diagnostics
{
    public class WPTDiagsGatherer:BaseDiagsGatherer 
    {
        public WPTDiagsGatherer()
        {
            AppDataPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), @"QuadaVia\Weak Password Test");
            SupportPath = Path.Combine(AppDataPath, "Support");
            TempDirectoryPath = Path.Combine(SupportPath, "Temp");
            ZipPrefix = "KB4WPT";
            InstallDir = GetInstallDir();
        }

        public override void GatherData()
        {
            // Service logs are taken from the ProgramData folder itself, not from the install
            // folder as in the ADISync gatherer.
            GatherServiceLogs(AppDataPath);
            GatherInstallDirDirectoryInfo();
            GatherRegistry();
            base.GatherData();
        }

        public override string GetInstallDir()
        {
            string installDir = string.Empty;

            // The folder is chosen the same way as for ADISync: x86 Program Files on 64-bit
            // Windows, plain Program Files otherwise.
            if (Environment.Is64BitOperatingSystem)
            {
                installDir = Path.Combine(
                                Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86), @"QuadaVia\Weak Password Test");
            }
            else // 32 bit
            {
                installDir = Path.Combine(
                                Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles), @"QuadaVia\Weak Password Test");
            }

            return installDir;
        }

        public override void GatherRegistry()
        {
            
        }
    }
}
