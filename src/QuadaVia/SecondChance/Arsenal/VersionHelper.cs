using System;

namespace QuadaVia.SecondChance.Arsenal
{
    public static class VersionHelper
    {
        public static bool IsWindows10OrGreater()
        {
            return IsWindowsVersionOrGreater(10, 0);
        }

        public static bool IsWindows8OrGreater()
        {
            return IsWindowsVersionOrGreater(6, 2);
        }

        private static bool IsWindowsVersionOrGreater(int major, int minor)
        {
            OperatingSystem os = Environment.OSVersion;
            return os.Platform == PlatformID.Win32NT && os.Version >= new Version(major, minor);
        }
    }
}
