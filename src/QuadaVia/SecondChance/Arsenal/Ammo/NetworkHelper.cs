namespace QuadaVia.SecondChance.Arsenal.Ammo
{
    using System;
    using System.Net.NetworkInformation;
    using System.Runtime.CompilerServices;

    public static class NetworkHelper
    {
        public static bool IsConnected { get; set; }

        private static IsConnectivityChangedHandler _connectivityHandler;

        static NetworkHelper()
        {
            IsConnected = IsNetworkAvailable();
        }

        /// <summary>
        /// Custom accessors subscribe to the operating system network events only while at least
        /// one handler is attached, and unsubscribe when the last handler is removed.
        /// </summary>
        public static event IsConnectivityChangedHandler ConnectivityChanged
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                if (_connectivityHandler == null)
                {
                    NetworkChange.NetworkAvailabilityChanged += ProcessNetworkAvailabilityChanged;
                    NetworkChange.NetworkAddressChanged += ProcessNetworkAddressChanged;
                }
                _connectivityHandler += value;

            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                _connectivityHandler -= value;
                if (_connectivityHandler == null)
                {
                    NetworkChange.NetworkAvailabilityChanged -= ProcessNetworkAvailabilityChanged;
                    NetworkChange.NetworkAddressChanged -= ProcessNetworkAddressChanged;
                }
            }
        }


        /// <summary>
        /// Counts an interface only if it is up, is not tunnel or loopback, and has both sent and
        /// received bytes. An interface that is up but has never carried traffic counts as
        /// disconnected.
        /// </summary>
        private static bool IsNetworkAvailable()
        {
            if (NetworkInterface.GetIsNetworkAvailable())
            {
                foreach (NetworkInterface networkInterface in NetworkInterface.GetAllNetworkInterfaces())
                {
                    // discard because of standard reasons
                    if (networkInterface.OperationalStatus != OperationalStatus.Up ||
                        networkInterface.NetworkInterfaceType == NetworkInterfaceType.Tunnel ||
                        networkInterface.NetworkInterfaceType == NetworkInterfaceType.Loopback)
                        continue;

                    IPv4InterfaceStatistics statistics = networkInterface.GetIPv4Statistics();
                    // all testet Interfaces, don't have a Speed, so I tested that BytesSent and BytesReceived are not 0
                    if ((statistics.BytesSent > 0) && (statistics.BytesReceived > 0))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        private static void ProcessNetworkAddressChanged(object sender, EventArgs e)
        {
            ConnectivityChangedEvent(sender);
        }

        private static void ProcessNetworkAvailabilityChanged(object sender, NetworkAvailabilityEventArgs e)
        {
            ConnectivityChangedEvent(sender);
        }

        /// <summary>
        /// Handlers are called only when the computed state differs from the cached IsConnected, so
        /// repeated address changes with no real effect stay silent.
        /// </summary>
        private static void ConnectivityChangedEvent(object sender)
        {
            bool isConnected = IsNetworkAvailable();
            if (isConnected != IsConnected)
            {
                IsConnected = isConnected;
                if (_connectivityHandler != null)
                {
                    _connectivityHandler(sender, new ConnectivityChangedEventArgs(IsConnected));
                }
            }
        }
    }

    public delegate void IsConnectivityChangedHandler(object sender, ConnectivityChangedEventArgs e);

    public class ConnectivityChangedEventArgs : EventArgs
    {
        public bool IsConnected { get; }
        public ConnectivityChangedEventArgs(bool isConnected)
        {
            IsConnected = isConnected;
        }
    }
}
