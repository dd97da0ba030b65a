/*
 * Configures the base gatherer for one product. The constructor derives AppDataPath, its Support
 * and Temp subfolders, and the install directory from the common application-data and Program
 * Files folders. GatherData first copies logs from the install and app-data folders and lists the
 * install tree, then runs the base sequence.
 */
using System;
using System.IO;
using Microsoft.Win32;

namespace QuadaVia.SecondChance.Diagnostics
{
    public class PhishDiagsGatherer : BaseDiagsGatherer
    {
        public PhishDiagsGatherer() : base()
        {
            this.AppDataPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), @"QuadaVia\Phish Alert");
            this.SupportPath = Path.Combine(this.AppDataPath, @"Support");
            this.TempDirectoryPath = Path.Combine(this.SupportPath, @"Temp");
            this.ZipPrefix = "KB4PHISH";
            this.InstallDir = GetInstallDir();
        }

        public override void GatherData()
        {
            this.GatherServiceLogs(GetInstallDir());
            this.GatherServiceLogs(this.AppDataPath);
            this.GatherInstallDirDirectoryInfo();
            this.GatherRegistry();
            base.GatherData();
        }

        public override string GetInstallDir()
        {
            string installdir = string.Empty;

            // A 64-bit OS looks under the 32-bit Program Files folder; a 32-bit OS looks under its
            // only one.
            if (Environment.Is64BitOperatingSystem)
            {
                installdir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86), @"QuadaVia\Phish Alert");
            }
            else
            {
                installdir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles), @"QuadaVia\Phish Alert");
            }

            return installdir;
        }

        public override void GatherRegistry()
        {
        }
    }
}
