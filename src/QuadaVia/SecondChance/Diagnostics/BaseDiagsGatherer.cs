/*
 * Collects Windows diagnostics into files under TempDirectoryPath: an installed-programs CSV built
 * from the Uninstall registry keys, a process CSV, ipconfig and msinfo32 output, recent
 * Application, System and Security event-log entries, copies of log folders, and a listing of the
 * install tree. Each Gather method checks the temp path first and reports progress and failures
 * through OnMessageEvent; most of them catch their own exceptions, so the next step still runs.
 * GatherData runs a fixed sequence. Subclasses set the paths and InstallDir and may extend that
 * sequence. The pgmKey list is the only state kept between calls.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Security.AccessControl;
using Microsoft.Win32;

namespace QuadaVia.SecondChance.Diagnostics
{
    public abstract class BaseDiagsGatherer : IDiagsGatherer
    {
        private EventLog eventLog = new EventLog();
        /// <summary>
        /// Holds the keys of installed-program rows already written. It is shared by every
        /// ProcessHive call and lives as long as the instance, so a row seen in any hive, in any
        /// view, or in an earlier GatherInstalledPrograms call is not written again.
        /// </summary>
        private List<string> pgmKey = new List<string>();
        
        /// <summary>
        /// Carries progress and error text to the host; every Gather method raises it through
        /// MessageEvent.
        /// </summary>
        public event OnMessageEventHandler OnMessageEvent;
        public event OnDoEventsEventHandler OnDoEventsEvent;

        /// <summary>
        /// Receives every report file. The report writers do not create this folder, so it must
        /// already exist; most Gather methods return early with a message when the path is shorter
        /// than three characters.
        /// </summary>
        public string TempDirectoryPath { get; set; }

        public string AppDataPath { get; set; }

        public string SupportPath { get; set; }

        public string ZipPrefix { get; set; }

        /// <summary>
        /// Names the root that GatherInstallDirDirectoryInfo lists; a subclass sets it.
        /// </summary>
        public string InstallDir { get; set; }

        /// <summary>
        /// Perform the iterate event through the list of delegates.
        /// </summary>
        /// <param name="message"></param>
        protected void MessageEvent(String message)
        {
            // Invokes every handler subscribed to OnMessageEvent. A handler must be attached
            // before any Gather method runs, because raising an event that has no subscribers
            // throws NullReferenceException.
            this.OnMessageEvent(this, message);
        }

        /// <summary>
        /// Perform the DoEvents event.
        /// </summary>
        protected void DoEventsEvent()
        {
            // The same rule as MessageEvent applies: OnDoEventsEvent needs a subscriber before
            // this is called.
            this.OnDoEventsEvent(this);
        }

        /// <summary>
        /// Runs the base reports in a fixed order. ipconfig is started without waiting, while
        /// msinfo32 runs last and blocks until it finishes, so when this returns msinfo32.nfo is
        /// complete but ipconfig.txt may not be.
        /// </summary>
        public virtual void GatherData()
        {
            this.GatherInstalledPrograms();
            this.GatherProcessInfo();
            this.GatherUserLogs();
            this.GatherIpConfig();
            this.GatherApplicationEventLog();
            this.GatherSystemEventLog();
            this.GatherSecurityEventLog();
            this.GatherMSInfoNfo();
        }

        public void GatherInstalledPrograms()
        {
            this.MessageEvent("Gathering List of Installed Programs...");
            // This guard is shared by most Gather methods. A path such as "C:\" (3 characters)
            // passes, while "" or "C:" returns with a message and writes nothing; a null path
            // throws here instead.
            if (this.TempDirectoryPath.Length < 3)
            {
                this.MessageEvent("TempDirectoryPath not set.... no data gathered.");
                return;
            }

            // The report is created outside any try, so a missing temp folder or an I/O error here
            // reaches the caller rather than OnMessageEvent. The header's six columns match the
            // row that ProcessHive writes.
            using (StreamWriter sw = File.CreateText(Path.Combine(this.TempDirectoryPath, "InstalledProgramsReport.csv")))
            {
                // KEY: DisplayName + InstallDate + full key path to remove duplicates
                // PGM,VER,DATE
                sw.WriteLine("DisplayName,DiplayVersion,InstallDate,Publisher,Bitness,RegKey");

                // Dual (32,64)    <-------HKLM
                if (Environment.Is64BitOperatingSystem)
                {
                    // Each source is read in its own try, so a failure skips only that source.
                    // Keys are opened read-only; a missing key opens as null and throws inside
                    // ProcessHive, which is swallowed.
                    try
                    {
                        // Registry64 reads the native 64-bit Uninstall key. The "64" and "32"
                        // labels passed to ProcessHive are fixed by each call, not read from the
                        // view that was opened.
                        using (RegistryKey root64 = RegistryKey.OpenBaseKey(Microsoft.Win32.RegistryHive.LocalMachine, RegistryView.Registry64))
                        using (RegistryKey regKey64 = root64.OpenSubKey("SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Uninstall",
                                RegistryKeyPermissionCheck.ReadSubTree, RegistryRights.ReadKey))
                        {
                            this.ProcessHive(regKey64, "64", sw);
                        }
                    }
                    catch { }
                    try
                    {
                        // RegistryView.Default follows the running process's bitness. For a 64-bit
                        // process it opens the same key as above, and pgmKey drops the repeated
                        // rows; a 32-bit process reads the redirected 32-bit key.
                        using (RegistryKey root32 = RegistryKey.OpenBaseKey(Microsoft.Win32.RegistryHive.LocalMachine, RegistryView.Default))
                        using (RegistryKey regKey32 = root32.OpenSubKey("SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Uninstall",
                                RegistryKeyPermissionCheck.ReadSubTree, RegistryRights.ReadKey))
                        {
                            this.ProcessHive(regKey32, "32", sw);
                        }
                    }
                    catch { }

                    // 64     <-------HKCU

                    try
                    {
                        // Per-user installs are read in the same two views as the machine-wide
                        // key.
                        using (RegistryKey root64 = RegistryKey.OpenBaseKey(Microsoft.Win32.RegistryHive.CurrentUser, RegistryView.Registry64))
                        using (RegistryKey regKey64 = root64.OpenSubKey("SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Uninstall",
                                RegistryKeyPermissionCheck.ReadSubTree, RegistryRights.ReadKey))
                        {
                            this.ProcessHive(regKey64, "64", sw);
                        }
                    }
                    catch { }
                    try {
                        using (RegistryKey root32 = RegistryKey.OpenBaseKey(Microsoft.Win32.RegistryHive.CurrentUser, RegistryView.Default))
                        using (RegistryKey regKey32 = root32.OpenSubKey("SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Uninstall",
                                RegistryKeyPermissionCheck.ReadSubTree, RegistryRights.ReadKey))
                        {
                            this.ProcessHive(regKey32, "32", sw);
                        }
                    }
                    catch
                    {
                    }
                }
                else
                {
                    // 32     <-------HKLM
                    try
                    {
                        // A 32-bit OS has a single registry view, so only Default is read for each
                        // hive.
                        using (RegistryKey root32 = RegistryKey.OpenBaseKey(Microsoft.Win32.RegistryHive.LocalMachine, RegistryView.Default))
                        using (RegistryKey regKey32 = root32.OpenSubKey("SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Uninstall",
                                RegistryKeyPermissionCheck.ReadSubTree, RegistryRights.ReadKey))
                        {
                            this.ProcessHive(regKey32, "32", sw);
                        }
                    }
                    catch { }
                    // 32     <-------HKCU 

                    try
                    {
                        using (RegistryKey root32 = RegistryKey.OpenBaseKey(Microsoft.Win32.RegistryHive.CurrentUser, RegistryView.Default))
                        using (RegistryKey regKey32 = root32.OpenSubKey("SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Uninstall",
                                RegistryKeyPermissionCheck.ReadSubTree, RegistryRights.ReadKey))
                        {
                            this.ProcessHive(regKey32, "32", sw);
                        }
                    }
                    catch
                    {
                    }
                }
            }
        }

        /// <summary>
        /// Writes one CSV row for each subkey that has both DisplayName and InstallDate as string
        /// values; a value stored as a number counts as missing, and that subkey is skipped. A null
        /// regKey makes GetSubKeyNames throw, which the caller's catch absorbs. Any throw partway
        /// through stops the rest of that key, while rows already written stay in sw.
        /// </summary>
        private void ProcessHive(RegistryKey regKey, string bitness, StreamWriter sw)
        {
            string PGM = string.Empty; ;
            string VER = string.Empty; ;
            string DATE = string.Empty; ;
            string PUBLISHER = string.Empty;
            string regEntry = string.Empty;

            foreach (string strSubKey in regKey.GetSubKeyNames())
            {
                using RegistryKey regSubKey = regKey.OpenSubKey(strSubKey);
                PGM = regSubKey.GetValue("DisplayName") as string;
                if (PGM != null)
                {
                    DATE = regSubKey.GetValue("InstallDate") as string;
                    if (DATE != null)
                    {
                        // Version and publisher are optional and default to empty text.
                        VER = regSubKey.GetValue("DisplayVersion") as string;
                        if (VER == null)
                        {
                            VER = string.Empty; ;
                        }

                        PUBLISHER = regSubKey.GetValue("Publisher") as string;

                        if (null == PUBLISHER)
                        {
                            PUBLISHER = string.Empty;
                        }
                        // The dedup key joins DisplayName, InstallDate and the full key path with
                        // no separator; commas are replaced in the key only, not in the written
                        // row.
                        regEntry = PGM + DATE + regSubKey.Name;
                        regEntry = regEntry.Replace(",", " ");
                        if (!this.pgmKey.Contains(regEntry))
                        {
                            this.pgmKey.Add(regEntry);
                            // DisplayName and Publisher are quoted with inner quotes doubled, so
                            // Tool "X", v2 becomes "Tool ""X"", v2". Version, date and key path
                            // are written unquoted.
                            sw.WriteLine("\"" + PGM.Replace("\"", "\"\"") + "\"," + VER + "," + DATE + ",\"" + PUBLISHER.Replace("\"", "\"\"") + "\"," + bitness + "," + regSubKey.Name);
                        }
                    }
                }
            }
        }

        public void GatherIpConfig()
        {
            if (this.TempDirectoryPath.Length < 3)
            {
                this.MessageEvent("TempDirectoryPath not set.... no data gathered.");
                return;
            }

            try
            {
                this.MessageEvent("Gathering IP configuration...");
                // The > redirection is a cmd feature, so ipconfig runs through cmd /c; the target
                // path is quoted so spaces in TempDirectoryPath survive.
                string myArgs = "/c ipconfig /all > \"" + Path.Combine(this.TempDirectoryPath, @"ipconfig.txt") + "\"";
                using Process myProcess = new Process() { StartInfo = { FileName = @"cmd", WindowStyle = ProcessWindowStyle.Hidden, Arguments = myArgs } };
                // Start returns without waiting for cmd, and disposing the Process object does not
                // stop cmd, so ipconfig.txt may still be incomplete when this returns.
                myProcess.Start();
            }
            catch (Exception)
            {
                this.MessageEvent("TempDirectoryPath not set.... no data gathered.");
            }
        }

        /// <summary>
        /// Copies a folder tree into TempDirectoryPath\ServiceLogs, leaving out binaries and
        /// images; a missing source is reported, not thrown.
        /// </summary>
        public void GatherServiceLogs(string serviceLogsDirectoryPath)
        {
            if (this.TempDirectoryPath.Length < 3)
            {
                this.MessageEvent("TempDirectoryPath not set.... no data gathered.");
                return;
            }

            try
            {
                this.MessageEvent("Gathering logs...");
                // Every call copies into the same ServiceLogs folder. If a file name is already
                // there, File.Copy throws, which ends the copy of that folder level.
                string logsPath = Path.Combine(this.TempDirectoryPath, @"ServiceLogs");
                copyDirectory(serviceLogsDirectoryPath, logsPath);
            }
            catch (Exception ex)
            {
                this.MessageEvent("Failed to get service logs: " + ex.Message);
            }
        }

        public void GatherProcessInfo()
        {
            if (this.TempDirectoryPath.Length < 3)
            {
                this.MessageEvent("TempDirectoryPath not set.... no data gathered.");
                return;
            }

            try
            {
                this.MessageEvent("Gathering processes...");
                // Takes a snapshot of processes at this moment; any property read that throws ends
                // the report at that row, and the using block still closes the file with the rows
                // written so far.
                Process[] processes = Process.GetProcesses();
                using (StreamWriter sw = File.CreateText(Path.Combine(this.TempDirectoryPath, "ProcessReport.csv")))
                {
                    sw.WriteLine("ProcessName,VirtualMemory,WorkingSet,Threads,PrivateMemory,PeakVirutalMemory,PeakWorkingSet");
                    foreach (Process p in processes)
                    {
                        sw.WriteLine(p.ProcessName.ToString() + "," + p.VirtualMemorySize64.ToString() + "," + p.WorkingSet64.ToString() + "," + p.Threads.Count.ToString() + "," + p.PrivateMemorySize64.ToString() + "," + p.PeakVirtualMemorySize64.ToString() + "," + p.PeakWorkingSet64.ToString());
                    }
                }
            }
            catch (Exception ex)
            {
                this.MessageEvent(string.Format("Failed to gather process info: " + ex.Message));
            }
        }

        /// <summary>
        /// Has no body; GatherData still calls it, so this step produces no file.
        /// </summary>
        public void GatherUserLogs()
        {
        }

        /// <summary>
        /// For each folder, writes a blank line, the full path and a dashed rule, then one row per
        /// file with name, ProductVersion, size in bytes, last write time and read-only flag. It
        /// then recurses, so the tree is listed depth first, each folder's files before its
        /// children. There is no catch, so an unreadable folder or file throws to the caller and
        /// ends the listing.
        /// </summary>
        public void doFolder(DirectoryInfo dirInfo, StreamWriter s)
        {
            s.WriteLine(" ");
            s.WriteLine(dirInfo.FullName);
            s.WriteLine("--------------------------------------------------------");
            foreach (FileInfo file in dirInfo.GetFiles())
            {
                // ProductVersion is null for files without version resources, and the
                // concatenation writes that as an empty field.
                FileVersionInfo myFileVersionInfo = FileVersionInfo.GetVersionInfo(file.FullName);
                s.WriteLine(file.Name + "," + myFileVersionInfo.ProductVersion + "," + file.Length + "," + file.LastWriteTime + "," + file.IsReadOnly.ToString());
            }

            foreach (DirectoryInfo subDir in dirInfo.GetDirectories())
            {
                doFolder(subDir, s);
            }
        }

        /// <summary>
        /// Each recursion level has its own catch, so a failure stops the rest of that folder, but
        /// the parent goes on with its next subfolder.
        /// </summary>
        private void copyDirectory(string sourceDirectoryPath, string targetDirectoryPath)
        {
            try
            {
                if (Directory.Exists(sourceDirectoryPath))
                {
                    // CreateDirectory also creates missing parents and does nothing if the folder
                    // already exists.
                    Directory.CreateDirectory(targetDirectoryPath);
                    foreach (string sourceFilePath in Directory.GetFiles(sourceDirectoryPath))
                    {
                        // The test is on the lower-cased path ending with no dot, so .exe, .dll,
                        // .jpg and .png files are skipped, and so is a name ending in "setupexe".
                        if (!sourceFilePath.ToLower().EndsWith("exe") && !sourceFilePath.ToLower().EndsWith("dll") && !sourceFilePath.ToLower().EndsWith("jpg") && !sourceFilePath.ToLower().EndsWith("png"))
                            File.Copy(sourceFilePath, Path.Combine(targetDirectoryPath, Path.GetFileName(sourceFilePath)));
                    }

                    foreach (string sourceDirectory in Directory.GetDirectories(sourceDirectoryPath))
                    {
                        // The match is on the whole lower-cased path, so if the source root's path
                        // contains "support" or "dictionaries", every subfolder is skipped. In the
                        // Phish layout TempDirectoryPath lies under AppDataPath\Support, so this
                        // skip keeps the copy out of its own output.
                        if (!sourceDirectory.ToLower().Contains("support") && !sourceDirectory.ToLower().Contains("dictionaries"))
                            copyDirectory(sourceDirectory, Path.Combine(targetDirectoryPath, Path.GetFileName(sourceDirectory)));
                    }
                }
                else
                {
                    this.MessageEvent("copyDirectory() failed. The source directory does not exist: " + sourceDirectoryPath);
                }
            }
            catch (Exception e)
            {
                this.MessageEvent(string.Format("Failed to copy directory. Source: {0} Destination: {1} Exception: {2}", sourceDirectoryPath, targetDirectoryPath, e.Message));
            }
        }

        public void GatherApplicationEventLog()
        {
            if (this.TempDirectoryPath.Length < 3)
            {
                this.MessageEvent("TempDirectoryPath not set.... no data gathered.");
                return;
            }

            try
            {
                this.MessageEvent("Gathering application event log...");
                EventLog eventLog = new EventLog();
                eventLog.Log = "Application";
                // Iterate through the events in the Application Log,
                using (TextWriter tw = new StreamWriter(Path.Combine(this.TempDirectoryPath, @"ApplicationEventLog.csv")))
                {
                    tw.WriteLine("Time Generated, Entry Type, Source, Category, Machine, Message");
                    // Entries enumerates the whole log and filters each entry by time, so a large
                    // log is scanned completely even when few rows are written.
                    foreach (EventLogEntry entry in eventLog.Entries)
                    {
                        // Keeps entries newer than the local time minus five days.
                        if (entry.TimeGenerated > DateTime.Now.AddDays(-5))
                        {
                            string output = entry.TimeGenerated.ToString("s") + "," + entry.EntryType.ToString().PadRight(15) + "," + entry.Source.PadRight(20) + "," + entry.Category + "," + entry.MachineName + "," + entry.Message;
                            // CR and LF become spaces so each entry stays on one line; EntryType
                            // and Source are padded to fixed widths.
                            tw.WriteLine(output.Replace('\n', ' ').Replace('\r', ' '));
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                this.MessageEvent("Failed to get application event log: " + ex.Message);
            }
        }

        public void GatherSystemEventLog()
        {
            if (this.TempDirectoryPath.Length < 3)
            {
                this.MessageEvent("TempDirectoryPath not set.... no data gathered.");
                return;
            }

            try
            {
                this.MessageEvent("Gathering system event log...");
                EventLog eventLog = new EventLog();
                // Uses the same layout and five-day window as the Application report.
                eventLog.Log = "System";
                // Iterate through the events in the System Log,
                using (TextWriter tw = new StreamWriter(Path.Combine(this.TempDirectoryPath, @"SystemEventLog.csv")))
                {
                    tw.WriteLine("Time Generated, Entry Type, Source, Category, Machine, Message");
                    foreach (EventLogEntry entry in eventLog.Entries)
                    {
                        if (entry.TimeGenerated > DateTime.Now.AddDays(-5))
                        {
                            string output = entry.TimeGenerated.ToString("s") + "," + entry.EntryType.ToString().PadRight(15) + "," + entry.Source.PadRight(20) + "," + entry.Category + "," + entry.MachineName + "," + entry.Message;
                            tw.WriteLine(output.Replace('\n', ' ').Replace('\r', ' '));
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                this.MessageEvent("Failed to get system event log: " + ex.Message);
            }
        }

        public void GatherSecurityEventLog()
        {
            if (this.TempDirectoryPath.Length < 3)
            {
                this.MessageEvent("TempDirectoryPath not set.... no data gathered.");
                return;
            }

            try
            {
                this.MessageEvent("Gathering security event log...");
                EventLog eventLog = new EventLog();
                // Reading the Security log generally needs administrator rights; a failure is
                // reported through the catch below.
                eventLog.Log = "Security";
                // Iterate through the events in the Security Log,
                using (TextWriter tw = new StreamWriter(Path.Combine(this.TempDirectoryPath, @"SecurityEventLog.csv")))
                {
                    tw.WriteLine("Time Generated, Entry Type, Source, Category, Machine, Message");
                    foreach (EventLogEntry entry in eventLog.Entries)
                    {
                        // Keeps only the last three days, against five for the Application and
                        // System logs.
                        if (entry.TimeGenerated > DateTime.Now.AddDays(-3))
                        {
                            string output = entry.TimeGenerated.ToString("s") + "," + entry.EntryType.ToString().PadRight(15) + "," + entry.Source.PadRight(20) + "," + entry.Category + "," + entry.MachineName + "," + entry.Message;
                            tw.WriteLine(output.Replace('\n', ' ').Replace('\r', ' '));
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                this.MessageEvent("Failed to get security event log: " + ex.Message);
            }
        }

        public void GatherMSInfoNfo()
        {
            if (this.TempDirectoryPath.Length < 3)
            {
                this.MessageEvent("TempDirectoryPath not set.... no data gathered.");
                return;
            }

            try
            {
                this.MessageEvent("Gathering system configuration...");
                this.MessageEvent("Please be patient, this may take a while...");

                // start /wait makes cmd itself wait for MSINFO32 to exit, so cmd's exit marks the
                // end of the nfo export; /categories +all requests every category.
                string myArgs = "/c start /wait MSINFO32.exe /nfo \"" + Path.Combine(this.TempDirectoryPath, "msinfo32.nfo") + "\" /categories +all";

                using Process proc = new Process();
                proc.StartInfo.FileName = @"cmd";
                proc.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
                proc.StartInfo.CreateNoWindow = true;
                proc.StartInfo.RedirectStandardOutput = true;
                proc.StartInfo.RedirectStandardError = true;
                // Redirecting output requires UseShellExecute set to false; with CreateNoWindow,
                // this keeps the console hidden.
                proc.StartInfo.UseShellExecute = false;
                proc.EnableRaisingEvents = true;
                proc.StartInfo.Arguments = myArgs;
                // After Start, the loop below polls HasExited and keeps this thread busy until
                // cmd, and with it msinfo32, has finished.
                proc.Start();

                // Wait for msinfo to finish before continuing
                while (!proc.HasExited)
                {
                };
            }
            catch (Exception ex)
            {
                this.MessageEvent("Failed to get MSInfo nfo: " + ex.Message);
            }
        }

        /// <summary>
        /// These are hooks for subclasses: both do nothing here, and the base GetInstallDir returns
        /// an empty string.
        /// </summary>
        public virtual void GatherRegistry()
        {
        }

        public virtual string GetInstallDir()
        {
            return string.Empty;
        }

        public virtual void GatherInstallDirDirectoryInfo()
        {
            if (this.TempDirectoryPath.Length < 3)
            {
                this.MessageEvent("TempDirectoryPath not set.... no data gathered.");
                return;
            }

            this.MessageEvent("Validating Installation...");
            try
            {
                // false overwrites any earlier InstallDir.csv instead of appending to it.
                using (StreamWriter sw = new StreamWriter(Path.Combine(this.TempDirectoryPath, "InstallDir.csv"), false))
                {
                    sw.WriteLine("Name,Version,Size,Modified,IsReadOnly");
                    // A null or empty InstallDir makes this constructor throw, which the catch
                    // reports; a missing folder throws later, from GetFiles inside doFolder.
                    DirectoryInfo di = new DirectoryInfo(this.InstallDir);
                    doFolder(di, sw);
                }
            }
            catch (Exception ex)
            {
                this.MessageEvent("Failed to get InstallDir folder information: " + ex.Message);
            }
        }
    }
}
