using System;
using System.Text;

namespace QuadaVia.SecondChance.Arsenal.Configuration
{
    using System.IO;
    using System.Security.AccessControl;
    using System.Security.Principal;
    using System.Xml.Serialization;

    using Ammo;

    using Logging;

    /// <summary>
    /// Singleton cache of the encrypted settings file, shared by every process that opens it
    /// through the named mutex and watched for changes made by other processes.
    /// </summary>
    public class IXDANIXConfigCache : IDisposable
    {
        public static bool IsService { get; set; } = false;

        private FileSystemWatcher _fs = new FileSystemWatcher();
        private string _configFile = string.Empty;
        private bool _initialized = false;

        /// <summary>
        /// Set by Save so the watcher event caused by our own write is skipped once instead of
        /// triggering a reload.
        /// </summary>
        private bool _twasMe = false;
        private object _syncRoot = new object();
        /// <summary>
        /// Created eagerly when the type is first used; the constructor is private so Instance is
        /// the only way in.
        /// </summary>
        private static IXDANIXConfigCache _singleton = new IXDANIXConfigCache();
        private IXDANIXConfigCache()
        {

        }
        
        #region Events

        // Declare the event.
        public event OnIXDANIXConfigUpdatedEventHandler OnIXDANIXConfigUpdatedEvent;

        // Wrap the event in a protected virtual method
        // to enable derived classes to raise the event.
        protected void RaiseOnIXDANIXConfigUpdatedEvent(IXDANIXConfigUpdatedEventArgs e)
        {
            // Raise the event in a thread-safe manner using the ?. operator.

            this.OnIXDANIXConfigUpdatedEvent?.Invoke(this, e);
        }
        #endregion

        public IXDANIXConfig Config { get; set; }


        public static IXDANIXConfigCache Instance => _singleton;


        /// <summary>
        /// Loads the settings file, recovering from a corrupt file where it can, then re-creates
        /// the file watcher. Also called again from Config_Changed whenever another process writes
        /// the file.
        /// </summary>
        public void Initialize()
        {
            // Cleared first so a Save during a failed load is refused until one of the branches
            // below marks the cache usable.
            this._initialized = false;

            var appDataPath = MagicBag.GetAppDataPath();

            if (!Directory.Exists(appDataPath))
            {
                Directory.CreateDirectory(appDataPath);
                // Runs only when the folder is newly created, so permissions are set once and an
                // existing folder is left as it is.
                MagicBag.AllowAppDataFolders(MagicBag.GetAppDataPath(), appDataPath);
            }

            this._configFile = Path.Combine(appDataPath, "IXDANIXConfig.xml");

            try
            {
                // The global mutex keeps another process from saving while this one reads. If it
                // is not obtained within 5 seconds, the catch at the end logs the error and Config
                // keeps its previous value.
                using (var mutx = new ProcessLock(5000, "UCConfigMutex", true))
                {
                    if (File.Exists(this._configFile))
                    {
                        lock (this._syncRoot)
                        {
                            try
                            {
                                // The file holds encrypted text, so it is decrypted before XML
                                // deserialization. A decrypt or parse failure falls through to the
                                // backup recovery below.
                                using (var stream = new StringReader(RegistryAssistant.DecryptString(File.ReadAllText(this._configFile))))
                                {
                                    XmlSerializer serializer = new XmlSerializer(typeof(IXDANIXConfig));
                                    this.Config = (IXDANIXConfig)serializer.Deserialize(stream);

                                    // A file that decrypts and parses but yields no object is
                                    // logged raw and replaced with defaults.
                                    if (this.Config == null)
                                    {
                                        try
                                        {
                                            Logger.Instance.Message(File.ReadAllText(this._configFile));
                                        }
                                        catch { }

                                        Logger.Instance.Message("Config file was really dorked up, re-initializing... Please see above.");
                                        this.Config = new IXDANIXConfig();
                                        // _initialized is still false at this point, so this Save
                                        // only logs an error and writes nothing.
                                        this.Save();
                                    }

                                    this._initialized = true;
                                }
                            }
                            catch (Exception ex)
                            {
                                // The main file is unreadable. The ".old.xml" copy left by the
                                // last Save is tried next, and if it loads it is copied over the
                                // main file.
                                if (File.Exists(this._configFile + ".old.xml"))
                                {
                                    try
                                    {
                                        using (var stream = new StringReader(RegistryAssistant.DecryptString(File.ReadAllText(this._configFile + ".old.xml"))))
                                        {
                                            XmlSerializer serializer = new XmlSerializer(typeof(IXDANIXConfig));
                                            this.Config = (IXDANIXConfig)serializer.Deserialize(stream);

                                            File.Copy(this._configFile + ".old.xml", this._configFile, true);

                                            this._initialized = true;
                                        }
                                    }
                                    catch (Exception ex2)
                                    {
                                        try
                                        {
                                            // The backup is corrupt as well, so it is deleted and
                                            // the cache starts over with default settings.
                                            File.Delete(this._configFile + ".old.xml");
                                        }
                                        catch { }

                                        this.Config = new IXDANIXConfig();
                                        this._initialized = true;

                                        Logger.Instance.Message("Back-up corrupt, too. Re-initializing config file");
                                        Logger.Instance.Message(RegistryAssistant.EncryptString(this.Config.ToXmlString()));
                                        this.Save();

                                        Logger.Instance.Error(ex2);
                                    }
                                }
                                else
                                {
                                    try
                                    {
                                        // There is no backup, so the corrupt file is removed
                                        // before defaults are written.
                                        File.Delete(this._configFile);
                                    }
                                    catch { }

                                    // Set before Save, because Save refuses to write until the
                                    // cache is initialized.
                                    this._initialized = true;

                                    this.Config = new IXDANIXConfig();

                                    Logger.Instance.Message("Main config corrupt, no backup. Re-initializing file");
                                    Logger.Instance.Message(RegistryAssistant.EncryptString(this.Config.ToXmlString()));
                                    this.Save();
                                }

                                Logger.Instance.Error(ex);
                            }
                        }
                    }
                    else
                    {
                        // First run: defaults are written out so that the watcher below has a file
                        // to track.
                        this.Config = new IXDANIXConfig();
                        this._initialized = true;

                        this.Save();
                    }

                    // There is a situation where the config doesn't get a chance to update the available config file.
                    this._fs.Dispose();

                    // A new watcher replaces the old one on each call, which avoids duplicate
                    // Changed handlers after a reload.
                    this._fs = new FileSystemWatcher();
                    this._fs.Path = Path.GetDirectoryName(this._configFile);

                    this._fs.IncludeSubdirectories = false;
                    this._fs.Filter = Path.GetFileName(this._configFile);

                    this._fs.Changed += new FileSystemEventHandler(Config_Changed);
                    this._fs.Created += new FileSystemEventHandler(Config_Changed);

                    this._fs.NotifyFilter = NotifyFilters.LastWrite | NotifyFilters.CreationTime;

                    // Begin watching.  
                    this._fs.EnableRaisingEvents = true;
                }
            }
            catch (Exception ex)
            {
                Logger.Instance.Error(ex, "Error obtaining mutex ucconfig");
            }
        }


        public void Save()
        {
            if (this._initialized)
            {
                // Raised before writing so the watcher event from our own rename is skipped once
                // by Config_Changed.
                this._twasMe = true;

                XmlSerializerNamespaces ns = new XmlSerializerNamespaces();
                // An empty namespace mapping keeps the xsi/xsd declarations out of the root
                // element.
                ns.Add("", "");

                try
                {
                    using (var mutx = new ProcessLock(5000, "UCConfigMutex", true))
                    {
                        lock (this._syncRoot)
                        {
                            var configPath = Path.Combine(
                                Path.GetDirectoryName(this._configFile),
                                Path.GetFileName(this._configFile));

                            using (FileStream fs = File.Create(configPath + ".new.xml"))
                            {
                                using (StringWriter stream = new StringWriter())
                                {
                                    try
                                    {
                                        XmlSerializer serializer = new XmlSerializer(typeof(IXDANIXConfig));
                                        serializer.Serialize(stream, this.Config, ns);

                                        string encoded = RegistryAssistant.EncryptString(stream.ToString());
                                        // The encrypted text is written as ASCII with a byte count
                                        // equal to its character length, so it must contain only
                                        // single-byte characters.
                                        fs.Write(Encoding.ASCII.GetBytes(encoded), 0, encoded.Length);
                                    }
                                    catch (Exception ex)
                                    {
                                        Logger.Instance.Error(ex, "Error writing out config file");
                                    }
                                }
                            }

                            try
                            {
                                // The rule is added to the FileSecurity object in memory only, and
                                // any failure here is ignored.
                                FileSecurity fsec = File.GetAccessControl(configPath);
                                var everyone = new SecurityIdentifier(WellKnownSidType.WorldSid, null);

                                fsec.AddAccessRule(new FileSystemAccessRule(
                                    everyone,
                                    FileSystemRights.FullControl,
                                    AccessControlType.Allow));
                            }
                            catch
                            {
                            }

                            try
                            {
                                // Any earlier backup is removed first because File.Move throws
                                // when the destination already exists.
                                File.Delete(configPath + ".old.xml");
                            }
                            catch { }

                            if (File.Exists(configPath))
                            {
                                File.Move(configPath, configPath + ".old.xml");
                            }

                            File.Move(configPath + ".new.xml", configPath);
                        }
                    }
                }
                catch (Exception ex)
                {
                    Logger.Instance.Error(ex, "Error obtaining mutex ucconfig for save");
                }
            }
            else
            {
                Logger.Instance.Error("KB4SCConfigCache has not been initialized");
            }
        }

        /// <summary>
        /// Copies the server-supplied fields onto the current Config, leaving local-only fields
        /// untouched, then saves. The return value is always false.
        /// </summary>
        public bool RefreshConfig(string xmlData)
        {
            bool requiresDownload = false;

            // The server XML is parsed in full before anything is copied, so a parse failure
            // leaves Config unchanged.
            IXDANIXConfig kCfg = IXDANIXConfig.FromXmlString(xmlData);

            Config.CTE = kCfg.CTE;
            Config.EndPointId = kCfg.EndPointId;
            Config.IsNewVersionAvailable = kCfg.IsNewVersionAvailable;
            Config.LicenseKey = kCfg.LicenseKey;
            Config.Channel = kCfg.Channel;
            Config.ClientProxyUrl = kCfg.ClientProxyUrl;
            Config.Anonymize = kCfg.Anonymize;
            Config.DownloadUrl = kCfg.DownloadUrl;

            Config.AuthToken = kCfg.AuthToken;
            Config.AuthTokenExpiresAt = kCfg.AuthTokenExpiresAt;
            Config.AuthRefreshToken = kCfg.AuthRefreshToken;
            Config.AuthTokenRefreshExpiresAt = kCfg.AuthTokenRefreshExpiresAt;


            Config.BadMessageBannerText = kCfg.BadMessageBannerText;
            Config.BadMessageBannerFgc = kCfg.BadMessageBannerFgc;
            Config.BadMessageBannerBgc = kCfg.BadMessageBannerBgc;
            Config.BadMessageBannerVisible = kCfg.BadMessageBannerVisible;
            Config.BadMessageBannerUrl = kCfg.BadMessageBannerUrl;

            Config.BadMessagePromptText = kCfg.BadMessagePromptText;
            Config.BadMessagePromptFgc = kCfg.BadMessagePromptFgc;
            Config.BadMessagePromptBgc = kCfg.BadMessagePromptBgc;
            Config.BadMessagePromptVisible = kCfg.BadMessagePromptVisible;
            Config.BadMessagePromptUrl = kCfg.BadMessagePromptUrl;

            Config.BadPunycodeText = kCfg.BadPunycodeText;
            Config.BadPunycodeFgc = kCfg.BadPunycodeFgc;
            Config.BadPunycodeBgc = kCfg.BadPunycodeBgc;
            Config.BadPunycodeVisible = kCfg.BadPunycodeVisible;
            Config.BadPunycodeUrl = kCfg.BadPunycodeUrl;

            Config.BadReversePunycodeText = kCfg.BadReversePunycodeText;
            Config.BadReversePunycodeFgc = kCfg.BadReversePunycodeFgc;
            Config.BadReversePunycodeBgc = kCfg.BadReversePunycodeBgc;
            Config.BadReversePunycodeVisible = kCfg.BadReversePunycodeVisible;
            Config.BadReversePunycodeUrl = kCfg.BadReversePunycodeUrl;

            Config.BadRememberCheckBoxText = kCfg.BadRememberCheckBoxText;
            Config.BadRememberCheckBoxFgc = kCfg.BadRememberCheckBoxFgc;
            Config.BadRememberCheckBoxBgc = kCfg.BadRememberCheckBoxBgc;
            Config.BadRememberCheckBoxVisible = kCfg.BadRememberCheckBoxVisible;
            Config.BadRememberCheckBoxUrl = kCfg.BadRememberCheckBoxUrl;

            Config.BadInfoLinkText = kCfg.BadInfoLinkText;
            Config.BadInfoLinkFgc = kCfg.BadInfoLinkFgc;
            Config.BadInfoLinkBgc = kCfg.BadInfoLinkBgc;
            Config.BadInfoLinkVisible = kCfg.BadInfoLinkVisible;
            Config.BadInfoLinkUrl = kCfg.BadInfoLinkUrl;

            Config.BadAllowButtonText = kCfg.BadAllowButtonText;
            Config.BadAllowButtonForeColor = kCfg.BadAllowButtonForeColor;
            Config.BadAllowButtonBackColor = kCfg.BadAllowButtonBackColor;
            Config.BadAllowButtonVisible = kCfg.BadAllowButtonVisible;
            Config.BadAllowButtonUrl = kCfg.BadAllowButtonUrl;

            Config.BadTurnBackTimeButtonText = kCfg.BadTurnBackTimeButtonText;
            Config.BadTurnBackTimeButtonFgc = kCfg.BadTurnBackTimeButtonFgc;
            Config.BadTurnBackTimeButtonBgc = kCfg.BadTurnBackTimeButtonBgc;
            Config.BadTurnBackTimeButtonVisible = kCfg.BadTurnBackTimeButtonVisible;
            Config.BadTurnBackTimeButtonUrl = kCfg.BadTurnBackTimeButtonUrl;


            Config.UnkMessageBannerText = kCfg.UnkMessageBannerText;
            Config.UnkMessageBannerFgc = kCfg.UnkMessageBannerFgc;
            Config.UnkMessageBannerBgc = kCfg.UnkMessageBannerBgc;
            Config.UnkMessageBannerVisible = kCfg.UnkMessageBannerVisible;
            Config.UnkMessageBannerUrl = kCfg.UnkMessageBannerUrl;

            Config.UnkMessagePromptText = kCfg.UnkMessagePromptText;
            Config.UnkMessagePromptFgc = kCfg.UnkMessagePromptFgc;
            Config.UnkMessagePromptBgc = kCfg.UnkMessagePromptBgc;
            Config.UnkMessagePromptVisible = kCfg.UnkMessagePromptVisible;
            Config.UnkMessagePromptUrl = kCfg.UnkMessagePromptUrl;

            Config.UnkPunycodeText = kCfg.UnkPunycodeText;
            Config.UnkPunycodeFgc = kCfg.UnkPunycodeFgc;
            Config.UnkPunycodeBgc = kCfg.UnkPunycodeBgc;
            Config.UnkPunycodeVisible = kCfg.UnkPunycodeVisible;
            Config.UnkPunycodeUrl = kCfg.UnkPunycodeUrl;

            Config.UnkReversePunycodeText = kCfg.UnkReversePunycodeText;
            Config.UnkReversePunycodeFgc = kCfg.UnkReversePunycodeFgc;
            Config.UnkReversePunycodeBgc = kCfg.UnkReversePunycodeBgc;
            Config.UnkReversePunycodeVisible = kCfg.UnkReversePunycodeVisible;
            Config.UnkReversePunycodeUrl = kCfg.UnkReversePunycodeUrl;

            Config.UnkRememberCheckBoxText = kCfg.UnkRememberCheckBoxText;
            Config.UnkRememberCheckBoxFgc = kCfg.UnkRememberCheckBoxFgc;
            Config.UnkRememberCheckBoxBgc = kCfg.UnkRememberCheckBoxBgc;
            Config.UnkRememberCheckBoxVisible = kCfg.UnkRememberCheckBoxVisible;
            Config.UnkRememberCheckBoxUrl = kCfg.UnkRememberCheckBoxUrl;

            Config.UnkInfoLinkText = kCfg.UnkInfoLinkText;
            Config.UnkInfoLinkFgc = kCfg.UnkInfoLinkFgc;
            Config.UnkInfoLinkBgc = kCfg.UnkInfoLinkBgc;
            Config.UnkInfoLinkVisible = kCfg.UnkInfoLinkVisible;
            Config.UnkInfoLinkUrl = kCfg.UnkInfoLinkUrl;

            Config.UnkAllowButtonText = kCfg.UnkAllowButtonText;
            Config.UnkAllowButtonForeColor = kCfg.UnkAllowButtonForeColor;
            Config.UnkAllowButtonBackColor = kCfg.UnkAllowButtonBackColor;
            Config.UnkAllowButtonVisible = kCfg.UnkAllowButtonVisible;
            Config.UnkAllowButtonUrl = kCfg.UnkAllowButtonUrl;

            Config.UnkTurnBackTimeButtonText = kCfg.UnkTurnBackTimeButtonText;
            Config.UnkTurnBackTimeButtonFgc = kCfg.UnkTurnBackTimeButtonFgc;
            Config.UnkTurnBackTimeButtonBgc = kCfg.UnkTurnBackTimeButtonBgc;
            Config.UnkTurnBackTimeButtonVisible = kCfg.UnkTurnBackTimeButtonVisible;
            Config.UnkTurnBackTimeButtonUrl = kCfg.UnkTurnBackTimeButtonUrl;

            Config.UnwindingPromptText = kCfg.UnwindingPromptText;
            Config.UnwindingPromptFgc = kCfg.UnwindingPromptFgc;
            Config.UnwindingPromptBgc = kCfg.UnwindingPromptBgc;
            Config.UnkTurnBackTimeButtonVisible = kCfg.UnkTurnBackTimeButtonVisible;
            Config.UnkTurnBackTimeButtonUrl = kCfg.UnkTurnBackTimeButtonUrl;

            Config.PromptForPhishingTests = kCfg.PromptForPhishingTests;
            Config.PromptOnInternalHosts = kCfg.PromptOnInternalHosts;

            Config.UseOrion = kCfg.UseOrion;
            Config.UnwrapRewriters = kCfg.UnwrapRewriters;
            Config.UnwrapShorteners = kCfg.UnwrapShorteners;

            Config.SettingsEtag = kCfg.SettingsEtag;

            Config.ShowPromptOptionEnum = kCfg.ShowPromptOptionEnum;

            this.Save();

            return requiresDownload;
        }

        /// <summary>
        /// Runs on a watcher thread. A change made by another process reloads the settings and
        /// raises the update event with the new Config.
        /// </summary>
        private void Config_Changed(object sender, FileSystemEventArgs e)
        {
            Logger.Instance.Message("Notify Change Type = {0}", e.ChangeType);

            if (!this._twasMe)
            {
                this.Initialize();

                this.OnIXDANIXConfigUpdatedEvent?.Invoke(this, new IXDANIXConfigUpdatedEventArgs(this.Config));
            }
            else
            {
                // This only consumes one event, so extra events from a single save can still
                // trigger a reload.
                this._twasMe = false;
            }

        }

        #region Dispose

        private bool disposedValue = false; // To detect redundant calls

        protected virtual void Dispose(bool disposing)
        {
            if (!this.disposedValue)
            {
                if (disposing)
                {
                    this._fs.Dispose();
                }

                this.disposedValue = true;
            }
        }

        public void Dispose()
        {
            // Do not change this code. Put cleanup code in Dispose(bool disposing) above.
            this.Dispose(true);
        }

        #endregion Dispose
    }

    public delegate void OnIXDANIXConfigUpdatedEventHandler(object sender, IXDANIXConfigUpdatedEventArgs e);

    public class IXDANIXConfigUpdatedEventArgs : EventArgs
    {

        public IXDANIXConfig IxdaNixConfig { get; set; } = new IXDANIXConfig();

        public IXDANIXConfigUpdatedEventArgs(IXDANIXConfig ixdaNixConfig)
        {
            this.IxdaNixConfig = ixdaNixConfig;
        }
    }
}
