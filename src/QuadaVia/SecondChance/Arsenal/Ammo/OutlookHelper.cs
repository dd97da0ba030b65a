using System;
using System.Collections.Generic;
using Microsoft.Win32;
using System.Globalization;

namespace QuadaVia.SecondChance.Arsenal.Ammo
{
    public class OutlookHelper
    {
        /// <summary>
        /// Checks the version-independent ProgID first. If that is missing, takes the highest
        /// numeric subkey under the Office registry key, for example "16.0", and tries
        /// "Outlook.Application.16".
        /// </summary>
        public static bool IsOutlookInstalled()
        {
            Type officeType = System.Type.GetTypeFromProgID("Outlook.Application", false);
            if (officeType == null)
            {
                RegistryKey registryKey = null;

                try
                {
                    registryKey =
                        Registry.CurrentUser.OpenSubKey("Software\\Microsoft\\Office", false);

                    if (registryKey != null)
                    {
                        Double version = 0;
                        Double subKeyVersion = 0;

                        var subKeys = registryKey.GetSubKeyNames();

                        for (int i = 0; i < subKeys.Length; i++)
                        {
                            subKeyVersion = 0;
                            try
                            {
                                // Parsed with en-US number format so that "16.0" is read the same
                                // on comma-decimal locales. Names that are not numbers, such as
                                // "Common", throw and are skipped.
                                subKeyVersion = Convert.ToDouble(subKeys[i],
                                    CultureInfo.CreateSpecificCulture("en-US").NumberFormat);
                            }
                            catch
                            {
                            }

                            if (subKeyVersion > version)
                                version = subKeyVersion;
                        }

                        registryKey.Close();

                        if (version != 0)
                        {
                            officeType =
                                System.Type.GetTypeFromProgID("Outlook.Application." +
                                    version.ToString().Replace(",", "."), false);
                        }

                    }
                }
                catch
                {
                    if (registryKey != null)
                        registryKey.Close();
                }

            }

            return (officeType != null);
        }


        /// <summary>
        /// Returns the number after the last dot of the CurVer ProgID, for example
        /// "Outlook.Application.16" gives "16". Falls back to "9" when the value is missing or
        /// unreadable.
        /// </summary>
        public static string GetOutlookVersion()
        {
            if (!IsOutlookInstalled())
                return "Outlook not installed";

            RegistryKey registryKey = null;

            try
            {
                registryKey = Registry.ClassesRoot.OpenSubKey(@"Outlook.Application\CurVer", false);
                if (registryKey != null)
                {
                    string version = registryKey.GetValue("", "Outlook.Application.9").ToString();
                    registryKey.Close();
                    int pos = version.LastIndexOf(".");
                    if (pos >= 0)
                    {
                        version = version.Remove(0, pos + 1);
                        return version;
                    }
                }
            }
            catch
            {
                if (registryKey != null)
                    registryKey.Close();
            }

            return "9";
        }
    }
}
