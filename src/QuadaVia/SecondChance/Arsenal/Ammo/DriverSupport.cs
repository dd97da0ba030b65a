/*
 * Lays down the driver, its support binaries and the driver folders under the install directory
 * given by MagicBag.GetInstallDir(). InstallDrivers picks the 32 or 64 bit path by OS bitness, and
 * that path first refreshes four support binaries, then the driver file. Every copy follows one
 * rule: the file is copied unless a destination already exists with exactly the same last-write
 * time as its source. Copy failures are logged and raised as application events, each file with
 * its own event id, and are never rethrown. Separately, VerifySecondChanceLibraries swaps a staged
 * DriversNew folder into Drivers, DeleteDriversOld removes the folders it sets aside, and
 * DownloadFileTo fetches a file over HTTP with a direct-connection retry.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Threading;

using QuadaVia.SecondChance.Arsenal.Logging;
using System.Net;


namespace QuadaVia.SecondChance.Arsenal.Ammo
{
    /// <summary>
    /// Stateless helper: every member is static except the empty constructor, so no call order is
    /// enforced by shared fields.
    /// </summary>
    public class DriverSupport
    {
        public DriverSupport()
        {
        }

        /// <summary>
        /// Entry point for driver installation: logs the OS version, runs the copy routine that
        /// matches the OS bitness, then blocks the calling thread for waitInMS milliseconds.
        /// baseDir is the folder, relative to the install directory, that holds the x32 and x64
        /// support-binary subfolders.
        /// </summary>
        public static void InstallDrivers(Int32 waitInMS, String baseDir)
        {

            Logger.Instance.Message("OS: {0}  Minor: {1}", Environment.OSVersion.Version.Major, Environment.OSVersion.Version.Minor);
            // Only OS bitness decides the branch; the bitness of the current process plays no part
            // here.
            if (Environment.Is64BitOperatingSystem)
            {
                Logger.Instance.Message("64 Bit detected");
                Copy64BitDriver(baseDir);
            }
            else
            {
                Logger.Instance.Message("32 Bit detected");
                Copy32BitDriver(baseDir);
            }

            // Runs after the copies on both branches, so the delay always follows the file work,
            // whether or not any copy succeeded.
            Thread.Sleep(waitInMS);
        }

        /// <summary>
        /// Copies four fixed files from sourceDir into the install directory, in this order:
        /// drvhlpr.dll, KB4CoreRsrc.dll, KB4LibMonitor.dll, KB4DefModApp.exe. Each file goes
        /// through the same check-copy-log block on its own, so a failure on one file does not stop
        /// the later ones.
        /// </summary>
        public static void CopyDriverSupportBinaries(String sourceDir)
        {
            String driverSource = Path.Combine(sourceDir, "drvhlpr.dll");
            String driverDest = Path.Combine(MagicBag.GetInstallDir(), "drvhlpr.dll");
            bool driverCopy = true;

            // A missing destination always triggers a copy; only an existing destination is
            // compared with its source.
            if (File.Exists(driverDest))
            {
                FileInfo driverSourceInfo = new FileInfo(driverSource);
                FileInfo driverDestInfo = new FileInfo(driverDest);
                // The test is strict equality, so a destination that is newer than the source is
                // overwritten just as an older one is. If the source is missing, FileInfo reports
                // a default time that will not match an existing destination, and the copy then
                // fails and is logged.
                if (driverDestInfo.LastWriteTime == driverSourceInfo.LastWriteTime)
                {
                    driverCopy = false;
                }
            }

            if (driverCopy)
            {
                Logger.Instance.Message("Copying {0} to {1}", driverSource, driverDest);
                // Overwrite is allowed. A failure, for example a destination locked by a running
                // process, is caught and logged, and the method goes on to the next file.
                try
                {
                    File.Copy(driverSource, driverDest, true);
                }
                catch (Exception ex)
                {
                    String msg = String.Format("Copy of {0} to {1} failed", driverSource, driverDest);
                    Logger.Instance.Error(ex, msg);
                    // Ids run 18115, 18116, 18114 and 18113 for the four files in order, so an
                    // event identifies which copy failed.
                    Logger.Instance.AppEvent(18115, EventLogEntryType.Error, msg, string.Empty);
                }
            }
            else
            {
                Logger.Instance.Message("drvhlpr.dll is valid");
            }


            // Same check-and-copy block as above, reusing the three locals for the next file.
            driverSource = Path.Combine(sourceDir, "KB4CoreRsrc.dll");
            driverDest = Path.Combine(MagicBag.GetInstallDir(), "KB4CoreRsrc.dll");
            driverCopy = true;

            if (File.Exists(driverDest))
            {
                FileInfo driverSourceInfo = new FileInfo(driverSource);
                FileInfo driverDestInfo = new FileInfo(driverDest);
                if (driverDestInfo.LastWriteTime == driverSourceInfo.LastWriteTime)
                {
                    driverCopy = false;
                }
            }

            if (driverCopy)
            {
                Logger.Instance.Message("Copying {0} to {1}", driverSource, driverDest);
                try
                {
                    File.Copy(driverSource, driverDest, true);
                }
                catch (Exception ex)
                {
                    String msg = String.Format("Copy of {0} to {1} failed", driverSource, driverDest);
                    Logger.Instance.Error(ex, msg);
                    Logger.Instance.AppEvent(18116, EventLogEntryType.Error, msg, string.Empty);
                }
            }
            else
            {
                Logger.Instance.Message("KB4CoreRsrc.dll is valid");
            }

            driverSource = Path.Combine(sourceDir, "KB4LibMonitor.dll");
            driverDest = Path.Combine(MagicBag.GetInstallDir(), "KB4LibMonitor.dll");
            driverCopy = true;

            if (File.Exists(driverDest))
            {
                FileInfo driverSourceInfo = new FileInfo(driverSource);
                FileInfo driverDestInfo = new FileInfo(driverDest);
                if (driverDestInfo.LastWriteTime == driverSourceInfo.LastWriteTime)
                {
                    driverCopy = false;
                }
            }

            if (driverCopy)
            {
                Logger.Instance.Message("Copying {0} to {1}", driverSource, driverDest);
                try
                {
                    File.Copy(driverSource, driverDest, true);
                }
                catch (Exception ex)
                {
                    String msg = String.Format("Copy of {0} to {1} failed", driverSource, driverDest);
                    Logger.Instance.Error(ex, msg);
                    Logger.Instance.AppEvent(18114, EventLogEntryType.Error, msg, string.Empty);
                }
            }
            else
            {
                Logger.Instance.Message("KB4LibMonitor.dll is valid");
            }


            driverSource = Path.Combine(sourceDir, "KB4DefModApp.exe");
            driverDest = Path.Combine(MagicBag.GetInstallDir(), "KB4DefModApp.exe");
            driverCopy = true;

            if (File.Exists(driverDest))
            {
                FileInfo driverSourceInfo = new FileInfo(driverSource);
                FileInfo driverDestInfo = new FileInfo(driverDest);
                if (driverDestInfo.LastWriteTime == driverSourceInfo.LastWriteTime)
                {
                    driverCopy = false;
                }
            }

            if (driverCopy)
            {
                Logger.Instance.Message("Copying {0} to {1}", driverSource, driverDest);
                try
                {
                    File.Copy(driverSource, driverDest, true);
                }
                catch (Exception ex)
                {
                    String msg = String.Format("Copy of {0} to {1} failed", driverSource, driverDest);
                    Logger.Instance.Error(ex, msg);
                    Logger.Instance.AppEvent(18113, EventLogEntryType.Error, msg, string.Empty);
                }
            }
            else
            {
                Logger.Instance.Message("KB4DefModApp.exe is valid");
            }
        }

        /// <summary>
        /// Copies the x32 support binaries, then places the driver file for this machine at the top
        /// of the install directory. Errors are logged and reported as event 18119, never thrown.
        /// </summary>
        public static void Copy32BitDriver(string baseDir)
        {
            Logger.Instance.Message("Copying 32 bit driver");
            
            // Path.Combine returns baseDir unchanged when it is an absolute path, so callers may
            // pass either a relative or an absolute folder.
            String binariesDir = Path.Combine(MagicBag.GetInstallDir(), baseDir);
            binariesDir = Path.Combine(binariesDir, "x32");

            CopyDriverSupportBinaries(binariesDir);

            String source;
            // The driver source does not depend on which copy method is running: OS bitness picks
            // the X64 or X32 folder, and the newest matching Windows version picks Windows10,
            // Windows8 or, failing both, Windows7.
            if (Environment.Is64BitOperatingSystem)
            {
                if (VersionHelper.IsWindows10OrGreater())
                {
                    source = Path.Combine(MagicBag.GetInstallDir(), "Drivers\\X64\\Windows10\\KB4SecondChanceDriver.sys");
                }
                else if (VersionHelper.IsWindows8OrGreater())
                {
                    source = Path.Combine(MagicBag.GetInstallDir(), "drivers\\X64\\Windows8\\KB4SecondChanceDriver.sys");
                }
                else
                {
                    source = Path.Combine(MagicBag.GetInstallDir(), "drivers\\X64\\Windows7\\KB4SecondChanceDriver.sys");
                }
            }
            else
            {
                if (VersionHelper.IsWindows10OrGreater())
                {
                    source = Path.Combine(MagicBag.GetInstallDir(), "Drivers\\X32\\Windows10\\KB4SecondChanceDriver.sys");
                }
                else if (VersionHelper.IsWindows8OrGreater())
                {
                    source = Path.Combine(MagicBag.GetInstallDir(), "drivers\\X32\\Windows8\\KB4SecondChanceDriver.sys");
                }
                else
                {
                    source = Path.Combine(MagicBag.GetInstallDir(), "drivers\\X32\\Windows7\\KB4SecondChanceDriver.sys");
                }
            }

            String driverDest = Path.Combine(MagicBag.GetInstallDir(), "KB4SecondChanceDriver.sys");
            bool needCopy = true;

            // Same equal-timestamp rule as for the support binaries, comparing the selected driver
            // file against the copy already installed.
            if (File.Exists(driverDest))
            {
                FileInfo fiLocalDriver = new FileInfo(source);
                FileInfo fiDefaultDriver = new FileInfo(driverDest);
                if (fiDefaultDriver.LastWriteTime == fiLocalDriver.LastWriteTime)
                {
                    needCopy = false;
                }
            }

            if (needCopy)
            {
                Logger.Instance.Message("Copying {0} to {1}", source, driverDest);
                try
                {
                    File.Copy(source, driverDest, true);
                }
                catch (Exception ex)
                {
                    String msg = String.Format("Copy of {0} to {1} failed", source, driverDest);
                    Logger.Instance.Error(ex, msg);
                    Logger.Instance.AppEvent(18119, EventLogEntryType.Error, msg, string.Empty);
                }
            }
            else
            {
                Logger.Instance.Message("Driver is valid");
            }
        }

        /// <summary>
        /// 64 bit counterpart of Copy32BitDriver: it refreshes the x64 support binaries and chooses
        /// the driver by the same OS and version rules. It adds a fallback for an installed driver
        /// that cannot be overwritten, and reports a final failure as event 18120.
        /// </summary>
        public static void Copy64BitDriver(string baseDir)
        {
            Logger.Instance.Message("Verify method for 64 bit driver");

            String binariesDir = Path.Combine(MagicBag.GetInstallDir(), baseDir);
            binariesDir = Path.Combine(binariesDir, "x64");
            CopyDriverSupportBinaries(binariesDir);

            String source;
            if (Environment.Is64BitOperatingSystem)
            {
                if (VersionHelper.IsWindows10OrGreater())
                {
                    source = Path.Combine(MagicBag.GetInstallDir(), "Drivers\\X64\\Windows10\\KB4SecondChanceDriver.sys");
                }
                else if (VersionHelper.IsWindows8OrGreater())
                {
                    source = Path.Combine(MagicBag.GetInstallDir(), "drivers\\X64\\Windows8\\KB4SecondChanceDriver.sys");
                }
                else
                {
                    source = Path.Combine(MagicBag.GetInstallDir(), "drivers\\X64\\Windows7\\KB4SecondChanceDriver.sys");
                }
            }
            else
            {
                if (VersionHelper.IsWindows10OrGreater())
                {
                    source = Path.Combine(MagicBag.GetInstallDir(), "Drivers\\X32\\Windows10\\KB4SecondChanceDriver.sys");
                }
                else if (VersionHelper.IsWindows8OrGreater())
                {
                    source = Path.Combine(MagicBag.GetInstallDir(), "drivers\\X32\\Windows8\\KB4SecondChanceDriver.sys");
                }
                else
                {
                    source = Path.Combine(MagicBag.GetInstallDir(), "drivers\\X32\\Windows7\\KB4SecondChanceDriver.sys");
                }
            }

            // Logs the chosen source path so the Windows version branch that was taken can be seen
            // in the log.
            Logger.Instance.Message(source);

            String driverDest = Path.Combine(MagicBag.GetInstallDir(), "KB4SecondChanceDriver.sys");


            // Previous drivers 
            String oldDriverDest = Path.Combine(MagicBag.GetInstallDir(), "KB4SecondChanceDriver.old.sys");
            // The leftover from an earlier rename is removed first, because File.Move in the
            // fallback below fails if its target already exists. A delete failure is ignored, and
            // that later move then fails and is logged.
            if (File.Exists(oldDriverDest))
            {
                try
                {
                    File.Delete(oldDriverDest);
                }
                catch { }
            }

            // Same equal-timestamp rule as the other copies decides whether the driver is
            // replaced.
            bool needCopy = true;

            if (File.Exists(driverDest))
            {
                FileInfo fiLocalDriver = new FileInfo(source);
                FileInfo fiDefaultDriver = new FileInfo(driverDest);
                if (fiDefaultDriver.LastWriteTime == fiLocalDriver.LastWriteTime)
                {
                    needCopy = false;
                }
            }

            if (needCopy)
            {
                Logger.Instance.Message("Copying {0} to {1}", source, driverDest);
                try
                {
                    File.Copy(source, driverDest, true);
                }
                catch
                {
                    // When a direct overwrite fails, the installed driver is renamed to the
                    // .old.sys name and the copy is retried into the freed path. The rename clears
                    // the path even if the retried copy then fails.
                    try
                    {
                        File.Move(driverDest, oldDriverDest);
                        File.Copy(source, driverDest, true);
                    }
                    catch (Exception ex)
                    {
                        String msg = String.Format("Copy of {0} to {1} failed", source, driverDest);
                        Logger.Instance.Error(ex, msg);
                        Logger.Instance.AppEvent(18120, EventLogEntryType.Error, msg, string.Empty);
                    }
                }
            }
            else
            {
                Logger.Instance.Message("Driver is valid");
            }
        }

        public static void RegisterDriver()
        {
        }

        public static void UnRegisterDriver()
        {
        }

        /// <summary>
        /// Downloads uriFrom to destination, creating the destination folder and deleting any
        /// existing file first. It returns false only when both the first attempt and the direct,
        /// no-proxy retry fail.
        /// </summary>
        public static bool DownloadFileTo(string uriFrom, string destination)
        {
            bool success = true;
            WebClient client = new WebClient();
            // This setting is process-wide, so it also affects other HTTP calls made by the
            // process after this point.
            System.Net.ServicePointManager.SecurityProtocol = System.Net.SecurityProtocolType.Tls12;

            try
            {
                if (!Directory.Exists(Path.GetDirectoryName(destination)))
                {
                    Directory.CreateDirectory(Path.GetDirectoryName(destination));
                }

                // The old file is removed before the download starts, so a failed download leaves
                // no file at destination rather than the previous version.
                if (File.Exists(destination))
                {
                    Logger.Instance.Message("Removing existing file: {0}", destination);
                    File.Delete(destination);
                }

                Logger.Instance.Message("Downloading {0}", uriFrom);
                Uri uri = new Uri(uriFrom);
                client.DownloadFile(uri, destination);
                // A failure at any earlier step in this try, including folder creation or an
                // invalid URI, sends control to the retry below.
                Logger.Instance.Message("Successfully downloaded {0} to {1}", uriFrom, destination);
            }
            catch
            {
                // Don't use Proxy
                try
                {
                    // A WebProxy built with no address makes the client connect directly,
                    // bypassing the system proxy that the first attempt used.
                    client.Proxy = new WebProxy();
                    client.DownloadFile(uriFrom, destination);
                    Logger.Instance.Message("Successfully downloaded {0} to {1}. (NP)", uriFrom, destination);
                }
                catch (Exception ex2)
                {
                    Logger.Instance.Error(ex2);
                    success = false;
                }
            }
            // The client is disposed on both the success and the failure path, because every
            // exception is caught above.
            client.Dispose();
            return success;
        }

        /// <summary>
        /// Deletes, with their contents, the install-directory subfolders set aside by
        /// VerifySecondChanceLibraries. Folders that cannot be deleted are skipped silently.
        /// </summary>
        public static void DeleteDriversOld()
        {
            DirectoryInfo dInfo = new DirectoryInfo(MagicBag.GetInstallDir());
            DirectoryInfo[] subDirs = dInfo.GetDirectories();
            foreach (DirectoryInfo subDir in subDirs)
            {
                // Contains matches DriversOld and every numbered DriversOld-N folder alike, since
                // all share the DriversOld prefix.
                if (subDir.FullName.Contains("DriversOld"))
                {
                    try
                    {
                        Logger.Instance.Message("Removing folder {0}", subDir.FullName);
                        subDir.Delete(true);
                    }
                    catch
                    { }
                }
            }
        }

        /// <summary>
        /// Promotes a staged DriversNew folder to Drivers, moving any current Drivers folder aside
        /// first. The result is true when DriversNew still exists afterwards or an exception
        /// escaped, so true means the new folder was not put in place. Without a DriversNew folder
        /// it returns false and changes nothing.
        /// </summary>
        public static bool VerifySecondChanceLibraries()
        {
            bool result = false;
            try
            {
                String driversNewFullPath = Path.Combine(MagicBag.GetInstallDir(), "DriversNew");
                String driversFullPath = Path.Combine(MagicBag.GetInstallDir(), "Drivers");
                String driversOldFullPath = Path.Combine(MagicBag.GetInstallDir(), "DriversOld");

                if (Directory.Exists(driversNewFullPath))
                {
                    if (Directory.Exists(driversFullPath))
                    {
                        // When DriversOld is taken, the first unused DriversOld-N name is chosen,
                        // counting N from 0. For example, with DriversOld and DriversOld-0
                        // present, the loop tests DriversOld-0 (exists), then DriversOld-1 (free),
                        // and uses DriversOld-1.
                        if (Directory.Exists(driversOldFullPath))
                        {
                            int folderNumber = 0;
                            String testPath = String.Empty;

                            for(;;)
                            {
                                testPath = Path.Combine(MagicBag.GetInstallDir(), String.Format("DriversOld-{0}", folderNumber));
                                if (Directory.Exists(testPath))
                                {
                                    folderNumber++;
                                }
                                else
                                {
                                    break;
                                }
                            }

                            driversOldFullPath = testPath;
                        }

                        try
                        {
                            // Drivers has to be out of the way before the move below, because
                            // Directory.Move fails when its target already exists.
                            Directory.Move(driversFullPath, driversOldFullPath);
                            Logger.Instance.Message("Moved Drivers to DriversOld");
                        }
                        catch (Exception ex)
                        {
                            Logger.Instance.Error(ex, "Error moving Drivers to DriversOld");
                            try
                            {
                                Logger.Instance.Message("Attempting to forcibly delete drivers folder");
                                // This non-recursive Delete only succeeds on an empty folder. If
                                // it fails, Drivers stays in place and the move of DriversNew
                                // below fails too.
                                Directory.Delete(driversFullPath);

                            }
                            catch (Exception ex2)
                            {
                                Logger.Instance.Error(ex2, "Can't remove it either");
                            }
                        }


                    }

                    try
                    {
                        // Runs even when no Drivers folder existed, in which case DriversNew
                        // simply becomes Drivers.
                        Directory.Move(driversNewFullPath, driversFullPath);
                        Logger.Instance.Message("Moved DriversNew to Drivers");

                    }
                    catch (Exception ex)
                    {
                        Logger.Instance.Error(ex, "Error moving DriverNew to Drivers");
                    }

                }

                // A successful move leaves no DriversNew folder, so this check is what tells the
                // caller whether the promotion worked.
                if (Directory.Exists(driversNewFullPath))
                {
                    result = true;
                }

            }
            catch (Exception ex)
            {
                result = true;
                Logger.Instance.Error(ex, "New driver helper files NOT copied");
            }

            return result;
        }


    }
}
