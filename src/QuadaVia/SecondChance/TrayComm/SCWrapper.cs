/*
 * Binds the native engine DLL and wraps the calls that bring it up and take it down. Initialize
 * loads the copy that matches the process bitness from the program's Drivers folder, so the
 * DllImport entry points used by Engage and DisEngage resolve to it. Under EngageLock, Engage
 * prepares the monitor, activates the driver and starts the monitoring thread, and it closes the
 * engine again if a later step fails. DisEngage signals the suspend event, reverses those steps
 * and clears the flags, so the next Initialize loads the DLL again. Static flags record how far
 * bring-up got.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading;
using QuadaVia.SecondChance.Arsenal;
using QuadaVia.SecondChance.Arsenal.Logging;

namespace QuadaVia.SecondChance.TrayComm
{
    public class SCWrapper
    {
        [DllImport("kernel32.dll")]
        public static extern UInt32 GetLastError();

        /// <summary>
        /// SetLastError lets the failure code be read after a failed load with
        /// Marshal.GetLastWin32Error.
        /// </summary>
        [DllImport("kernel32", SetLastError = true)]
        static extern IntPtr LoadLibrary(string lpFileName);

        /// <summary>
        /// Cdecl must match how the native exports are built, or the stack is unbalanced on 32-bit.
        /// Engage treats a return above zero as success.
        /// </summary>
        [DllImport("KB4CoreRsrc.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int PrepareSecondChanceMonitor([MarshalAs(UnmanagedType.LPWStr)]string exeFileLocation);

        [DllImport("KB4CoreRsrc.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int StartThreadMonitorNewProcesses();

        [DllImport("KB4CoreRsrc.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int CloseSecondChanceEngine();

        [DllImport("KB4CoreRsrc.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int ActivateSecondChanceDriver(
            int isEnable
        );

        [DllImport("KB4CoreRsrc.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int EngageMonitoringThread(
            int isEnable
        );

        /// <summary>
        /// Take a whole entry by ref, so the fixed-size struct is marshalled in and copied back
        /// after the call.
        /// </summary>
        [DllImport("KB4CoreRsrc.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int TerminateSuspendedProcess(
                         ref SecondChanceOutlookSuspendEntry suspEntry
        );

        [DllImport("KB4CoreRsrc.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int ResumeSuspendedProcess(
                         ref SecondChanceOutlookSuspendEntry suspEntry
        );

        /// <summary>
        /// Fills up to maxCount entries of the [Out] array and returns the count; the Outlook
        /// worker passes 1 for isFlush.
        /// </summary>
        [DllImport("KB4CoreRsrc.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int GetEntriesFromSecondChanceSuspendListMap(
                 [Out] SecondChanceOutlookSuspendEntry[] outbuffer,
                 int maxCount,
                 int isFlush
        );

        [DllImport("KB4CoreRsrc.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int ResetSecChanceOutlookSuspEvent();

        [DllImport("KB4CoreRsrc.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int SetSecChanceOutlookSuspEvent();

        /// <summary>
        /// The Outlook worker treats a negative return as a lapsed wait, and zero or more as the
        /// event being signalled.
        /// </summary>
        [DllImport("KB4CoreRsrc.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int WaitForSecChanceOutlookSuspEvent(
           int isresetSecChanceOutlookSuspEvent
        );

        /// <summary>
        /// Waits and fills the array in one call; the non-priv worker reads the return as a count,
        /// or as OPEN_MUTEX_FAILURE.
        /// </summary>
        [DllImport("KB4CoreRsrc.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int WaitAndGetResultsForIEChildProcSuspMap(
                 [Out] SecondChanceOutlookSuspendEntry[] outbuffer,
                 int maxCount
        );

        /// <summary>
        /// The same values as BaseRegistryEnum, kept here as static ints.
        /// </summary>
        public static int REGISTRY_HKEY_CLASSES_ANY = 0;
        public static int REGISTRY_HKEY_CLASSES_ROOT = 1;
        public static int REGISTRY_HKEY_CURRENT_USER = 2;
        public static int REGISTRY_HKEY_LOCAL_MACHINE = 3;
        public static int REGISTRY_HKEY_USERS = 4;

        /// <summary>
        /// Compared by the non-priv worker, which turns this result into a placeholder error entry
        /// for its subscribers.
        /// </summary>
        public static int OPEN_MUTEX_FAILURE = -2;                

        /// <summary>
        /// True once LoadLibrary has succeeded; DisEngage clears it so the next Initialize loads
        /// the DLL again.
        /// </summary>
        static bool IsInitialized = false;
        /// <summary>
        /// Set only when all three Engage steps pass; read and written under EngageLock in Engage
        /// and DisEngage.
        /// </summary>
        static bool IsDriverEngaged = false;

        static object EngageLock = new object();

        /// <summary>
        /// These two are set together in Engage and cleared separately in DisEngage, so each
        /// teardown step runs only while its own flag is still set.
        /// </summary>
        private static bool isDriverInitialized = false;
        private static bool isSecondChanceMonitorOnline = false;

        /// <summary>
        /// Loading the DLL first from the program's folder lets the later DllImport calls bind to this copy,
        /// chosen by process bitness.
        /// </summary>
        public static bool Initialize()
        {            
            if (!IsInitialized)
            {
                // Resolved against the program's own folder, whatever the current directory is.
                string libpath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Drivers/x64/Kb4CoreRsrc.dll");
                // A 32-bit process cannot load a 64-bit DLL, so the x32 copy replaces the default
                // x64 path.
                if (!Environment.Is64BitProcess)
                {
                    //We are running as a 32 bit process
                    libpath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Drivers/x32/KB4CoreRsrc.dll");
                }
                // Tries up to six times. The count is checked after each one-second sleep, and
                // count++ > 4 first holds on the sixth pass, when count is 5. A success also
                // sleeps one second before the loop ends.
                int count = 0;
                while (!IsInitialized)
                {
                    Logger.Instance.Message("Loading Library - {0}", libpath);
                    if (LoadLibrary(libpath) != IntPtr.Zero)
                    {
                        Logger.Instance.Message("Loaded");
                        IsInitialized = true;
                    }
                    else
                    {
                        int errorCode = Marshal.GetLastWin32Error();
                        Logger.Instance.Message("Load failed - {0}", errorCode);
                    }
                    Thread.Sleep(1000);
                    if (count++ > 4)
                    {
                        break;
                    }
                }
            }

            // After six failed tries this is false, and the caller gets no exception.
            return IsInitialized;            
        }

        public static bool Engage()
        {
            // Held for the whole sequence, so DisEngage cannot run partway through an Engage.
            lock (EngageLock)
            {
                // When already engaged, nothing is called and true is returned.
                if (!IsDriverEngaged)
                {
                    bool isMonitorPrepared = false;
                    // Each step runs only if the one before returned above zero. For example, if
                    // ActivateSecondChanceDriver returns 0, EngageMonitoringThread is never called
                    // and the prepared engine is closed below.
                    if (PrepareSecondChanceMonitor(MagicBag.GetInstallDir()) > 0)
                    {
                        Logger.Instance.Message("PrepareSecondChanceMonitor ok");
                        isMonitorPrepared = true;
                        if (ActivateSecondChanceDriver(1) > 0)
                        {
                            Logger.Instance.Message("ActivateSecondChanceMonitor ok");
                            if (EngageMonitoringThread(1) > 0)
                            {
                                Logger.Instance.Message("EngageMonitor ok");
                                isSecondChanceMonitorOnline = true;
                                isDriverInitialized = true;
                                IsDriverEngaged = true;
                            }
                            else
                            {
                                Logger.Instance.Error("EngageMonitoringThread failed...");
                            }
                        }
                        else
                        {
                            Logger.Instance.Error("ActivateSecondChanceDriver failed...");
                        }
                    }
                    else
                    {
                        Logger.Instance.Error("PrepareSecondChanceMonitor failed...");
                    }
                    // Undoes a successful prepare when a later step failed, so the next Engage
                    // starts again from PrepareSecondChanceMonitor.
                    if (!isSecondChanceMonitorOnline)
                    {
                        if (isMonitorPrepared)
                        {
                            CloseSecondChanceEngine();
                            isMonitorPrepared = false;
                        }
                    }
                }
            }
            // True only if all three steps succeeded, in this call or an earlier one.
            return IsDriverEngaged;
        }

        public static bool DisEngage()
        {
            lock (EngageLock)
            {
                Logger.Instance.Message("DisEngaging Second Chance");
                if (IsDriverEngaged)
                {
                    try
                    {
                        // Signalling the suspend event lets a worker blocked in
                        // WaitForSecChanceOutlookSuspEvent return before the engine is taken down.
                        SetSecChanceOutlookSuspEvent();
                        SetSecChanceOutlookSuspEvent();
                        // The reverse of Engage: the driver is turned off, then the monitoring
                        // thread is stopped, then the engine is closed.
                        if (isSecondChanceMonitorOnline)
                        {
                            ActivateSecondChanceDriver(0);
                            EngageMonitoringThread(0);
                            isSecondChanceMonitorOnline = false;
                        }
                        // Set by a successful Engage, so the engine is closed here.
                        if (isDriverInitialized)
                        {
                            CloseSecondChanceEngine();
                            isDriverInitialized = false;
                        }
                    }
                    catch (SEHException see)
                    {
                        //this is eaten - if there is an error, then we are already disengaged, which is what we are trying to do...
                        Logger.Instance.Message("SEH when closing driver. {0}", see.ErrorCode);
                    }
                    catch (Exception exception)
                    {
                        // Other exceptions are logged as errors, and teardown still counts as
                        // done.
                        Logger.Instance.Error(exception, "Exception when closing driver.");
                    }
                    // Cleared even when teardown threw, so a later Engage runs the full sequence
                    // again.
                    IsDriverEngaged = false;
                }
                // Cleared whether or not the driver was engaged, so the next Initialize calls
                // LoadLibrary again.
                IsInitialized = false;
            }
            // IsDriverEngaged is false on every normal exit from the lock, so this returns false.
            return IsDriverEngaged;
        }
    }
}
