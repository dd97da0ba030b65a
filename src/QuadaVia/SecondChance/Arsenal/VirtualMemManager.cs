using System;
using System.Diagnostics;
using System.Runtime;
using System.Threading;
using QuadaVia.SecondChance.Arsenal.Logging;

namespace QuadaVia.SecondChance.Arsenal
{
    /// <summary>
    /// Keeps the helper's address space from fragmenting: every few minutes it compacts the
    /// large object heap and logs the virtual memory size.
    /// </summary>
    public class VirtualMemManager
    {
        private static readonly VirtualMemManager _instance = new VirtualMemManager();
        private Timer _timer;

        public static VirtualMemManager Instance => _instance;

        public void Start()
        {
            if (this._timer == null)
            {
                this._timer = new Timer(state =>
                {
                    GCSettings.LargeObjectHeapCompactionMode = GCLargeObjectHeapCompactionMode.CompactOnce;
                    GC.Collect();
                    Logger.Instance.Intense("Virtual memory {0} bytes", Process.GetCurrentProcess().VirtualMemorySize64);
                }, null, TimeSpan.FromMinutes(2), TimeSpan.FromMinutes(10));
            }
        }
    }
}
