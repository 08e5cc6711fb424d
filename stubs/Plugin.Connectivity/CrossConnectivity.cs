// Stand-in for Plugin.Connectivity's CrossConnectivity: answers from this machine's network interfaces.
using System;
using System.Linq;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Threading.Tasks;

namespace Plugin.Connectivity
{
    public static class CrossConnectivity
    {
        public static ConnectivityImplementation Current { get; } = new ConnectivityImplementation();
    }

    public sealed class ConnectivityImplementation
    {
        internal ConnectivityImplementation()
        {
        }

        /// <summary>
        /// True while any network interface is up. Linux reports the loopback interface's state as
        /// unknown, so loopback counts unless it is down.
        /// </summary>
        public bool IsConnected => NetworkInterface.GetAllNetworkInterfaces().Any(n =>
            n.OperationalStatus == OperationalStatus.Up
            || (n.NetworkInterfaceType == NetworkInterfaceType.Loopback && n.OperationalStatus == OperationalStatus.Unknown));

        /// <summary>
        /// Opens a TCP connection to the host within msTimeout. The host may be a URL: its scheme
        /// and path are dropped, and a port it names is used instead of the port argument.
        /// </summary>
        public async Task<bool> IsRemoteReachable(string host, int port = 80, int msTimeout = 5000)
        {
            var (name, urlPort) = SplitHost(host);
            using (var client = new TcpClient())
            {
                var connect = client.ConnectAsync(name, urlPort ?? port);
                if (await Task.WhenAny(connect, Task.Delay(msTimeout)) != connect)
                {
                    _ = connect.ContinueWith(t => t.Exception, TaskContinuationOptions.OnlyOnFaulted);
                    return false;
                }

                try
                {
                    await connect;
                    return client.Connected;
                }
                catch (Exception e) when (e is SocketException || e is ArgumentException)
                {
                    return false;
                }
            }
        }

        private static (string Name, int? Port) SplitHost(string host)
        {
            var authority = host.Trim();
            var scheme = authority.IndexOf("://", StringComparison.Ordinal);
            if (scheme >= 0)
            {
                authority = authority.Substring(scheme + 3);
            }

            var pathStart = authority.IndexOfAny(new[] { '/', '?', '#' });
            if (pathStart >= 0)
            {
                authority = authority.Substring(0, pathStart);
            }

            string name;
            string rest;
            if (authority.StartsWith("[", StringComparison.Ordinal) && authority.IndexOf(']') > 0)
            {
                var close = authority.IndexOf(']');
                name = authority.Substring(1, close - 1);
                rest = authority.Substring(close + 1);
            }
            else if (authority.IndexOf(':') != authority.LastIndexOf(':'))
            {
                name = authority;
                rest = string.Empty;
            }
            else
            {
                var colon = authority.IndexOf(':');
                name = colon >= 0 ? authority.Substring(0, colon) : authority;
                rest = colon >= 0 ? authority.Substring(colon) : string.Empty;
            }

            int? port = rest.StartsWith(":", StringComparison.Ordinal) && int.TryParse(rest.Substring(1), out var named) ? named : (int?)null;
            return (name, port);
        }
    }
}
