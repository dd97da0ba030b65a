using Ionic.Zlib;

namespace Nornenor.WinPrivacyDiagsTool
{
    public class ZipDirectory
    {
        #region Fields
        /// <summary>
        /// Signature that opens each central directory header in the zip format.
        /// </summary>
        internal const int ZipDirectorySignature = 0x02014b50;
        #endregion
        #region Constructors
        private ZipDirectory()
        {
        }

        internal ZipDirectory(CompressedEntry ze)
        {
        }
        #endregion
    }
}
