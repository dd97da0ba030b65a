namespace QuadaVia.SecondChance.Arsenal.Ammo
{
    using System;
    using System.Security.AccessControl;
    using System.Security.Principal;
    using System.Threading;

    using QuadaVia.SecondChance.Arsenal.Logging;

    /// <summary>
    /// Wraps a named system mutex that is acquired in the constructor and released in Dispose, for
    /// use in a using block across processes.
    /// </summary>
    public class ProcessLock : IDisposable
    {
        public bool _hasAcquired;

        public Mutex _mutex;

        private void InitMutex(string mutexName, bool useGlobal)
        {
            // The name ends up like "Global\{UCConfigMutex}". The Global prefix shares the mutex
            // across sessions, so a service and a user process contend for the same lock.
            string name = (useGlobal ? "Global" : "Local") + "\\{" + mutexName + "}";

            this._mutex = new Mutex(false, name);

            try
            {
                MutexAccessRule accessRule =
                    new MutexAccessRule(
                        new SecurityIdentifier(WellKnownSidType.WorldSid, null),
                        MutexRights.FullControl,
                        AccessControlType.Allow);

                MutexSecurity securitySettings = new MutexSecurity();
                securitySettings.AddAccessRule(accessRule);

                // Grants full access to everyone so that processes running under other accounts
                // can open the same mutex. A failure is only logged.
                this._mutex.SetAccessControl(securitySettings);
            }
            catch (Exception ex)
            {
                Logger.Instance.Message("Unable to set mutex security, {0}, ", ex.Message);
                if (ex.InnerException != null)
                {
                    Logger.Instance.Message("Additional info: {0}", ex.InnerException.Message);
                }
            }
        }

        public ProcessLock(int timeOutInMS, string mutexName, bool useGlobal)
        {
            this.InitMutex(mutexName, useGlobal);

            try
            {
                // -1 == infinite timeout
                if (timeOutInMS < 0)
                {
                    this._hasAcquired = this._mutex.WaitOne(Timeout.Infinite, false);
                }
                else
                {
                    this._hasAcquired = this._mutex.WaitOne(timeOutInMS, false);
                }

                if (!this._hasAcquired)
                {
                    // The exception propagates to the caller after the mutex handle has been
                    // created and not closed.
                    throw new TimeoutException("Timeout waiting for exclusive access on SingleInstance");
                }
            }
            catch (AbandonedMutexException)
            {
                // An abandoned mutex is still owned by this thread, so it is treated as acquired
                // and released in Dispose.
                this._hasAcquired = true;
            }
        }

        public void Dispose()
        {
            if (this._mutex != null)
            {
                if (this._hasAcquired)
                {
                    this._mutex.ReleaseMutex();
                }

                this._mutex.Close();
            }
        }
    }
}
