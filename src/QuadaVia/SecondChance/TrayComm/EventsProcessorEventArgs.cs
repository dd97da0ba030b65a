/*
 * Event data that carries one batch of suspended-process entries to the subscribers of the
 * processor singletons.
 */
using QuadaVia.SecondChance.Arsenal;
using QuadaVia.SecondChance.Arsenal.Logging;
using System;
using System.Collections.Generic;

namespace QuadaVia.SecondChance.TrayComm
{
    public class EventsProcessorEventArgs : EventArgs
    {        
        private List<SecondChanceOutlookSuspendEntry> _SuspendedProcessesList = new List<SecondChanceOutlookSuspendEntry>();
        public EventsProcessorEventArgs(List<SecondChanceOutlookSuspendEntry> suspendedProcessesList)
        {
            // The entries are copied, so the sender can clear and reuse its own list once the
            // event is raised, and the subscribers keep theirs.
            _SuspendedProcessesList.AddRange(suspendedProcessesList);
        }

        public List<SecondChanceOutlookSuspendEntry> SuspendedProcessesList
        {
            get { return _SuspendedProcessesList; }
            set { _SuspendedProcessesList = value; }
        }
    }
}
