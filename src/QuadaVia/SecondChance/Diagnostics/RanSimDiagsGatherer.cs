/*
 * Sets up diagnostics gathering for RanSim. Unlike the Program Files based gatherers, its install
 * folder is a RanSim folder in the current user's Documents, so the result depends on which
 * account runs the tool.
 */
using System;
using System.IO;

namespace QuadaVia.SecondChance.Diagnostics
{
    public class RanSimDiagsGatherer:BaseDiagsGatherer 
    {
        public RanSimDiagsGatherer()
        {
            AppDataPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), @"QuadaVia\RanSim");
            SupportPath = Path.Combine(AppDataPath, "Support");
            TempDirectoryPath = Path.Combine(SupportPath, "Temp");
            ZipPrefix = "KB4SIM";
            InstallDir = GetInstallDir();
        }

        public override void GatherData()
        {
            // Logs come from the logs subfolder of that install folder, for example
            // Documents\RanSim\logs.
            GatherServiceLogs(Path.Combine(GetInstallDir(), "logs"));
            GatherInstallDirDirectoryInfo();
            GatherRegistry();
            base.GatherData();
        }

        public override string GetInstallDir()
        {
            return Path.Combine(
                            Environment.GetFolderPath(Environment.SpecialFolder.Personal), @"RanSim");
        }

        public override void GatherRegistry()
        {
            
        }
    }
}
