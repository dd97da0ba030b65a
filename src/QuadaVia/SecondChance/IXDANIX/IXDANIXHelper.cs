/*
 * Hosts a hidden background agent. Load prepares config, logging and memory managers, writes the
 * assembly version into config, and waits until the network is up or a shutdown is signalled. It
 * then registers again when the registry license key differs from the stored one, schedules the
 * first update check and starts a service thread. That thread starts two workers: KeepItUp runs a
 * daily check-in and auto-update checks, and ends when no kb4scsvc process exists; MonitorLicense
 * engages the driver and event processors while unengaged. The threads share _isShutdown,
 * IsSecondChanceEngaged and two AutoResetEvent arrays indexed 0 for shutdown and 1 for wakeup;
 * Shutdown sets all of these and exits.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Security.AccessControl;
using System.Security.Principal;
using System.Threading;
using System.Windows.Forms;

using QuadaVia.SecondChance.Arsenal;
using QuadaVia.SecondChance.Arsenal.Configuration;
using QuadaVia.SecondChance.Arsenal.Ammo;
using QuadaVia.SecondChance.Arsenal.Logging;
using QuadaVia.SecondChance.Rpc;
using QuadaVia.SecondChance.TrayComm;
using QuadaVia.SecondChance.CommLink;

namespace QuadaVia.SecondChance.IXDANIX
{
    /// <summary>
    /// The form is never shown: InitializeComponent gives it zero opacity, no border, no taskbar
    /// entry and a minimized state, so it serves only as the owner of the UI thread, its message
    /// loop and its synchronization context.
    /// </summary>
    public class IXDANIXHelper : Form
    {
        /// <summary>
        /// Parameterless callback type used for UpdateUIContextCallback so other code can ask for
        /// the prompter's context to be refreshed.
        /// </summary>
        public delegate void MarshallToUIThread();

        /// <summary>
        /// Becomes true only when SCWrapper.Engage succeeds in EngageSecondChance, and false again
        /// on engage failure or in DisEngageSecondChance; MonitorLicense polls it every pass to
        /// decide whether to engage again.
        /// </summary>
        public bool IsSecondChanceEngaged { get; set; }

        /// <summary>
        /// Set by TrayDisEngageSecondChance and never cleared in this class; while true,
        /// MonitorLicense keeps waiting but no longer engages.
        /// </summary>
        private bool _isTrayDisengaged;
        /// <summary>
        /// Checked by the connectivity wait in Load, by MonitorLicense and indirectly ends
        /// KeepItUp; set by Shutdown, FormClosing and by KeepItUp when the service process is gone.
        /// </summary>
        private bool _isShutdown;

        /// <summary>
        /// MonitorService assigns this twice, so after startup it refers to the MonitorLicense
        /// thread, not the KeepItUp thread.
        /// </summary>
        private Thread _licenseThread;
        private Thread _serviceThread;

        private string _alertFolder = string.Empty;

        /// <summary>
        /// Provisional deadline of one hour after construction; Load replaces it with the registry
        /// interval or a randomized delay before any worker reads it.
        /// </summary>
        private long _nextVersionCheckAt = DateTime.Now.Ticks + TimeSpan.TicksPerHour;       // add 60 minutes to start

        /// <summary>
        /// Waited on only by the connectivity loop in Load. Index 0 is set by Shutdown and
        /// FormClosing, index 1 by NetworkHelper_ConnectivityChanged when the link comes back.
        /// </summary>
        private readonly AutoResetEvent[] _connectivityEvents = new AutoResetEvent[] { new AutoResetEvent(false), new AutoResetEvent(false) };

        /// <summary>
        /// Waited on by both KeepItUp and MonitorLicense. An AutoResetEvent releases a single
        /// waiter per Set, so one shutdown signal wakes only one of the two threads.
        /// </summary>
        private readonly AutoResetEvent[] _events = new AutoResetEvent[] { new AutoResetEvent(false), new AutoResetEvent(false) };

        private List<System.Threading.Timer> _timers = new List<System.Threading.Timer>();

        private bool _isConnected;
        /// <summary>
        /// These two constants are both array indexes into the event arrays and the values
        /// WaitHandle.WaitAny returns for them.
        /// </summary>
        private const int SHUTDOWN_REQUEST_EVENT_ID = 0;
        private const int WAKEUP_REQUEST_EVENT_ID = 1;

        private EventsProcessorController _eventsProcessorController;

        CultureInfo _ci = new CultureInfo("en");

        private static readonly object _syncLock = new object();

        private readonly List<Form> _ourPrompts = new List<Form>();

        private static Point _lastPromptLocation = new Point(0, 0);

        public IXDANIXHelper()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Runs the whole startup on the UI thread. Any exception thrown anywhere in the block is
        /// logged and routed to DeathToApp, which marks the config and shuts down.
        /// </summary>
        private void IXDANIXHelper_Load(object sender, EventArgs e)
        {
            // Keeps the startup sequence from running when the form is opened in the designer.
            if (!DesignMode)
            {
                try
                {
                    // initialize singletons
                    MagicBag.AppFolder = "QuadaVia\\SecondChance";
                    // AppFolder is assigned before the config cache and the logger are initialized
                    // and before GetAppDataPath builds the log path.
                    IXDANIXConfigCache.IsService = true;
                    IXDANIXConfigCache.Instance.Initialize();
                    IXDANIXConfigCache.Instance.OnIXDANIXConfigUpdatedEvent += Instance_OnIXDANIXConfigUpdatedEvent;

                    Logger.Instance.LogPath = Path.Combine(MagicBag.GetAppDataPath(), "Logs");
                    Logger.Instance.AppLogSource = "IXDANIX";
                    Logger.Instance.LogLevel = LoggingLevel.Intense;
                    Logger.Instance.Initialize();
                    WorkingSetManager.Instance.Start();
                    VirtualMemManager.Instance.Start();

                    // An unhandled exception on any thread is logged and then ends the process
                    // through Shutdown.
                    AppDomain.CurrentDomain.UnhandledException += CurrentDomain_UnhandledException;

                    // ensure software version is set in the config
                    Version version = Assembly.GetExecutingAssembly().GetName().Version;
                    string ver = $"{version.Major}.{version.Minor}.{version.Build}";

                    if (IXDANIXConfigCache.Instance.Config.ProductVersion != ver)
                    {
                        IXDANIXConfigCache.Instance.Config.ProductVersion = ver;
                        IXDANIXConfigCache.Instance.Save();
                    }

                    // The current state is read before subscribing, so the wait loop below starts
                    // from a known value and a later reconnect still sets the wakeup event.
                    _isConnected = NetworkHelper.IsConnected;
                    NetworkHelper.ConnectivityChanged += NetworkHelper_ConnectivityChanged;

                    // The five-minute timeout makes the loop poll IsConnected again even if no
                    // connectivity event ever arrives.
                    TimeSpan interval = new TimeSpan(0, 5, 0);
                    int eventId = 0;
                    // The loop ends when IsConnected turns true, or when WaitAny returns 0 because
                    // Shutdown or FormClosing set the shutdown event; a timeout or a wakeup (index
                    // 1) goes round again.
                    if (!_isConnected)
                    {
                        // we wait for the user to connect awaiting an "I am connected" event from NetworkHelper_ConnectivityChanged... also watching for "Shutdown"
                        do
                        {
                            // ok, someone likes to stop and start wifi...
                            _isConnected = NetworkHelper.IsConnected;
                            if (_isConnected) break;

                            // ok, we wait for someone to either shutdown us or to alert us they came on-line...
                            Logger.Instance.Message("No Internet Connectivity... Waiting...");
                            eventId = WaitHandle.WaitAny(_connectivityEvents, interval, false);
                        } while (eventId == WaitHandle.WaitTimeout || eventId == WAKEUP_REQUEST_EVENT_ID);
                    }

                    // _isShutdown is set here only if a shutdown arrived during the connectivity
                    // wait.
                    if (_isShutdown)
                    {
                        Logger.Instance.Message("Told to shutdown while awaiting network connectivity.");                       
                        DeathToApp();
                    }

                    // Connectivity is read live again rather than from _isConnected, since it may
                    // have dropped after the wait ended.
                    if (NetworkHelper.IsConnected)
                    {
                        // if we are connected and the license key changed, register again
                        string lkMutex = IXDANIXConfigCache.Instance.Config.LicenseKey;
                        string lkReg = StaticMethods.CheckRegistry();
                        // Registration runs only when the registry key differs from the stored one
                        // and is longer than five characters: a stored "ABC" with an empty
                        // registry value is skipped, while a registry value "XYZ12345" triggers a
                        // Register call.
                        if (lkMutex != lkReg && (lkReg.Length > 5))
                        {
                            // we contact server, if we are on a DALNOLIX License
                            ApiAccess access = new ApiAccess();
                            RegisterReply registerReply = new RegisterReply();
                            if (NetworkHelper.IsConnected)
                            {
                                // A failed call ends the app; on success the endpoint id, both
                                // tokens and their expiries and the new key are saved, so the next
                                // start finds matching keys and skips registration.
                                WebResult result = access.ApiCall(ApiAccess.ApiType.Register, lkReg);
                                if (result.IsError)
                                {
                                    Logger.Instance.Error("Unable to register Error = {0}", result.Message);
                                    DeathToApp();
                                }
                                else
                                {
                                    registerReply = (RegisterReply)result.Data;

                                    // The reply is written to the log only after passing through
                                    // EncryptString, as the config dump below is.
                                    Logger.Instance.Intense("registerReply={0}", RegistryAssistant.EncryptString(registerReply.ToString()));
                                    IXDANIXConfigCache.Instance.Config.EndPointId = registerReply.EndpointID;
                                    IXDANIXConfigCache.Instance.Config.AuthToken = registerReply.AuthToken.Token;
                                    IXDANIXConfigCache.Instance.Config.AuthTokenExpiresAt = registerReply.AuthToken.TokenExpiresAt;
                                    IXDANIXConfigCache.Instance.Config.AuthRefreshToken = registerReply.AuthToken.RefreshToken;
                                    IXDANIXConfigCache.Instance.Config.AuthTokenRefreshExpiresAt = registerReply.AuthToken.RefreshTokenExpiresAt;
                                    IXDANIXConfigCache.Instance.Config.LicenseKey = lkReg;
                                    IXDANIXConfigCache.Instance.Save();
                                }
                            }
                            else
                            {
                                Logger.Instance.Error("No Network Connectivity for call to register. {0}", lkReg);
                                DeathToApp();
                            }
                        }
                    }
                    else
                    {
                        Logger.Instance.Error("Internet is down again... Aborting.");
                        DeathToApp();
                    }

                    Logger.Instance.Message(RegistryAssistant.EncryptString(IXDANIXConfigCache.Instance.Config.ToXmlString()));

                    // Prompter captures SynchronizationContext.Current here on the UI thread, so
                    // prompts raised later from worker threads can be posted back to this form's
                    // thread.
                    Prompter.Initialize("ixdanix");
                    Prompter.Context = SynchronizationContext.Current;
                    UpdateUIContextCallback = UpdateUIContext;

                    // A positive interval from the registry takes precedence; zero or less falls
                    // back to a randomized delay.
                    long updateIntervalTicks = RegistryAssistant.GetUpdTimeInTicks();
                    if (updateIntervalTicks > 0)
                    {
                        _nextVersionCheckAt = DateTime.Now.Ticks + updateIntervalTicks;
                        Logger.Instance.Message("User Defined Update at {0}", new DateTime(_nextVersionCheckAt).ToString("G"));
                    }
                    else
                    {
                        // set it somewhere between 5 and 65 minutes from now
                        Random rnd = new Random();
                        // Random.Next(3599) yields 0 to 3598 seconds, so the first check lands
                        // between 5 minutes and just under 65 minutes away; a draw of 1800 gives
                        // 35 minutes.
                        _nextVersionCheckAt = DateTime.Now.Ticks + TimeSpan.FromMinutes(5).Ticks + (rnd.Next(3599) * TimeSpan.TicksPerSecond);
                        Logger.Instance.Message("Scheduled Update at {0}", new DateTime(_nextVersionCheckAt).ToString("G"));
                    }

                    Visible = false;
                    Hide();

                    // STA apartment, background so it does not keep the process alive,
                    // below-normal priority; the same settings are used for both worker threads it
                    // starts.
                    _serviceThread = new Thread(MonitorService);
                    _serviceThread.SetApartmentState(ApartmentState.STA);
                    _serviceThread.IsBackground = true;
                    _serviceThread.Priority = ThreadPriority.BelowNormal;
                    _serviceThread.Name = "ServiceThread";
                    Logger.Instance.Message("Thread Started, ServiceThread");
                    _serviceThread.Start();
                }
                catch (Exception exc)
                {
                    Logger.Instance.Error(exc);
                    DeathToApp();
                }
            }
        }

        /// <summary>
        /// Replaces the cached config object with the one carried by the event, so later reads of
        /// Instance.Config see the update.
        /// </summary>
        private void Instance_OnIXDANIXConfigUpdatedEvent(object sender, IXDANIXConfigUpdatedEventArgs e)
        {
            IXDANIXConfigCache.Instance.Config = e.IxdaNixConfig;
            Logger.Instance.Message("UC Config Change event fired. {0}", RegistryAssistant.EncryptString(e.IxdaNixConfig.ToXmlString()));
        }

        /// <summary>
        /// Only a transition to connected signals anything; a disconnect is just logged. The
        /// AutoResetEvent stays set until a wait consumes it, so a reconnect just before Load
        /// starts waiting is still noticed.
        /// </summary>
        private void NetworkHelper_ConnectivityChanged(object sender, ConnectivityChangedEventArgs e)
        {
            if (NetworkHelper.IsConnected)
            {
                Logger.Instance.Message("Network reconnected, wake-up event fired. Switching to on-line mode.");
                _connectivityEvents[WAKEUP_REQUEST_EVENT_ID].Set();      // wakeup call
            }
            else
            {
                Logger.Instance.Message("Network Connectivity Lost! Switching to off-line mode.");
            }
        }

        /// <summary>
        /// Refreshes the synchronization context used by the prompter
        /// </summary>
        public MarshallToUIThread UpdateUIContextCallback;

        /// <summary>
        /// Must run on the UI thread for SynchronizationContext.Current to be the form's context;
        /// the value is assigned whether or not it changed, the comparison only picks the log
        /// message.
        /// </summary>
        private void UpdateUIContext()
        {
            SynchronizationContext newContext = SynchronizationContext.Current;
            if (Prompter.Context != newContext)
            {
                Logger.Instance.Message("UI Context altered, setting to new value");
            }
            else
            {
                Logger.Instance.Message("UI Context valid");
            }

            Prompter.Context = SynchronizationContext.Current;
        }

        private void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            Exception err = (Exception)e.ExceptionObject;
            Logger.Instance.Error(err);

            Shutdown();
        }

        /// <summary>
        /// Starts KeepItUp and then MonitorLicense on two new threads and returns at once, so the
        /// ServiceThread itself ends right after.
        /// </summary>
        public void MonitorService()
        {
            Logger.Instance.Message("Monitoring Service Starting");

            SupportUtilities.SetDefaultCulture(CultureInfo.InstalledUICulture);

            // This thread runs KeepItUp even though it is named ServiceMonitorThread.
            _licenseThread = new Thread(KeepItUp);
            _licenseThread.SetApartmentState(ApartmentState.STA);
            _licenseThread.IsBackground = true;
            _licenseThread.Priority = ThreadPriority.BelowNormal;
            _licenseThread.Name = "ServiceMonitorThread";
            Logger.Instance.Message("Thread Started, ServiceMonitorThread");
            _licenseThread.Start();

            _licenseThread = new Thread(MonitorLicense);
            _licenseThread.SetApartmentState(ApartmentState.STA);
            _licenseThread.IsBackground = true;
            _licenseThread.Priority = ThreadPriority.BelowNormal;
            _licenseThread.Name = "LicenseThread";
            Logger.Instance.Message("Thread Started, LicenseThread");
            _licenseThread.Start();
        }

        /// <summary>
        /// CTE is set and saved before Shutdown, so the flag persists in the config after the
        /// process exits.
        /// </summary>
        private void DeathToApp()
        {
            Logger.Instance.Message("Problem found, shutting down.");
            IXDANIXConfigCache.Instance.Config.CTE = true;
            IXDANIXConfigCache.Instance.Save();
            Shutdown();
        }

        public void KeepItUp()
        {
            // DateTime.MinValue makes the first pass run a checkpoint immediately, since MinValue
            // plus one day is already in the past.
            DateTime dayStart = DateTime.MinValue;
            int eventId = 0;

            TimeSpan interval = new TimeSpan(0, 0, 0, 5);    // 5 seconds
            do
            {
                try
                {
                    // A checkpoint runs when at least 24 hours have passed since the last
                    // successful one.
                    if (dayStart.AddDays(1) < DateTime.Now)
                    {
                        Logger.Instance.Message("Checkpoint");

                        CheckReply checkReply = Check(IXDANIXConfigCache.Instance.Config);
                        // Settings are handed to Prompter only when the reply has a non-empty etag
                        // that differs from the stored one; Check returns null when offline, which
                        // skips this.
                        if (checkReply != null && checkReply.SettingsEtag.Length > 0)
                        {
                            if (checkReply.SettingsEtag != IXDANIXConfigCache.Instance.Config.SettingsEtag)
                            {
                                Prompter.ProcessSettings(checkReply.Settings, checkReply.SettingsEtag);
                            }
                        }
                        dayStart = DateTime.Now;
                    }
                }
                catch
                {
                    // Back-dating by 23 hours retries in about an hour: a failure at 10:00 sets
                    // dayStart to 11:00 the previous day, so the next checkpoint runs after 11:00
                    // today.
                    dayStart = DateTime.Now.AddHours(-23);
                    // very likely lost communications with KB4SCSvc, let it respawn and try again
                    Logger.Instance.Message("Lost connectivity to KB4SCSvc");
                }

                // Called on every 5-second pass, but HandleAutoUpdates does nothing until
                // _nextVersionCheckAt has passed.
                if (IXDANIXConfigCache.Instance.Config.AutoUpdate) HandleAutoUpdates();

                // stop when the service process is no longer running
                Process[] pname = Process.GetProcessesByName("kb4scsvc");
                // When no process named kb4scsvc is running, the loop stops, the flag is set and
                // Shutdown below ends the app.
                if (pname.Count() == 0)
                {
                    Logger.Instance.Message("Comm lost and no KB4SCSvc, terminating.");
                    _isShutdown = true;
                    break;
                }

                // Index 0 (shutdown) ends the loop; a timeout or wakeup runs another pass.
                eventId = WaitHandle.WaitAny(_events, interval, false);
            } while (eventId == WaitHandle.WaitTimeout || eventId == WAKEUP_REQUEST_EVENT_ID);

            Shutdown();
            Logger.Instance.Message("************ Main thread exiting ************");
        }

        public void MonitorLicense()
        {
            int eventId = 0;
            TimeSpan interval = new TimeSpan(0, 0, 0, 15);

            while (true)
            {
                // Once shut down, the body is skipped and the check at the bottom leaves the loop.
                if (!_isShutdown)
                {
                    // are we unmanaged???
                    if (!_isTrayDisengaged)
                    {
                        try
                        {
                            if (_isShutdown) break;
                            interval = new TimeSpan(0, 0, 0, 15);    // 15 seconds or thereabouts
                            if (_isShutdown) break;

                            // this loop makes sure we are engaged and if we just got dis-engaged will issue the reengage again
                            // EngageSecondChance start the event processor and engages the driver
                            if (!IsSecondChanceEngaged)
                            {
                                // If engaging leaves the flag false, whether SCWrapper.Initialize
                                // or Engage failed, the whole app shuts down.
                                EngageSecondChance();
                                if (!IsSecondChanceEngaged)
                                {
                                    Shutdown();
                                }
                            }
                            if (_isShutdown) break;
                        }
                        catch (Exception exc)
                        {
                            if (_isShutdown) break;
                            Logger.Instance.Error(exc, "Error monitoring license... trying again...");
                            interval = new TimeSpan(0, 0, 0, 15);    // 15 seconds in this case
                        }
                    }

                    if (!_isShutdown)
                    {
                        eventId = WaitHandle.WaitAny(_events, interval, false);
                        // A shutdown signal only leaves the switch and relies on the _isShutdown
                        // check below to end the loop; wakeup and timeout start the next pass.
                        switch (eventId)
                        {
                            case SHUTDOWN_REQUEST_EVENT_ID:     // Shutdown
                                break;
                            case WAKEUP_REQUEST_EVENT_ID:       // wakeup call, that it has happened and proceed
                                continue;
                            case WaitHandle.WaitTimeout:        // time out, check again
                                continue;
                            default:
                                break;
                        }
                    }
                }

                if (_isShutdown) break;
            }

            Logger.Instance.Message("Licensing thread exiting");
        }

        /// <summary>
        /// Both processor singletons and the new controller are started before the driver is
        /// engaged; if Engage fails all three are stopped again. A failed SCWrapper.Initialize
        /// returns with the flag unchanged, leaving the decision to the caller.
        /// </summary>
        public void EngageSecondChance()
        {
            if (!IsSecondChanceEngaged)
            {
                Logger.Instance.Message("SCwrapper initialize");
                if (SCWrapper.Initialize() == false)
                {
                    return;
                }

                Logger.Instance.Message("Initializing Events Processor Controller");
                _eventsProcessorController = new EventsProcessorController();

                EventsProcessorSingleton.Instance.Initialize();
                EventsProcessorSingleton.Instance.StartController();

                NonPrivEventsProcessorSingleton.Instance.Initialize();
                NonPrivEventsProcessorSingleton.Instance.StartController();

                _eventsProcessorController.Initialize();
                _eventsProcessorController.StartController();
                // Each successful call creates a new controller and subscribes the prompt handler
                // to it.
                _eventsProcessorController.OnEventProcessorPromptEvent += _eventsProcessorController_OnEventProcessorPromptEvent;

                Logger.Instance.Message("Engaging Driver");
                if (SCWrapper.Engage() == false)
                {
                    Logger.Instance.Error("Error engaging Second Chance Driver, aborting...");
                    _eventsProcessorController.StopController();
                    EventsProcessorSingleton.Instance.StopController();
                    NonPrivEventsProcessorSingleton.Instance.StopController();
                    IsSecondChanceEngaged = false;
                }
                else
                {
                    Logger.Instance.Error("Driver successfully engaged.");
                    IsSecondChanceEngaged = true;
                }
            }

        }

        /// <summary>
        /// Path.Combine is used only to join the process and parent names for the log line; the
        /// suspended entry itself is passed on to Prompter.
        /// </summary>
        private void _eventsProcessorController_OnEventProcessorPromptEvent(object sender, EventProcessorPromptEventArgs e)
        {
            Logger.Instance.Message("Events Processed Alert fired for {0}", Path.Combine(e.SecondChanceSuspendedEntry.ProcessName, e.SecondChanceSuspendedEntry.ParentProcessName));
            Prompter.HandlePromptEvent(new GenericPromptData(){SuspensionInfo = e.SecondChanceSuspendedEntry});
        }

        /// <summary>
        /// Does nothing until the deadline passes. Then it asks for updates, downloads a newer
        /// package if one is offered, and reschedules the next check whether or not that succeeded.
        /// </summary>
        private void HandleAutoUpdates()
        {
            if (DateTime.Now.Ticks > _nextVersionCheckAt)
            {
                // time to go do an auto update check
                ApiAccess access = new ApiAccess();
                WebResult result = access.ApiCall(ApiAccess.ApiType.CheckUpdate, string.Empty);
                if (result.IsError)
                {
                    Logger.Instance.Error("Unable to check for updates... - {0}", result.Message);
                }
                else
                {
                    UpdateReply updateReply = (UpdateReply)result.Data;

                    Logger.Instance.Message("UpdateReply={0}", RegistryAssistant.EncryptString(updateReply.ToString()));
                    try
                    {
                        // Only the first package in the reply is considered.
                        if (updateReply.available_packages.Count() > 0)
                        {
                            Version assemblyVersion = Assembly.GetExecutingAssembly().GetName().Version;
                            string localVersion = $"{assemblyVersion.Major}.{assemblyVersion.Minor}.{assemblyVersion.Build}";

                            // A string match on three components skips the download; otherwise
                            // Version compares numerically. With local 3.2.1, a package "3.2.0" is
                            // older and skipped, while "3.3.0" is downloaded. A semver that
                            // Version cannot parse throws into the catch below.
                            if (updateReply.available_packages[0].semver != localVersion)
                            {
                                Version packageVersion = new Version(updateReply.available_packages[0].semver);

                                if (packageVersion >= assemblyVersion)
                                {
                                    // store the package in an update folder beside the app data folder
                                    string updateFolder = MagicBag.GetAppDataPath().TrimEnd(new char[] { '\\' });
                                    DirectoryInfo parentFolder = Directory.GetParent(updateFolder);

                                    updateFolder = Path.Combine(parentFolder.FullName, "update");
                                    if (!Directory.Exists(updateFolder))
                                    {
                                        // we need to create the update folder for download
                                        try
                                        {
                                            Logger.Instance.Message("Creating folder {0}", updateFolder);
                                            Directory.CreateDirectory(updateFolder);
                                            // and set the proper permissions for UC and/or KB4SCSvc here!
                                            MagicBag.AllowAppDataFolders(parentFolder.FullName, updateFolder);
                                        }
                                        catch (Exception err)
                                        {
                                            // If creating the folder fails, the availability flag
                                            // is cleared and saved; the download below is still
                                            // attempted.
                                            Logger.Instance.Error(err, "Upgrade path does not exist and create fails.");
                                            IXDANIXConfigCache.Instance.Config.IsNewVersionAvailable = false;
                                            IXDANIXConfigCache.Instance.Save();
                                        }
                                    }

                                    string packagePath = Path.Combine(updateFolder, "KB4SCSvcSetup.msi");
                                    // A successful download only sets IsNewVersionAvailable and
                                    // saves it; no installation happens in this method.
                                    if (DriverSupport.DownloadFileTo(updateReply.available_packages[0].url, packagePath))
                                    {
                                        Logger.Instance.Message("Downloaded upgrade from {0} to {1}", assemblyVersion.ToString(), packageVersion.ToString());

                                        // no upgrade here, only flag that a new version is available
                                        IXDANIXConfigCache.Instance.Config.IsNewVersionAvailable = true;
                                        IXDANIXConfigCache.Instance.Save();

                                    }
                                    else
                                    {
                                        Logger.Instance.Message(@"Download of update failed....");
                                    }
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        Logger.Instance.Error(ex, "Error retrieving from KeyWest.");
                    }
                }
                // recalculate the next check due and log it
                long updateIntervalTicks = RegistryAssistant.GetUpdTimeInTicks();
                if (updateIntervalTicks > 0)
                {
                    _nextVersionCheckAt = DateTime.Now.Ticks + updateIntervalTicks;
                    Logger.Instance.Message("User Defined Update at {0}", new DateTime(_nextVersionCheckAt).ToString("G"));
                }
                else
                {
                    // set it for 60 minutes
                    _nextVersionCheckAt = DateTime.Now.Ticks + TimeSpan.TicksPerHour;
                    Logger.Instance.Message("Scheduled Update at {0}", new DateTime(_nextVersionCheckAt).ToString("G"));
                }
            }
        }

        /// <summary>
        /// The flag is set before disengaging, so MonitorLicense does not engage again on its next
        /// pass.
        /// </summary>
        public void TrayDisEngageSecondChance()
        {
            // unmanage called via tray request in which case we need to unmanage the entry points...
            _isTrayDisengaged = true;
            DisEngageSecondChance();
        }

        /// <summary>
        /// Does nothing when not engaged. Otherwise the controller and both processors are stopped
        /// before the driver is disengaged, and the flag is then cleared.
        /// </summary>
        public void DisEngageSecondChance()
        {
            if (IsSecondChanceEngaged)
            {
                _eventsProcessorController.StopController();
                EventsProcessorSingleton.Instance.StopController();
                NonPrivEventsProcessorSingleton.Instance.StopController();

                SCWrapper.DisEngage();

                IsSecondChanceEngaged = false;
            }
        }

        /// <summary>
        /// May run on any thread and more than once; a repeated call sets the events again and
        /// finds nothing to disengage. The events are set before the flag, then the driver is
        /// released and the message loops are ended.
        /// </summary>
        public void Shutdown()
        {
            _events[SHUTDOWN_REQUEST_EVENT_ID].Set();         // shutdown call
            _connectivityEvents[SHUTDOWN_REQUEST_EVENT_ID].Set();
            _isShutdown = true;

            DisEngageSecondChance();

            Application.Exit();
        }

        #region --- Events ---

        /// <summary>
        /// Repeats the steps of Shutdown inline; when Shutdown's Application.Exit closes the form,
        /// these steps run again and find the driver already disengaged.
        /// </summary>
        private void IXDANIXHelper_FormClosing(object sender, FormClosingEventArgs e)
        {
            _events[SHUTDOWN_REQUEST_EVENT_ID].Set();      // shutdown
            _connectivityEvents[SHUTDOWN_REQUEST_EVENT_ID].Set();
            _isShutdown = true;
            DisEngageSecondChance();

            Application.Exit();
        }
        #endregion


        /// <summary>
        /// Returns null when offline or on an API error; an error also triggers DeathToApp. Tokens
        /// are saved only when the reply carries a non-empty token, and a reply without an
        /// AuthToken throws inside the try and is ignored.
        /// </summary>
        public CheckReply Check(IXDANIXConfig ixdanixConfig)
        {
            CheckReply checkReply = null;

            ApiAccess access = new ApiAccess();
            if (NetworkHelper.IsConnected)
            {
                WebResult result = access.ApiCall(ApiAccess.ApiType.Check, null);
                if (result.IsError)
                {
                    Logger.Instance.Error("Check failed... Error = {0}", result.Message);
                    DeathToApp();
                }
                else
                {
                    checkReply = (CheckReply)result.Data;

                    Logger.Instance.Intense("checkReply={0}", RegistryAssistant.EncryptString(checkReply.ToString()));

                    // store any refreshed tokens
                    try
                    {
                        if (checkReply.AuthToken.Token.Length > 0)
                        {
                            IXDANIXConfigCache.Instance.Config.AuthToken = checkReply.AuthToken.Token;
                            IXDANIXConfigCache.Instance.Config.AuthTokenExpiresAt = checkReply.AuthToken.TokenExpiresAt;
                            IXDANIXConfigCache.Instance.Config.AuthRefreshToken = checkReply.AuthToken.RefreshToken;
                            IXDANIXConfigCache.Instance.Config.AuthTokenRefreshExpiresAt =
                                checkReply.AuthToken.RefreshTokenExpiresAt;
                            IXDANIXConfigCache.Instance.Save();
                        }
                    }
                    catch
                    {
                        // ok, no AuthToken from Check
                    }
                }
            }
            else
            {
                Logger.Instance.Error("Check call missed due to no Network Connectivity...");
            }

            return checkReply;
        }


        protected override void Dispose( bool disposing )
        {
            if( disposing && components != null )
            {
                components.Dispose();
            }
            base.Dispose( disposing );
        }

        #region Windows Form Designer generated code
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Sets the hidden, borderless, minimized appearance and wires the Load and FormClosing
        /// handlers that drive startup and shutdown.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(IXDANIXHelper));
            this.SuspendLayout();
            // 
            // IXDANIXHelper
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            resources.ApplyResources(this, "$this");
            this.ControlBox = false;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "IXDANIXHelper";
            this.Opacity = 0D;
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.TransparencyKey = System.Drawing.Color.Transparent;
            this.WindowState = System.Windows.Forms.FormWindowState.Minimized;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.IXDANIXHelper_FormClosing);
            this.Load += new System.EventHandler(this.IXDANIXHelper_Load);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
