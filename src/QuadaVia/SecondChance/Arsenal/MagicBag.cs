using System;
using System.IO;
using System.Security.AccessControl;
using System.Security.Cryptography;
using System.Security.Principal;
using System.Text;
using Microsoft.Win32;
using QuadaVia.SecondChance.Arsenal.Logging;

namespace QuadaVia.SecondChance.Arsenal
{
    /// <summary>
    /// Folder, browser and hashing helpers shared by every part. AppFolder (e.g.
    /// "QuadaVia\SecondChance") is set once at start-up.
    /// </summary>
    public static class MagicBag
    {
        public static string AppFolder { get; set; } = "QuadaVia\\SecondChance";

        /// <summary>
        /// ProgramData\AppFolder.
        /// </summary>
        public static string GetAppDataPath()
        {
            return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), AppFolder);
        }

        /// <summary>
        /// Program Files (x86)\AppFolder on a 64-bit OS, Program Files\AppFolder otherwise.
        /// </summary>
        public static string GetInstallDir()
        {
            return Path.Combine(Environment.GetFolderPath(Environment.Is64BitOperatingSystem
                ? Environment.SpecialFolder.ProgramFilesX86
                : Environment.SpecialFolder.ProgramFiles), AppFolder);
        }

        /// <summary>
        /// Gives Everyone full control of folder, so that the service and the user's processes
        /// share it.
        /// </summary>
        public static void AllowAppDataFolders(string parentFolder, string folder)
        {
            try
            {
                DirectorySecurity security = Directory.GetAccessControl(folder);
                security.AddAccessRule(new FileSystemAccessRule(
                    new SecurityIdentifier(WellKnownSidType.WorldSid, null),
                    FileSystemRights.FullControl,
                    InheritanceFlags.ContainerInherit | InheritanceFlags.ObjectInherit,
                    PropagationFlags.None,
                    AccessControlType.Allow));
                Directory.SetAccessControl(folder, security);
            }
            catch (Exception ex)
            {
                Logger.Instance.Message("Unable to set permissions on {0} under {1}: {2}", folder, parentFolder, ex.Message);
            }
        }

        /// <summary>
        /// The ProgId the user chose for http links, or "Unknown".
        /// </summary>
        public static string GetDefaultBrowser()
        {
            try
            {
                using (RegistryKey key = Registry.CurrentUser.OpenSubKey(
                    @"Software\Microsoft\Windows\Shell\Associations\UrlAssociations\http\UserChoice"))
                {
                    return key?.GetValue("ProgId") as string ?? "Unknown";
                }
            }
            catch (Exception)
            {
                return "Unknown";
            }
        }

        public static string GetSHA1FromString(string text)
        {
            using (SHA1 sha1 = SHA1.Create())
            {
                StringBuilder hex = new StringBuilder();
                foreach (byte b in sha1.ComputeHash(Encoding.UTF8.GetBytes(text)))
                {
                    hex.Append(b.ToString("x2"));
                }

                return hex.ToString();
            }
        }
    }
}
