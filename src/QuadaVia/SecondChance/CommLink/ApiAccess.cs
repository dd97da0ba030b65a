/*
 * Sends the agent's requests to a remote HTTPS service, turns the replies into typed objects, and
 * gathers the machine and user details those requests carry. ApiCall picks a host from the
 * configured channel and licence key. It builds a protobuf body for the protocol calls or a JSON
 * body for the update check, posts it synchronously, and hands a successful reply to DecodeData,
 * which parses it by the same ApiType. Network and server failures come back inside a WebResult
 * rather than as exceptions. A missing auth token, an unlisted type or a wrongly typed data
 * argument still throws. GetMachineUID hashes registry and network-interface values into one
 * device id, and GetUserInfo resolves the user of a process's session through WTS and directory
 * lookups, all reading the shared IXDANIXConfigCache.Instance.Config.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Net;
using System.Net.Cache;
using System.Net.Http;
using System.Runtime.InteropServices;
using System.Text;
using Google.Protobuf;
using QuadaVia.SecondChance.Arsenal.Ammo;
using QuadaVia.SecondChance.Arsenal.Configuration;
using QuadaVia.SecondChance.Arsenal.Logging;
using QuadaVia.SecondChance.Rpc;
using Microsoft.Win32;
using Newtonsoft.Json;
using System.IO;
using System.Net.NetworkInformation;
using System.Security.Cryptography.X509Certificates;
using System.Windows.Forms;
using QuadaVia.SecondChance.Arsenal;

namespace QuadaVia.SecondChance.CommLink
{
    public class ApiAccess
    {
        #region Internal

        private const string WEB_METHOD_POST = "POST";
        private const string WEB_METHOD_GET = "GET";
        private const string WEB_METHOD_PUT = "PUT";

        /// <summary>
        /// The buffer this returns is allocated by the API and must be released with WTSFreeMemory;
        /// passing IntPtr.Zero as the server handle targets the local server, and pBytesReturned
        /// counts bytes including the terminator.
        /// </summary>
        [DllImport("Wtsapi32.dll")]
        private static extern Boolean WTSQuerySessionInformation(IntPtr hServer, Int32 sessionId, WtsInfoClass wtsInfoClass, out IntPtr ppBuffer, out Int32 pBytesReturned);
        [DllImport("Wtsapi32.dll")]
        private static extern void WTSFreeMemory(IntPtr pointer);

        /// <summary>
        /// The members are passed to the native call as their integer values, so their order must
        /// match the native information-class numbering; inserting or reordering a member would
        /// silently request a different field.
        /// </summary>
        public enum WtsInfoClass
        {
            WTSInitialProgram,
            WTSApplicationName,
            WTSWorkingDirectory,
            WTSOEMId,
            WTSSessionId,
            WTSUserName,
            WTSWinStationName,
            WTSDomainName,
            WTSConnectState,
            WTSClientBuildNumber,
            WTSClientName,
            WTSClientDirectory,
            WTSClientProductId,
            WTSClientHardwareId,
            WTSClientAddress,
            WTSClientDisplay,
            WTSClientProtocolType,
            WTSIdleTime,
            WTSLogonTime,
            WTSIncomingBytes,
            WTSOutgoingBytes,
            WTSIncomingFrames,
            WTSOutgoingFrames,
            WTSClientInfo,
            WTSSessionInfo
        }

        /// <summary>
        /// Resolves the user of the first process named processName that shares this process's
        /// session, and returns a WhoAmI holding UserGuid "0" and both names "Unknown" when no
        /// process matches or every lookup fails.
        /// </summary>
        public static WhoAmI GetUserInfo(string processName)
        {
            WhoAmI lUserInfo = new WhoAmI();
            lUserInfo.UserGuid = "0";
            lUserInfo.LoginName = "Unknown";
            lUserInfo.DisplayName = "Unknown";

            try
            {
                // Cache our current process
                Process[] processListByName = Process.GetProcessesByName(processName);
                // Only the session id of the current process is used, as the key for choosing
                // which named process counts.
                Process currentProcess = Process.GetCurrentProcess();

                foreach (Process p in processListByName)
                {
                    try
                    {
                        Logger.Instance.Intense("p.sid={0}, cp.sid={1}", p.SessionId, currentProcess.SessionId);
                        // A process in any other session is skipped, so several users running the
                        // same program resolve to the one sharing our session.
                        if (p.SessionId == currentProcess.SessionId)
                        {
                            IntPtr buffer;
                            int strLen;

                            string UserName = "SYSTEM";
                            string DomainName = String.Empty;

                            // A single-character result (strLen of 1 or less) is treated as no
                            // user, so the "SYSTEM" name and the "0"/"Unknown" defaults stay in
                            // place; its buffer is still freed.
                            bool queried = WTSQuerySessionInformation(IntPtr.Zero, p.SessionId, WtsInfoClass.WTSUserName, out buffer, out strLen);
                            if (queried && strLen > 1)
                            {
                                // With no CharSet on the import, the ANSI entry point is bound,
                                // hence PtrToStringAnsi; the buffer is freed straight after
                                // copying because the domain query below reuses the same variable.
                                UserName = Marshal.PtrToStringAnsi(buffer);
                                WTSFreeMemory(buffer);
                                // A domain name of one byte or less is left empty, sending the
                                // lookup down the machine-only branch; the buffer is freed
                                // whenever the query itself succeeded.
                                if (WTSQuerySessionInformation(IntPtr.Zero, p.SessionId, WtsInfoClass.WTSDomainName, out buffer, out strLen))
                                {
                                    if (strLen > 1)
                                    {
                                        DomainName = Marshal.PtrToStringAnsi(buffer);
                                    }
                                    WTSFreeMemory(buffer);
                                }

                                string UserGuid = string.Empty;
                                // For domain "CORP" and user "alice", the name becomes
                                // "CORP\alice", and that qualified form is used for both the
                                // domain lookup and the machine fallback.
                                if (DomainName.Length > 0)
                                {
                                    // found domain join!
                                    UserName = DomainName + @"\" + UserName;
                                    // try local domain first
                                    try
                                    {
                                        // Any exception from opening the domain context or
                                        // searching it is swallowed by the empty catch below,
                                        // which leaves UserGuid empty and triggers the machine
                                        // lookup.
                                        using (var context = new System.DirectoryServices.AccountManagement.PrincipalContext(System.DirectoryServices.AccountManagement.ContextType.Domain))
                                        {
                                            var up = System.DirectoryServices.AccountManagement.UserPrincipal.FindByIdentity(context, UserName);
                                            if (up != null)
                                            {
                                                Logger.Instance.Message("Using Domain Login");
                                                // The domain path stores the directory object's Guid
                                                // and its user principal name, while the machine
                                                // paths store the SID string and the session name,
                                                // so the format of UserGuid depends on which lookup
                                                // matched.
                                                lUserInfo.UserGuid = up.Guid.ToString();
                                                lUserInfo.DisplayName = up.DisplayName;
                                                lUserInfo.LoginName = up.UserPrincipalName;
                                                UserGuid = lUserInfo.UserGuid;
                                            }
                                        }
                                    }
                                    catch { }
                                    // UserGuid is set only by a successful domain match, so this
                                    // test alone decides whether local accounts are searched.
                                    if (UserGuid == string.Empty)
                                    {
                                        // domain join, but local domain failed. Fallback on machine logins.
                                        using (var context = new System.DirectoryServices.AccountManagement.PrincipalContext(System.DirectoryServices.AccountManagement.ContextType.Machine))
                                        {
                                            var up = System.DirectoryServices.AccountManagement.UserPrincipal.FindByIdentity(context, UserName);
                                            if (up != null)
                                            {
                                                Logger.Instance.Message("Using Local Login");
                                                lUserInfo.UserGuid = up.Sid.ToString();
                                                lUserInfo.DisplayName = up.Name;
                                                // LoginName keeps the domain-qualified session name,
                                                // not a principal name, when the match comes from
                                                // local accounts.
                                                lUserInfo.LoginName = UserName;
                                            }
                                        }
                                    }
                                }
                                else
                                {
                                    // found not our domain so only machine logins are tested
                                    using (var context = new System.DirectoryServices.AccountManagement.PrincipalContext(System.DirectoryServices.AccountManagement.ContextType.Machine))
                                    {
                                        // Without a domain the bare session user name is searched
                                        // among local machine accounts only.
                                        var up = System.DirectoryServices.AccountManagement.UserPrincipal.FindByIdentity(context, UserName);
                                        if (up != null)
                                        {
                                            Logger.Instance.Message("Using Local Login 2");
                                            lUserInfo.UserGuid = up.Sid.ToString();
                                            lUserInfo.DisplayName = up.Name;
                                            lUserInfo.LoginName = UserName;
                                        }
                                    }
                                }
                            }
                            else if (queried)
                            {
                                // A successful query that yielded a one-byte result still owns a
                                // buffer, which must be freed here.
                                WTSFreeMemory(buffer);
                            }
                            // The first process in our session ends the search whether or not a
                            // user was resolved, so later matching processes are never examined.
                            break;
                        }
                    }
                    catch (Exception ex)
                    {
                        // An exception inside one process's lookup skips the break above, so the
                        // loop moves on to the next process with the same name.
                        Logger.Instance.Error(ex, "Error getting user info.");
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Instance.Error(ex, "Error obtaining Processes in GetUserInfo.");
            }
            return lUserInfo;
        }

        /// <summary>
        /// Accepts a server certificate only when the platform reported no SSL policy errors;
        /// ApiCall installs it on ServicePointManager, so it applies process-wide rather than to
        /// one client.
        /// </summary>
        private bool ValidateServerCertificate(object sender, X509Certificate certification, X509Chain chain, System.Net.Security.SslPolicyErrors sslPolicyErrors)
        {
            return sslPolicyErrors == System.Net.Security.SslPolicyErrors.None;
        }

        /// <summary>
        /// Each value selects the endpoint path, body encoding and reply parser in ApiCall and
        /// DecodeData; a value with no case in ApiCall's switch throws ApplicationException there.
        /// </summary>
        public enum ApiType
        {
            Check,
            Disposition,
            PostAction,
            Register,
            Settings,
            Unregister,
            CheckUpdate
        }

        /// <summary>
        /// Assigning Tls12 replaces the whole protocol set rather than adding to it, and because
        /// ServicePointManager is static the choice holds for every connection in the process.
        /// </summary>
        public ApiAccess()
        {
            System.Net.ServicePointManager.SecurityProtocol = System.Net.SecurityProtocolType.Tls12;
        }

        /// <summary>
        /// Blocks on the HTTP call through .Result. Apart from an unknown type or an invalid data
        /// cast, which throw before the try, network failures, error statuses and reply parse
        /// failures come back inside the returned WebResult.
        /// </summary>
        public WebResult ApiCall(ApiType apiType, Object data)
        {
            string authToken = null;
            ServicePointManager.ServerCertificateValidationCallback = ValidateServerCertificate;

            WebResult lResult = new WebResult(true);

            // A null token throws before any network work; an empty token passes this check and is
            // accepted without a header only by Register.
            authToken = IXDANIXConfigCache.Instance.Config.AuthToken;
            if (authToken == null)
            {
                throw new ApplicationException("AuthToken not found!");
            }

            HttpClientHandler lHandler = new HttpClientHandler();
            Logger.Instance.Message("Initial client, UseProxy={0}", lHandler.UseProxy);
            try
            {
                if (IXDANIXConfigCache.Instance.Config.ClientProxyUrl.Length > 4)
                {
                    lHandler = new HttpClientHandler { Proxy = new WebProxy(IXDANIXConfigCache.Instance.Config.ClientProxyUrl), UseProxy = true };
                    Logger.Instance.Message("Set proxy to {0}", RegistryAssistant.EncryptString(IXDANIXConfigCache.Instance.Config.ClientProxyUrl));
                }
            }
            catch
            { }
            // Each call builds and disposes its own client, which also disposes the handler chosen
            // above, so headers set below never leak into a later call.
            using (HttpClient lClient = new HttpClient(lHandler))
            {
                Uri baseUri = new Uri("https://www.service.example");
                try
                {
                    // Channels "release", "beta" and an empty channel go to production, with the
                    // EU host when the licence key ends in "eu" in any letter case, so a key
                    // ending "-EU" on channel "beta" picks the EU host; any other channel goes to
                    // staging.
                    if (IXDANIXConfigCache.Instance.Config.Channel == "release" || IXDANIXConfigCache.Instance.Config.Channel == "beta" || string.IsNullOrEmpty(IXDANIXConfigCache.Instance.Config.Channel))
                    {
                        if (IXDANIXConfigCache.Instance.Config.LicenseKey.ToLower().EndsWith("eu"))
                            baseUri = new Uri(string.Format("https://{0}", "client-eu.sc.service.example"));
                        else
                            baseUri = new Uri(string.Format("https://{0}", "client.sc.service.example"));
                    }
                    else
                    {
                        baseUri = new Uri(string.Format("https://{0}", "client-staging.sc.service.example"));
                    }
                }
                catch (Exception ex)
                {
                    // A null Channel or LicenseKey throws into this catch, and the request then
                    // goes to the default host set just above.
                    Logger.Instance.Error(ex, "Error setting baseUri, set to {0}", baseUri.AbsoluteUri);
                }
                Byte[] lPostData = null;
                string URL = "";

                switch (apiType)
                {
                    case ApiType.Check:
                        {
                            URL = "check";
                            // add auth header
                            lClient.DefaultRequestHeaders.Authorization = new System.Net.Http.Headers.AuthenticationHeaderValue("Bearer", authToken);
                            // Check takes its fields from configuration and ignores the data
                            // argument.
                            CheckRequest request = BuildCheckRequest();

                            using (MemoryStream stream = new MemoryStream())
                            {
                                request.WriteTo(stream);
                                lPostData = stream.ToArray();
                            }
                            break;
                        }
                    case ApiType.Disposition:
                        {
                            URL = "disposition";
                            lClient.DefaultRequestHeaders.Authorization = new System.Net.Http.Headers.AuthenticationHeaderValue("Bearer", authToken);
                            // The cast throws InvalidCastException when data is of another type,
                            // and because the switch lies outside the try below, that exception
                            // reaches the caller.
                            DispositionRequest request = (DispositionRequest)data;
                            using (MemoryStream stream = new MemoryStream())
                            {
                                request.WriteTo(stream);
                                lPostData = stream.ToArray();
                            }
                            break;
                        }
                    case ApiType.PostAction:
                        {
                            URL = "postaction";
                            lClient.DefaultRequestHeaders.Authorization = new System.Net.Http.Headers.AuthenticationHeaderValue("Bearer", authToken);
                            PostActionRequest request = (PostActionRequest)data;
                            using (MemoryStream stream = new MemoryStream())
                            {
                                request.WriteTo(stream);
                                lPostData = stream.ToArray();
                            }
                            break;
                        }
                    case ApiType.Register:
                        {
                            URL = "register";
                            // Register is the one type that tolerates an empty token, posting
                            // without an Authorization header in that case.
                            if (authToken.Length > 0)
                            {
                                // add auth header
                                lClient.DefaultRequestHeaders.Authorization = new System.Net.Http.Headers.AuthenticationHeaderValue("Bearer", authToken);
                            }
                            // Here data must be a string, the licence key being registered, which
                            // BuildRegisterRequest places in the request.
                            RegisterRequest request = BuildRegisterRequest((string)data);
                            Logger.Instance.Message("RegisterRequest={0}", RegistryAssistant.EncryptString(request.ToString()));
                            using (MemoryStream stream = new MemoryStream())
                            {
                                request.WriteTo(stream);
                                lPostData = stream.ToArray();
                            }
                            break;
                        }
                    case ApiType.Unregister:
                        {
                            URL = "unregister";
                            lClient.DefaultRequestHeaders.Authorization = new System.Net.Http.Headers.AuthenticationHeaderValue("Bearer", authToken);
                            UnregisterRequest request = (UnregisterRequest)data;
                            using (MemoryStream stream = new MemoryStream())
                            {
                                request.WriteTo(stream);
                                lPostData = stream.ToArray();
                            }
                            break;
                        }
                    case ApiType.CheckUpdate:
                        {
                            // update check uses a different base URL as it is external to our protocol
                            baseUri = new Uri("https://api.updates.service.example");
                            // add auth header
                            lClient.DefaultRequestHeaders.Authorization = new System.Net.Http.Headers.AuthenticationHeaderValue("Token", "token=YOUR_UPDATE_TOKEN");
                            URL = "/v1/updates";
                            //post the update check request as JSON encoded
                            string Data = BuildUpdateCheckRequest();
                            lPostData = Encoding.ASCII.GetBytes(Data);

                            break;
                        }
                    default: throw new ApplicationException("Api Type not valid!");

                }

                // The full endpoint becomes BaseAddress, so PostAsync with an empty relative URI
                // posts to exactly this address.
                Uri uri = new Uri(baseUri, URL);
                lClient.BaseAddress = uri;

                ByteArrayContent content = new ByteArrayContent(lPostData);

                if (apiType != ApiType.CheckUpdate)
                {
                    lClient.DefaultRequestHeaders.Accept.Add(new System.Net.Http.Headers.MediaTypeWithQualityHeaderValue("application/octet-stream"));
                    // ByteArrayContent starts without a content type, so Add succeeds here;
                    // protocol calls send and accept octet-stream, while the update check sends
                    // and accepts JSON.
                    content.Headers.Add("Content-Type", "application/octet-stream");
                }
                else
                {
                    lClient.DefaultRequestHeaders.Accept.Add(new System.Net.Http.Headers.MediaTypeWithQualityHeaderValue("application/json"));
                    content.Headers.Add("Content-Type", "application/json");
                }

                Logger.Instance.Message(uri.ToString());

                HttpResponseMessage response = null;
                try
                {
                    // Waiting on .Result wraps transport failures in an AggregateException, which
                    // is why the catch below digs into inner exceptions for a useful message.
                    response = lClient.PostAsync("", content).Result;

                    if (response.IsSuccessStatusCode)
                    {
                        byte[] result = response.Content.ReadAsByteArrayAsync().Result;
                        // A non-success status leaves IsError as the WebResult constructor set it;
                        // only this branch clears it.
                        lResult.IsError = false;
                        lResult.Message = "Success";
                        // A reply that fails to parse throws into the outer catch and is reported
                        // as a connection failure.
                        lResult.Data = DecodeData(result, apiType);
                    }
                    else
                    {
                        string result = response.Content.ReadAsStringAsync().Result;
                        try
                        {
                            // The error body is expected to be JSON matching APIError; if it is
                            // not valid JSON, or Status is missing so ToString throws, the raw
                            // body is copied into all three fields below.
                            APIError lError = JsonConvert.DeserializeObject<APIError>(result);
                            lResult.Message = lError.Title;
                            lResult.Status = lError.Status.ToString();
                            lResult.Description = lError.Detail;
                            Logger.Instance.Message("Failed {3}: Status={0}, Message={1}, Description={2}", lResult.Status, lResult.Message, lResult.Description, URL);
                        }
                        catch (Exception ex)
                        {
                            Logger.Instance.Error(ex, "Error in API Processing {0} return value={1}", URL, result);
                            // set everything to returned string.
                            lResult.Message = result;
                            lResult.Status = result;
                            lResult.Description = result;
                        }
                    }
                    return lResult;
                }
                catch (Exception ex)
                {
                    // Something bad happened, and we  don't want to stop execution, so we will catch the error
                    // And return the message.
                    lResult.IsError = true;
                    lResult.Message = "Cannot connect to server.";
                    lResult.Description = ex.Message;
                    // Messages are appended at most two levels deep, for example "Cannot connect
                    // to server. - <request message> - <socket message>" for an aggregate wrapping
                    // a request exception wrapping a socket error.
                    if (ex.InnerException != null)
                    {
                        try
                        {
                            lResult.Message += " - " + ex.InnerException.Message;
                        }
                        catch
                        { }
                        if (ex.InnerException.InnerException != null)
                        {
                            try
                            {
                                lResult.Message += " - " + ex.InnerException.InnerException.Message;
                            }
                            catch
                            { }
                        }
                    }
                    return lResult;
                }
            }
        }

        /// <summary>
        /// Picks the parser matching the request type: protobuf for protocol replies, UTF-8 JSON
        /// for the update check; a type without a case, such as PostAction, yields null Data on
        /// success.
        /// </summary>
        private object DecodeData(byte[] data, ApiType apiType)
        {
            switch (apiType)
            {
                case ApiType.Check:
                    return CheckReply.Parser.ParseFrom(data);
                case ApiType.CheckUpdate:
                    string lRetVal = Encoding.UTF8.GetString(data, 0, data.Length);
                    Logger.Instance.Message("CheckUpdateReply:{0}", RegistryAssistant.EncryptString(lRetVal));
                    // UpdateReply is filled by matching JSON keys to its public field names, so
                    // the field names must stay as the service spells them.
                    return JsonConvert.DeserializeObject<UpdateReply>(lRetVal);
                case ApiType.Disposition:
                    return DispositionReply.Parser.ParseFrom(data);
                case ApiType.Register:
                    return RegisterReply.Parser.ParseFrom(data);
                case ApiType.Unregister:
                    return UnregisterReply.Parser.ParseFrom(data);
            }
            return null;
        }

        /// <summary>
        /// Builds the JSON body for the update check from the assembly version, OS details and
        /// stored auth token, and writes "release" back into the shared config when Channel is
        /// empty.
        /// </summary>
        private string BuildUpdateCheckRequest()
        {
            SystemInfoHelper.OSVersionInfo osvi = SystemInfoHelper.getOSVersionInfo();

            // needs to be unique for different licence keys.
            UpdateRequest request = new UpdateRequest();
            request.identifier = "com.quadavia.secondchance";
            string uniqueIdentifier = request.identifier + ".installer";
            // The ".eu" suffix keeps update streams separate per region. For example, an EU key
            // gives "com.quadavia.secondchance.installer.eu".
            if (IXDANIXConfigCache.Instance.Config.LicenseKey.ToLower().EndsWith("eu"))
            {
                uniqueIdentifier = uniqueIdentifier + ".eu";
            }
            Version lVersion = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version;
            string version = string.Format("{0}.{1}.{2}", lVersion.Major, lVersion.Minor, lVersion.Build);
            request.semver = version;
            request.os_name = "windows";
            request.installation_token = IXDANIXConfigCache.Instance.Config.AuthToken;
            // This reports the bitness of the operating system, not of the running process.
            request.os_arch = Environment.Is64BitOperatingSystem ? "x64" : "x86";
            request.os_version = string.Format("{0}.{1}.{2}", osvi.dwMajorVersion, osvi.dwMinorVersion, osvi.dwBuildNumber);
            // The default is written into the shared configuration, so later calls in the process
            // also see "release"; a null Channel is not equal to string.Empty and is left
            // unchanged.
            if (IXDANIXConfigCache.Instance.Config.Channel == string.Empty)
                IXDANIXConfigCache.Instance.Config.Channel = "release";
            installed_package[] installed_package = {
                 new installed_package() { name = uniqueIdentifier, semver = version, channel = IXDANIXConfigCache.Instance.Config.Channel } };
            request.installed_packages = installed_package;
            // Newtonsoft serializes the structs' public fields under their names as written, so
            // the lowercase field names are the JSON keys and renaming one changes the wire
            // format.
            string Data = JsonConvert.SerializeObject(request);
            Logger.Instance.Message("Update Check: {0}", RegistryAssistant.EncryptString(Data));
            return Data;
        }

        /// <summary>
        /// Both fields come from the cached configuration; the data argument of ApiCall plays no
        /// part.
        /// </summary>
        private CheckRequest BuildCheckRequest()
        {
            CheckRequest request = new CheckRequest();
            request.EndpointID = IXDANIXConfigCache.Instance.Config.EndPointId;
            request.SettingsEtag = IXDANIXConfigCache.Instance.Config.SettingsEtag;
            return request;
        }

        /// <summary>
        /// Describes this device to the registration endpoint; BrowserVersion and the service-pack
        /// numbers are fixed values, while the rest comes from the environment, helper classes and
        /// the OS version query.
        /// </summary>
        private RegisterRequest BuildRegisterRequest(string newKey)
        {
            RegisterRequest lRequest = new RegisterRequest();

            lRequest.LicenseKey = newKey;
            Device lDevice = new Device();
            lDevice.Name = Environment.MachineName;

            // get the version
            Version lVersion = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version;
            string sVersion = string.Format("{0}.{1}.{2}", lVersion.Major, lVersion.Minor, lVersion.Build);

            lDevice.AgentVersion = sVersion;
            lDevice.Browser = MagicBag.GetDefaultBrowser();
            lDevice.BrowserVersion = "0.0.0";
            lDevice.MailClient = OutlookHelper.IsOutlookInstalled() ? "Outlook" : "Not Outlook";
            lDevice.MailClientVersion = OutlookHelper.GetOutlookVersion();
            lDevice.OsLocale = System.Globalization.CultureInfo.CurrentCulture.Name;
            // The device Uid is the hash from GetMachineUID, so it stays the same across calls as
            // long as the registry values and first network interface stay the same.
            lDevice.Uid = GetMachineUID();

            SystemInfoHelper.OSVersionInfo osvi = SystemInfoHelper.getOSVersionInfo();
            lDevice.OsVersionInfo = new OSVersionInfo();
            // The OS version fields are cast to uint to match the protobuf message's unsigned
            // fields.
            lDevice.OsVersionInfo.BuildNumber = (uint)osvi.dwBuildNumber;
            lDevice.OsVersionInfo.Major = (uint)osvi.dwMajorVersion;
            lDevice.OsVersionInfo.Minor = (uint)osvi.dwMinorVersion;
            lDevice.OsVersionInfo.ServicePackName = osvi.szCSDVersion;
            lDevice.OsVersionInfo.ServicePackMajor = 0;
            lDevice.OsVersionInfo.ServicePackMinor = 0;
            lRequest.Device = lDevice;

            return lRequest;
        }

        #endregion

        /// <summary>
        /// Hashes "machineGuid:mac:bios" into one device id; a missing part formats as an empty
        /// string, so a machine without BIOS values hashes "guid:mac:", and changing the order of
        /// parts changes every id.
        /// </summary>
        public string GetMachineUID()
        {
            string sUID = string.Empty;

            // concatenate unique unit features
            // use the MachineGuid from the HKLM registry
            // the Bios date and Version
            // and the MAC address of the primary interface

            string sMachineGuid = GetMachineGuid();
            string sBios = GetBiosIdentifier();
            string sMacAddress = GetMacAddress();

            sUID = Arsenal.MagicBag.GetSHA1FromString(string.Format("{0}:{1}:{2}", sMachineGuid, sMacAddress, sBios));

            return sUID;
        }

        /// <summary>
        /// Returns the address of the first interface in enumeration order, which may be any kind
        /// of adapter, as hex digits without separators, or an empty string when there are no
        /// interfaces.
        /// </summary>
        public string GetMacAddress()
        {
            string sRet = string.Empty;
            NetworkInterface[] lInterfaces = System.Net.NetworkInformation.NetworkInterface.GetAllNetworkInterfaces();
            for (int i = 0; i < lInterfaces.Length; i++)
            {
                sRet = lInterfaces[i].GetPhysicalAddress().ToString();
                break;
            }
            return sRet;
        }

        /// <summary>
        /// Returns "version:date" from the BIOS values under HKLM, retrying in the 64-bit registry
        /// view when the version is missing, and null unless both values are found.
        /// </summary>
        public string GetBiosIdentifier()
        {
            string lKey = @"Hardware\Description\System";
            string lSBiosVersionValue = "SystemBiosVersion";
            string lSBiosDateValue = "SystemBiosDate";
            RegistryKey lRegKey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(lKey);
            string lBiosId = null;
            if (lRegKey != null)
            {
                object lSBiosVersion = lRegKey.GetValue(lSBiosVersionValue);
                object lSBiosDate = lRegKey.GetValue(lSBiosDateValue);
                if (lSBiosVersion == null)
                {
                    // we need to look in the 64-bit registry view if we can
                    RegistryKey lAlternativeKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64);
                    lAlternativeKey = lAlternativeKey.OpenSubKey(lKey);
                    if (lAlternativeKey != null)
                    {
                        lSBiosVersion = lAlternativeKey.GetValue(lSBiosVersionValue);
                        lSBiosDate = lAlternativeKey.GetValue(lSBiosDateValue);
                        lAlternativeKey.Close();
                    }
                }
                // Both values must be present; a version without a date yields null, which
                // GetMachineUID then formats as an empty part.
                if (lSBiosVersion != null && lSBiosDate != null)
                {
                    lBiosId = string.Format("{0}:{1}", lSBiosVersion.ToString(), lSBiosDate.ToString());
                }
                lRegKey.Close();
            }
            return lBiosId;
        }

        /// <summary>
        /// Reads MachineGuid from HKLM and retries in the 64-bit view when it is missing, since a
        /// 32-bit process on 64-bit Windows has that key redirected to a view without the value;
        /// returns null when it cannot be read.
        /// </summary>
        public string GetMachineGuid()
        {
            string machineGuid = null;

            string key = @"SOFTWARE\Microsoft\Cryptography";
            string value = "MachineGuid";

            RegistryKey localMachineRegistryKey = Registry.LocalMachine.OpenSubKey(key);
            if (localMachineRegistryKey != null)
            {
                object machineGuidValue = localMachineRegistryKey.GetValue(value);
                if (machineGuidValue == null)
                {
                    // we need to look in the 64-bit registry view if we can
                    RegistryKey localMachineX64RegistryKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64);
                    localMachineX64RegistryKey = localMachineX64RegistryKey.OpenSubKey(key);
                    if (localMachineX64RegistryKey != null)
                    {
                        machineGuidValue = localMachineX64RegistryKey.GetValue(value);
                        localMachineX64RegistryKey.Close();
                    }
                }

                if (machineGuidValue != null)
                {
                    machineGuid = machineGuidValue.ToString();
                }

                localMachineRegistryKey.Close();
            }

            return machineGuid;
        }
    }

    /// <summary>
    /// Shape of the JSON error body that ApiCall deserializes on a non-success status; only Title,
    /// Status and Detail are copied into the result.
    /// </summary>
    public struct APIError
    {
        public string Code;
        public string Status;
        public string Title;
        public string Detail;
        public Source Src;
        public string Meta;
    };
    public struct Source
    {
        public string Pointer;
        public string Parameter;
    };
    /// <summary>
    /// Returned as the Data of a successful CheckUpdate call, with each available package carrying
    /// its download URL, hashes and size as strings.
    /// </summary>
    public struct UpdateReply
    {
        public string identifier;
        public string semver;
        public available_package[] available_packages;
    };
    public struct available_package
    {
        public string name;
        public string semver;
        public string channel;
        public string url;
        public string md5;
        public string sha256;
        public string size;
        public string filename;
    };
    /// <summary>
    /// Serialized to JSON by BuildUpdateCheckRequest, so each field name here is a key the update
    /// service receives.
    /// </summary>
    public struct UpdateRequest
    {
        public string identifier;
        public string semver;
        public string os_name;
        public string os_arch;
        public string os_version;
        public string installation_token;
        public installed_package[] installed_packages;
    };
    /// <summary>
    /// One entry per installed package; the update check always sends exactly one, named from the
    /// product identifier plus ".installer" and an optional ".eu".
    /// </summary>
    public struct installed_package
    {
        public string name;
        public string semver;
        public string channel;
    };



}
