using System.Collections.Generic;
using System.IO;

namespace Nornenor.WinPrivacyDiagsTool
{
    /// <summary>
    /// Zip archive written to a file: deflated entries, central directory, end record.
    /// </summary>
    public class FileZip
    {
        private readonly string _zipPath;
        private readonly List<CompressedEntry> _entries = new List<CompressedEntry>();

        public FileZip(string zipPath)
        {
            _zipPath = zipPath;
        }

        public void AddDirectory(string dir, bool recurse, string shortName)
        {
            foreach (string file in Directory.GetFiles(dir, "*", recurse ? SearchOption.AllDirectories : SearchOption.TopDirectoryOnly))
            {
                string name = file.Substring(dir.Length).Replace('\\', '/').TrimStart('/');
                _entries.Add(new CompressedEntry(file, string.IsNullOrEmpty(shortName) ? name : shortName + "/" + name));
            }
        }

        public void Save()
        {
            using (BinaryWriter w = new BinaryWriter(File.Create(_zipPath)))
            {
                foreach (CompressedEntry ze in _entries)
                {
                    ze.Write(w);
                }
                long start = w.BaseStream.Position;
                foreach (CompressedEntry ze in _entries)
                {
                    w.Write(new ZipDirectory(ze).Header);
                }
                int size = (int)(w.BaseStream.Position - start);
                w.Write(0x06054b50);
                w.Write(0);
                w.Write((short)_entries.Count);
                w.Write((short)_entries.Count);
                w.Write(size);
                w.Write((int)start);
                w.Write((short)0);
            }
        }
    }
}
