/*
 * Wraps one named registry value so that it is stored encrypted and read back decrypted, and adds
 * static helpers for HKLM settings, Chrome native messaging host registration in each user hive
 * and the Windows update build revision. An instance opens its subkey once, in the constructor.
 * Exists reloads the raw value into cached fields, and the Value getter relies on that refresh
 * before it decrypts. The static helpers open their own keys and mostly log failures or fall back
 * to defaults instead of throwing.
 */
using System;
using System.Security.AccessControl;
using Microsoft.Win32;
using QuadaVia.SecondChance.Arsenal.Logging;

namespace QuadaVia.SecondChance.Arsenal.Ammo
{
    public class RegistryAssistant
    {
        RegistryKey _hive;
        /// <summary>
        /// Writable handle to the subkey. It is null when the subkey did not exist at construction,
        /// and in that case the Value setter creates it.
        /// </summary>
        RegistryKey _regKey;
        string _keyPath;
        string _keyName;
        /// <summary>
        /// _regValue, _regDWValue and _regValueType hold the raw, still-encrypted contents that
        /// Exists caches each time it finds a value. Nothing else refreshes them.
        /// </summary>
        string _regValue;
        int _regDWValue;
        Type _regValueType;

        public RegistryAssistant(RegistryKey hive, string keyPath, string keyName)
        {
            _regValueType = null;
            _regKey = null;
            _regValue = string.Empty;
            _regDWValue = 0;

            _hive = hive;
            _keyPath = keyPath;
            _keyName = keyName;
            // OpenSubKey with writable set to true returns null instead of creating a missing key,
            // so _regKey may be null after construction.
            _regKey = _hive.OpenSubKey(_keyPath, true);
        }

        public RegistryAssistant(RegistryKey hive, string keyPath, string keyName, string keyValue)
        {
            _regValueType = null;
            _regKey = null;
            _regValue = string.Empty;
            _regDWValue = 0;

            _hive = hive;
            _keyPath = keyPath;
            _keyName = keyName;
            _regKey = _hive.OpenSubKey(_keyPath, true);
            // Seeds the value only when none is readable, so an existing stored value is kept. A
            // value that comes back as neither string nor Int32 also counts as absent and is
            // overwritten here.
            if(!Exists)
            {
                Value = keyValue;
            }
        }

        public string Value
        {
            get
            {
                string sKeyValue = string.Empty;
                // Exists both checks for the value and reloads _regValue from the registry, so it
                // must run before the cache is read.
                if(Exists)
                {
                    sKeyValue = DecryptString(_regValue);
                }

                return sKeyValue;
            }
            set
            {
                // CreateSubKey opens the key for writing if it exists and creates it otherwise, so
                // the first write works even when the constructor found nothing.
                if (_regKey == null)
                {
                    _regKey = _hive.CreateSubKey(_keyPath);
                }

                // Goes through EncryptString: plain text is stored as %%%-wrapped Rijndael text,
                // while text that already starts with %% is stored unchanged.
                _regKey.SetValue(_keyName, EncryptString(value));
            }
        }

        public bool Exists
        {
            get
            {
                bool bKeyValueExists = false;
                object oKeyValue = null;

                if (_regKey != null)
                {
                    oKeyValue = _regKey.GetValue(_keyName);
                    if (oKeyValue != null)
                    {
                        bKeyValueExists = true;

                        // Only values that come back as string or Int32 count. Any other kind,
                        // such as binary data, reports false even though a value is present.
                        if (oKeyValue is string)
                        {
                            _regValueType = typeof(string);
                            _regValue = (string)oKeyValue;
                        }
                        else if (oKeyValue is Int32)
                        {
                            _regValueType = typeof(Int32);
                            _regDWValue = Convert.ToInt32(oKeyValue);
                        }
                        else
                        {
                            bKeyValueExists = false;
                        }
                    }
                }

                return bKeyValueExists;
            }
        }

        /// <summary>
        /// Writes the licence key as given, without EncryptString, to
        /// HKLM\Software\QuadaVia\SecondChance in the 32-bit view, and returns true only if
        /// SetValue completed. The base key and Software are opened outside both try blocks, so
        /// failures there reach the caller. Failures while creating the subkeys or writing are
        /// logged and return false.
        /// </summary>
        public static bool SetLicenseKey(string licenseKey)
        {
            bool isSet = false;        // did we write the value?
            using (RegistryKey regTopsKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32))
            using (RegistryKey regKey = regTopsKey.OpenSubKey("Software",
                RegistryKeyPermissionCheck.ReadWriteSubTree,
                System.Security.AccessControl.RegistryRights.FullControl))
            {
                try
                {
                    using (RegistryKey key = regKey.CreateSubKey("QuadaVia"))
                    {
                        try
                        {
                            using (RegistryKey sck = key.CreateSubKey("SecondChance"))
                            {
                                sck.SetValue("LicenseKey", licenseKey);
                                isSet = true;
                            }
                        }
                        catch
                        {
                            Logger.Instance.Error("Error attempting to set license key.");
                        }
                    }
                }
                catch
                {
                    Logger.Instance.Error("Error reading QuadaVia key.");
                }
            }

            return isSet;
        }

        /// <summary>
        /// Takes every SID listed under ProfileList and registers the Chrome manifest for each one.
        /// An error while opening or listing ProfileList is logged and ends the run, while per-user
        /// errors are swallowed inside CreateChromeKeyForUser, so the loop goes on.
        /// </summary>
        public static void CreateChromeKeyForUsers()
        {
            try
            {
                using (RegistryKey regTopsKey =
                    RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Default))
                using (RegistryKey regKey = regTopsKey.OpenSubKey(@"SOFTWARE\Microsoft\Windows NT\CurrentVersion\ProfileList"))
                {
                    String[] sids = regKey.GetSubKeyNames();
                    foreach (string sid in sids)
                    {
                        CreateChromeKeyForUser(sid);
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Instance.Error(ex, "Error reading ProfileList");
            }
        }

        private static void CreateChromeKeyForUser(string SID)
        {
            try
            {
                string manifestLocation = @"C:\Program Files (x86)\QuadaVia\SecondChance\com.quadavia.secondchance.prompter.json";
                // Uses the 32-bit Program Files folder on a 64-bit OS and the plain Program Files
                // folder otherwise.
                if (!Environment.Is64BitOperatingSystem)
                {
                    manifestLocation = "C:\\Program Files\\QuadaVia\\SecondChance\\com.quadavia.secondchance.prompter.json";
                }

                // HKEY_USERS holds only loaded hives. For a SID whose hive is not loaded,
                // OpenSubKey returns null, the next call throws, and the empty catch blocks
                // swallow the error.
                using (RegistryKey regusersKey = RegistryKey.OpenBaseKey(RegistryHive.Users, RegistryView.Default))
                using (RegistryKey regKey = regusersKey.OpenSubKey(SID,
                    RegistryKeyPermissionCheck.ReadWriteSubTree,
                    System.Security.AccessControl.RegistryRights.FullControl))
                {
                    try
                    {
                        using (RegistryKey chromeKey = regKey.OpenSubKey(@"Software\Google\Chrome", true))
                        {
                            // The host is registered only for users who already have a Chrome key;
                            // everyone else is skipped without a log entry.
                            if (chromeKey != null)
                            {
                                try
                                {
                                    using (RegistryKey nativeMessagingHostsKey = chromeKey.CreateSubKey("NativeMessagingHosts"))
                                    {
                                        try
                                        {
                                            using (RegistryKey prompterKey =
                                                nativeMessagingHostsKey.CreateSubKey("com.quadavia.secondchance.prompter",
                                                    RegistryKeyPermissionCheck.ReadWriteSubTree))
                                            {
                                                try
                                                {

                                                    // The default value is read with "empty" as its
                                                    // fallback, so a missing value never matches the
                                                    // path and gets written. When the path already
                                                    // matches, nothing is written or logged.
                                                    if (prompterKey.GetValue("", "empty").ToString() != manifestLocation)
                                                    {
                                                        prompterKey.SetValue("", manifestLocation,
                                                            RegistryValueKind.String);
                                                        Logger.Instance.Message("Set value for Chrome Extension for {0}.",
                                                            SID);
                                                    }
                                                }
                                                catch (Exception ex3)
                                                {
                                                    Logger.Instance.Error(ex3, "SetValue failed");
                                                }
                                            }
                                        }
                                        catch (Exception)
                                        {
                                        }
                                    }
                                }
                                catch (Exception)
                                {
                                }
                            }
                        }
                    }
                    catch (Exception)
                    {
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Returns the UBR value from HKLM\Software\Microsoft\Windows NT\CurrentVersion as text, or
        /// "Unknown" if any step fails. Software is opened with full control, so without enough
        /// rights the outer catch keeps "Unknown". A missing subkey leaves a null handle, the next
        /// call on it throws, and the enclosing catch handles it; the nested Close calls fail the
        /// same way.
        /// </summary>
        public static string GetOSRevision()
        {
            string osRevision = "Unknown";
            try
            {
                using (RegistryKey regTopsKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Default))
                using (RegistryKey regKey = regTopsKey.OpenSubKey("Software",
                    RegistryKeyPermissionCheck.ReadWriteSubTree,
                    System.Security.AccessControl.RegistryRights.FullControl))
                {
                    try
                    {
                        RegistryKey mskey = regKey.OpenSubKey("Microsoft");
                        try
                        {
                            RegistryKey wntkey = mskey.OpenSubKey("Windows NT");
                            try
                            {
                                RegistryKey cvkey = wntkey.OpenSubKey("CurrentVersion");
                                try
                                {
                                    // ToString on a missing UBR value throws, which leaves
                                    // osRevision as "Unknown".
                                    osRevision = cvkey.GetValue("UBR").ToString();
                                }
                                catch
                                {
                                    Logger.Instance.Error("Error reading CurrentVersion ");
                                }
                                cvkey.Close();
                            }
                            catch
                            {
                            }
                            wntkey.Close();
                        }
                        catch
                        {
                            Logger.Instance.Error("Error reading Windows NT.");
                        }
                        mskey.Close();
                    }
                    catch
                    {
                        Logger.Instance.Error("Error reading Microsoft.");
                    }
                }
            }
            catch
            {
                Logger.Instance.Message("Defaulting Revision to Unknown.");
            }

            return osRevision;
        }

        /// <summary>
        /// Reads UpdTimeInMinutes from HKLM\Software\QuadaVia\SecondChance in the 32-bit view and
        /// returns it as TimeSpan ticks. A missing value yields the GetValue default of 120, and an
        /// unparsable value or a failure at any level also falls back to 120. For 120 minutes: 120
        /// × 60 s × 10,000,000 ticks/s = 72,000,000,000 ticks.
        /// </summary>
        public static Int64 GetUpdTimeInTicks()
        {
            int timeInMins = 0;
            Int64 timeInTicks = 0;
            try
            {
                using (RegistryKey regTopsKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32))
                using (RegistryKey regKey = regTopsKey.OpenSubKey("Software",
                    RegistryKeyPermissionCheck.ReadSubTree,
                    System.Security.AccessControl.RegistryRights.ExecuteKey))
                {
                    try
                    {
                        RegistryKey kbe4key = regKey.OpenSubKey("QuadaVia");
                        try
                        {
                            RegistryKey scKey = kbe4key.OpenSubKey("SecondChance");
                            try
                            {
                                object storedValue = scKey.GetValue("UpdTimeInMinutes", 120);
                                // TryParse writes 0 into timeInMins when it fails, so 120 has to
                                // be assigned again afterwards.
                                if ((null != storedValue) && (!Int32.TryParse(storedValue.ToString(), out timeInMins)))
                                {
                                    timeInMins = 120;
                                }
                                scKey.Close();
                            }
                            catch (System.Exception ex)
                            {
                                timeInMins = 120;
                                Logger.Instance.Error(ex, "Unable to read SecondChance under HKLM\\Software\\QuadaVia");
                            }
                        }
                        catch (System.Exception ex)
                        {
                            timeInMins = 120;
                            Logger.Instance.Error(ex, "Error reading Second Chance under HKLM.");
                        }
                        kbe4key.Close();
                    }
                    catch
                    {
                        timeInMins = 120;
                        Logger.Instance.Error("Error reading QuadaVia under HKLM.");
                    }
                }
            }
            catch (System.Exception ex)
            {
                Logger.Instance.Error(ex, "Defaulting UpdTimeInMinutes to 120");
                timeInMins = 120;
            }

            // Only positive minutes are converted, so a stored 0 or negative number returns 0
            // ticks.
            if (timeInMins > 0)
            {
                Logger.Instance.Message("UpdTimeInMinutes = {0}", timeInMins);
                TimeSpan UpdTime = new TimeSpan(0, timeInMins, 0);
                timeInTicks = UpdTime.Ticks;
            }

            return timeInTicks;
        }

        /// <summary>
        /// Input that starts with %% is treated as already encrypted and returned unchanged, so
        /// stored text passed back to the Value setter is not encrypted twice. Anything else
        /// becomes "%%%" + Rijndael ciphertext + "%%%". A null input throws at StartsWith.
        /// </summary>
        public static string EncryptString(string srcStr)
        {
            string encStr = srcStr;
            if (!srcStr.StartsWith("%%"))
            {
                Crypto crypto = new Crypto(CryptoTypes.Rijndael);
                encStr = "%%%" + crypto.Encrypt(srcStr) + "%%%";
            }

            return encStr;
        }

        /// <summary>
        /// The marker picks the cipher. Text wrapped in %%% at both ends has all leading and
        /// trailing % removed and is decrypted with Rijndael. Text that only starts with %% loses
        /// its first two characters and is decrypted with TripleDES. Any other text is returned as
        /// is. The %%% test must come first, because every %%%-prefixed string also starts with %%.
        /// </summary>
        public static string DecryptString(string srcStr)
        {
            string decStr = srcStr;

            if (srcStr.StartsWith("%%%") && srcStr.EndsWith("%%%"))
            {
                Crypto crypto = new Crypto(CryptoTypes.Rijndael);
                decStr = crypto.Decrypt(srcStr.TrimStart('%').TrimEnd('%'));
            }
            else if(srcStr.StartsWith("%%"))
            {
                Crypto crypto = new Crypto(CryptoTypes.TripleDES);
                decStr = crypto.Decrypt(srcStr.Substring(2));
            }

            return decStr;
        }

        // Decrypt portions of strings surrounded by %%%
        public static string DecryptStringSections(string srcStr)
        {
            bool done = false;
            string newStr = "";
            string valueStr = "";
            const int startIndex = 0;
            int endIndex = 0;

            Crypto crypto = new Crypto(CryptoTypes.Rijndael);

            // Alternates between copying plain text up to the next %%% and decrypting one wrapped
            // section. For "ab%%%X%%%cd": the else branch finds %%% at 2, appends "ab" and keeps
            // "%%%X%%%cd". The if branch finds % at index 1 of "X%%%cd", decrypts "X" and cuts 1 +
            // 6 characters, leaving "cd". The last pass appends "cd" and stops.
            do
            {
                if (srcStr.StartsWith("%%%"))
                {
                    // The index is counted from after the opening %%%, so it equals the section
                    // length. The cut at endIndex + 6 treats the closing marker as exactly three %
                    // characters.
                    endIndex = srcStr.Substring(3).IndexOf('%');
                    // An opening %%% with no later % is copied through verbatim and ends the loop.
                    if (-1 == endIndex)
                    {
                        newStr += srcStr;
                        done = true;
                    }
                    else
                    {
                        valueStr = srcStr.Substring(3, endIndex - startIndex);
                        newStr += crypto.Decrypt(valueStr);
                        srcStr = srcStr.Substring(endIndex + 6);
                    }
                }
                else
                {
                    endIndex = srcStr.IndexOf("%%%", startIndex);
                    if (-1 == endIndex)
                    {
                        newStr += srcStr;
                        done = true;
                    }
                    else
                    {
                        valueStr = srcStr.Substring(0, endIndex - startIndex);
                        newStr += valueStr;
                        srcStr = srcStr.Substring(endIndex);
                    }
                }
            } while (!done);

            // Trim strips leading and trailing whitespace from the joined result, including any
            // that came from decrypted sections.
            return newStr.Trim();
        }
    }
}
