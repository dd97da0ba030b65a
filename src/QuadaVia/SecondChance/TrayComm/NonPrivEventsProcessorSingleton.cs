/*
 * Runs one background thread that blocks in the native engine until suspended child processes are
 * reported. Each pass copies up to 100 reported entries into a batch and raises
 * OnNonPrivEventsProcessorActionEvent with that batch. Initialize must run before StartController
 * or StopController has any effect. Those two share _threadLock and the
 * _isContinueEventsProcessorMonitor flag, which the worker rereads only after each native wait
 * returns. A native mutex failure becomes a single placeholder entry, and exceptions inside a pass
 * are logged while the loop goes on.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using QuadaVia.SecondChance.Arsenal;
using QuadaVia.SecondChance.Arsenal.Logging;

namespace QuadaVia.SecondChance.TrayComm
{
    public delegate void OnNonPrivEventsProcessorEventHandler(object sender, EventsProcessorEventArgs e);

    public class NonPrivEventsProcessorSingleton
    {
        /// <summary>
        /// Created when the type is first used; the private constructor keeps this the only
        /// instance.
        /// </summary>
        private static NonPrivEventsProcessorSingleton _instance = new NonPrivEventsProcessorSingleton();

        private NonPrivEventsProcessorSingleton()
        {
        }

        public static NonPrivEventsProcessorSingleton Instance
        {
            get
            {
                return _instance;
            }
        }

        private object _threadLock = new object();
        private AutoResetEvent[] _events = new AutoResetEvent[2] { new AutoResetEvent(false), new AutoResetEvent(false) };
        private bool _isInitialized = false;
        /// <summary>
        /// True from StartController until StopController; DoWork reads it without the lock, as its
        /// loop condition.
        /// </summary>
        private bool _isContinueEventsProcessorMonitor = false;
        private Thread _nonPrivEventsProcessorControllerThread;
        private const int SHUTDOWN_REQUEST_EVENT_ID = 0;
        private const int DOWNLOAD_REQUEST_EVENT_ID = 1;

        public event OnNonPrivEventsProcessorEventHandler OnNonPrivEventsProcessorActionEvent;
        protected void NonPrivEventsProcessorActionEvent(EventsProcessorEventArgs e)
        {
            // Throws NullReferenceException when nothing is subscribed; inside DoWork the catch
            // logs it and the batch stays to be raised with the next results.
            OnNonPrivEventsProcessorActionEvent(this, e);
        }

        /// <summary>
        /// Only enables StartController and StopController; nothing in this class clears
        /// _isInitialized again.
        /// </summary>
        public void Initialize()
        {
            _isInitialized = true;
        }

        public void WakeupAndDownload()
        {
            _events[DOWNLOAD_REQUEST_EVENT_ID].Set();
        }

        /******************************************************************************
         * StartController -- start the controller thread
         */
        public void StartController()
        {
            // The lock keeps two concurrent StartController calls from both seeing the flag false
            // and starting two workers.
            lock (_threadLock)
            {
                if (_isInitialized)
                {
                    // A call made while a worker is running does nothing, so at most one thread
                    // starts per start and stop cycle.
                    if (!_isContinueEventsProcessorMonitor)
                    {
                        _isContinueEventsProcessorMonitor = true;

                        _nonPrivEventsProcessorControllerThread = new Thread(new ThreadStart(DoWork));
                        // The apartment state has to be chosen before Start is called; the thread
                        // then runs DoWork in an STA.
                        _nonPrivEventsProcessorControllerThread.SetApartmentState(ApartmentState.STA);
                        // As a background thread it does not keep the process alive at exit, even
                        // while it is blocked in the native wait.
                        _nonPrivEventsProcessorControllerThread.IsBackground = true;
                        _nonPrivEventsProcessorControllerThread.Priority = ThreadPriority.Normal;
                        _nonPrivEventsProcessorControllerThread.Name = "IE_EventsMonitor";
                        _nonPrivEventsProcessorControllerThread.Start();
                        Logger.Instance.Message("Thread Started, IE_EventsMonitor");
                    }
                }
            }
        }

        /******************************************************************************
         * StopController -- tell the controller thread to stop
         */
        public void StopController()
        {
            lock (_threadLock)
            {
                if (_isInitialized)
                {
                    if (_isContinueEventsProcessorMonitor)
                    {
                        // Only clears the flag; the worker leaves once its current native wait
                        // returns and it rechecks the loop condition.
                        _isContinueEventsProcessorMonitor = false;
                        Logger.Instance.Message("Stopping IE Event Controller");
                    }
                }
            }
        }

        /******************************************************************************
         * DoWork -- the thread entry point.  Wait for suspended child processes reported
         * by the native engine and raise an event with them.
         */
        private void DoWork()
        {
            // Reused on every pass; the [Out] array is marshalled back after each call, with at
            // most entries.Length results written into it.
            SecondChanceOutlookSuspendEntry[] entries = new SecondChanceOutlookSuspendEntry[100];
            // The batch for subscribers; EventsProcessorEventArgs copies it, so clearing it after
            // the raise leaves their copy intact.
            List<SecondChanceOutlookSuspendEntry> suspendList = new List<SecondChanceOutlookSuspendEntry>();
            // A worker replaced by a later StartController leaves once its wait returns.
            while (_isContinueEventsProcessorMonitor && _nonPrivEventsProcessorControllerThread == Thread.CurrentThread)
            {
                try
                {
                    // Blocks until the native side reports. The return is read as a count of
                    // entries written, and OPEN_MUTEX_FAILURE (-2) is handled apart.
                    int outResultCount = SCWrapper.WaitAndGetResultsForIEChildProcSuspMap(entries, entries.Length);
                    // On -2 only the placeholder is added. Any other negative return copies
                    // nothing, because the for loop below never runs.
                    if(outResultCount == SCWrapper.OPEN_MUTEX_FAILURE)
                    {
                        // report the failure to the listeners as an error entry
                        suspendList.Add(new SecondChanceOutlookSuspendEntry()
                        {
                            LoggedInUserName = "IE Error",
                            OutlookProcessID = -1,
                            ParentProcessName = string.Empty,
                            ProcesID = -1,
                            ParentProcID = -1,
                            ProcessName = "IE Issue"
                        });
                    }
                    else
                    {
                        if (outResultCount > 0)
                        {
                            Logger.Instance.Message("AutoBlock received {0} events from CgkWrapper.", outResultCount);
                        }
                        // Both bounds apply: a return of 3 copies entries 0 to 2, while a return
                        // of 150 copies only 100, the array's length.
                        for (int i = 0; i < outResultCount && i < entries.Length; i++)
                        {
                            suspendList.Add(entries[i]);
                        }
                    }                  

                    if (suspendList.Count() > 0)
                    {
                        // The logged number is this pass's return, which can be -2 for the
                        // placeholder, or smaller than the batch when leftover entries remain.
                        Logger.Instance.Message("Added {0} SecondChanceOutlookSuspendEntryEventArgs", outResultCount);
                        NonPrivEventsProcessorActionEvent(new EventsProcessorEventArgs(suspendList));
                        suspendList.Clear();
                    }
                }
                catch (Exception exception)
                {
                    // After logging, the loop goes straight back into the next native wait.
                    Logger.Instance.Error(exception, "Error in Suspended Processes Thread: ");
                }                
            }
            // Reached once the flag is cleared, or once this thread is no longer the stored
            // worker.
            Logger.Instance.Message("Suspended Processes thread exiting");
        }
    }
}
