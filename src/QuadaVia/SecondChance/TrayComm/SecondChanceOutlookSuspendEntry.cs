/*
 * Defines the fixed-layout record that native code fills for each suspended process, plus numbered
 * process-type values.
 */
using System.Runtime.InteropServices;

namespace QuadaVia.SecondChance.TrayComm
{
    public enum SUSPENDED_PROCESS_TYPE
    {
        SHELLEXEC_URL_TYPE = 0,
        EMAIL_ATTACHMENT_EXEC_URL_TYPE = 1,
        IE_OPENED_ATTACHMENT_EXEC_URL_TYPE = 2,
        OFC_URL_OPENED_IN_IE = 3,
        POWERSHELL_TYPE = 4,
        COMMAND_LINE_TYPE = 5,
        LIBRARY_LOADER_TYPE = 6,
        HTA_TYPE = 7,
        INSTALLER_TYPE = 8,
        NON_EXE_TYPE = 9,
        NON_AUTHORIZED_TYPE = 10,
        OUTLOOK_DOWNLOADED_EXE = 11,
        UNAUTHORIZED_FILE_ACCESS = 12,
        IE_OWA_EXECUTE_URL = 13
    }

    /// <summary>
    /// Field order, types and string sizes must match the native struct exactly, because native
    /// code fills arrays of it.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    public struct SecondChanceOutlookSuspendEntry
    {
      /// <summary>
      /// With the Unicode CharSet, SizeConst counts UTF-16 characters, so 260 reserves 520 inline
      /// bytes, and longer text is cut to 259 characters plus the terminator.
      /// </summary>
      [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
      public string LoggedInUserName;

      public int OutlookProcessID;
    
      [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
      public string ProcessName;

      [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
      public string ParentProcessName;

      /// <summary>
      /// 8400 characters, or 16800 bytes, make this the largest field in the record.
      /// </summary>
      [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 8400)]
      public string SuspendParameter;

      public int ProcesID;

      public int ParentProcID;

      public int EnumNotUsedAtTheMoment;

      public int ProcessType;
     
      public ulong TimeStamp;
    }
}
