/*
 * Computes the standard reflected CRC-32 of a stream and can copy the stream to another stream at
 * the same time. The constructor fills a 256-entry table once. GetCrc32AndCopy reads 8 KB chunks,
 * writes each chunk to output when one is given, folds every byte through the table, and records
 * the byte count in TotalBytesRead.
 */
using System;
using System.IO;

namespace Nornenor.WinPrivacyDiagsTool
{
    public class CRC32
    {
        private UInt32[] crc32Table;
        private const int BUFFER_SIZE = 8192;

        private int _TotalBytesRead;

        public int TotalBytesRead => _TotalBytesRead;

        public UInt32 GetCrc32AndCopy(System.IO.Stream input, System.IO.Stream output)
        {
            UInt32 CRC32Result = 0xFFFFFFFF;
            byte[] buffer = new byte[BUFFER_SIZE];
            int readSize = BUFFER_SIZE;

            _TotalBytesRead = 0;
            int count = input.Read(buffer, 0, readSize);
            if (output != null) output.Write(buffer, 0, count);
            _TotalBytesRead += count;

            while (count > 0)
            {
                for (int i = 0; i < count; i++)
                {
                    // Each byte takes one table lookup: the input byte XOR the running value's low
                    // byte picks an entry, and that entry is XORed with the running value shifted
                    // right by eight.
                    CRC32Result =
                        ((CRC32Result) >> 8) ^
                        crc32Table[(buffer[i]) ^ ((CRC32Result) & 0x000000FF)];
                }
                count = input.Read(buffer, 0, readSize);
                if (output != null) output.Write(buffer, 0, count);
                _TotalBytesRead += count;
            }
            // The value starts at all ones and is complemented here, so empty input returns 0.
            return ~CRC32Result;
        }

        public CRC32()
        {
            // This is the official polynomial used by CRC32 in PKZip.
            // Often times the "0" is dropped off and people use the next number.
            uint dwPolynomial = 0xEDB88320;
            uint i, j;

            crc32Table = new uint[256];

            uint dwCrc;
            for (i = 0; i < 256; i++)
            {
                dwCrc = i;
                // Each table entry takes eight shift steps, XORing the polynomial whenever a 1 bit
                // drops out; for i = 1 the result is 0x77073096.
                for (j = 8; j > 0; j--)
                {
                    if ((dwCrc & 1) == 1)
                        dwCrc = (dwCrc >> 1) ^ dwPolynomial;
                    else
                        dwCrc >>= 1;
                }
                crc32Table[i] = dwCrc;
            }
        }
    }
}
