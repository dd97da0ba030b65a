/*
 * Sets up diagnostics gathering for the ADISync product. The constructor fills the base class's
 * data, support and temp folders, the zip prefix and the install folder. GatherData then runs this
 * product's log, install-folder and registry steps before handing over to the base implementation.
 */
using System;
using System.IO;

namespace QuadaVia.SecondChance.Diagnostics
{
    public class ADIDiagsGatherer:BaseDiagsGatherer 
    {
        public ADIDiagsGatherer()
        {
            AppDataPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), @"QuadaVia\ADISync");
            SupportPath = Path.Combine(AppDataPath, "Support");
            TempDirectoryPath = Path.Combine(SupportPath, "Temp");
            ZipPrefix = "KB4ADI";
            InstallDir = GetInstallDir();
        }

        public override void GatherData()
        {
            // Service logs are read straight from the install folder, recomputed here rather than
            // taken from InstallDir; both yield the same path.
            GatherServiceLogs(GetInstallDir());
            GatherInstallDirDirectoryInfo();
            GatherRegistry();
            base.GatherData();
        }

        public override string GetInstallDir()
        {
            string installDir = string.Empty;

            // On 64-bit Windows the product is looked for under the x86 Program Files folder, and
            // under plain Program Files otherwise.
            if(Environment.Is64BitOperatingSystem)
            {
                installDir = Path.Combine(
                                Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86), @"QuadaVia\ADISync");
            }
            else // 32 bit
            {
                installDir = Path.Combine(
                                Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles), @"QuadaVia\ADISync");
            }

            return installDir;
        }

        public override void GatherRegistry()
        {
            
        }
    }
}
