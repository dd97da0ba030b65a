/*
 * Two independent helpers. CheckRegistry reads the ProxyServer and LicenseKey values under HKLM
 * Software\QuadaVia\SecondChance in the 32-bit view, copies the proxy into the cached config, and
 * returns the license key. GetUserAccounts asks WMI for the logged-on user and domain and returns
 * the names of matching profile folders under the system drive's Users folder, caching them in a
 * static list.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Management;
using Microsoft.Win32;
using QuadaVia.SecondChance.Arsenal.Configuration;
using QuadaVia.SecondChance.Arsenal.Logging;

namespace QuadaVia.SecondChance.IXDANIX
{
    public static class StaticMethods
    {
        /// <summary>
        /// Each nested level has its own catch, so a missing key or value is logged and leaves an
        /// empty string; the config's proxy URL is then set to empty as well.
        /// </summary>
        public static string CheckRegistry()
        {
            string strProxyServer = "";
            string strCustomerLicenseKey = "";

            try
            {
                // The 32-bit view reads the same location a 32-bit process would see, whatever the
                // bitness of this process.
                using (var hklm = RegistryKey.OpenBaseKey(Microsoft.Win32.RegistryHive.LocalMachine, RegistryView.Registry32))
                using (var softwareKey = hklm.OpenSubKey(@"Software", RegistryKeyPermissionCheck.ReadSubTree, System.Security.AccessControl.RegistryRights.ExecuteKey))
                {
                    try
                    {
                        RegistryKey QuadaViaKey = softwareKey.OpenSubKey("QuadaVia");
                        try
                        {
                            RegistryKey SecondChanceKey = QuadaViaKey.OpenSubKey("SecondChance");
                            try
                            {
                                object objObj = SecondChanceKey.GetValue("ProxyServer");
                                strProxyServer = objObj == null ? "" : objObj.ToString();
                                objObj = SecondChanceKey.GetValue("LicenseKey");
                                strCustomerLicenseKey = objObj == null ? "" : objObj.ToString();
                                SecondChanceKey.Close();
                            }
                            catch (Exception ex)
                            {
                                Logger.Instance.Error(ex, "Error retieving/setting InstallDir");
                            }
                        }
                        catch (Exception ex)
                        {
                            Logger.Instance.Error(ex, "Error reading Second Chance subkey");
                        }
                        QuadaViaKey.Close();
                    }
                    catch (Exception ex)
                    {
                        Logger.Instance.Error(ex, "Error reading QuadaVia subkey");
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Instance.Error(ex, "Error opening 32bit registry key");
            }

            // Logs only whether a license key exists, never its value.
            Logger.Instance.Message("LK set={0}, PS={1}", !string.IsNullOrEmpty(strCustomerLicenseKey), strProxyServer);

            bool bChanged = false;
            // Save runs only when the proxy differs from the cached value, so repeated calls with
            // an unchanged registry do not rewrite the config.
            if (IXDANIXConfigCache.Instance.Config.ClientProxyUrl != strProxyServer)
            {
                IXDANIXConfigCache.Instance.Config.ClientProxyUrl = strProxyServer;
                bChanged = true;
            }
            if (bChanged)
                IXDANIXConfigCache.Instance.Save();

            return strCustomerLicenseKey;
        }

        /// <summary>
        /// Shared across calls; once it holds any name it is returned as is, while an empty list
        /// makes the next call query WMI again.
        /// </summary>
        private static List<string> userNames = new List<string>();

        public static List<string> GetUserAccounts()
        {
            string userName = "";
            string domain = "";
            string[] domains = null;
            if (userNames.Count > 0)
                return userNames;    // one time initialization

            try
            {
                ManagementObjectSearcher searcher = new ManagementObjectSearcher("SELECT UserName, Domain FROM Win32_ComputerSystem");
                ManagementObjectCollection collection = searcher.Get();
                userName = ((string)collection.Cast<ManagementBaseObject>().First()["UserName"]).ToLower();
                domain = ((string)collection.Cast<ManagementBaseObject>().First()["Domain"]).ToLower();

                if (userName == null)
                    return userNames;

                // For example, domain "corp.local" gives the segments "corp" and "local".
                domains = domain.Split('.');

                // Keeps only the part after the backslash.
                if (userName.Contains('\\'))
                    userName = userName.Split('\\')[1];
            }
            catch
            {
                // Reached when the query fails, for example when no user is logged on and UserName
                // is null; the cached list is returned unchanged.
                Logger.Instance.Message("No users logged in at this time.");
                return userNames;
            }

            string usersFolder = Path.Combine(Environment.GetEnvironmentVariable("SystemDrive") ?? "", "Users");
            if (Directory.Exists(Path.Combine(usersFolder, userName)))
                // add non-domain user folders
                userNames.Add(userName.ToLower());

            string domainPrefix = string.Empty;
            // Builds growing domain prefixes: user "user" with domain "corp.local" checks folders
            // "user.corp" then "user.corp.local"; empty segments from doubled dots are skipped.
            for (int i = 0; i < domains.Count(); i++)
            {
                if (domains[i].Length == 0) continue;
                domainPrefix = domainPrefix == string.Empty ? domains[i] : domainPrefix + "." + domains[i];
                string accountToCheck = userName + "." + domainPrefix;
                if (Directory.Exists(Path.Combine(usersFolder, accountToCheck)))
                    // add domain user folders
                    userNames.Add(accountToCheck.ToLower());
            }

            return userNames;
        }
    }
}
