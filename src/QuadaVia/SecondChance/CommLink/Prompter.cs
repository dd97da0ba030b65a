/*
 * Decides, for a URL opened in a browser tab or by a suspended process, whether the user is
 * prompted, and then releases or blocks whatever is waiting on that URL. HandlePromptEvent takes
 * the URL from the suspension parameter and asks the disposition API, or builds an offline reply.
 * It then either lets the client continue at once or posts a BrowserMacroPopup to the UI thread
 * held in Context, whose closing later supplies the user's choice. Each decision is delivered by
 * KickClientInHead, which answers one browser over standard output, records a per-tab result that
 * HandlePromptEvent4Edge polls for the other, or resumes or terminates the suspended process. Most
 * decisions are also reported through PostActionRequest. ProcessSettings and
 * GetDispositionSettings move prompt appearance settings between disposition replies and
 * IXDANIXConfigCache, keyed by a settings etag.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Management;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using QuadaVia.SecondChance.Arsenal;
using QuadaVia.SecondChance.Arsenal.Ammo;
using QuadaVia.SecondChance.Arsenal.Configuration;
using QuadaVia.SecondChance.Arsenal.Logging;
using QuadaVia.SecondChance.Rpc;
using QuadaVia.SecondChance.TrayComm;
using Action = System.Action;

namespace QuadaVia.SecondChance.CommLink
{
    public delegate void OnPromptResponseEventHandler(object sender, EventArgs e);

    /// <summary>
    /// All state is static, so the pending-tab map, the cached identity and the UI context are
    /// shared by every caller in the process, whichever thread it runs on.
    /// </summary>
    public static class Prompter
    {
        public static event OnPromptResponseEventHandler OnPromptResponseEvent;
        /// <summary>
        /// Set this from the thread that owns the prompt windows before any prompt is needed. While
        /// it is null, HandlePromptEvent lets every URL that reached the prompt stage continue and
        /// reports it, without showing anything.
        /// </summary>
        public static SynchronizationContext Context { get; set; }

        /// <summary>
        /// Holds one entry per tab that is waiting in HandlePromptEvent4Edge, keyed by tab id. The
        /// value 0 means no decision yet, 1 means continue and -1 means block. KickClientInHead
        /// writes the decision, possibly from the UI thread, while the waiting thread polls, which
        /// is why a concurrent dictionary is used.
        /// </summary>
        private static ConcurrentDictionary<int, int> mapEdgeProcessingResultsPerTab = new ConcurrentDictionary<int, int>();

        /// <summary>
        /// Identity attached to every reported action. It starts as an empty WhoAmI and is replaced
        /// by Initialize, or by placeholder values in PostActionRequest if reading it throws.
        /// </summary>
        private static WhoAmI whoAmI = new WhoAmI();

        public static void Initialize(
            string processName)
        {
            // Call this before prompts are handled so that reported actions carry the real user
            // rather than the empty default.
            whoAmI = ApiAccess.GetUserInfo(processName);
        }

        /// <summary>
        /// Frames one message on standard output as a four-byte little-endian length followed by
        /// the UTF-8 bytes, then flushes so the reader is not left waiting for the rest of a
        /// buffer. The length counts bytes, not characters, so a non-ASCII URL gives a larger
        /// prefix than its string length.
        /// </summary>
        public static void Write(
            string jsonString)
        {
            var bytes = Encoding.UTF8.GetBytes(jsonString);
            var stdOut = Console.OpenStandardOutput();

            // The bytes go out lowest first. For a 300-byte payload (0x012C) the prefix is 0x2C,
            // 0x01, 0x00, 0x00.
            stdOut.WriteByte(
                (byte) (bytes.Length & 0xFF));
            stdOut.WriteByte(
                (byte) ((bytes.Length >> 8) & 0xFF));
            stdOut.WriteByte(
                (byte) ((bytes.Length >> 16) & 0xFF));
            stdOut.WriteByte(
                (byte) ((bytes.Length >> 24) & 0xFF));

            stdOut.Write(
                bytes,
                0,
                bytes.Length);
            stdOut.Flush();
        }

        /// <summary>
        /// Escapes a string for use inside a JSON string literal. A null value gives an empty
        /// result.
        /// </summary>
        private static string EscapeJsonString(
            string value)
        {
            var sb = new StringBuilder();

            foreach (var c in value ?? String.Empty)
            {
                // A quote or backslash gets a backslash in front, so a single " becomes \" in the
                // output.
                if (c == '"' || c == '\\')
                {
                    sb.Append('\\').Append(c);
                }
                else if (c < 0x20)
                {
                    sb.AppendFormat(
                        CultureInfo.InvariantCulture,
                        "\\u{0:x4}",
                        (int) c);
                }
                else
                {
                    sb.Append(c);
                }
            }

            return sb.ToString();
        }

        /// <summary>
        /// Delivers the final decision to whatever is waiting on the URL. Which path is taken
        /// depends only on SuspensionInfo.ProcessName. continueToPage true lets the page or process
        /// go on, and false stops it.
        /// </summary>
        private static void KickClientInHead(
            GenericPromptData gpd,
            bool continueToPage)
        {
            // This comparison is exact and case-sensitive, unlike the lowercased checks in
            // HandlePromptEvent. A name that differs only in case therefore reaches the
            // suspended-process branch at the bottom.
            if (gpd.SuspensionInfo.ProcessName == "chrome")
            {
                if (continueToPage)
                {
                    // The reply is a JSON object wrapped inside a JSON string literal, as the
                    // outer quotes show. The URL is therefore escaped twice, once for the inner
                    // object and once for the outer string: a quote in the URL becomes \" and then
                    // \\\".
                    var retVal = "\"{\\\"targetRequest\\\":\\\"RequestPrompt\\\",\\\"targetURL\\\":\\\"" +
                                 EscapeJsonString(
                                     EscapeJsonString(
                                         gpd.OriginalURL)) + "\\\",\\\"tabId\\\":\\\"" +
                                 Convert.ToString(
                                     gpd.tabId) + "\\\",\\\"parentTabId\\\":\\\"" +
                                 Convert.ToString(
                                     gpd.parentTabID) + "\\\"}\"";

                    Write(
                        retVal);
                }
                else
                {
                    // Blocking sends the same message with an empty targetURL, so the reader gets
                    // the tab ids but no address to load.
                    var retVal = "\"{\\\"targetRequest\\\":\\\"RequestPrompt\\\",\\\"targetURL\\\":\\\"\\\",\\\"tabId\\\":\\\"" +
                                 Convert.ToString(
                                     gpd.tabId) + "\\\",\\\"parentTabId\\\":\\\"" +
                                 Convert.ToString(
                                     gpd.parentTabID) + "\\\"}\"";

                    Write(
                        retVal);
                }
            }
            else if (gpd.SuspensionInfo.ProcessName == "edge")
            {
                if (continueToPage)
                {
                    // No reply is written here. Storing 1 releases the thread polling in
                    // HandlePromptEvent4Edge for this tab.
                    mapEdgeProcessingResultsPerTab[gpd.tabId] = 1;
                }
                else
                {
                    // Storing -1 makes HandlePromptEvent4Edge return false for this tab.
                    mapEdgeProcessingResultsPerTab[gpd.tabId] = -1;
                }
            }
            else
            {
                if (continueToPage)
                {
                    // Both calls take SuspensionInfo by reference, so the wrapper can update the
                    // caller's copy.
                    SCWrapper.ResumeSuspendedProcess(
                        ref gpd.SuspensionInfo);
                }
                else
                {
                    SCWrapper.TerminateSuspendedProcess(
                        ref gpd.SuspensionInfo);
                }
            }
        }

        /// <summary>
        /// Runs the prompt decision for one tab and blocks the calling thread until it is made. It
        /// returns true to continue and false to block. If a decision for the same tab id is
        /// already pending, it returns false at once without prompting. Calling it on the thread
        /// behind Context would stop the posted prompt from running while this loop spins.
        /// </summary>
        public static bool HandlePromptEvent4Edge(
            GenericPromptData gpd)
        {
            if (!mapEdgeProcessingResultsPerTab.ContainsKey(gpd.tabId))
            {
                // The 0 entry must exist before HandlePromptEvent runs. Otherwise a decision made
                // synchronously inside it would store its result first, and the entry would then
                // be reset to pending.
                mapEdgeProcessingResultsPerTab.TryAdd(
                    gpd.tabId,
                    0);

                // This returns once a decision has been stored or a prompt has been posted. In the
                // second case the result arrives later, when the popup's visibility changes.
                HandlePromptEvent(
                    gpd);

                // Polls every 100 ms with no time limit. If no decision is ever stored for this
                // tab, this thread waits indefinitely.
                while (mapEdgeProcessingResultsPerTab[gpd.tabId] == 0)
                {
                    Thread.Sleep(100);
                }

                // The entry is removed on both outcomes, so a later navigation in the same tab
                // starts a fresh wait.
                if (mapEdgeProcessingResultsPerTab[gpd.tabId] == 1)
                {
                    mapEdgeProcessingResultsPerTab.TryRemove(
                        gpd.tabId,
                        out _);
                    return true;
                }

                mapEdgeProcessingResultsPerTab.TryRemove(
                    gpd.tabId,
                    out _);
                return false;
            }

            return false;
        }

        /// <summary>
        /// Works out which URL the waiting client is opening and looks up its disposition. It then
        /// either lets it through at once, with a reported action, or hands a GenericPromptData to
        /// the UI thread for a prompt. Every path that does not post a prompt ends by calling
        /// KickClientInHead with true. Any exception inside the try is logged, reported and also
        /// treated as continue.
        /// </summary>
        public static void HandlePromptEvent(
            GenericPromptData gpd)
        {
            var urlCmdln = String.Empty;

            // For the two browser names the URL comes from OriginalURL here. It is overwritten
            // below whenever the suspension parameter has at least three parts.
            if ((gpd.SuspensionInfo.ProcessName.ToLower() == "chrome") ||
                (gpd.SuspensionInfo.ProcessName.ToLower() == "edge"))
            {
                urlCmdln = gpd.OriginalURL;

                Logger.Instance.Message(
                    "From {0} {1} was called",
                    gpd.SuspensionInfo.ProcessName,
                    gpd.OriginalURL);
            }
            else
            {
                getCommandLines(
                    gpd.SuspensionInfo.ProcesID);
            }

            var url = String.Empty;

            try
            {
                var dReq = new DispositionRequest();

                url = urlCmdln;

                var dReply = new DispositionReply();

                var separator = new[]
                {
                    "||"
                };

                // SuspendParameter is split on the two-character separator "||" with empty parts
                // kept. For "a||b||c" the parts are a, b and c.
                var cmdlnParts = gpd.SuspensionInfo.SuspendParameter.Split(
                    separator,
                    StringSplitOptions.None);

                // With fewer than three parts there is nothing to look up, and the else branch at
                // the bottom lets the client continue.
                if (cmdlnParts.Length >= 3)
                {
                    // The first part is used for processes whose name contains the executable name
                    // tested here, and for URLs opened from an office document in that browser.
                    // All others use the third part, so for "a||b||c" the URL is "c".
                    if (gpd.SuspensionInfo.ProcessName.ToLower().Contains("iexplore.exe") ||
                        gpd.SuspensionInfo.ProcessType == (int)SUSPENDED_PROCESS_TYPE.OFC_URL_OPENED_IN_IE)
                    {
                        url = cmdlnParts[0];
                    }
                    else
                    {
                        url = cmdlnParts[2];
                    }

                    dReq.Url = url;

                    // The request carries the cached lookup options and the settings etag the
                    // client already has. That etag is how the server can tell whether it needs to
                    // send new settings.
                    dReq.UseOrion = IXDANIXConfigCache.Instance.Config.UseOrion;
                    dReq.UnwrapRewriters = IXDANIXConfigCache.Instance.Config.UnwrapRewriters;
                    dReq.UnwrapShorteners = IXDANIXConfigCache.Instance.Config.UnwrapShorteners;
                    dReq.SettingsEtag = IXDANIXConfigCache.Instance.Config.SettingsEtag;

                    // A disposition is only requested when NetworkHelper reports a connection.
                    // Otherwise the offline branch below builds a reply that leads to a prompt.
                    if (NetworkHelper.IsConnected)
                    {
                        var requester = new ApiAccess();

                        Logger.Instance.Message(
                            "DispositionRequest={0}",
                            dReq.ToString());

                        var requestResponse = requester.ApiCall(
                            ApiAccess.ApiType.Disposition,
                            dReq);

                        // An API error lets the client continue at once and reports the URL with
                        // every disposition set to none.
                        if (requestResponse.IsError)
                        {
                            Logger.Instance.Error(
                                "Error accessing API {0}",
                                requestResponse.Message);

                            KickClientInHead(
                                gpd,
                                true);

                            PostActionRequest(
                                new PostActionRequest
                                {
                                    Url = url,
                                    AdminDisposition = Disposition.DispNone,
                                    Kb4Disposition = Disposition.DispNone,
                                    UserDisposition = Disposition.DispNone,
                                    ActionTaken = Rpc.PostActionRequest.Types.ActionTaken.ErrorContact,
                                    InternalHost = false,
                                    ObserverMode = IXDANIXConfigCache.Instance.Config.ShowPromptOptionEnum ==
                                                   ShowPromptOptionsEnum.ShowPromptOptionEnum_ObserverMode
                                });

                            return;
                        }
                        else
                        {
                            dReply = (DispositionReply) requestResponse.Data;

                            // UrlInfo is replaced with an empty object when missing, so later
                            // reads of it are not null.
                            if (dReply.UrlInfo == null)
                            {
                                dReply.UrlInfo = new DispositionReply.Types.URLInfo();
                            }

                            // The reply goes to the log only in encrypted form, through
                            // RegistryAssistant.EncryptString.
                            Logger.Instance.Intense(
                                "dispositionReply={0}",
                                RegistryAssistant.EncryptString(
                                    dReply.ToString()));

                            // An empty etag, or one equal to the cached one, means no newer
                            // settings. The reply's Settings are then rebuilt from the cache. A
                            // different etag means the reply's Settings are stored into the cache
                            // along with that etag.
                            if (dReply.SettingsEtag.Length == 0 ||
                                dReply.SettingsEtag == IXDANIXConfigCache.Instance.Config.SettingsEtag)
                            {
                                dReply = GetDispositionSettings(
                                    dReply);
                            }
                            else
                            {
                                // ProcessSettings also changes dReply.Settings in place: Visible
                                // flags are set and the remember and info components are emptied.
                                // The prompt later shows those changed settings.
                                ProcessSettings(
                                    dReply.Settings,
                                    dReply.SettingsEtag);
                            }
                        }
                    }
                    else
                    {
                        // Since we're off-line, we need to fill in some stuff
                        dReply = GetDispositionSettings(
                            dReply);

                        // With both dispositions set to none, none of the known-good checks below
                        // match. The URL therefore goes on to the prompt unless observer mode or a
                        // missing Context stops it.
                        dReply.AdminDisposition = Disposition.DispNone;
                        dReply.Kb4Disposition = Disposition.DispNone;
                        dReply.UrlInfo = new DispositionReply.Types.URLInfo();
                        dReply.UrlInfo.Host = url;
                        dReply.Url = url;

                        Logger.Instance.Message(
                            "Off-Line, Disposition Reply crafted manually to be 'Unknown' to force a prompt.... {0}",
                            dReply.ToString());
                    }

                    // Only checked when prompting on internal hosts is turned off. isURLLocal can
                    // block on a DNS lookup. An internal URL continues and is reported with
                    // InternalHost true.
                    if (!IXDANIXConfigCache.Instance.Config.PromptOnInternalHosts &&
                        isURLLocal(
                            dReply.Url.ToLower()))
                    {
                        KickClientInHead(
                            gpd,
                            true);

                        PostActionRequest(
                            new PostActionRequest
                            {
                                Url = url,
                                AdminDisposition = Disposition.DispNone,
                                Kb4Disposition = Disposition.DispNone,
                                UserDisposition = Disposition.DispNone,
                                ActionTaken = Rpc.PostActionRequest.Types.ActionTaken.ErrorContact,
                                InternalHost = true,
                                ObserverMode = IXDANIXConfigCache.Instance.Config.ShowPromptOptionEnum ==
                                               ShowPromptOptionsEnum.ShowPromptOptionEnum_ObserverMode
                            });

                        return;
                    }

                    // An invalid URL lets the client continue. Unlike the other early exits, no
                    // action is reported for it.
                    if (dReply.Kb4Disposition == Disposition.DispInvalid)
                    {
                        Logger.Instance.Message(
                            "{0} is an invalid url",
                            url);

                        KickClientInHead(
                            gpd,
                            true);

                        return;
                    }

                    // An admin known-good disposition lets the client continue whatever the
                    // DALNOLIX disposition says. It is checked before the next case, which
                    // requires the admin disposition to be none.
                    if (dReply.AdminDisposition == Disposition.DispKnownGood)
                    {
                        Logger.Instance.Message(
                            "{0} is Admin Known Good",
                            url);

                        KickClientInHead(
                            gpd,
                            true);

                        PostActionRequest(
                            new PostActionRequest
                            {
                                Url = url,
                                AdminDisposition = dReply.AdminDisposition,
                                Kb4Disposition = dReply.Kb4Disposition,
                                UserDisposition = Disposition.DispNone,
                                ActionTaken = Rpc.PostActionRequest.Types.ActionTaken.ErrorContact,
                                InternalHost = false,
                                ObserverMode = IXDANIXConfigCache.Instance.Config.ShowPromptOptionEnum ==
                                               ShowPromptOptionsEnum.ShowPromptOptionEnum_ObserverMode
                            });

                        return;
                    }

                    // A DALNOLIX known-good only lets the client through when the admin
                    // disposition is none. An admin verdict other than none or known good goes on
                    // to the prompt.
                    if (dReply.AdminDisposition == Disposition.DispNone &&
                        dReply.Kb4Disposition == Disposition.DispKnownGood)
                    {
                        Logger.Instance.Message(
                            "{0} is a DALNOLIX Known Good, Admin Unknown",
                            url);

                        KickClientInHead(
                            gpd,
                            true);

                        PostActionRequest(
                            new PostActionRequest
                            {
                                Url = url,
                                AdminDisposition = dReply.AdminDisposition,
                                Kb4Disposition = dReply.Kb4Disposition,
                                UserDisposition = Disposition.DispNone,
                                ActionTaken = Rpc.PostActionRequest.Types.ActionTaken.ErrorContact,
                                InternalHost = false,
                                ObserverMode = IXDANIXConfigCache.Instance.Config.ShowPromptOptionEnum ==
                                               ShowPromptOptionsEnum.ShowPromptOptionEnum_ObserverMode
                            });

                        return;
                    }
                }
                else
                {
                    // Reached when the suspension parameter has fewer than three parts. The URL
                    // reported is the one taken from OriginalURL for the browsers, and empty
                    // otherwise.
                    Logger.Instance.Message(
                        "No URL to display, therefore,no prompt...{0}",
                        gpd.SuspensionInfo.SuspendParameter);

                    KickClientInHead(
                        gpd,
                        true);

                    PostActionRequest(
                        new PostActionRequest
                        {
                            Url = url,
                            AdminDisposition = dReply.AdminDisposition,
                            Kb4Disposition = dReply.Kb4Disposition,
                            UserDisposition = Disposition.DispNone,
                            ActionTaken = Rpc.PostActionRequest.Types.ActionTaken.ErrorContact,
                            InternalHost = false,
                            ObserverMode = IXDANIXConfigCache.Instance.Config.ShowPromptOptionEnum ==
                                           ShowPromptOptionsEnum.ShowPromptOptionEnum_ObserverMode
                        });

                    return;
                }

                // From here on, the URL has passed every automatic allow. What follows decides
                // which kind of prompt is shown.
                var promptData = default(GenericPromptData);

                promptData.UnwrappedURL = String.Empty;
                promptData.PromptType = PromptTypeEnum.None;

                promptData.tabId = gpd.tabId;
                promptData.parentTabID = gpd.parentTabID;

                // Attachment prompts are chosen for email-attachment launches, and for
                // shell-executed URLs whose process name does not contain the excluded executable
                // name. The checks below can still replace this type.
                if ((gpd.SuspensionInfo.ProcessType == (int)SUSPENDED_PROCESS_TYPE.EMAIL_ATTACHMENT_EXEC_URL_TYPE) ||
                    ((gpd.SuspensionInfo.ProcessType == (int)SUSPENDED_PROCESS_TYPE.SHELLEXEC_URL_TYPE) &&
                     !gpd.SuspensionInfo.ProcessName.ToLower().Contains("outlook.exe")))
                {
                    promptData.PromptType = PromptTypeEnum.Attachment;
                }

                // NOw try to get unwrap information...
                var cmpUrl = url.ToLower();
                // The reply's URL is what the service resolved the request to. Comparing it in
                // lowercase with the requested URL shows whether unwrapping changed anything.
                var unPreparedUnwrapped = dReply.Url;
                var cmpUnwrapUrl = unPreparedUnwrapped.ToLower();

                if (cmpUnwrapUrl != cmpUrl)
                {
                    // A URL beginning with the fixed redirect prefix checked here records the
                    // resolved target but keeps the prompt type. The next check still switches the
                    // type when the target does not appear inside the original.
                    if (!cmpUrl.StartsWith("https://www.google.com/url?"))
                    {
                        promptData.UnwrappedURL = dReply.Url;
                        promptData.PromptType = PromptTypeEnum.Unwrapped;
                    }
                    else
                    {
                        promptData.UnwrappedURL = dReply.Url;
                    }

                    if (!cmpUrl.Contains(cmpUnwrapUrl))
                    {
                        promptData.UnwrappedURL = dReply.Url;
                        promptData.PromptType = PromptTypeEnum.Unwrapped;
                    }
                }

                // NOW TO SEE IF ENCODED IN PUNYCODE...
                var converter = new IdnMapping();

                var origURL = String.Empty;
                var encodedURL = String.Empty;

                // Unassigned code points are allowed and the STD3 ASCII rules are off. These relax
                // IdnMapping's checks when it is given a whole URL rather than a bare host name.
                converter.AllowUnassigned = true;
                converter.UseStd3AsciiRules = false;

                // The checks run in order and the last match wins: Unicode replaces Unwrapped or
                // Attachment, and Reverse replaces Unicode. If GetUnicode throws, the earlier type
                // stays.
                if (dReply.Url.Contains("xn--"))
                {
                    try
                    {
                        origURL = converter.GetUnicode(
                            dReply.Url);

                        promptData.UnwrappedURL = origURL;
                        promptData.PromptType = PromptTypeEnum.Unicode;
                    }
                    catch
                    {
                        Logger.Instance.Message(
                            "Not Puny URL: {0}",
                            dReply.Url);
                    }
                }

                try
                {
                    encodedURL = converter.GetAscii(
                        dReply.Url);

                    // A Reverse prompt is chosen when the ASCII form differs from the reply URL,
                    // that is, the reply held characters that GetAscii had to encode. When
                    // GetAscii throws, only a log line is written.
                    if ((encodedURL != dReply.Url) && (encodedURL.Length > 0))
                    {
                        promptData.UnwrappedURL = encodedURL;
                        promptData.PromptType = PromptTypeEnum.Reverse;
                    }
                }
                catch
                {
                    Logger.Instance.Message(
                        "URL contains non-ascii, therefore is not a reverse PunyCode url: {0}",
                        url);
                }

                // OriginalURL is the URL that was looked up, not the unwrapped one.
                // Bmp_VisibleChanged reports UnwrappedURL instead whenever it is set.
                promptData.OriginalURL = url;
                promptData.ProcessId = gpd.SuspensionInfo.ProcesID;
                promptData.ParentProcessId = gpd.SuspensionInfo.ParentProcID;
                promptData.SuspensionInfo = gpd.SuspensionInfo;
                promptData.DispositionReply = dReply;

                // Observer mode lets the client continue and reports it with ObserverMode true,
                // even for URLs that would have prompted.
                if (IXDANIXConfigCache.Instance.Config.ShowPromptOptionEnum ==
                    ShowPromptOptionsEnum.ShowPromptOptionEnum_ObserverMode)
                {
                    Logger.Instance.Message(
                        "Observer Mode, no prompt raised.");

                    KickClientInHead(
                        gpd,
                        true);

                    PostActionRequest(
                        new PostActionRequest
                        {
                            Url = url,
                            AdminDisposition = dReply.AdminDisposition,
                            Kb4Disposition = dReply.Kb4Disposition,
                            UserDisposition = Disposition.DispNone,
                            ActionTaken = Rpc.PostActionRequest.Types.ActionTaken.ErrorContact,
                            InternalHost = false,
                            ObserverMode = true
                        });

                    return;
                }

                // A phishing disposition is let through only when phishing-test prompts are turned
                // off. All other dispositions still prompt.
                if (!IXDANIXConfigCache.Instance.Config.PromptForPhishingTests &&
                    dReply.Kb4Disposition == Disposition.DispPhishing)
                {
                    Logger.Instance.Message(
                        "Phishing prompts disabled, no prompt raised.");

                    KickClientInHead(
                        gpd,
                        true);

                    PostActionRequest(
                        new PostActionRequest
                        {
                            Url = url,
                            AdminDisposition = dReply.AdminDisposition,
                            Kb4Disposition = dReply.Kb4Disposition,
                            UserDisposition = Disposition.DispNone,
                            ActionTaken = Rpc.PostActionRequest.Types.ActionTaken.ErrorContact,
                            InternalHost = false,
                            ObserverMode = false
                        });

                    return;
                }

                if (Context != null)
                {
                    // Post queues the prompt and returns at once, so this method finishes before
                    // the user decides. The waiting client is released later from
                    // Bmp_VisibleChanged.
                    Context.Post(
                        ShowPromptInUIThread,
                        promptData);
                }
                else
                {
                    Logger.Instance.Message(
                        "Sorry, did not display prompt because of lack of UI context.");

                    KickClientInHead(
                        gpd,
                        true);

                    PostActionRequest(
                        new PostActionRequest
                        {
                            Url = url,
                            AdminDisposition = dReply.AdminDisposition,
                            Kb4Disposition = dReply.Kb4Disposition,
                            UserDisposition = Disposition.DispNone,
                            ActionTaken = Rpc.PostActionRequest.Types.ActionTaken.ErrorContact,
                            InternalHost = false,
                            ObserverMode = IXDANIXConfigCache.Instance.Config.ShowPromptOptionEnum ==
                                           ShowPromptOptionsEnum.ShowPromptOptionEnum_ObserverMode
                        });
                }
            }
            catch (Exception ef)
            {
                // Any exception so far, including one from isURLLocal or ProcessSettings, lets the
                // client continue. The InternalHost value reported here is the
                // PromptOnInternalHosts setting, not a check of the URL.
                Logger.Instance.Error(
                    ef,
                    "Prompter Exception: {0} on {1} for {2}",
                    ef.Message,
                    gpd.SuspensionInfo.ProcessName,
                    url);

                KickClientInHead(
                    gpd,
                    true);

                PostActionRequest(
                    new PostActionRequest
                    {
                        Url = url,
                        AdminDisposition = Disposition.DispNone,
                        Kb4Disposition = Disposition.DispNone,
                        UserDisposition = Disposition.DispNone,
                        ActionTaken = Rpc.PostActionRequest.Types.ActionTaken.ErrorContact,
                        InternalHost =
                            IXDANIXConfigCache.Instance.Config.PromptOnInternalHosts,
                        ObserverMode = IXDANIXConfigCache.Instance.Config.ShowPromptOptionEnum ==
                                       ShowPromptOptionsEnum.ShowPromptOptionEnum_ObserverMode
                    });
            }
        }

        private static bool isIPAddressLocal(
            IPAddress userIPAddress)
        {
            try
            {
                // This section checks for internal IP addresses

                var ipAddressBytes = userIPAddress.GetAddressBytes();

                // 10.0.00  thru 10.255.255.255

                if (ipAddressBytes.Length != 0)
                {
                    if (ipAddressBytes[0] == 10)
                    {
                        if (ipAddressBytes[1] == 0 &&
                            ipAddressBytes[2] == 0 &&
                            ipAddressBytes[3] == 0)
                        {
                            return false;
                        }

                        if (ipAddressBytes[1] == 255 &&
                            ipAddressBytes[2] == 255 &&
                            ipAddressBytes[3] == 255)
                        {
                            return false;
                        }

                        return true;
                    }

                    // 172.16.0.0 thru 172.31.255.255
                    if (ipAddressBytes[0] == 172 &&
                        ipAddressBytes[1] >= 16 &&
                        ipAddressBytes[1] <= 31)
                    {
                        if (ipAddressBytes[1] == 16 &&
                            ipAddressBytes[2] == 0 &&
                            ipAddressBytes[3] == 0)
                        {
                            return false;
                        }

                        if (ipAddressBytes[1] == 31 &&
                            ipAddressBytes[2] == 255 &&
                            ipAddressBytes[3] == 255)
                        {
                            return false;
                        }

                        return true;
                    }

                    // 192.168.0.0 thru 192.168.255.255
                    if (ipAddressBytes[0] == 192 &&
                        ipAddressBytes[1] == 168)
                    {
                        if (ipAddressBytes[1] == 0 &&
                            ipAddressBytes[2] == 0 &&
                            ipAddressBytes[3] == 0)
                        {
                            return false;
                        }

                        if (ipAddressBytes[1] == 255 &&
                            ipAddressBytes[2] == 255 &&
                            ipAddressBytes[3] == 255)
                        {
                            return false;
                        }

                        return true;
                    }

                    if (ipAddressBytes[0] == 127 &&
                        ipAddressBytes[1] == 0 &&
                        ipAddressBytes[2] == 0 &&
                        ipAddressBytes[3] == 1)
                    {
                        return true;
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Instance.Message(
                    "Message from Prompter: {0}",
                    ex.Message);
            }

            return false;
        }

        /// <summary>
        /// Decides whether a URL points at an internal IPv4 address. It takes the host from the
        /// URL, or uses the whole string when it does not parse as an absolute URI. An IPv4 literal
        /// is checked directly. Anything else is resolved through DNS, and the first IPv4 address
        /// returned decides.
        /// </summary>
        private static bool isURLLocal(
            string rawURL)
        {
            try
            {
                // This section checks for internal IP addresses only...

                Logger.Instance.Message(
                    "Testing Non-Routable: {0}",
                    rawURL);

                var urlDomain = "";

                try
                {
                    var rawURI = new Uri(
                        rawURL);

                    urlDomain = rawURI.Host;

                    Logger.Instance.Message(
                        "Domain: {0}");
                }
                catch
                {
                    Logger.Instance.Message(
                        "URL is domain: {0}",
                        rawURL);

                    // A string that fails to parse, for example a bare host name, is used as it
                    // is.
                    urlDomain = rawURL; // URL already converted to domain with not header...
                }

                try
                {
                    if (IPAddress.TryParse(
                        urlDomain,
                        out var addr))
                    {
                        switch (addr.AddressFamily)
                        {
                            // An IPv6 literal is not classified here. It falls through to the DNS
                            // step below, where only IPv4 results can give true.
                            case AddressFamily.InterNetworkV6:
                                break;
                            case AddressFamily.InterNetwork:
                                return isIPAddressLocal(
                                    addr);
                        }
                    }
                }
                catch
                {
                    // Do nothing because it wasn't an IP address...v4 or v6
                }

                // This DNS lookup is synchronous and delays the prompt decision. If the host has
                // no IPv4 address, the loop ends and the method returns false.
                foreach (var ip in Dns.GetHostEntry(
                    urlDomain).AddressList)
                {
                    var IPV4 = ip.AddressFamily ==
                               AddressFamily.InterNetwork
                            ? ip
                            : null;

                    if (IPV4 != null)
                    {
                        return isIPAddressLocal(
                            IPV4);
                    }
                }
            }
            catch (SocketException se)
            {
                // Any SocketException, including an unresolvable host, gives false. Other
                // exceptions, for example from an empty host name, are not caught here and reach
                // HandlePromptEvent's catch.
                if (se.SocketErrorCode == SocketError.HostNotFound)
                {
                    return false;
                }

                if (se.SocketErrorCode == SocketError.NoData)
                {
                    return false;
                }
            }

            return false;
        }

        /// <summary>
        /// Attaches the current user to the action and sends it to the API when a connection is
        /// reported. Every exception is logged and swallowed, so callers always go on to release
        /// the client. Nothing is queued when offline.
        /// </summary>
        private static void PostActionRequest(
            PostActionRequest actionRequest)
        {
            try
            {
                var person =
                    new User();

                try
                {
                    // User fields are copied from the shared whoAmI. Initialize determines whether
                    // these are real values or the empty default.
                    person.Guid = whoAmI.UserGuid;
                    person.LoginName = whoAmI.LoginName;
                    person.DisplayName = whoAmI.DisplayName;

                    actionRequest.User = person;
                }
                catch (Exception ex)
                {
                    Logger.Instance.Error(
                        ex,
                        "Error loading user info for PostActionRequest.");

                    // If reading the identity throws, whoAmI is replaced with fixed placeholder
                    // values. Because the field is static, every later report in this process also
                    // carries those placeholders.
                    whoAmI = new WhoAmI();
                    whoAmI.UserGuid = "00";
                    whoAmI.LoginName = "Unknown-2";
                    whoAmI.DisplayName = "Unknown-2";
                    person.Guid = whoAmI.UserGuid;
                    person.LoginName = whoAmI.LoginName;
                    person.DisplayName = whoAmI.DisplayName;
                    actionRequest.User = person;
                }

                var requester = new ApiAccess();

                if (NetworkHelper.IsConnected)
                {
                    Logger.Instance.Intense(
                        "PostActionRequest={0}",
                        RegistryAssistant.EncryptString(
                            actionRequest.ToString()));

                    var requestResponse = requester.ApiCall(
                        ApiAccess.ApiType.PostAction,
                        actionRequest);

                    if (requestResponse.IsError)
                    {
                        Logger.Instance.Error(
                            requestResponse.Message);
                    }
                }
                else
                {
                    // Offline reports are only written to the error log and are not sent later.
                    Logger.Instance.Error(
                        "Post Action Request not sent because no network connectivity...{0}",
                        actionRequest.ToString());
                }
            }
            catch (Exception ex)
            {
                Logger.Instance.Error(
                    ex,
                    "Error Posting Action : {0}",
                    actionRequest.ToString());
            }
        }

        /// <summary>
        /// Runs when a prompt popup's visibility changes and turns the user's choice into a
        /// reported action and a decision for the waiting client. Only an exact BrowserMacroPopup
        /// sender is handled. Each time the event fires, the report and the decision are repeated.
        /// </summary>
        private static void Bmp_VisibleChanged(
            object sender,
            EventArgs e)
        {
            if (sender.GetType() == typeof(BrowserMacroPopup))
            {
                var bmp = (BrowserMacroPopup) sender;
                var gpd = bmp.GPD;

                if (bmp.AllowIt)
                {
                    // Now send GPD.DispositionReply to the API
                    var par = new PostActionRequest();

                    // The reported URL is the unwrapped or converted form when HandlePromptEvent
                    // set one, and the original URL otherwise.
                    if (string.IsNullOrEmpty(
                        gpd.UnwrappedURL))
                    {
                        par.Url = gpd.OriginalURL;
                    }
                    else
                    {
                        par.Url = gpd.UnwrappedURL;
                    }

                    par.AdminDisposition = gpd.DispositionReply.AdminDisposition;
                    par.Kb4Disposition = gpd.DispositionReply.Kb4Disposition;
                    par.UserDisposition = Disposition.DispNone;
                    par.ActionTaken = Rpc.PostActionRequest.Types.ActionTaken.TempallowUser;
                    par.InternalHost = false;
                    par.ObserverMode = IXDANIXConfigCache.Instance.Config.ShowPromptOptionEnum ==
                                       ShowPromptOptionsEnum.ShowPromptOptionEnum_ObserverMode;

                    // The report is sent before the client is released, so on a slow connection
                    // the waiting tab or process also waits for this call.
                    PostActionRequest(
                        par);

                    KickClientInHead(
                        gpd,
                        true);
                }
                else
                {
                    var par = new PostActionRequest();

                    if (string.IsNullOrEmpty(
                        gpd.UnwrappedURL))
                    {
                        par.Url = gpd.OriginalURL;
                    }
                    else
                    {
                        par.Url = gpd.UnwrappedURL;
                    }

                    par.AdminDisposition = gpd.DispositionReply.AdminDisposition;
                    par.Kb4Disposition = gpd.DispositionReply.Kb4Disposition;
                    par.UserDisposition = Disposition.DispNone;
                    // Any outcome other than AllowIt, including closing the popup without
                    // choosing, counts as a block. The client is then stopped with continueToPage
                    // false.
                    par.ActionTaken = Rpc.PostActionRequest.Types.ActionTaken.BlockUser;
                    par.InternalHost = false;
                    par.ObserverMode = IXDANIXConfigCache.Instance.Config.ShowPromptOptionEnum ==
                                       ShowPromptOptionsEnum.ShowPromptOptionEnum_ObserverMode;

                    PostActionRequest(
                        par);

                    KickClientInHead(
                        gpd,
                        false);
                }
            }
        }

        /// <summary>
        /// Runs on the thread behind Context. It shows the popup without blocking and returns
        /// immediately, and the result arrives through Bmp_VisibleChanged.
        /// </summary>
        private static void ShowPromptInUIThread(
            object obj)
        {
            var gpd = (GenericPromptData) obj;
            var bmp = new BrowserMacroPopup();

            bmp.GPD = gpd;

            bmp.Show();

            // The handler is attached after Show. WinForms raises VisibleChanged during Show, so
            // the popup first appearing does not count as an answer, and only a later visibility
            // change does.
            bmp.VisibleChanged += new EventHandler(
                Bmp_VisibleChanged);

            Logger.Instance.Message(
                "Showed Prompt for {0}",
                gpd.OriginalURL);
        }

        /// <summary>
        /// Reads the command line of one process through a WMI query on Win32_Process. If no
        /// process has that id, the result is an empty string.
        /// </summary>
        private static string getCommandLines(
            int processID)
        {
            using (var commandLines = new ManagementObjectSearcher(
                "SELECT CommandLine FROM Win32_Process WHERE ProcessId = " +
                processID))
            using (var results = commandLines.Get())
            {
                var cmdLn = "";

                foreach (var commandLine in results)
                {
                    // A null CommandLine adds nothing, since string concatenation treats null as
                    // empty.
                    cmdLn += (string) commandLine["CommandLine"];
                }

                return cmdLn;
            }
        }

        private static string[] parseCommandLine(
            string commandLine)
        {
            var args = new List<string>();
            var inQuote = false;
            var parameter = "";

            for (var pos = 0; pos < commandLine.Length; pos++)
            {
                if (commandLine.Substring(
                    pos,
                    1) == "\"")
                {
                    if (inQuote)
                    {
                        args.Add(
                            parameter);
                        parameter = "";
                    }
                    else
                    {
                        inQuote = true;
                    }
                }
                else if (commandLine.Substring(
                    pos,
                    1) == " ")
                {
                    if (inQuote)
                    {
                        parameter += commandLine.Substring(
                            pos,
                            1);

                        continue;
                    }

                    if (parameter.Length > 0)
                    {
                        args.Add(
                            parameter);
                    }
                }
                else
                {
                    parameter += commandLine.Substring(
                        pos,
                        1);
                }
            }

            return args.ToArray();
        }

        /// <summary>
        /// Copies server-sent prompt settings into the config cache and saves it. It also stores
        /// settingsEtag, so the next reply with the same etag is served from the cache by
        /// GetDispositionSettings. If a component read without a try is null, the
        /// NullReferenceException leaves before Save, with the cache partly updated in memory.
        /// </summary>
        public static void ProcessSettings(
            Settings rpcSettings,
            string settingsEtag)
        {
            IXDANIXConfigCache.Instance.Config.BadMessageBannerText =
                rpcSettings.BadMessageBannerText.Text;
            IXDANIXConfigCache.Instance.Config.BadMessageBannerFgc =
                rpcSettings.BadMessageBannerText.ForegroundColor;
            IXDANIXConfigCache.Instance.Config.BadMessageBannerBgc =
                rpcSettings.BadMessageBannerText.BackgroundColor;
            // Visible is forced to true both in the cache and on the incoming component, whatever
            // the server sent. The same pattern repeats for each component below.
            IXDANIXConfigCache.Instance.Config.BadMessageBannerVisible = true;
            rpcSettings.BadMessageBannerText.Visible = true;
            IXDANIXConfigCache.Instance.Config.BadMessageBannerUrl = rpcSettings.BadMessageBannerText.Url;

            IXDANIXConfigCache.Instance.Config.BadMessagePromptText =
                rpcSettings.BadMessagePromptText.Text;
            IXDANIXConfigCache.Instance.Config.BadMessagePromptFgc =
                rpcSettings.BadMessagePromptText.ForegroundColor;
            IXDANIXConfigCache.Instance.Config.BadMessagePromptBgc =
                rpcSettings.BadMessagePromptText.BackgroundColor;
            IXDANIXConfigCache.Instance.Config.BadMessagePromptVisible = true;
            rpcSettings.BadMessagePromptText.Visible = true;
            IXDANIXConfigCache.Instance.Config.BadMessagePromptUrl =
                rpcSettings.BadMessagePromptText.Url;

            IXDANIXConfigCache.Instance.Config.BadPunycodeText = rpcSettings.BadPunycodeText.Text;
            IXDANIXConfigCache.Instance.Config.BadPunycodeFgc =
                rpcSettings.BadPunycodeText.ForegroundColor;
            IXDANIXConfigCache.Instance.Config.BadPunycodeBgc =
                rpcSettings.BadPunycodeText.BackgroundColor;
            IXDANIXConfigCache.Instance.Config.BadPunycodeVisible = true;
            rpcSettings.BadPunycodeText.Visible = true;
            IXDANIXConfigCache.Instance.Config.BadPunycodeUrl = rpcSettings.BadPunycodeText.Url;

            IXDANIXConfigCache.Instance.Config.BadReversePunycodeText =
                rpcSettings.BadReversePunycodeText.Text;
            IXDANIXConfigCache.Instance.Config.BadReversePunycodeFgc =
                rpcSettings.BadReversePunycodeText.ForegroundColor;
            IXDANIXConfigCache.Instance.Config.BadReversePunycodeBgc =
                rpcSettings.BadReversePunycodeText.BackgroundColor;
            IXDANIXConfigCache.Instance.Config.BadReversePunycodeVisible = true;
            rpcSettings.BadReversePunycodeText.Visible = true;
            IXDANIXConfigCache.Instance.Config.BadReversePunycodeUrl =
                rpcSettings.BadReversePunycodeText.Url;

            // The remember check box and info link on the reply are replaced with empty
            // components, and none of their values are copied into the cache.
            rpcSettings.BadRememberCheckBox = new Settings.Types.Component();
            rpcSettings.BadInfoLink = new Settings.Types.Component();

            IXDANIXConfigCache.Instance.Config.BadAllowButtonText = rpcSettings.BadAllowButton.Text;
            IXDANIXConfigCache.Instance.Config.BadAllowButtonForeColor =
                rpcSettings.BadAllowButton.ForegroundColor;
            IXDANIXConfigCache.Instance.Config.BadAllowButtonBackColor =
                rpcSettings.BadAllowButton.BackgroundColor;
            IXDANIXConfigCache.Instance.Config.BadAllowButtonVisible = true;
            rpcSettings.BadAllowButton.Visible = true;
            IXDANIXConfigCache.Instance.Config.BadAllowButtonUrl = rpcSettings.BadAllowButton.Url;

            IXDANIXConfigCache.Instance.Config.BadTurnBackTimeButtonText =
                rpcSettings.BadTurnBackTimeButton.Text;
            IXDANIXConfigCache.Instance.Config.BadTurnBackTimeButtonFgc =
                rpcSettings.BadTurnBackTimeButton.ForegroundColor;
            IXDANIXConfigCache.Instance.Config.BadTurnBackTimeButtonBgc =
                rpcSettings.BadTurnBackTimeButton.BackgroundColor;
            IXDANIXConfigCache.Instance.Config.BadTurnBackTimeButtonVisible = true;
            rpcSettings.BadTurnBackTimeButton.Visible = true;
            IXDANIXConfigCache.Instance.Config.BadTurnBackTimeButtonUrl =
                rpcSettings.BadTurnBackTimeButton.Url;

            IXDANIXConfigCache.Instance.Config.UnkMessageBannerText =
                rpcSettings.UnkMessageBannerText.Text;
            IXDANIXConfigCache.Instance.Config.UnkMessageBannerFgc =
                rpcSettings.UnkMessageBannerText.ForegroundColor;
            IXDANIXConfigCache.Instance.Config.UnkMessageBannerBgc =
                rpcSettings.UnkMessageBannerText.BackgroundColor;
            IXDANIXConfigCache.Instance.Config.UnkMessageBannerVisible = true;
            rpcSettings.UnkMessageBannerText.Visible = true;
            IXDANIXConfigCache.Instance.Config.UnkMessageBannerUrl =
                rpcSettings.UnkMessageBannerText.Url;

            IXDANIXConfigCache.Instance.Config.UnkMessagePromptText =
                rpcSettings.UnkMessagePromptText.Text;
            IXDANIXConfigCache.Instance.Config.UnkMessagePromptFgc =
                rpcSettings.UnkMessagePromptText.ForegroundColor;
            IXDANIXConfigCache.Instance.Config.UnkMessagePromptBgc =
                rpcSettings.UnkMessagePromptText.BackgroundColor;
            IXDANIXConfigCache.Instance.Config.UnkMessagePromptVisible = true;
            rpcSettings.UnkMessagePromptText.Visible = true;
            IXDANIXConfigCache.Instance.Config.UnkMessagePromptUrl =
                rpcSettings.UnkMessagePromptText.Url;

            IXDANIXConfigCache.Instance.Config.UnkPunycodeText = rpcSettings.UnkPunycodeText.Text;
            IXDANIXConfigCache.Instance.Config.UnkPunycodeFgc =
                rpcSettings.UnkPunycodeText.ForegroundColor;
            IXDANIXConfigCache.Instance.Config.UnkPunycodeBgc =
                rpcSettings.UnkPunycodeText.BackgroundColor;
            IXDANIXConfigCache.Instance.Config.UnkPunycodeVisible = true;
            rpcSettings.UnkPunycodeText.Visible = true;
            IXDANIXConfigCache.Instance.Config.UnkPunycodeUrl = rpcSettings.UnkPunycodeText.Url;

            IXDANIXConfigCache.Instance.Config.UnkReversePunycodeText =
                rpcSettings.UnkReversePunycodeText.Text;
            IXDANIXConfigCache.Instance.Config.UnkReversePunycodeFgc =
                rpcSettings.UnkReversePunycodeText.ForegroundColor;
            IXDANIXConfigCache.Instance.Config.UnkReversePunycodeBgc =
                rpcSettings.UnkReversePunycodeText.BackgroundColor;
            IXDANIXConfigCache.Instance.Config.UnkReversePunycodeVisible = true;
            rpcSettings.UnkReversePunycodeText.Visible = true;
            IXDANIXConfigCache.Instance.Config.UnkReversePunycodeUrl =
                rpcSettings.UnkReversePunycodeText.Url;

            rpcSettings.UnkRememberCheckBox = new Settings.Types.Component();
            rpcSettings.UnkInfoLink = new Settings.Types.Component();

            IXDANIXConfigCache.Instance.Config.UnkAllowButtonText = rpcSettings.UnkAllowButton.Text;
            IXDANIXConfigCache.Instance.Config.UnkAllowButtonForeColor =
                rpcSettings.UnkAllowButton.ForegroundColor;
            IXDANIXConfigCache.Instance.Config.UnkAllowButtonBackColor =
                rpcSettings.UnkAllowButton.BackgroundColor;
            IXDANIXConfigCache.Instance.Config.UnkAllowButtonVisible = true;
            rpcSettings.UnkAllowButton.Visible = true;
            IXDANIXConfigCache.Instance.Config.UnkAllowButtonUrl = rpcSettings.UnkAllowButton.Url;

            IXDANIXConfigCache.Instance.Config.UnkTurnBackTimeButtonText =
                rpcSettings.UnkTurnBackTimeButton.Text;
            IXDANIXConfigCache.Instance.Config.UnkTurnBackTimeButtonFgc =
                rpcSettings.UnkTurnBackTimeButton.ForegroundColor;
            IXDANIXConfigCache.Instance.Config.UnkTurnBackTimeButtonBgc =
                rpcSettings.UnkTurnBackTimeButton.BackgroundColor;
            IXDANIXConfigCache.Instance.Config.UnkTurnBackTimeButtonVisible = true;
            rpcSettings.UnkTurnBackTimeButton.Visible = true;
            IXDANIXConfigCache.Instance.Config.UnkTurnBackTimeButtonUrl =
                rpcSettings.UnkTurnBackTimeButton.Url;

            // Only these two components are guarded. If reading one throws, an empty component is
            // put in its place on the reply and the cached text keeps its previous value.
            try
            {
                IXDANIXConfigCache.Instance.Config.UnwindingPromptText =
                    rpcSettings.UnwindingPromptText.Text;
            }
            catch
            {
                rpcSettings.UnwindingPromptText = new Settings.Types.Component();
            }

            try
            {
                IXDANIXConfigCache.Instance.Config.AttachmentPromptText =
                    rpcSettings.AttachmentPromptText.Text;
            }
            catch
            {
                rpcSettings.AttachmentPromptText = new Settings.Types.Component();
            }

            IXDANIXConfigCache.Instance.Config.Anonymize = rpcSettings.Anonymize;
            IXDANIXConfigCache.Instance.Config.UnwrapRewriters = rpcSettings.UnwrapRewriters;
            IXDANIXConfigCache.Instance.Config.UnwrapShorteners = rpcSettings.UnwrapShorteners;
            IXDANIXConfigCache.Instance.Config.PromptOnInternalHosts =
                rpcSettings.PromptOnInternalHosts;
            IXDANIXConfigCache.Instance.Config.PromptForPhishingTests =
                rpcSettings.PromptForPhishingTests;
            IXDANIXConfigCache.Instance.Config.UseOrion = rpcSettings.UseOrion;
            // The etag is stored with the settings, so the cache and the etag stay in step for the
            // comparison in HandlePromptEvent.
            IXDANIXConfigCache.Instance.Config.SettingsEtag = settingsEtag;
            // The numeric value of the server's option is cast straight to ShowPromptOptionsEnum,
            // so the two enums must keep the same numbering.
            IXDANIXConfigCache.Instance.Config.ShowPromptOptionEnum =
                (ShowPromptOptionsEnum)rpcSettings.ShowPromptOptions;

            // A missing proxy object becomes an empty one, so the proxy URL read next is not taken
            // from null.
            rpcSettings.ClientProxy = rpcSettings.ClientProxy ?? new Settings.Types.ClientProxy();
            IXDANIXConfigCache.Instance.Config.ClientProxyUrl = rpcSettings.ClientProxy.Url;

            IXDANIXConfigCache.Instance.Save();
        }

        /// <summary>
        /// Replaces the reply's whole Settings with a new object filled from the config cache, so a
        /// reply with no new settings still carries a complete set for the prompt. It is the
        /// reverse of ProcessSettings. Any settings the server sent in the reply are discarded, and
        /// the same reply object is returned.
        /// </summary>
        private static DispositionReply GetDispositionSettings(
            DispositionReply dr)
        {
            // Each component is created empty first, so every one of the assignments below has a
            // non-null target.
            dr.Settings = new Settings();

            dr.Settings.BadMessageBannerText = new Settings.Types.Component();
            dr.Settings.BadMessagePromptText = new Settings.Types.Component();

            dr.Settings.BadPunycodeText = new Settings.Types.Component();
            dr.Settings.BadReversePunycodeText = new Settings.Types.Component();

            dr.Settings.BadRememberCheckBox = new Settings.Types.Component();
            dr.Settings.BadInfoLink = new Settings.Types.Component();

            dr.Settings.BadAllowButton = new Settings.Types.Component();
            dr.Settings.BadTurnBackTimeButton = new Settings.Types.Component();

            dr.Settings.UnkMessageBannerText = new Settings.Types.Component();
            dr.Settings.UnkMessagePromptText = new Settings.Types.Component();

            dr.Settings.UnkPunycodeText = new Settings.Types.Component();
            dr.Settings.UnkReversePunycodeText = new Settings.Types.Component();

            dr.Settings.UnkRememberCheckBox = new Settings.Types.Component();
            dr.Settings.UnkInfoLink = new Settings.Types.Component();

            dr.Settings.UnkAllowButton = new Settings.Types.Component();
            dr.Settings.UnkTurnBackTimeButton = new Settings.Types.Component();

            dr.Settings.UnwindingPromptText = new Settings.Types.Component();
            dr.Settings.AttachmentPromptText = new Settings.Types.Component();

            // Now we override blank values with setting we have in the registry

            dr.Settings.BadMessageBannerText.Text =
                IXDANIXConfigCache.Instance.Config.BadMessageBannerText;
            // Visible values come from the cache, where ProcessSettings stores true for each
            // component it copies.
            dr.Settings.BadMessageBannerText.ForegroundColor =
                IXDANIXConfigCache.Instance.Config.BadMessageBannerFgc;
            dr.Settings.BadMessageBannerText.BackgroundColor =
                IXDANIXConfigCache.Instance.Config.BadMessageBannerBgc;
            dr.Settings.BadMessageBannerText.Visible =
                IXDANIXConfigCache.Instance.Config.BadMessageBannerVisible;
            dr.Settings.BadMessageBannerText.Url =
                IXDANIXConfigCache.Instance.Config.BadMessageBannerUrl;

            dr.Settings.BadMessagePromptText.Text =
                IXDANIXConfigCache.Instance.Config.BadMessagePromptText;
            dr.Settings.BadMessagePromptText.ForegroundColor =
                IXDANIXConfigCache.Instance.Config.BadMessagePromptFgc;
            dr.Settings.BadMessagePromptText.BackgroundColor =
                IXDANIXConfigCache.Instance.Config.BadMessagePromptBgc;
            dr.Settings.BadMessagePromptText.Visible =
                IXDANIXConfigCache.Instance.Config.BadMessagePromptVisible;
            dr.Settings.BadMessagePromptText.Url =
                IXDANIXConfigCache.Instance.Config.BadMessagePromptUrl;

            dr.Settings.BadPunycodeText.Text =
                IXDANIXConfigCache.Instance.Config.BadPunycodeText;
            dr.Settings.BadPunycodeText.ForegroundColor =
                IXDANIXConfigCache.Instance.Config.BadPunycodeFgc;
            dr.Settings.BadPunycodeText.BackgroundColor =
                IXDANIXConfigCache.Instance.Config.BadPunycodeBgc;
            dr.Settings.BadPunycodeText.Visible =
                IXDANIXConfigCache.Instance.Config.BadPunycodeVisible;
            dr.Settings.BadPunycodeText.Url =
                IXDANIXConfigCache.Instance.Config.BadPunycodeUrl;

            dr.Settings.BadReversePunycodeText.Text =
                IXDANIXConfigCache.Instance.Config.BadReversePunycodeText;
            dr.Settings.BadReversePunycodeText.ForegroundColor =
                IXDANIXConfigCache.Instance.Config.BadReversePunycodeFgc;
            dr.Settings.BadReversePunycodeText.BackgroundColor =
                IXDANIXConfigCache.Instance.Config.BadReversePunycodeBgc;
            dr.Settings.BadReversePunycodeText.Visible =
                IXDANIXConfigCache.Instance.Config.BadReversePunycodeVisible;
            dr.Settings.BadReversePunycodeText.Url =
                IXDANIXConfigCache.Instance.Config.BadReversePunycodeUrl;

            // The remember check box and info link values come from cache fields that
            // ProcessSettings in this file does not set.
            dr.Settings.BadRememberCheckBox.Text =
                IXDANIXConfigCache.Instance.Config.BadRememberCheckBoxText;
            dr.Settings.BadRememberCheckBox.ForegroundColor =
                IXDANIXConfigCache.Instance.Config.BadRememberCheckBoxFgc;
            dr.Settings.BadRememberCheckBox.BackgroundColor =
                IXDANIXConfigCache.Instance.Config.BadRememberCheckBoxBgc;
            dr.Settings.BadRememberCheckBox.Visible =
                IXDANIXConfigCache.Instance.Config.BadRememberCheckBoxVisible;
            dr.Settings.BadRememberCheckBox.Url =
                IXDANIXConfigCache.Instance.Config.BadRememberCheckBoxUrl;

            dr.Settings.BadInfoLink.Text = IXDANIXConfigCache.Instance.Config.BadInfoLinkText;
            dr.Settings.BadInfoLink.ForegroundColor =
                IXDANIXConfigCache.Instance.Config.BadInfoLinkFgc;
            dr.Settings.BadInfoLink.BackgroundColor =
                IXDANIXConfigCache.Instance.Config.BadInfoLinkBgc;
            dr.Settings.BadInfoLink.Visible =
                IXDANIXConfigCache.Instance.Config.BadInfoLinkVisible;
            dr.Settings.BadInfoLink.Url =
                IXDANIXConfigCache.Instance.Config.BadInfoLinkUrl;

            dr.Settings.BadAllowButton.Text =
                IXDANIXConfigCache.Instance.Config.BadAllowButtonText;
            dr.Settings.BadAllowButton.ForegroundColor =
                IXDANIXConfigCache.Instance.Config.BadAllowButtonForeColor;
            dr.Settings.BadAllowButton.BackgroundColor =
                IXDANIXConfigCache.Instance.Config.BadAllowButtonBackColor;
            dr.Settings.BadAllowButton.Visible =
                IXDANIXConfigCache.Instance.Config.BadAllowButtonVisible;
            dr.Settings.BadAllowButton.Url =
                IXDANIXConfigCache.Instance.Config.BadAllowButtonUrl;

            dr.Settings.BadTurnBackTimeButton.Text =
                IXDANIXConfigCache.Instance.Config.BadTurnBackTimeButtonText;
            dr.Settings.BadTurnBackTimeButton.ForegroundColor =
                IXDANIXConfigCache.Instance.Config.BadTurnBackTimeButtonFgc;
            dr.Settings.BadTurnBackTimeButton.BackgroundColor =
                IXDANIXConfigCache.Instance.Config.BadTurnBackTimeButtonBgc;
            dr.Settings.BadTurnBackTimeButton.Visible =
                IXDANIXConfigCache.Instance.Config.BadTurnBackTimeButtonVisible;
            dr.Settings.BadTurnBackTimeButton.Url =
                IXDANIXConfigCache.Instance.Config.BadTurnBackTimeButtonUrl;

            dr.Settings.UnkMessageBannerText.Text =
                IXDANIXConfigCache.Instance.Config.UnkMessageBannerText;
            dr.Settings.UnkMessageBannerText.ForegroundColor =
                IXDANIXConfigCache.Instance.Config.UnkMessageBannerFgc;
            dr.Settings.UnkMessageBannerText.BackgroundColor =
                IXDANIXConfigCache.Instance.Config.UnkMessageBannerBgc;
            dr.Settings.UnkMessageBannerText.Visible =
                IXDANIXConfigCache.Instance.Config.UnkMessageBannerVisible;
            dr.Settings.UnkMessageBannerText.Url =
                IXDANIXConfigCache.Instance.Config.UnkMessageBannerUrl;

            dr.Settings.UnkMessagePromptText.Text =
                IXDANIXConfigCache.Instance.Config.UnkMessagePromptText;
            dr.Settings.UnkMessagePromptText.ForegroundColor =
                IXDANIXConfigCache.Instance.Config.UnkMessagePromptFgc;
            dr.Settings.UnkMessagePromptText.BackgroundColor =
                IXDANIXConfigCache.Instance.Config.UnkMessagePromptBgc;
            dr.Settings.UnkMessagePromptText.Visible =
                IXDANIXConfigCache.Instance.Config.UnkMessagePromptVisible;
            dr.Settings.UnkMessagePromptText.Url =
                IXDANIXConfigCache.Instance.Config.UnkMessagePromptUrl;

            dr.Settings.UnkPunycodeText.Text = IXDANIXConfigCache.Instance.Config.UnkPunycodeText;
            dr.Settings.UnkPunycodeText.ForegroundColor =
                IXDANIXConfigCache.Instance.Config.UnkPunycodeFgc;
            dr.Settings.UnkPunycodeText.BackgroundColor =
                IXDANIXConfigCache.Instance.Config.UnkPunycodeBgc;
            dr.Settings.UnkPunycodeText.Visible =
                IXDANIXConfigCache.Instance.Config.UnkPunycodeVisible;
            dr.Settings.UnkPunycodeText.Url = IXDANIXConfigCache.Instance.Config.UnkPunycodeUrl;

            dr.Settings.UnkReversePunycodeText.Text =
                IXDANIXConfigCache.Instance.Config.UnkReversePunycodeText;
            dr.Settings.UnkReversePunycodeText.ForegroundColor =
                IXDANIXConfigCache.Instance.Config.UnkReversePunycodeFgc;
            dr.Settings.UnkReversePunycodeText.BackgroundColor =
                IXDANIXConfigCache.Instance.Config.UnkReversePunycodeBgc;
            dr.Settings.UnkReversePunycodeText.Visible =
                IXDANIXConfigCache.Instance.Config.UnkReversePunycodeVisible;
            dr.Settings.UnkReversePunycodeText.Url =
                IXDANIXConfigCache.Instance.Config.UnkReversePunycodeUrl;

            dr.Settings.UnkRememberCheckBox.Text =
                IXDANIXConfigCache.Instance.Config.UnkRememberCheckBoxText;
            dr.Settings.UnkRememberCheckBox.ForegroundColor =
                IXDANIXConfigCache.Instance.Config.UnkRememberCheckBoxFgc;
            dr.Settings.UnkRememberCheckBox.BackgroundColor =
                IXDANIXConfigCache.Instance.Config.UnkRememberCheckBoxBgc;
            dr.Settings.UnkRememberCheckBox.Visible =
                IXDANIXConfigCache.Instance.Config.UnkRememberCheckBoxVisible;
            dr.Settings.UnkRememberCheckBox.Url =
                IXDANIXConfigCache.Instance.Config.UnkRememberCheckBoxUrl;

            dr.Settings.UnkInfoLink.Text = IXDANIXConfigCache.Instance.Config.UnkInfoLinkText;
            dr.Settings.UnkInfoLink.ForegroundColor =
                IXDANIXConfigCache.Instance.Config.UnkInfoLinkFgc;
            dr.Settings.UnkInfoLink.BackgroundColor =
                IXDANIXConfigCache.Instance.Config.UnkInfoLinkBgc;
            dr.Settings.UnkInfoLink.Visible =
                IXDANIXConfigCache.Instance.Config.UnkInfoLinkVisible;
            dr.Settings.UnkInfoLink.Url =
                IXDANIXConfigCache.Instance.Config.UnkInfoLinkUrl;

            dr.Settings.UnkAllowButton.Text =
                IXDANIXConfigCache.Instance.Config.UnkAllowButtonText;
            dr.Settings.UnkAllowButton.ForegroundColor =
                IXDANIXConfigCache.Instance.Config.UnkAllowButtonForeColor;
            dr.Settings.UnkAllowButton.BackgroundColor =
                IXDANIXConfigCache.Instance.Config.UnkAllowButtonBackColor;
            dr.Settings.UnkAllowButton.Visible =
                IXDANIXConfigCache.Instance.Config.UnkAllowButtonVisible;
            dr.Settings.UnkAllowButton.Url =
                IXDANIXConfigCache.Instance.Config.UnkAllowButtonUrl;
            dr.Settings.UnkTurnBackTimeButton.Text =
                IXDANIXConfigCache.Instance.Config.UnkTurnBackTimeButtonText;
            dr.Settings.UnkTurnBackTimeButton.ForegroundColor =
                IXDANIXConfigCache.Instance.Config.UnkTurnBackTimeButtonFgc;
            dr.Settings.UnkTurnBackTimeButton.BackgroundColor =
                IXDANIXConfigCache.Instance.Config.UnkTurnBackTimeButtonBgc;
            dr.Settings.UnkTurnBackTimeButton.Visible =
                IXDANIXConfigCache.Instance.Config.UnkTurnBackTimeButtonVisible;
            dr.Settings.UnkTurnBackTimeButton.Url =
                IXDANIXConfigCache.Instance.Config.UnkTurnBackTimeButtonUrl;

            // These flags and the prompt option are copied back so that code reading the reply
            // sees the same values HandlePromptEvent read from the cache.
            dr.Settings.PromptForPhishingTests =
                IXDANIXConfigCache.Instance.Config.PromptForPhishingTests;
            dr.Settings.PromptOnInternalHosts =
                IXDANIXConfigCache.Instance.Config.PromptOnInternalHosts;
            dr.Settings.UseOrion = IXDANIXConfigCache.Instance.Config.UseOrion;
            dr.Settings.UnwrapRewriters = IXDANIXConfigCache.Instance.Config.UnwrapRewriters;
            dr.Settings.UnwrapShorteners = IXDANIXConfigCache.Instance.Config.UnwrapShorteners;
            dr.Settings.UnwindingPromptText.Text =
                IXDANIXConfigCache.Instance.Config.UnwindingPromptText;
            dr.Settings.AttachmentPromptText.Text =
                IXDANIXConfigCache.Instance.Config.AttachmentPromptText;
            dr.Settings.Anonymize = IXDANIXConfigCache.Instance.Config.Anonymize;
            // The cast back to the reply's enum relies on the same shared numbering as the cast in
            // ProcessSettings.
            dr.Settings.ShowPromptOptions = (Settings.Types.ShowPromptOption)IXDANIXConfigCache.Instance.Config.ShowPromptOptionEnum;

            return dr;
        }
    }
}
