namespace QuadaVia.SecondChance.Arsenal.Ammo
{
    using System.Runtime.InteropServices;

    public static class SystemInfoHelper
    {

        [DllImport("kernel32.dll", CallingConvention = CallingConvention.Winapi)]
        public static extern void GetSystemInfo(out SYSTEM_INFO Info);

        [DllImport("kernel32.dll", CallingConvention = CallingConvention.Winapi)]
        public static extern bool GetVersionEx(
            [In, Out] OSVersionInfo osvi);

        [StructLayout(LayoutKind.Explicit)]
        public struct SYSTEM_INFO_UNION
        {
            // This should be Explicit.
            // This is for x86.
            // OemId should be offset by 0.
            [FieldOffset(0)]
            public uint OemId;
            // x64 should be offset by 0
            [FieldOffset(0)]
            public ushort ProcessorArchitecture;
            [FieldOffset(2)]
            public ushort Reserved;
        }

        /// <summary>
        /// All pointer-sized fields are declared as uint, so this layout matches the native
        /// structure only in a 32-bit process.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct SYSTEM_INFO
        {
            public SYSTEM_INFO_UNION CpuInfo;
            public uint PageSize;
            public uint MinimumApplicationAddress;
            public uint MaximumApplicationAddress;
            public uint ActiveProcessorMask;
            public uint NumberOfProcessors;
            public uint ProcessorType;
            public uint AllocationGranularity;
            public ushort ProcessorLevel;
            public ushort ProcessorRevision;
        }

        [StructLayout(LayoutKind.Sequential)]
        public class OSVersionInfo
        {
            public int dwOSVersionInfoSize;
            public int dwMajorVersion;
            public int dwMinorVersion;
            public int dwBuildNumber;
            public int dwPlatformId;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)]
            public string szCSDVersion;
        }

        public static SYSTEM_INFO getSystemInfo()
        {
            SYSTEM_INFO i;
            GetSystemInfo(out i);
            return i;
        }

        public static OSVersionInfo getOSVersionInfo()
        {
            OSVersionInfo osvi = new OSVersionInfo();
            // The structure size must be set before the call, as GetVersionEx requires. The return
            // value is ignored, so a failed call returns the structure with its fields still zero.
            osvi.dwOSVersionInfoSize = Marshal.SizeOf(osvi);
            GetVersionEx(osvi);
            return osvi;
        }
    }
}
