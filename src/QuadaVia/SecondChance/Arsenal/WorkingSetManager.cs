using System;
using System.Diagnostics;
using System.Threading;
using QuadaVia.SecondChance.Arsenal.Logging;

namespace QuadaVia.SecondChance.Arsenal
{
    /// <summary>
    /// Keeps the long-running helper's working set small: every few minutes it collects garbage
    /// and logs the working set.
    /// </summary>
    public class WorkingSetManager
    {
        private static readonly WorkingSetManager _instance = new WorkingSetManager();
        private Timer _timer;

        public static WorkingSetManager Instance => _instance;

        public void Start()
        {
            if (this._timer == null)
            {
                this._timer = new Timer(state =>
                {
                    GC.Collect();
                    GC.WaitForPendingFinalizers();
                    Logger.Instance.Intense("Working set {0} bytes", Process.GetCurrentProcess().WorkingSet64);
                }, null, TimeSpan.FromMinutes(1), TimeSpan.FromMinutes(5));
            }
        }
    }
}
