/*
 * Network helpers that strip a port from an address, test through DNS whether a host resolves to
 * loopback or to one of this machine's own addresses, and step an IPv4 address. Each DNS check
 * returns false when resolution throws.
 */
using System;
using System.Linq;
using System.Net;
using System.Threading.Tasks;

namespace Garvanex.Data;

public static class IpHelper
{
    /// <summary>
    ///     Gets the host without port.
    /// </summary>
    /// <param name="address">The address. Format is "&lt;host&gt;[:&lt;port&gt;]"</param>
    public static string GetHostWithoutPort(string address)
    {
        // Cuts at the first colon, so "server:8080" gives "server"; the host part must therefore
        // contain no colon.
        var indexOf = address.IndexOf(":", StringComparison.Ordinal);
        if (indexOf >= 0)
        {
            return address.Substring(0, indexOf);
        }

        return address;
    }

    public static bool GetIsIsLoopbackAddress(string address)
    {
        try
        {
            if (Dns.GetHostAddresses(address).Any(IPAddress.IsLoopback))
            {
                return true;
            }
        }
        catch
        {
            // ignored
        }

        return false;
    }

    public static async Task<bool> GetIsIsLoopbackAddressAsync(string address)
    {
        try
        {
            if ((await Dns.GetHostAddressesAsync(address).ConfigureAwait(false)).Any(IPAddress.IsLoopback))
            {
                return true;
            }
        }
        catch
        {
            // ignored
        }

        return false;
    }

    public static bool GetIsLocalIpAddress(string address)
    {
        try
        {
            var hostIPs = Dns.GetHostAddresses(address);
            // Resolves this machine's own host name so that each resolved host address can be
            // matched against it.
            var localIPs = Dns.GetHostAddresses(Dns.GetHostName());

            foreach (var hostIp in hostIPs)
            {
                // is localhost
                if (IPAddress.IsLoopback(hostIp))
                {
                    return true;
                }

                // is local address
                if (localIPs.Contains(hostIp))
                {
                    return true;
                }
            }
        }
        catch
        {
            // ignored
        }

        return false;
    }

    public static IPAddress Increment(this IPAddress ip, int increment = 1)
    {
        return new IPAddress(BitConverter.GetBytes(IPAddress.HostToNetworkOrder(IPAddress.NetworkToHostOrder(BitConverter.ToInt32(ip.GetAddressBytes(), 0)) + increment)));
    }
}
