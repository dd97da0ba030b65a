// Stand-in for the Windows Firewall COM interop assembly (NetFwTypeLib, from hnetcfg.dll): only the
// interfaces and enum members that Arsenal's WindowsFirewall uses. COM cannot run under Mono, so no
// class implements them here; WindowsFirewall logs its COM failure and goes on.
using System.Runtime.InteropServices;

namespace NetFwTypeLib
{
    public enum NET_FW_PROFILE_TYPE_
    {
        NET_FW_PROFILE_DOMAIN = 0,
        NET_FW_PROFILE_STANDARD = 1,
        NET_FW_PROFILE_CURRENT = 2
    }

    public enum NET_FW_SCOPE_
    {
        NET_FW_SCOPE_ALL = 0
    }

    public enum NET_FW_IP_VERSION_
    {
        NET_FW_IP_VERSION_ANY = 2
    }

    [ComImport, Guid("F7898AF5-CAC4-4632-A2EC-DA06E5111AF2")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface INetFwMgr
    {
        INetFwPolicy LocalPolicy { get; }
    }

    [ComImport, Guid("D46D2478-9AC9-4008-9DC7-5563CE5536CC")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface INetFwPolicy
    {
        INetFwProfile GetProfileByType(NET_FW_PROFILE_TYPE_ profileType);
    }

    [ComImport, Guid("174A0DDA-E9F9-449D-993B-21AB667CA456")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface INetFwProfile
    {
        INetFwAuthorizedApplications AuthorizedApplications { get; }
    }

    [ComImport, Guid("644EFD52-CCF9-486C-97A2-39F352570B30")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface INetFwAuthorizedApplications
    {
        void Add(INetFwAuthorizedApplication app);
        INetFwAuthorizedApplication Item(string imageFileName);
    }

    [ComImport, Guid("B5E64FFA-C2C5-444E-A301-FB5E00018050")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface INetFwAuthorizedApplication
    {
        string Name { get; set; }
        string ProcessImageFileName { get; set; }
        NET_FW_IP_VERSION_ IpVersion { get; set; }
        NET_FW_SCOPE_ Scope { get; set; }
        bool Enabled { get; set; }
    }
}
