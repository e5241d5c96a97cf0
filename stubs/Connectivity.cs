// Stand-in for Microsoft.Maui.Networking.Connectivity of Microsoft.Maui.Essentials: it reports
// this machine's network state, and a caller may set it, so that a test can take the app offline.
using System.Net.NetworkInformation;

namespace Microsoft.Maui.Networking;

public enum NetworkAccess
{
    None,
    Internet
}

public class Connectivity
{
    private NetworkAccess? _networkAccess;

    public static Connectivity Current { get; } = new();

    public NetworkAccess NetworkAccess
    {
        get => _networkAccess ?? (NetworkInterface.GetIsNetworkAvailable() ? NetworkAccess.Internet : NetworkAccess.None);
        set => _networkAccess = value;
    }
}
