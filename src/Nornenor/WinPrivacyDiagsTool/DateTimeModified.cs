/*
 * Packs a DateTime into MS-DOS form: years since 1980, month and day fill the high 16 bits, and
 * hour, minute and seconds/2 fill the low 16.
 */
using System;

namespace Nornenor.WinPrivacyDiagsTool
{
    class DateTimeModified
    {
        internal protected static int DateTimePack(DateTime time)
        {
            UInt16 datePart = (UInt16)((time.Day & 0x1F) | ((time.Month << 5) & 0x1E0) | (((time.Year - 1980) << 9) & 0xFE00));
            UInt16 timePart = (UInt16)(((time.Second / 2) & 0x1F) | ((time.Minute << 5) & 0x7E0) | ((time.Hour << 11) & 0xF800));
            return (datePart << 16) | timePart;
        }
    }
}
