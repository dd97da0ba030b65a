/*
 * Registers a license key as part of installation, either silently from command-line arguments or
 * through a small form where the user types the key. The Load handler sets up logging, restores a
 * config file left in a temp folder, stamps the product version into config, then reads the
 * arguments and either exits at once, registers straight away, or leaves the form open for input.
 * Register saves the key and channel to config, calls the API and stores the endpoint and token
 * data it returns. UiLevel "4" or "5" gets message boxes with Retry or Cancel; other levels exit
 * with code 1 on any failure. The process ends through Environment.Exit: 0 for success or skip, 1
 * for failure, 3 for a user cancel after a failed registration.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using QuadaVia.SecondChance.Arsenal;
using QuadaVia.SecondChance.Arsenal.Ammo;
using QuadaVia.SecondChance.Arsenal.Configuration;
using QuadaVia.SecondChance.Arsenal.Logging;
using Timer = System.Threading.Timer;

namespace QuadaVia.SecondChance.InstallService
{
    public partial class frmServiceInstaller : Form
    {
        /// <summary>
        /// Set from NetworkHelper.IsConnected at the start of Register and used as the condition of
        /// its network wait loop.
        /// </summary>
        private bool _isConnected;
        /// <summary>
        /// Filled from command-line arguments 1 to 3 in the Load handler and compared as strings,
        /// so "4" and "5" pick the interactive paths.
        /// </summary>
        public string UiLevel { get; set; }
        public string LicenseKey { get; set; }
        public string Channel { get; set; }
        /// <summary>
        /// Defaults to "0" when the argument is missing; any other value makes Load exit with 0
        /// without registering.
        /// </summary>
        public string Remove { get; set; }
        /// <summary>
        /// Defaults to "false"; only exactly "false" makes Register go online, and only exactly
        /// "true" makes the Continue button write the key to the registry.
        /// </summary>
        public string Skip { get; set; }

        public frmServiceInstaller()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Continue is only enabled at exactly 10 characters, so the key reaching here has that
        /// length before trimming.
        /// </summary>
        private void btnContinue_Click(object sender, EventArgs e)
        {
            try
            {
                Logger.Instance.Message("User entered: {0}", txtLicenseKey.Text.Trim());

                // Register does not touch the registry when skipping, so the key is written here
                // instead.
                if (Skip == "true")
                {
                    Logger.Instance.Message("Writing license...");
                    RegistryAssistant.SetLicenseKey(txtLicenseKey.Text.Trim());
                }

                // Register returns false only after a failed API call where the user chose Retry;
                // every other failure ends the process inside it.
                if (Register())
                {
                    if (Skip == "false")
                        Logger.Instance.Message("Successful registration");
                    else
                        Logger.Instance.Message("Registration skipped");

                    Environment.Exit(0);
                }
                // Reached on Retry, leaving the form open for a corrected key.
                txtLicenseKey.Focus();
            }
            catch (Exception ex)
            {
                // Errors are logged and the form stays open, so the user can press Continue again.
                Logger.Instance.Error(ex, "Error while registering: ");
            }
        }

        private void frmServiceInstaller_Load(object sender, EventArgs e)
        {
            TopLevel = true;
            TopMost = true;

            // Any failure in this setup block is swallowed, so the argument handling below still
            // runs even if logging or config setup failed.
            try
            {
                // These static settings are assigned before Logger and the config cache are
                // initialized below.
                MagicBag.AppFolder = @"QuadaVia\SecondChance";
                IXDANIXConfigCache.IsService = true;

                Logger.Instance.LogPath = Path.Combine(MagicBag.GetAppDataPath(), "Logs");
                Logger.Instance.AppLogSource = "REGISTER";
                Logger.Instance.LogLevel = LoggingLevel.Full;
                Logger.Instance.Initialize();

                Logger.Instance.Message("Register is running.");
                // A config file found in CommonApplicationData\QuadaVia\Temp is copied into the
                // SecondChance folder, replacing any file there, and then the whole Temp folder is
                // removed. Each step swallows its own errors, so the delete is attempted whether
                // or not the copy worked.
                var tempCfgFile = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "QuadaVia\\Temp\\IXDANIXConfig.xml");
                if (File.Exists(tempCfgFile))
                {
                    var newCfgPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "QuadaVia\\SecondChance");

                    if (!Directory.Exists(newCfgPath))
                    {
                        try
                        {
                            Directory.CreateDirectory(newCfgPath);
                        }
                        catch { }                    
                    }
                    newCfgPath = Path.Combine(newCfgPath, "IXDANIXConfig.xml");

                    try
                    {
                        File.Copy(tempCfgFile, newCfgPath, true);
                        Logger.Instance.Message("Restored Config file from temp");
                    }
                    catch { }

                    try
                    {
                        Directory.Delete(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "QuadaVia\\Temp\\"), true);
                        Logger.Instance.Message("Temp data path removed.");
                    }
                    catch { }
                }
                // Runs after the restore step, and Config is only read below this call.
                IXDANIXConfigCache.Instance.Initialize();

                //check product version has been written to Config
                var productVersion = Assembly.GetExecutingAssembly().GetName().Version;
                var productVersionString = $"{productVersion.Major}.{productVersion.Minor}.{productVersion.Build}";
                if (IXDANIXConfigCache.Instance.Config.ProductVersion != productVersionString)
                {
                    IXDANIXConfigCache.Instance.Config.ProductVersion = productVersionString;
                    IXDANIXConfigCache.Instance.Save();
                }
            }
            catch { }

            // Index 0 holds the executable path, so user arguments start at 1; fewer than three of
            // them makes the indexing throw, which is logged at the outer catch and ends with exit
            // code 1.
            var appargs = Environment.GetCommandLineArgs();
            try
            {
                UiLevel = appargs[1];
                LicenseKey = appargs[2];
                Channel = appargs[3];
                try
                {
                    Logger.Instance.Message("UiLevel:{0} Key:{1} BaseUrl:{2}", UiLevel, LicenseKey, Channel);
                }
                catch
                {
                    Logger.Instance.Message("Threw logging parameters.");
                }
                // Count() > 4 means the executable plus at least four arguments, so a missing
                // fourth or fifth argument falls back to the default.
                Skip = appargs.Count() > 4 ? appargs[4] : "false";
                Remove = appargs.Count() > 5 ? appargs[5] : "0";

                if (Remove == "0")
                {
                    // A 10-character key is registered and the process exits with 0 whatever
                    // Register returns; a key of any other length falls through and leaves the
                    // form open for typing.
                    if (UiLevel != "4" && UiLevel != "5")
                    {
                        if (LicenseKey.Length == 10)
                        {
                            try
                            {
                                Logger.Instance.Message("Silently registering {0}", LicenseKey);
                                // Register reads the key from the text box, not from LicenseKey,
                                // so it is copied there first; this also fires TextChanged and
                                // enables Continue.
                                txtLicenseKey.Text = LicenseKey;
                            }
                            catch
                            {
                                Environment.Exit(1);
                            }
                            Register();
                            Environment.Exit(0);
                        }
                    }
                    else
                    {
                        if (LicenseKey.Length == 10)
                        {
                            txtLicenseKey.Text = LicenseKey;
                            Register();
                            Environment.Exit(0);
                        }
                    }
                }
                else
                {
                    Environment.Exit(0);
                }

                // Reached only when no exit happened above, that is when the passed key is not 10
                // characters long.
                BringToFront();
                Activate();
                txtLicenseKey.Focus();
                Application.DoEvents();
            }
            catch (Exception ex)
            {
                Logger.Instance.Error(ex, "Error registering - ");
                Environment.Exit(1);
            }
            // Unless the form is 235 high, Continue is moved to Cancel's row, the height becomes
            // Cancel's top plus 60, and Continue's X is set from the width. Example: Cancel top
            // 156 gives height 216; with Cancel at X 12, Continue 87 wide and a form 456 wide, X
            // is 456 - (12 + 87) - 23 = 334.
            if (Size.Height != 235)
            {
                btnContinue.Top = btnCancel.Top;
                Size = new Size(Size.Width, btnCancel.Top + 60);
                if (btnContinue.Location.X != Size.Width - (btnCancel.Location.X + btnContinue.Size.Width) - 23)
                {
                    btnContinue.Location = new Point(Size.Width - (btnCancel.Location.X + btnContinue.Size.Width) - 23, btnContinue.Location.Y);
                }
                Application.DoEvents();
            }
        }

        /// <summary>
        /// Returns true on success or when skipping; the only false result is a user Retry after an
        /// API error, and other failures exit the process.
        /// </summary>
        private bool Register()
        {
            bool result = true;
            if (Skip == "false")
            {
                try
                {
                    _isConnected = NetworkHelper.IsConnected;
                    // Waited between retry prompts on the UI thread, so the window does not
                    // respond during the 15 seconds.
                    var waitfor = new TimeSpan(0, 0, 15);
                    while (!_isConnected)
                    {
                        // Unattended levels cannot prompt, so they exit with 1 on the first missed
                        // check.
                        if (UiLevel != "4" && UiLevel != "5")
                        {
                            Logger.Instance.Message("Network connectivity not found, aborting installation.");
                            Environment.Exit(1);
                        }
                        else
                        {
                            Logger.Instance.Message("Network connectivity not found... Prompting user.");
                            var res = MessageBox.Show("Unable to connect to the Internet...\nRetry or cancel installation?", @"Network not found!", MessageBoxButtons.RetryCancel, MessageBoxIcon.Question);
                            if (DialogResult.Cancel == res)
                            {
                                Logger.Instance.Message("User elected to abort install.");
                                Environment.Exit(1);
                            }
                            Thread.Sleep(waitfor);
                        }
                    }
                    // Connectivity is checked again after the wait; if it is down the process
                    // exits with 1, showing a message box only at UiLevel "4" or "5".
                    if (NetworkHelper.IsConnected)
                    {
                        // Empty or null becomes "release" and other values are lowercased, then
                        // anything outside the four known names also becomes "release": "BETA"
                        // gives "beta", while "staging" gives "release".
                        Channel = string.IsNullOrEmpty(Channel) ? "release" : Channel.ToLower();

                        switch (Channel)
                        {
                            case "dev":
                            case "test":
                            case "beta":
                            case "release":
                                Logger.Instance.Message("Channel: {0}", Channel);
                                break;

                            default:
                                Logger.Instance.Message("Channel sent in is {0}, this value is invalid changing to release.", Channel);
                                Channel = "release";
                                break;
                        }

                        // Key and channel are saved before the API call; on an error the key is
                        // cleared and saved again, so a rejected key is not left in config.
                        IXDANIXConfigCache.Instance.Config.LicenseKey = txtLicenseKey.Text.Trim();
                        IXDANIXConfigCache.Instance.Config.Channel = Channel;
                        IXDANIXConfigCache.Instance.Save();

                        var api = new CommLink.ApiAccess();
                        var registerReply = new Rpc.RegisterReply();

                        Logger.Instance.Message("Key= {0}", txtLicenseKey.Text.Trim());

                        if (NetworkHelper.IsConnected)
                        {
                            // The trimmed key is sent with the Register call type; the result's
                            // IsError, Message and Data drive the branches below.
                            var res = api.ApiCall(CommLink.ApiAccess.ApiType.Register, txtLicenseKey.Text.Trim());
                            if (res.IsError)
                            {
                                IXDANIXConfigCache.Instance.Config.LicenseKey = string.Empty;
                                IXDANIXConfigCache.Instance.Save();
                                Logger.Instance.Error("InstallApp Unable to register, Error = {0}", res.Message);

                                // Unattended levels exit with 1; interactive ones show Retry or
                                // Cancel, where Cancel exits with 3.
                                if (UiLevel != "4" && UiLevel != "5")
                                {
                                    Environment.Exit(1);
                                }
                                else
                                {
                                    var dlgRes = MessageBox.Show(@"Registration failed, please check your license key and try again.", @"Registration Failure", MessageBoxButtons.RetryCancel, MessageBoxIcon.Question);
                                    if (DialogResult.Retry == dlgRes)
                                        result = false;
                                    else
                                        Environment.Exit(3);
                                }
                            }
                            else
                            {
                                // Data is cast to RegisterReply; its endpoint ID and the token
                                // values with their expiry times are copied into config, saved,
                                // and the key is then written to the registry from config.
                                registerReply = (Rpc.RegisterReply)res.Data;
                                Logger.Instance.Intense("registerReply={0}", RegistryAssistant.EncryptString(registerReply.ToString()));
                                IXDANIXConfigCache.Instance.Config.EndPointId = registerReply.EndpointID;
                                IXDANIXConfigCache.Instance.Config.AuthToken = registerReply.AuthToken.Token;
                                IXDANIXConfigCache.Instance.Config.AuthTokenExpiresAt = registerReply.AuthToken.TokenExpiresAt;
                                IXDANIXConfigCache.Instance.Config.AuthRefreshToken = registerReply.AuthToken.RefreshToken;
                                IXDANIXConfigCache.Instance.Config.AuthTokenRefreshExpiresAt = registerReply.AuthToken.RefreshTokenExpiresAt;
                                IXDANIXConfigCache.Instance.Config.LicenseKey = txtLicenseKey.Text.Trim();
                                IXDANIXConfigCache.Instance.Save();
                                RegistryAssistant.SetLicenseKey(IXDANIXConfigCache.Instance.Config.LicenseKey);
                                Logger.Instance.Message(RegistryAssistant.EncryptString(IXDANIXConfigCache.Instance.Config.ToXmlString()));
                            }
                        }
                        else
                        {
                            Logger.Instance.Error("No Network Connectivity to register. {0}", txtLicenseKey.Text);
                            Environment.Exit(1);
                        }
                    }
                    else
                    {
                        Logger.Instance.Error("Internet is down again... Aborting.");
                        if (UiLevel == "4" || UiLevel == "5")
                        {
                            MessageBox.Show(@"We could not connect to the Internet. Please try again.");
                        }
                        Environment.Exit(1);
                    }
                    // Reached after a success or a Retry choice; the config XML passes through
                    // EncryptString before it is logged.
                    Logger.Instance.Message(RegistryAssistant.EncryptString(IXDANIXConfigCache.Instance.Config.ToXmlString()));
                }
                catch (Exception ex)
                {
                    // Any exception in the online path ends the process with 1.
                    Logger.Instance.Error(ex);
                    Environment.Exit(1);
                }
            }
            else
            {
                // The skip path saves only the channel, as passed and without the normalization
                // above.
                Logger.Instance.Message("Skip={0}", Skip);
                IXDANIXConfigCache.Instance.Config.Channel = Channel;
                IXDANIXConfigCache.Instance.Save();
            }
            return result;
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            // Cancel uses the same exit code 1 as the failure paths.
            Environment.Exit(1);
        }

        private void txtLicenseKey_TextChanged(object sender, EventArgs e)
        {
            // MaxLength is 10, so Continue is enabled only when the box is full; the text is not
            // trimmed for this check.
            btnContinue.Enabled = txtLicenseKey.Text.Length == 10;
        }
    }
}
