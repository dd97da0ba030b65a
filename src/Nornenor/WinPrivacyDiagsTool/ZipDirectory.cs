/*
 * Builds the bytes of one ZIP central-directory record for a CompressedEntry: the signature,
 * version 20, the fields WriteCommon emits, ten zero bytes, the entry's offset, and then ze.Name.
 */
using System.IO;
using Ionic.Zlib;

namespace Nornenor.WinPrivacyDiagsTool
{
    public class ZipDirectory
    {
        #region Fields
        internal const int ZipDirectorySignature = 0x02014b50;
        internal readonly byte[] Header;
        #endregion
        #region Constructors
        private ZipDirectory()
        {
        }

        internal ZipDirectory(CompressedEntry ze)
        {
            MemoryStream ms = new MemoryStream();
            BinaryWriter w = new BinaryWriter(ms);
            w.Write(ZipDirectorySignature);
            w.Write((short)20);
            ze.WriteCommon(w);
            w.Write(new byte[10]);
            w.Write((int)ze.Offset);
            w.Write(ze.Name);
            Header = ms.ToArray();
        }
        #endregion
    }
}
