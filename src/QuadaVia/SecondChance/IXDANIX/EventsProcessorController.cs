/*
 * Collects suspended-process entries from two singleton event sources into a shared list and hands
 * them one at a time to subscribers of OnEventProcessorPromptEvent on a dedicated background STA
 * thread. Initialize must run before StartController, which otherwise starts no thread. Both
 * source handlers append under syncLock and signal the wakeup event. The worker copies and clears
 * the list under the same lock, raises one prompt per entry outside the lock, then waits on the
 * shutdown and wakeup events with a ten-second timeout. StopController sets the shutdown flag and
 * event, then joins or aborts the thread.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using QuadaVia.SecondChance.Arsenal.Configuration;
using QuadaVia.SecondChance.Arsenal.Logging;
using QuadaVia.SecondChance.TrayComm;

namespace QuadaVia.SecondChance.IXDANIX
{
    public class EventsProcessorController
    {
        public event OnEventProcessorPromptEventHandler OnEventProcessorPromptEvent;
        public IXDANIXConfig Config { get; set; }
        public List<SecondChanceOutlookSuspendEntry> scSuspendedOutlookEntryList { get; set; }

        private bool _isShutdown = false;
        private bool _isInitialized = false;
        /// <summary>
        /// Index 0 is the shutdown signal and index 1 the wakeup signal, matching the constants
        /// below, because WaitAny returns the index of the handle that fired; auto-reset means each
        /// Set releases one wait.
        /// </summary>
        private AutoResetEvent[] _events = new AutoResetEvent[2] { new AutoResetEvent(false), new AutoResetEvent(false) };
        /// <summary>
        /// Guards scSuspendedOutlookEntryList between the source event handlers and the worker
        /// thread's copy-and-clear.
        /// </summary>
        private object syncLock = new object();
        private Thread _EventProcessorControllerThread;
        private const int SHUTDOWN_REQUEST_EVENT_ID = 0;
        private const int WAKEUP_REQUEST_EVENT_ID = 1;

        public EventsProcessorController()
        {
        }

        /// <summary>
        /// Called from the worker thread, so subscribers run there; an exception from a handler is
        /// caught and logged by the per-item catch in DoWork.
        /// </summary>
        protected void EventProcessorPromptEvent(EventProcessorPromptEventArgs e)
        {
            OnEventProcessorPromptEvent(this, e);
        }

        /// <summary>
        /// Creates the queue and subscribes to both singletons before setting _isInitialized, which
        /// StartController checks.
        /// </summary>
        public void Initialize()
        {
            scSuspendedOutlookEntryList = new List<SecondChanceOutlookSuspendEntry>();
            EventsProcessorSingleton.Instance.OnEventsProcessorActionEvent += new OnEventsProcessorEventHandler(Instance_OnEventsProcessorActionEvent);
            NonPrivEventsProcessorSingleton.Instance.OnNonPrivEventsProcessorActionEvent += new OnNonPrivEventsProcessorEventHandler(Instance_OnNonPrivEventsProcessorActionEvent);
            _isInitialized = true;
        }

        /// <summary>
        /// Appends the delivered batch and signals the worker; holding the lock keeps the append
        /// from interleaving with the worker's copy-and-clear, and failures are logged rather than
        /// passed back to the event source.
        /// </summary>
        private void Instance_OnNonPrivEventsProcessorActionEvent(object sender, EventsProcessorEventArgs e)
        {
            lock (syncLock)
            {
                try
                {
                    scSuspendedOutlookEntryList.AddRange(e.SuspendedProcessesList);
                    WakeupAndProcess();
                }
                catch (Exception ex)
                {
                    Logger.Instance.Error(ex, "Error adding NonPrivEvents Actions, count={0}", e.SuspendedProcessesList.Count());
                }
            }
        }

        /// <summary>
        /// Same as the non-privileged handler but for the other source; both feed the one list.
        /// </summary>
        private void Instance_OnEventsProcessorActionEvent(object sender, EventsProcessorEventArgs e)
        {
            lock (syncLock)
            {
                try
                {
                    scSuspendedOutlookEntryList.AddRange(e.SuspendedProcessesList);
                    WakeupAndProcess();
                }
                catch (Exception ex)
                {
                    Logger.Instance.Error(ex, "Error adding Events Processor Actions, count={0}", e.SuspendedProcessesList.Count());
                }
            }
        }

        /// <summary>
        /// Only signals; several Sets before the worker waits collapse into one wakeup, which is
        /// enough because each pass drains the whole list.
        /// </summary>
        public void WakeupAndProcess()
        {
            _events[WAKEUP_REQUEST_EVENT_ID].Set();
        }

        /// <summary>
        /// Does nothing when Initialize has not run; the thread is STA so prompt handlers run in
        /// that apartment, and background so it does not keep the process alive.
        /// </summary>
        public void StartController()
        {
            if (_isInitialized)
            {
                _EventProcessorControllerThread = new Thread(new ThreadStart(DoWork));
                _EventProcessorControllerThread.SetApartmentState(ApartmentState.STA);
                _EventProcessorControllerThread.IsBackground = true;
                _EventProcessorControllerThread.Priority = ThreadPriority.Normal;
                _EventProcessorControllerThread.Name = "EventsProcessorController";
                _EventProcessorControllerThread.Start();
                Logger.Instance.Message("Thread Started, EventsProcessorController");
            }
        }

        /// <summary>
        /// The flag stops the item loop mid-batch and the event ends a pending wait; after 3000 ms
        /// without a join the thread is aborted, and entries not yet prompted are lost.
        /// </summary>
        public void StopController()
        {
            Logger.Instance.Message("Stopping EventsProcessor Controller");
            if (_EventProcessorControllerThread != null && _EventProcessorControllerThread.ThreadState != System.Threading.ThreadState.Stopped)
            {
                _isShutdown = true;
                _events[SHUTDOWN_REQUEST_EVENT_ID].Set();
                if (_EventProcessorControllerThread.Join(3000))
                    Logger.Instance.Message("Successful join of EventsProcessorController");
                else
                {
                    try
                    {
                        _EventProcessorControllerThread.Abort();
                        Logger.Instance.Message("Aborted join of EventsProcessorController");
                    }
                    catch (Exception ex)
                    {
                        Logger.Instance.Error(ex, "EventsProcessorController Shutdown Error");
                    }
                }
            }
        }

        /// <summary>
        /// Each pass drains the list, dispatches it, then waits: a wakeup returns 1 and a 10-second
        /// timeout returns WaitTimeout, both of which loop; shutdown returns 0 and ends the loop.
        /// </summary>
        private void DoWork()
        {
            int eventId = 0;
            int timeout = 10;
            do
            {
                // This count is read outside the lock only to decide whether to drain; the copy
                // itself happens under the lock.
                if (scSuspendedOutlookEntryList.Count() > 0)
                {
                    try
                    {
                        List<SecondChanceOutlookSuspendEntry> toProcessList = new List<SecondChanceOutlookSuspendEntry>();

                        // Copying and clearing together means entries arriving during dispatch
                        // land in the emptied list for the next pass, and handlers run without
                        // holding the lock.
                        lock (syncLock)
                        {
                            toProcessList.AddRange(scSuspendedOutlookEntryList);
                            scSuspendedOutlookEntryList.Clear();
                            Logger.Instance.Message("DoWork - Process {0} EventsProcessor data", toProcessList.Count());
                        }

                        // Process all suspend items in the list
                        foreach (var item in toProcessList)
                        {
                            // Entries left after a shutdown request are dropped.
                            if (_isShutdown)
                                break;
                            // A per-item catch keeps one failing prompt from stopping the rest of
                            // the batch.
                            try
                            {
                                Logger.Instance.Intense("--> SC Prompt PROCESS: [{0}] | TSTAMP : {1}\n", item.ProcessName, item.TimeStamp);
                                EventProcessorPromptEvent(new EventProcessorPromptEventArgs(item));
                            }
                            catch
                            {
                                Logger.Instance.Error("SC prompt not raised for {0}/{1}", item.ProcessName, item.ParentProcessName);
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        Logger.Instance.Error(ex, "Error in EventsProcessor Thread: ");
                    }
                }

                // Checked before waiting so a shutdown requested during dispatch exits without
                // sitting through the timeout.
                if (_isShutdown) break;

                // TimeSpan(days, hours, minutes, seconds), so the wait is 10 seconds.
                eventId = WaitHandle.WaitAny(_events, new TimeSpan(0, 0, 0, timeout), false);
            } while (eventId == WaitHandle.WaitTimeout || eventId == WAKEUP_REQUEST_EVENT_ID);

            Logger.Instance.Message("Events Processor thread exiting");
        }
    }

    public delegate void OnEventProcessorPromptEventHandler(object sender, EventProcessorPromptEventArgs e);

    /// <summary>
    /// Carries one suspended entry to prompt subscribers.
    /// </summary>
    public class EventProcessorPromptEventArgs : EventArgs
    {
        private SecondChanceOutlookSuspendEntry _SecondChanceSuspendEntry;

        public EventProcessorPromptEventArgs(SecondChanceOutlookSuspendEntry secondChanceSuspendedEntry)
        {
            this._SecondChanceSuspendEntry = secondChanceSuspendedEntry;
        }

        public SecondChanceOutlookSuspendEntry SecondChanceSuspendedEntry
        {
            get { return _SecondChanceSuspendEntry; }
            set { _SecondChanceSuspendEntry = value; }
        }
    }
}
