using System;
using System.IO;
using System.Linq;
using Ionic.Zip;
using Nornenor.WinPrivacyDiagsTool;
using Xunit;

namespace Nornenor.Tests
{
    public class CreateZipTests
    {
        private static string MakeTree()
        {
            string src = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path.Combine(src, "sub", "deep"));
            File.WriteAllText(Path.Combine(src, "a.txt"), "hello");
            File.WriteAllBytes(Path.Combine(src, "sub", "r.bin"), Enumerable.Range(0, 70000).Select(i => (byte)(i * 7919 >> 3)).ToArray());
            File.WriteAllBytes(Path.Combine(src, "sub", "deep", "empty"), new byte[0]);
            File.SetLastWriteTime(Path.Combine(src, "a.txt"), new DateTime(2023, 5, 6, 7, 8, 45));
            return src;
        }

        [Fact]
        public void NestedFolderRoundTripsThroughDotNetZip()
        {
            string src = MakeTree(), dst = src + ".zip";
            new CreateZip().Create(new[] { dst, src });
            using (ZipFile zip = ZipFile.Read(dst))
            {
                Assert.Equal(new[] { "a.txt", "sub/deep/empty", "sub/r.bin" }, zip.Entries.Select(e => e.FileName).OrderBy(n => n, StringComparer.Ordinal));
                foreach (ZipEntry e in zip)
                {
                    MemoryStream ms = new MemoryStream();
                    e.Extract(ms);
                    Assert.Equal(File.ReadAllBytes(Path.Combine(src, e.FileName)), ms.ToArray());
                }
                Assert.Equal(new DateTime(2023, 5, 6, 7, 8, 44), zip["a.txt"].LastModified);
            }
        }

        [Fact]
        public void ExistingTargetIsReplaced()
        {
            string src = MakeTree(), dst = src + ".zip";
            File.WriteAllText(dst, new string('x', 100000));
            new CreateZip().Create(new[] { dst, src });
            using (ZipFile zip = ZipFile.Read(dst))
            {
                Assert.Equal(3, zip.Count);
            }
        }
    }
}
