// Stand-in for Microsoft.Maui.Networking.Connectivity (Microsoft.Maui.Essentials throws for it outside a MAUI
// platform): only the members the core calls, computing network access from this machine's network interfaces.
using System.Linq;
using System.Net.NetworkInformation;

namespace Microsoft.Maui.Networking
{
    public enum NetworkAccess
    {
        Unknown = 0,
        None = 1,
        Local = 2,
        ConstrainedInternet = 3,
        Internet = 4
    }

    public static class Connectivity
    {
        public static NetworkAccess NetworkAccess
        {
            get
            {
                var up = NetworkInterface.GetAllNetworkInterfaces()
                    .Where(x => x.OperationalStatus == OperationalStatus.Up || x.OperationalStatus == OperationalStatus.Unknown)
                    .ToList();

                if (up.Any(x => x.NetworkInterfaceType != NetworkInterfaceType.Loopback))
                {
                    return NetworkAccess.Internet;
                }

                return up.Count > 0 ? NetworkAccess.Local : NetworkAccess.None;
            }
        }
    }
}
