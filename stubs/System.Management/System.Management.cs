// Stand-in for System.Management (WMI), whose searcher Mono cannot run (Get() throws
// NotImplementedException): only the members the callers use. It answers simple WQL,
// "SELECT props FROM class [WHERE prop = value]", for Win32_Process (ProcessId, CommandLine from
// /proc/<pid>/cmdline) and Win32_ComputerSystem (UserName HOST\user, Domain: the host's DNS domain).
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;

[assembly: AssemblyVersion("4.0.0.0")]

namespace System.Management
{
    public class ManagementBaseObject : Component
    {
        private readonly Dictionary<string, object> properties;

        internal ManagementBaseObject(Dictionary<string, object> properties)
        {
            this.properties = properties;
        }

        public object this[string propertyName] => properties[propertyName];
    }

    public class ManagementObjectCollection : IEnumerable, IDisposable
    {
        private readonly List<ManagementBaseObject> objects;

        internal ManagementObjectCollection(List<ManagementBaseObject> objects)
        {
            this.objects = objects;
        }

        public ManagementObjectEnumerator GetEnumerator() => new ManagementObjectEnumerator(objects.GetEnumerator());

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

        public void Dispose()
        {
        }

        public class ManagementObjectEnumerator : IEnumerator, IDisposable
        {
            private List<ManagementBaseObject>.Enumerator inner;

            internal ManagementObjectEnumerator(List<ManagementBaseObject>.Enumerator inner)
            {
                this.inner = inner;
            }

            public ManagementBaseObject Current => inner.Current;

            object IEnumerator.Current => Current;

            public bool MoveNext() => inner.MoveNext();

            public void Reset() => throw new NotSupportedException();

            public void Dispose()
            {
            }
        }
    }

    public class ManagementObjectSearcher : Component
    {
        private static readonly Regex Wql = new Regex(@"^\s*SELECT\s+(.+?)\s+FROM\s+(\w+)(?:\s+WHERE\s+(\w+)\s*=\s*'?([^']*?)'?)?\s*$", RegexOptions.IgnoreCase);
        private readonly string query;

        public ManagementObjectSearcher(string queryString)
        {
            query = queryString;
        }

        public ManagementObjectCollection Get()
        {
            var m = Wql.Match(query);
            if (!m.Success)
                throw new ArgumentException("Invalid query: " + query);
            var names = m.Groups[1].Value.Split(',').Select(s => s.Trim()).ToList();
            string where = m.Groups[3].Value, value = m.Groups[4].Value;
            var result = new List<ManagementBaseObject>();
            foreach (var row in Rows(m.Groups[2].Value, where, value))
            {
                if (where.Length > 0 && !string.Equals(Convert.ToString(row[where]), value, StringComparison.OrdinalIgnoreCase))
                    continue;
                var selected = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
                foreach (var p in row)
                    if (names.Contains("*") || names.Contains(p.Key, StringComparer.OrdinalIgnoreCase))
                        selected[p.Key] = p.Value;
                result.Add(new ManagementBaseObject(selected));
            }
            return new ManagementObjectCollection(result);
        }

        private static IEnumerable<Dictionary<string, object>> Rows(string wmiClass, string where, string value)
        {
            var cmp = StringComparer.OrdinalIgnoreCase;
            if (cmp.Equals(wmiClass, "Win32_ComputerSystem"))
            {
                var host = Environment.MachineName;
                try
                {
                    host = Dns.GetHostEntry(host).HostName;
                }
                catch (Exception)
                {
                }
                var dot = host.IndexOf('.');
                yield return new Dictionary<string, object>(cmp)
                {
                    ["UserName"] = Environment.MachineName + "\\" + Environment.UserName,
                    ["Domain"] = dot > 0 ? host.Substring(dot + 1) : "WORKGROUP"
                };
            }
            else if (cmp.Equals(wmiClass, "Win32_Process"))
            {
                var pids = cmp.Equals(where, "ProcessId") ? new[] { value } : Directory.GetDirectories("/proc").Select(Path.GetFileName);
                foreach (var pid in pids)
                {
                    if (!uint.TryParse(pid, out var id) || !Directory.Exists("/proc/" + id))
                        continue;
                    string cmdLine = null;
                    try
                    {
                        cmdLine = Encoding.UTF8.GetString(File.ReadAllBytes("/proc/" + id + "/cmdline")).TrimEnd('\0').Replace('\0', ' ');
                    }
                    catch (IOException)
                    {
                    }
                    yield return new Dictionary<string, object>(cmp) { ["ProcessId"] = id, ["CommandLine"] = cmdLine?.Length > 0 ? cmdLine : null };
                }
            }
            else
                throw new ArgumentException("Invalid class: " + wmiClass);
        }
    }
}
