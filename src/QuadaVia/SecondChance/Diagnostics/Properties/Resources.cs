using System.IO;

namespace QuadaVia.SecondChance.Diagnostics.Properties
{
    /// <summary>
    /// The library DLLs embedded by Diagnostics.csproj (EmbedLibraries), as bytes.
    /// </summary>
    internal static class Resources
    {
        internal static byte[] Newtonsoft_Json => Get("Newtonsoft.Json.dll");

        internal static byte[] ZendeskApi_v2 => Get("ZendeskApi_v2.dll");

        internal static byte[] DotNetZip => Get("DotNetZip.dll");

        private static byte[] Get(string name)
        {
            using (Stream s = typeof(Resources).Assembly.GetManifestResourceStream(name))
            using (MemoryStream m = new MemoryStream())
            {
                s.CopyTo(m);
                return m.ToArray();
            }
        }
    }
}
