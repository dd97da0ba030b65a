/*
 * Installs the 32 and 64 bit Visual C++ 14.0 runtimes when the registry shows them missing and
 * their installers are present in the install directory. Detection reads the Installed value under
 * the VisualStudio 14.0 Runtimes key for each architecture. Each installer runs silently as a
 * child process. The caller's thread waits on a shared event that the process's Exited handler
 * sets, and a handler-set flag records success. If an installer does not report success, the
 * registry is polled for up to about five minutes before the next step.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using QuadaVia.SecondChance.Arsenal.Logging;
using Microsoft.Win32;
using System.Security.AccessControl;


namespace QuadaVia.SecondChance.Arsenal.Ammo
{
    public class VCRedistHelper
    {
        /// <summary>
        /// One auto-reset event shared by both installs: the Exited handlers set it, and each wait
        /// consumes it, so the x86 and x64 runs have to happen one after the other.
        /// </summary>
        static AutoResetEvent[] _installDoneEvents = new AutoResetEvent[] { new AutoResetEvent(false) };
        /// <summary>
        /// Set by the Exited handlers and read after each wait. It is shared, so it must be cleared
        /// before a second install to keep the first result from carrying over.
        /// </summary>
        static Boolean _isSuccess = false;

        /// <summary>
        /// Reports whether the x86 runtime is registered. On a 64 bit OS it reads the Wow6432Node
        /// copy of the key, and on a 32 bit OS the plain path. A missing key or value, or any read
        /// error, gives false.
        /// </summary>
        private static  Boolean IsVCRedist32Installed()
        {
            Boolean result = false;

            RegistryKey baseKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Default);
            String redistKey = @"Software\Wow6432Node\Microsoft\VisualStudio\14.0\VC\Runtimes";

            if (!Environment.Is64BitOperatingSystem)
            {
                redistKey = @"Software\Microsoft\VisualStudio\14.0\VC\Runtimes";
            }

            Logger.Instance.Message("Redistkey={0}", redistKey);
            
            try
            {
                // The key is opened read-only. If access is refused, the exception is logged and
                // the runtime is reported as not installed, which leads to a reinstall attempt.
                using (baseKey)
                using (RegistryKey vcredistKey = baseKey.OpenSubKey(redistKey, RegistryKeyPermissionCheck.ReadSubTree, RegistryRights.ReadKey))
                {
                    if (vcredistKey != null)
                    {
                        try
                        {
                            RegistryKey x86Key = vcredistKey.OpenSubKey("x86");

                            if (x86Key != null)
                            {
                                // The Installed value counts only if its string form is exactly
                                // "1"; a DWORD 1 converts to that string.
                                Object data = x86Key.GetValue("Installed");
                                if (data != null)
                                {
                                    if (data.ToString() == "1")
                                    {
                                        result = true;
                                    }
                                }
                                x86Key.Close();
                            }
                        }
                        catch (Exception ex)
                        {
                            Logger.Instance.Error(ex, "Error retieving/setting InstallDir");
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Instance.Error(ex, "Error in reviewing 32bit vcredist key.");
            }
            return result;
        }


        /// <summary>
        /// Reports whether the x64 runtime is registered, reading the x64 subkey under the
        /// non-Wow6432Node path. A missing key or value gives false.
        /// </summary>
        private static Boolean IsVCRedist64Installed()
        {
            Boolean result = false;

            using (RegistryKey baseKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Default))
            using (RegistryKey vcredistKey = baseKey.OpenSubKey(@"Software\Microsoft\VisualStudio\14.0\VC\Runtimes", RegistryKeyPermissionCheck.ReadSubTree, RegistryRights.ReadKey))
            {
                if (vcredistKey != null)
                {
                    try
                    {
                        RegistryKey x64Key = vcredistKey.OpenSubKey("x64");

                        if (x64Key != null)
                        {
                            Object data = x64Key.GetValue("Installed");
                            if (data != null)
                            {
                                if (data.ToString() == "1")
                                {
                                    result = true;
                                }
                            }
                            x64Key.Close();
                        }
                    }
                    catch (Exception ex)
                    {
                        Logger.Instance.Error(ex, "Error retieving/setting InstallDir");
                    }
                }
            }
            return result;
        }


        /// <summary>
        /// Checks both runtimes, then runs the x86 installer, then the x64 installer, each only
        /// when needed. If the x86 runtime is still missing after its installer and the polling,
        /// the method returns without attempting x64.
        /// </summary>
        public static void InstallVCRedistIfNeeded()
        {

            Logger.Instance.Message("Verifying VCRedist Installation for {0} = 64 bit {1}", Environment.OSVersion, Environment.Is64BitOperatingSystem);

            Boolean is32Installed = false;
            Boolean is64Installed = false;

            if (Environment.Is64BitOperatingSystem)
            {
                is32Installed = IsVCRedist32Installed();
                is64Installed = IsVCRedist64Installed();
            }
            else
            {
                // A 32 bit OS cannot take the x64 runtime, so it is treated as already present and
                // only x86 is considered.
                is64Installed = true;
                is32Installed = IsVCRedist32Installed();
            }

            // The x86 step runs only when the runtime is missing and vc_redist.x86.exe exists in
            // the install directory; otherwise nothing is run and the x64 step follows.
            if ((!is32Installed)  && File.Exists(Path.Combine(MagicBag.GetInstallDir(), "vc_redist.x86.exe")))
            {
                Logger.Instance.Message("VCRedist x86 install started.");
                Process px86 = new Process();
                // The installer is started by bare file name with shell execute off, so it must be
                // locatable from the process's own search locations. The arguments ask for a
                // silent install with no reboot.
                ProcessStartInfo px86StartInfo = new ProcessStartInfo("vc_redist.x86.exe");
                px86StartInfo.CreateNoWindow = true;
                px86StartInfo.Arguments = "/install /quiet /norestart";
                px86StartInfo.LoadUserProfile = false;
                px86StartInfo.UseShellExecute = false;
                px86.StartInfo = px86StartInfo;
                px86.EnableRaisingEvents = true;
                px86.Exited += new EventHandler(Px86_Exited);
                px86.Start();

                Int32 timeout = 0;
                do
                {
                    // The loop polls in 5 second steps until the Exited handler sets the event,
                    // with no overall limit.
                    timeout = WaitHandle.WaitAny(_installDoneEvents, new TimeSpan(0, 0, 0, 5, 0), false);
                }
                while (timeout == WaitHandle.WaitTimeout);
                px86.Dispose();

                // With no success from the handler, the registry is polled once a second. Because
                // WaitAny returned index 0, timeout starts at 0, so the loop checks at most 301
                // times, or about five minutes.
                if (!_isSuccess)
                {
                    Boolean x86Installed = false;
                    do
                    {
                        if (IsVCRedist32Installed())
                        {
                            x86Installed = true;
                            break;
                        }
                        Thread.Sleep(1000);
                        timeout++;
                    }
                    while (timeout <= 300);
                    if (!x86Installed)
                    {
                        // Leaves without logging completion and skips the x64 step entirely.
                        return;
                    }
                }
                Logger.Instance.Message("VCRedist x86 install complete.");
            }

            if (!is64Installed)
            {
                // Clears the flag left by the x86 run so that only the x64 installer's own exit
                // code counts.
                _isSuccess = false;
                if (File.Exists(Path.Combine(MagicBag.GetInstallDir(), "vc_redist.x64.exe")))
                {
                    Logger.Instance.Message("VCRedist x64 install started.");

                    Process px64 = new Process();
                    ProcessStartInfo px64StartInfo = new ProcessStartInfo("vc_redist.x64.exe");
                    px64StartInfo.CreateNoWindow = true;
                    px64StartInfo.Arguments = "/install /quiet /norestart";
                    px64StartInfo.LoadUserProfile = false;
                    px64StartInfo.UseShellExecute = false;
                    px64.StartInfo = px64StartInfo;
                    px64.EnableRaisingEvents = true;
                    px64.Exited += new EventHandler(Px64_Exited);
                    px64.Start();
                    int timeout = 0;
                    do
                    {
                        timeout = WaitHandle.WaitAny(_installDoneEvents, new TimeSpan(0, 0, 0, 5, 0), false);
                    }
                    while (timeout == WaitHandle.WaitTimeout);
                    px64.Dispose();
                    // Same polling fallback as for x86. Unlike the x86 step, the method goes on to
                    // log completion whether or not the runtime was found.
                    if (!_isSuccess)
                    {
                        do
                        {
                            is64Installed = IsVCRedist64Installed();
                            if (is64Installed)
                            {
                                break;
                            }
                            Thread.Sleep(1000);
                            timeout++;
                        }
                        while (timeout <= 300);
                    }

                    Logger.Instance.Message("VCRedist x64 install complete.");
                }
            }
        }

        /// <summary>
        /// Runs when the x64 installer exits. It logs the exit code, waits one second, marks
        /// success for exit code 0 or 1638, and always sets the event, so the waiting loop ends
        /// whatever the result.
        /// </summary>
        private static void Px64_Exited(Object sender, System.EventArgs e)
        {
            Process p = (Process)sender;
            Logger.Instance.Message("x64 exit code = {0}", p.ExitCode);
            Thread.Sleep(1000);
            // Any other exit code leaves the flag false, which sends the caller into registry
            // polling.
            if ((p.ExitCode == 0) || (p.ExitCode == 1638))
            {
                _isSuccess = true;
            }
            _installDoneEvents[0].Set();
        }

        /// <summary>
        /// x86 twin of Px64_Exited, with the same success codes and the same event.
        /// </summary>
        private static void Px86_Exited(Object sender, System.EventArgs e)
        {
            Process p = (Process)sender;
            Logger.Instance.Message("x86 exit code = {0}", p.ExitCode);
            Thread.Sleep(1000);
            if ((p.ExitCode == 0) || (p.ExitCode == 1638))
            {
                _isSuccess = true;
            }
            _installDoneEvents[0].Set();
        }
    }
}
