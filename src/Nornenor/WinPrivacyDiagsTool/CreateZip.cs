using System;
using System.IO;
using System.Windows.Forms;
using Ionic.Zip;
using Ionic.Zlib;

namespace Nornenor.WinPrivacyDiagsTool
{
    public class CreateZip
    {
        private String _shortfilename;
        public String ShortFilename
        {
            get
            {
                return this._shortfilename;
            }
            set
            {
                this._shortfilename = value;
            }
        }
        public void Create(string[] args)
        {
            // Args should be dst file and source files
            // Expect format --> cmd.exe /c KBWinPrivacy.exe dstpath\dstfile.zip srcpath\*.srcfile
            // Usage cmd.exe /c KBWinPrivacy.exe LocalPath\Nameo0fFile.zip SourcesPath\*.*
            try
            {
                // Runs only with exactly two arguments: a target ending in .zip and an existing
                // source directory.
                if (args.Length == 2 && Directory.Exists(args[1]) && args[0].EndsWith(".zip"))
                {
                    // args[0] is where we will be putting the finished zip file
                    if (File.Exists(args[0]))
                    {
                        // An existing archive at the target is removed before the new one is
                        // saved.
                        File.Delete(args[0]);
                    }
                    FileZip newzip = new FileZip(args[0]);
                    newzip.AddDirectory(args[1], true, _shortfilename);
                    newzip.Save();
                }
                else
                {
                    MessageBox.Show("Error, cannot compress files.");
                }
            }
            catch (Exception ex)
            {
                // Failures are shown to the user and not rethrown.
                MessageBox.Show(ex.Message);
            }
        }
    }
}
