using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using QuadaVia.SecondChance.Arsenal.Logging;

namespace QuadaVia.SecondChance.TrayComm
{
    public delegate void OnEventsProcessorEventHandler(object sender, EventsProcessorEventArgs e);

    public class EventsProcessorSingleton
    {
        private static EventsProcessorSingleton _instance = new EventsProcessorSingleton();

        private EventsProcessorSingleton()
        {
        }

        public static EventsProcessorSingleton Instance
        {
            get
            {
                return _instance;
            }
        }

        private object _threadLock = new object();
        /// <summary>
        /// Only DOWNLOAD_REQUEST_EVENT_ID is ever set in this class and no code here waits on
        /// either event.
        /// </summary>
        private AutoResetEvent[] _events = new AutoResetEvent[2] { new AutoResetEvent(false), new AutoResetEvent(false) };
        private bool _isInitialized = false;
        private bool _isContinueEventsProcessorMonitor = false;
        private Thread _eventsProcessorControllerThread;
        private const int SHUTDOWN_REQUEST_EVENT_ID = 0;
        private const int DOWNLOAD_REQUEST_EVENT_ID = 1;

        public event OnEventsProcessorEventHandler OnEventsProcessorActionEvent;
        protected void EventsProcessorActionEvent(EventsProcessorEventArgs e)
        {
            // Throws NullReferenceException when nothing is subscribed; inside DoWork the catch
            // logs it and the batch stays to be raised at the next wakeup.
            OnEventsProcessorActionEvent(this, e);
        }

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
            lock (_threadLock)
            {
                if (_isInitialized)
                {
                    if (!_isContinueEventsProcessorMonitor)
                    {
                        // A new thread is created only when the flag was off, so repeated calls
                        // never start a second worker.
                        _isContinueEventsProcessorMonitor = true;

                        _eventsProcessorControllerThread = new Thread(new ThreadStart(DoWork));
                        // STA must be set before Start; setting it on a running thread throws.
                        _eventsProcessorControllerThread.SetApartmentState(ApartmentState.STA);
                        _eventsProcessorControllerThread.IsBackground = true;
                        _eventsProcessorControllerThread.Priority = ThreadPriority.Normal;
                        _eventsProcessorControllerThread.Name = "OutlookEventsMonitorSingleton";
                        _eventsProcessorControllerThread.Start();
                        Logger.Instance.Message("Thread Started, Outlook Events Monitor Singleton");
                    }
                }
            }
        }

        /******************************************************************************
         * StopController -- tell the controller thread to stop and set the suspend event to wake it
         */
        public void StopController()
        {
            lock (_threadLock)
            {
                if (_isInitialized)
                {
                    if (_isContinueEventsProcessorMonitor)
                    {
                        _isContinueEventsProcessorMonitor = false;
                        // Clearing the flag before setting the event means a woken worker sees the
                        // flag off and leaves its loop. This first call is outside the try, so if
                        // it throws, the exception reaches the caller.
                        SCWrapper.SetSecChanceOutlookSuspEvent();
                        Logger.Instance.Message("Stopping Suspend Event Controller");
                        try
                        {
                            SCWrapper.SetSecChanceOutlookSuspEvent();
                            Logger.Instance.Message("AutoBlockEvent Set");
                        }
                        catch (Exception exception)
                        {
                            Logger.Instance.Error(exception, "Error sending SCWrapper.SetSecondChanceSuspendEvent");
                        }
                    }
                }
            }
        }

        /******************************************************************************
         * DoWork -- the thread entry point.  Wait for the suspend event, collect the
         * suspended entries and raise an event with them.
         *
         * A negative wait result means the wait lapsed without an event.
         */
        private void DoWork()
        {
            List<SecondChanceOutlookSuspendEntry> suspendList = new List<SecondChanceOutlookSuspendEntry>();
            // A worker replaced by a later StartController leaves once its wait returns.
            while (_isContinueEventsProcessorMonitor && _eventsProcessorControllerThread == Thread.CurrentThread)
            {
                try
                {
                    // The argument 0 asks the native side not to reset the event itself; it is
                    // reset before the entries are read.
                    long result = SCWrapper.WaitForSecChanceOutlookSuspEvent(0);
                    if (result >= 0)
                    {
                        // A new 1000-slot buffer on every wakeup. With isFlush set to 1, the
                        // native list map is emptied as it is read.
                        SecondChanceOutlookSuspendEntry[] outlookProcessList = new SecondChanceOutlookSuspendEntry[1000];

                        // The reset comes before the read, so an event signalled during the read
                        // stays set and its entries are read on the next pass.
                        SCWrapper.ResetSecChanceOutlookSuspEvent();
                        int retvalue = SCWrapper.GetEntriesFromSecondChanceSuspendListMap(outlookProcessList, outlookProcessList.Length, 1);

                        if (retvalue > 0)
                        {
                            Logger.Instance.Message("AutoBlock received {0} events from CgkWrapper.", retvalue);
                        }
                        // Also capped at the buffer length, so an oversized count cannot index
                        // past 1000 slots.
                        for (int i = 0; i < retvalue && i < outlookProcessList.Length; i++)
                        {
                            suspendList.Add(outlookProcessList[i]);
                        }

                        if (suspendList.Count() > 0)
                        {
                            Logger.Instance.Message("Added {0} SecondChanceOutlookSuspendEntryEventArgs", retvalue);
                            EventsProcessorActionEvent(new EventsProcessorEventArgs(suspendList));
                            // Cleared only after a raise succeeds; if a handler throws, the batch
                            // stays and is raised again later.
                            suspendList.Clear();
                        }
                    }
                    else
                    {
                        Logger.Instance.Message("SIXTY SECONDS HAS LAPSED ... [result={0}] \n", result);
                    }
                }
                catch (Exception exception)
                {
                    Logger.Instance.Error(exception, "Error in Suspended Processes Thread: ");
                }
            }
            Logger.Instance.Message("Suspended Processes thread exiting");
        }
    }
}
