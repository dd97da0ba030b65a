// Stand-in for System.DirectoryServices.AccountManagement, which Mono lacks: only the members
// ApiAccess.GetUserInfo uses. Accounts are the host's Unix users (getent passwd); the Sid is the
// Unix-user form S-1-22-1-<uid>, the Guid an MD5 of the account name, DisplayName the GECOS name.
// A Domain context needs a DNS domain on the host (without one it throws, as on a machine outside a
// domain); UserPrincipalName is name@domain, or null without one.
using System.Diagnostics;
using System.Net;
using System.Reflection;
using System.Security.Cryptography;
using System.Security.Principal;
using System.Text;

[assembly: AssemblyVersion("4.0.0.0")]

namespace System.DirectoryServices.AccountManagement
{
    public enum ContextType
    {
        Machine,
        Domain,
        ApplicationDirectory
    }

    public class PrincipalContext : IDisposable
    {
        public PrincipalContext(ContextType contextType)
        {
            if (contextType != ContextType.Machine && DnsDomain() == null)
                throw new InvalidOperationException("The server could not be contacted: the host has no domain.");
        }

        internal static string DnsDomain()
        {
            try
            {
                var host = Dns.GetHostEntry(Environment.MachineName).HostName;
                return host.IndexOf('.') > 0 ? host.Substring(host.IndexOf('.') + 1) : null;
            }
            catch (Exception)
            {
                return null;
            }
        }

        public void Dispose()
        {
        }
    }

    public abstract class Principal
    {
        public string Name { get; protected set; }

        public string DisplayName { get; protected set; }

        public string UserPrincipalName { get; protected set; }

        public SecurityIdentifier Sid { get; protected set; }

        public Guid? Guid { get; protected set; }
    }

    public class UserPrincipal : Principal
    {
        public static UserPrincipal FindByIdentity(PrincipalContext context, string identityValue)
        {
            var name = identityValue.Substring(identityValue.LastIndexOf('\\') + 1);
            var psi = new ProcessStartInfo("getent", "passwd \"" + name + "\"") { UseShellExecute = false, RedirectStandardOutput = true };
            string line;
            using (var p = Process.Start(psi))
            {
                line = p.StandardOutput.ReadLine();
                p.WaitForExit();
            }
            // name:password:uid:gid:gecos:home:shell
            var f = line?.Split(':');
            if (f == null || f.Length < 5)
                return null;
            var gecos = f[4].Split(',')[0];
            using (var md5 = MD5.Create())
            {
                return new UserPrincipal
                {
                    Name = f[0],
                    DisplayName = gecos.Length > 0 ? gecos : null,
                    UserPrincipalName = PrincipalContext.DnsDomain() == null ? null : f[0] + "@" + PrincipalContext.DnsDomain(),
                    Sid = new SecurityIdentifier("S-1-22-1-" + f[2]),
                    Guid = new Guid(md5.ComputeHash(Encoding.UTF8.GetBytes(f[0])))
                };
            }
        }
    }
}
