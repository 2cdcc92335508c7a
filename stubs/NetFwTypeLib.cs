// Stand-in for the Windows Firewall COM type library (NetFwTypeLib). It is compiled only where the
// build cannot import COM references (dotnet build outside Visual Studio's MSBuild) and holds just
// the interfaces and members that FirewallCheck calls. Nothing implements them: on such a build the
// firewall check cannot reach the Windows Firewall, so build with Visual Studio's MSBuild on Windows
// to use the real type library.
namespace NetFwTypeLib
{
    public interface INetFwMgr
    {
        INetFwPolicy LocalPolicy { get; }
    }

    public interface INetFwPolicy
    {
        INetFwProfile CurrentProfile { get; }
    }

    public interface INetFwProfile
    {
        bool FirewallEnabled { get; set; }
    }
}
