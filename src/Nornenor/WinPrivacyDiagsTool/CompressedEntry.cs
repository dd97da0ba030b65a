using System.IO;
using System.Text;
using Ionic.Zlib;

namespace Nornenor.WinPrivacyDiagsTool
{
    /// <summary>
    /// One file of the archive: deflated data and the header fields shared by local and central headers.
    /// </summary>
    public class CompressedEntry
    {
        internal readonly string FilePath;
        internal readonly byte[] Name;
        internal uint Crc;
        internal int Size;
        internal int Time;
        internal byte[] Data;
        internal long Offset;

        internal CompressedEntry(string filePath, string name)
        {
            FilePath = filePath;
            Name = Encoding.UTF8.GetBytes(name);
        }

        internal void Write(BinaryWriter w)
        {
            CRC32 crc = new CRC32();
            MemoryStream ms = new MemoryStream();
            using (FileStream input = File.OpenRead(FilePath))
            using (DeflateStream deflate = new DeflateStream(ms, CompressionMode.Compress))
            {
                Crc = crc.GetCrc32AndCopy(input, deflate);
            }
            Size = crc.TotalBytesRead;
            Data = ms.ToArray();
            Time = DateTimeModified.DateTimePack(File.GetLastWriteTime(FilePath));
            Offset = w.BaseStream.Position;
            w.Write(0x04034b50);
            WriteCommon(w);
            w.Write(Name);
            w.Write(Data);
        }

        // Version needed, flags (UTF-8 names), deflate (stored when empty), time, CRC, sizes, name and extra lengths.
        internal void WriteCommon(BinaryWriter w)
        {
            w.Write((short)20);
            w.Write((short)0x800);
            w.Write((short)(Size == 0 ? 0 : 8));
            w.Write(Time);
            w.Write(Crc);
            w.Write(Data.Length);
            w.Write(Size);
            w.Write((short)Name.Length);
            w.Write((short)0);
        }
    }
}
