/*
 * Makes sure the given program has an enabled Windows Firewall exception in three profiles:
 * domain, standard and the currently active one. It uses the firewall manager COM API to check
 * each profile and adds an entry only when the lookup for the program reports it as absent. Every
 * error is logged or swallowed, so the caller never sees an exception.
 */
using System;
using System.IO;
using System.Security.Cryptography;

using NetFwTypeLib;

using QuadaVia.SecondChance.Arsenal.Logging;


namespace QuadaVia.SecondChance.Arsenal.Ammo
{
    public class WindowsFirewall
    {
         /// <summary>
         /// ProgramName is the executable path, used both as the lookup key and as the image file
         /// of any new entry. FriendlyName becomes the entry's display name. An entry that is
         /// already present is left as it is, even if disabled or differently scoped.
         /// </summary>
         public static void AlterWindowsFirewallRule(string ProgramName, string FriendlyName)
        {
            Logger.Instance.Message("Verifying firewall status");
            // Create the FwMgr object.
            INetFwMgr manager = null;
            try
            {
                // Creates the firewall manager by its COM class id; if creation throws, nothing is
                // changed and the method returns.
                manager = Activator.CreateInstance(Type.GetTypeFromCLSID(new Guid("{304CE942-6E39-40D8-943A-B913C40C9CD4}"))) as INetFwMgr;
            }
            catch (Exception ex)
            {
                Logger.Instance.Error(ex, "Failed to instantiate INetFwMgr COM class.");
                return;
            }

            // Check to see if we have a program named that exception
            // Domain exception
            try
            {
                // Used only as an existence test. The code treats a FileNotFoundException from
                // Item as "no entry yet", and any other exception skips this profile without
                // adding anything.
                manager.LocalPolicy.GetProfileByType(NET_FW_PROFILE_TYPE_.NET_FW_PROFILE_DOMAIN).AuthorizedApplications.Item(ProgramName);
            }
            catch (System.IO.FileNotFoundException)
            {
                try
                {
                    // A new entry applies to all remote addresses and both IP versions and is
                    // created enabled.
                    INetFwAuthorizedApplication app = Activator.CreateInstance(Type.GetTypeFromProgID("HNetCfg.FwAuthorizedApplication")) as INetFwAuthorizedApplication;
                    app.Name = FriendlyName;
                    app.ProcessImageFileName = ProgramName;
                    app.Scope = NET_FW_SCOPE_.NET_FW_SCOPE_ALL;
                    app.IpVersion = NET_FW_IP_VERSION_.NET_FW_IP_VERSION_ANY;
                    app.Enabled = true;
                    manager.LocalPolicy.GetProfileByType(NET_FW_PROFILE_TYPE_.NET_FW_PROFILE_DOMAIN).AuthorizedApplications.Add(app);
                    Logger.Instance.Intense("Domain level firewall exception for {0} created", ProgramName);
                }
                catch (Exception ex2)
                {
                    Logger.Instance.Error(ex2, "Error creating domain level firewall exception for {0}.", ProgramName);
                }
            }
            catch
            {
                // Ignore anything else we got.
            }

            // Private
            try
            {
                // Same test and add as for the domain profile, here against the standard profile.
                manager.LocalPolicy.GetProfileByType(NET_FW_PROFILE_TYPE_.NET_FW_PROFILE_STANDARD).AuthorizedApplications.Item(ProgramName);
            }
            catch (System.IO.FileNotFoundException)
            {
                try
                {
                    INetFwAuthorizedApplication app = Activator.CreateInstance(Type.GetTypeFromProgID("HNetCfg.FwAuthorizedApplication")) as INetFwAuthorizedApplication;
                    app.Name = FriendlyName;
                    app.ProcessImageFileName = ProgramName;
                    app.Scope = NET_FW_SCOPE_.NET_FW_SCOPE_ALL;
                    app.IpVersion = NET_FW_IP_VERSION_.NET_FW_IP_VERSION_ANY;
                    app.Enabled = true;
                    manager.LocalPolicy.GetProfileByType(NET_FW_PROFILE_TYPE_.NET_FW_PROFILE_STANDARD).AuthorizedApplications.Add(app);
                    Logger.Instance.Intense("Private networks level firewall exception for {0} created", ProgramName);
                }
                catch (Exception ex2)
                {
                    Logger.Instance.Error(ex2, "Error creating private network level firewall exception for {0}.", ProgramName);
                }
            }
            catch
            {
                // Ignore anything else we got.
            }

            // Public
            try
            {
                // The current profile is whichever one is active, which can be the domain or the
                // standard profile. In that case this lookup finds the entry added above, and
                // nothing new is created.
                manager.LocalPolicy.GetProfileByType(NET_FW_PROFILE_TYPE_.NET_FW_PROFILE_CURRENT).AuthorizedApplications.Item(ProgramName);
            }
            catch (System.IO.FileNotFoundException)
            {
                try
                {
                    INetFwAuthorizedApplication app = Activator.CreateInstance(Type.GetTypeFromProgID("HNetCfg.FwAuthorizedApplication")) as INetFwAuthorizedApplication;
                    app.Name = FriendlyName;
                    app.ProcessImageFileName = ProgramName;
                    app.Scope = NET_FW_SCOPE_.NET_FW_SCOPE_ALL;
                    app.IpVersion = NET_FW_IP_VERSION_.NET_FW_IP_VERSION_ANY;
                    app.Enabled = true;
                    manager.LocalPolicy.GetProfileByType(NET_FW_PROFILE_TYPE_.NET_FW_PROFILE_CURRENT).AuthorizedApplications.Add(app);
                    Logger.Instance.Intense("Public networks firewall exception for {0} created", ProgramName);
                }
                catch (Exception ex2)
                {
                    Logger.Instance.Error(ex2, "Error creating public network level firewall exception for {0}.", ProgramName);
                }
            }
            catch
            {
                // Ignore anything else we got.
            }
        }
    }
}
