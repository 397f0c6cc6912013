/*
 * Runs up to three discovery clients, one per enabled service flag, behind a single set of events.
 * The flags fix a lazily built table of port and enabled state. Connect disconnects the current
 * clients; Initialize then waits for the enabled ports to be free, rebuilds the clients from that
 * table and reapplies the stored part-number filter before networks and interval reach each client
 * and it connects. Client events are re-raised here, with start and stop counted so each aggregate
 * event fires once for all clients. Nested static helpers check UDP port use and list usable IPv4
 * interfaces.
 */
using Lanterex.Communication.UDP.SIS.Instruction;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Threading;
using Lanterex.Communication.UDP.Extensions;
using Lanterex.Communication.UDP.Instrumentation;

namespace Lanterex.Communication.UDP
{
    public class UdpDiscoveryManager : IUdpClient, IDisposable
    {
        #region "Constructors/Destructors"
        [Obsolete("The 'SelectedNetworkChanged' event is deprecated. Please use 'SelectedNetworksChanged' instead.", true)]
        public event EventHandler<IUnicastNetworkInformation> SelectedNetworkChanged { add => _SelectedNetworkChanged += value; remove => _SelectedNetworkChanged -= value;}
        /// <summary>
        /// Raised from the SelectedNetworks setter, only when SequenceEquivalent reports that the
        /// new selection differs from the stored one.
        /// </summary>
        public event EventHandler<IEnumerable<IUnicastNetworkInformation>> SelectedNetworksChanged { add => _selectedNetworksChanged += value; remove => _selectedNetworksChanged -= value; }
        /// <summary>
        /// Carries the busy port number; raised by Initialize after its retries fail and also
        /// forwarded when a client reports one.
        /// </summary>
        public event EventHandler<int> PortOccupied { add => _portOccupied += value; remove => _portOccupied -= value; }
        public event EventHandler<UdpMessageEventArgs> UdpMessageReceived { add => _udpMessageReceived += value; remove => _udpMessageReceived -= value; }
        public event EventHandler BroadcastRequestSent { add => _broadcastRequestSent += value; remove => _broadcastRequestSent -= value; }
        public event EventHandler BroadcastStarted { add => _broadcastStarted += value; remove => _broadcastStarted -= value; }
        public event EventHandler BroadcastStopped { add => _broadcastStopped += value; remove => _broadcastStopped -= value; }
        /// <summary>
        /// Assigning an equivalent sequence neither stores it nor raises SelectedNetworksChanged,
        /// so repeated Connect calls with the same networks stay silent.
        /// </summary>
        protected IEnumerable<IUnicastNetworkInformation> SelectedNetworks { get => _selectedNetworks; set { if (!_selectedNetworks.SequenceEquivalent(value)) { _selectedNetworks = value; OnSelectedNetworksChanged(this, value); } } }
        /// <summary>
        /// Built once, on first read, from UdpServiceType; only constructors set that flag, so the
        /// table never changes for an instance.
        /// </summary>
        internal IDictionary<UdpServiceType, Tuple<int, bool>> UdpServiceContext { get { if (_UdpServiceContext == null) _UdpServiceContext = GetUdpServiceContext(UdpServiceType); return _UdpServiceContext; } }
        protected UdpServiceType UdpServiceType { get; private set; }
        /// <summary>
        /// Created on first read with a capacity equal to the number of enabled services, e.g. 2
        /// for Default|ICRON; Initialize clears and refills this same list.
        /// </summary>
        internal List<UdpClientBase> Clients { get { if (_Clients == null) _Clients = new List<UdpClientBase>(UdpServiceContext.Values.Where(i => i.Item2).Count()); return _Clients; } private set => _Clients = value; }

        /// <summary>
        /// With no service type given, the Default and ICRON services are enabled.
        /// </summary>
        public UdpDiscoveryManager(CustomDiscoveryInstruction inst = null) : this(UdpServiceType.Default | UdpServiceType.ICRON, inst) { }
        public UdpDiscoveryManager(UdpServiceType serviceType, CustomDiscoveryInstruction inst = null)
        {
            UdpServiceType = serviceType;
            // A missing instruction is replaced by DefaultDiscoveryInstruction only when Default
            // is enabled; otherwise the given value, possibly null, is stored.
            if (UdpServiceType.Has(UdpServiceType.Default) && inst == null) Instruction = new DefaultDiscoveryInstruction();
            else Instruction = inst;
        }

        public UdpDiscoveryManager(UdpServiceType serviceType, long broadcastInterval, CustomDiscoveryInstruction inst = null) : this(serviceType, inst)
        {
            // Runs after the chained constructor; both bounds are inclusive, so 3000 and 10000
            // pass while 2999 throws. Without this constructor the interval stays at 3000.
            if (broadcastInterval < 3000 || broadcastInterval > 10000) throw new IndexOutOfRangeException("Broadcast range is between 3000 and 10000");
            _BroadcastInterval = broadcastInterval;
        }

        /// <summary>
        /// Maps each service to a tuple of its UDP port (Item1) and whether its flag is set
        /// (Item2). All three services always get an entry, so indexing by any of them never
        /// misses; for GCPro alone, only the GCPro entry has Item2 true.
        /// </summary>
        internal static IDictionary<UdpServiceType, Tuple<int, bool>> GetUdpServiceContext(UdpServiceType serviceType)
        {
            var dic = new Dictionary<UdpServiceType, Tuple<int, bool>>(3);

            serviceType.HasFlag(UdpServiceType.Default);
            bool dcmIsSet = serviceType.HasFlag(UdpServiceType.Default);
            bool icIsSet = serviceType.HasFlag(UdpServiceType.ICRON);
            bool gcIsSet = serviceType.HasFlag(UdpServiceType.GCPro);
            dic.Add(UdpServiceType.Default, new Tuple<int, bool>(1231, dcmIsSet));
            dic.Add(UdpServiceType.ICRON, new Tuple<int, bool>(6137, icIsSet));
            dic.Add(UdpServiceType.GCPro, new Tuple<int, bool>(4502, gcIsSet));
            return dic;
        }
        #endregion
        #region "Methods"
        /// <summary>
        /// Returns false after raising PortOccupied with the busy port when an enabled port is
        /// still in use after three checks one second apart, so a failing call blocks for about
        /// three seconds. On success the client list is rebuilt in the order Default, ICRON,
        /// GlobalMessage, each client subscribed before it is stored.
        /// </summary>
        private bool Initialize()
        {
            // Connect calls Disconnect first, so the clients dropped here are already disconnected
            // and detached from this manager.
            if (Clients.Count > 0) Clients.Clear();

            const int MAX_RETRY_COUNT = 3;
            UdpPortStateInfo udpPortStateInfo = null;
            for (int i = 0; i < MAX_RETRY_COUNT; i++)
            {
                udpPortStateInfo = Port.IsAvailable(UdpServiceType);
                if (udpPortStateInfo.IsAvailable) break;
                else Thread.Sleep(1000);
            }

            if (!udpPortStateInfo.IsAvailable) { OnPortOccupied(this, udpPortStateInfo.Port); return false; }

            UdpClientBase client = null;
            bool dcmIsSet = UdpServiceContext[UdpServiceType.Default].Item2;
            bool icIsSet = UdpServiceContext[UdpServiceType.ICRON].Item2;
            bool gcIsSet = UdpServiceContext[UdpServiceType.GCPro].Item2;
            // The seven branches cover every non-empty combination of the three flags; with no
            // flag set no client is created and the method still returns true.
            if (dcmIsSet && icIsSet && gcIsSet)
            {
                client = new DefaultUdpClient(Instruction);
                SubscribeToEvents(client);
                Clients.Add(client);

                client = new IcronUdpClient();
                SubscribeToEvents(client);
                Clients.Add(client);

                client = new GlobalMessageUdpClient();
                SubscribeToEvents(client);
                Clients.Add(client);
            }
            else if (dcmIsSet && icIsSet && !gcIsSet)
            {
                client = new DefaultUdpClient(Instruction);
                SubscribeToEvents(client);
                Clients.Add(client);

                client = new IcronUdpClient();
                SubscribeToEvents(client);
                Clients.Add(client);
            }
            else if (dcmIsSet && gcIsSet && !icIsSet)
            {
                client = new DefaultUdpClient(Instruction);
                SubscribeToEvents(client);
                Clients.Add(client);

                client = new GlobalMessageUdpClient();
                SubscribeToEvents(client);
                Clients.Add(client);
            }
            else if (icIsSet && gcIsSet && !dcmIsSet)
            {
                client = new IcronUdpClient();
                SubscribeToEvents(client);
                Clients.Add(client);

                client = new GlobalMessageUdpClient();
                SubscribeToEvents(client);
                Clients.Add(client);
            }
            else if (dcmIsSet && !gcIsSet && !icIsSet)
            {
                client = new DefaultUdpClient(Instruction);
                SubscribeToEvents(client);
                Clients.Add(client);
            }
            else if (gcIsSet && !dcmIsSet && !icIsSet)
            {
                client = new GlobalMessageUdpClient();
                SubscribeToEvents(client);
                Clients.Add(client);
            }
            else if (icIsSet && !dcmIsSet && !gcIsSet)
            {
                client = new IcronUdpClient();
                SubscribeToEvents(client);
                Clients.Add(client);
            }

            // New clients start without a filter, so the last one given to UpdateFilter is
            // reapplied; a filter set before the first Connect reaches the clients this way.
            UpdateFilter(_partNumberFilter);

            return true;
        }
        /// <summary>
        /// Only detaches handlers; the list keeps its clients until the next Initialize or Dispose
        /// clears it.
        /// </summary>
        private void UnInitialize()
        {
            Clients.ForEach(c => UnSubscribeFromEvents(c));
        }
        /// <summary>
        /// Every handler added here has a matching removal in UnSubscribeFromEvents; keep the two
        /// in step so detached clients cannot raise events through this manager.
        /// </summary>
        private void SubscribeToEvents(UdpClientBase c)
        {
            if (c == null) return;
            c.PortOccupied += Client_PortOccupied;
            c.BroadcastRequestSent += Client_OnBroadcastRequestSent;
            c.BroadcastStarted += Client_OnBroadcastStarted;
            c.BroadcastStopped += Client_OnBroadcastStopped;
            c.UdpMessageReceived += Client_OnUdpMessageReceived;
        }
        private void UnSubscribeFromEvents(UdpClientBase c)
        {
            if (c == null) return;
            c.PortOccupied -= Client_PortOccupied;
            c.BroadcastRequestSent -= Client_OnBroadcastRequestSent;
            c.BroadcastStarted -= Client_OnBroadcastStarted;
            c.BroadcastStopped -= Client_OnBroadcastStopped;
            c.UdpMessageReceived -= Client_OnUdpMessageReceived;
        }
        [Obsolete("The 'SelectedNetwork' property is deprecated and this method is no longer needed.")]
        private bool IsSelectedNetworkEqualsTo(IUnicastNetworkInformation nic)
        {
            if (SelectedNetwork == null || nic == null) return false;
            return SelectedNetwork.NetworkInterface.Id == nic.NetworkInterface.Id;
        }
        [Obsolete("The 'AdditionalNetworks' property is deprecated and this method is no longer needed.")]
        private bool IsAdditionalNetworksEqualsTo(List<IUnicastNetworkInformation> nics)
        {
            // SequenceEqual is order-sensitive, so the same networks in another order count as
            // different.
            if (AdditionalNetworks == null) return false;
            return AdditionalNetworks.SequenceEqual(nics, new Extensions.NetworkInterfaceComparer());
        }
        #endregion
        #region "Event Handlers"
        private void Client_OnUdpMessageReceived(object sender, UdpMessageEventArgs e)
        {
            OnUdpMessageReceived(sender, e);
        }
        /// <summary>
        /// Decrements the count of running clients and raises BroadcastStopped only on the step to
        /// zero; with two clients, the first stop leaves 1 and raises nothing, the second raises. A
        /// count below zero is reset to zero without raising.
        /// </summary>
        private void Client_OnBroadcastStopped(object sender, EventArgs e)
        {
            // s_lock is static, so this counting is serialized across all manager instances while
            // each instance keeps its own count.
            lock (s_lock)
            {
                if (_TotalBrodcasters > 0)
                {
                    _TotalBrodcasters--;
                    if (_TotalBrodcasters == 0) OnBroadcastStopped(sender, e);
                }
                else if (_TotalBrodcasters < 0)
                {
                    _TotalBrodcasters = 0;
                }
            }
        }
        /// <summary>
        /// Raises BroadcastStarted only when the count equals the current client count; with three
        /// clients it fires on the third start, and a fourth start raises nothing.
        /// </summary>
        private void Client_OnBroadcastStarted(object sender, EventArgs e)
        {
            lock (s_lock)
            {
                _TotalBrodcasters++;
                if (_TotalBrodcasters == Clients.Count) OnBroadcastStarted(sender, e);
            }
        }
        private void Client_OnBroadcastRequestSent(object sender, EventArgs e)
        {
            OnBroadcastRequestSent(sender, e);
        }
        private void Client_PortOccupied(object sender, int port)
        {
            OnPortOccupied(sender, port);
        }
        /// <summary>
        /// The true flag on Obsolete makes any use from non-obsolete code a compile error.
        /// </summary>
        [Obsolete("The 'SelectedNetwork' property is deprecated. Please use 'SelectedNetworks' instead.", true)]
        protected IUnicastNetworkInformation SelectedNetwork { get => _SelectedNetwork; set { if (_SelectedNetwork != value) { _SelectedNetwork = value; OnSelectedNetworkChanged(this, value); } } }
        private EventHandler<IUnicastNetworkInformation> _SelectedNetworkChanged = null;
        private IUnicastNetworkInformation _SelectedNetwork = null;
        private IEnumerable<IUnicastNetworkInformation> _selectedNetworks = null;
        [Obsolete("The 'AdditionalNetworks' property is deprecated. Please use 'SelectedNetworks' instead.", true)]
        protected List<IUnicastNetworkInformation> AdditionalNetworks { get; private set; } = null;
        /// <summary>
        /// Last filter given to UpdateFilter, kept so Initialize can hand it to newly created
        /// clients.
        /// </summary>
        private IEnumerable<string> _partNumberFilter = null;
        private List<UdpClientBase> _Clients = null;
        private long AddressChangedCount = 0;
        private IDictionary<UdpServiceType, Tuple<int, bool>> _UdpServiceContext = null;

        [Obsolete("The 'OnSelectedNetworkChanged' event is deprecated. Please use 'OnSelectedNetworksChanged' instead.", true)]
        protected void OnSelectedNetworkChanged(object sender, IUnicastNetworkInformation e)
        {
            if (_SelectedNetworkChanged != null) _SelectedNetworkChanged(sender, e);
        }
        protected void OnSelectedNetworksChanged(object sender, IEnumerable<IUnicastNetworkInformation> e) => _selectedNetworksChanged?.Invoke(sender, e);
        protected void OnBroadcastStarted(object sender, EventArgs e)
        {
            if (_broadcastStarted != null) _broadcastStarted(sender, e);
        }
        protected void OnBroadcastStopped(object sender, EventArgs e)
        {
            if (_broadcastStopped != null) _broadcastStopped(sender, e);
        }
        protected void OnBroadcastRequestSent(object sender, EventArgs e)
        {
            if (_broadcastRequestSent != null) _broadcastRequestSent(sender, e);
        }
        protected void OnUdpMessageReceived(object sender, UdpMessageEventArgs e)
        {
            if (_udpMessageReceived != null) _udpMessageReceived(sender, e);
        }
        protected void OnPortOccupied(object sender, int port)
        {
            if (_portOccupied != null) _portOccupied(sender, port);
        }
        /// <summary>
        /// Used unless the range-checked constructor or the BroadcastInterval setter replaces it;
        /// passed to each client on every Connect.
        /// </summary>
        private long _BroadcastInterval = 3000;
        /// <summary>
        /// Number of clients that reported BroadcastStarted and have not yet reported
        /// BroadcastStopped; changed only under s_lock.
        /// </summary>
        private int _TotalBrodcasters = 0;
        private static object s_lock = new object();
        private EventHandler<int> _portOccupied = null;
        private EventHandler<UdpMessageEventArgs> _udpMessageReceived = null;
        private EventHandler _broadcastStopped = null;
        private EventHandler _broadcastStarted = null;
        private EventHandler _broadcastRequestSent = null;
        private EventHandler<IEnumerable<IUnicastNetworkInformation>> _selectedNetworksChanged = null;
        /// <summary>
        /// Discovery instruction handed to each DefaultUdpClient; set only in the constructor.
        /// </summary>
        private CustomDiscoveryInstruction Instruction = null;

        /// <summary>
        /// Forwards to every client in list order; an exception ends the loop at that client and is
        /// discarded.
        /// </summary>
        public void ClearRange()
        {
            try
            {
                Clients.ForEach(c => c.ClearRange());
            }
            catch (Exception) { }
        }
        /// <summary>
        /// A non-null nic that is already the only selected network makes this a no-op while
        /// broadcasting with at least one client paused. Otherwise everything is torn down and
        /// rebuilt; without a nic, the default network from UdpClientBase is recorded as selected
        /// but not passed to the clients. Any exception disconnects and is rethrown.
        /// </summary>
        public void Connect(IUnicastNetworkInformation nic = null)
        {
            try
            {
                if (nic != null && SelectedNetworks != null)
                {
                    // True when at least one client reports IsPaused.
                    var noChangeInClient = Clients.Any(c => c.IsPaused);
                    if (SelectedNetworks.SequenceEquivalent(new List<IUnicastNetworkInformation> { nic }) && IsBroadcasting && noChangeInClient) { return; }
                }
                Disconnect();
                // When Initialize fails, PortOccupied has already been raised, no client is
                // connected and SelectedNetworks keeps its previous value.
                if (Initialize())
                {
                    if (nic != null)
                    {
                        var selectedNICs = new List<IUnicastNetworkInformation> { nic };
                        SelectedNetworks = selectedNICs;
                        Clients.ForEach(c => c.SetNetworkInterface(selectedNICs));
                    }
                    else
                    {
                        SelectedNetworks = new List<IUnicastNetworkInformation> { UdpClientBase.GetUnicastNetworkInformation() };
                    }
                    // The interval is set on every client before any client is connected.
                    Clients.ForEach(c => c.SetBroadcastInterval(BroadcastInterval));
                    Clients.ForEach(c => c.Connect());
                }
            }
            catch (Exception) { Disconnect(); throw; }
        }
        [Obsolete("This method is deprecated. Please use the Connect method with IEnumerable<IUnicastNetworkInformation> parameter instead.", true)]
        public void Connect(IUnicastNetworkInformation nic, List<IUnicastNetworkInformation> nics)
        {
            try
            {
                if (nic != null && SelectedNetwork != null)
                {
                    var noChangeInClient = Clients.Any(c => c.IsPaused);
                    if (IsSelectedNetworkEqualsTo(nic) && IsAdditionalNetworksEqualsTo(nics) && IsBroadcasting && noChangeInClient) return;
                }
                Disconnect();
                if (Initialize())
                {
                    SelectedNetwork = nic == null ? UdpClientBase.GetUnicastNetworkInformation() : nic;
                    // An empty list is stored as null, the same as no list.
                    if (nics != null && nics.Count > 0) AdditionalNetworks = nics; else AdditionalNetworks = null;
                    Clients.ForEach(c => c.SetBroadcastInterval(BroadcastInterval));
                    Clients.ForEach(c => c.Connect(nic, nics));
                }
            }
            catch (Exception) { }
        }
        /// <summary>
        /// Same rebuild as the single-network overload, but null selects the default network and
        /// the selection goes to each client's Connect instead of SetNetworkInterface. The early
        /// return needs a non-null selection equivalent to the current one, broadcasting, and a
        /// paused client.
        /// </summary>
        public void Connect(IEnumerable<IUnicastNetworkInformation> selectedNICs)
        {
            try
            {
                if (selectedNICs != null && SelectedNetworks != null)
                {
                    var noChangeInClient = Clients.Any(c => c.IsPaused);
                    if (SelectedNetworks.SequenceEquivalent(selectedNICs) && IsBroadcasting && noChangeInClient) return;
                }

                Disconnect();
                if (Initialize())
                {
                    // Set before the clients connect so they receive SelectedNetworks, which may
                    // be the freshly built default list.
                    SelectedNetworks = selectedNICs ?? new List<IUnicastNetworkInformation>() { UdpClientBase.GetUnicastNetworkInformation() };

                    Clients.ForEach(c => c.SetBroadcastInterval(BroadcastInterval));
                    Clients.ForEach(c => c.Connect(SelectedNetworks));
                }
            }
            catch (Exception) { Disconnect(); throw; }
        }

        /// <summary>
        /// Exceptions from a client's Pause are discarded; clients after a throwing one are not
        /// paused.
        /// </summary>
        public void Pause()
        {
            try
            {
                try
                {
                    Clients.ForEach(c => c.Pause());
                }
                catch (Exception) { }
            }
            finally
            {
            }
        }

        public void Resume()
        {
            try
            {
                try
                {
                    Clients.ForEach(c => c.Resume());
                }
                catch (Exception) { }
            }
            finally
            {
            }
        }
        /// <summary>
        /// Clients are disconnected before their handlers are detached, so a BroadcastStopped
        /// raised during a client's Disconnect still reaches the counter. The list is kept;
        /// Initialize clears it on the next Connect. An exception from a client skips later clients
        /// and UnInitialize, and is discarded.
        /// </summary>
        public void Disconnect()
        {
            try
            {
                try
                {
                    Clients.ForEach(c => c.Disconnect());
                    UnInitialize();
                }
                catch (Exception) { }
            }
            finally
            {
            }
        }

        /// <summary>
        /// Stores the value and pushes it to the current clients at once, discarding exceptions;
        /// clients built later get it on the next Connect.
        /// </summary>
        public long BroadcastInterval { get => _BroadcastInterval; set { _BroadcastInterval = value; try { Clients.ForEach(c => c.SetBroadcastInterval(value)); } catch (Exception) { } } }
        /// <summary>
        /// False when there are no clients, e.g. before the first Connect.
        /// </summary>
        public bool IsBroadcasting { get => Clients.Any(c => c.IsBroadcasting); }

        /// <summary>
        /// A null filter is stored and passed on as null with nothing logged; otherwise each part
        /// number is logged once per call.
        /// </summary>
        public void UpdateFilter(IEnumerable<string> partNumbers)
        {
            _partNumberFilter = partNumbers;

            if (_partNumberFilter != null)
            {
                foreach (var partNumber in _partNumberFilter)
                {
                    InstrumentCommUDP.Log.FilteredDevice(partNumber);
                }
            }

            try
            {
                Clients.ForEach(c => c.UpdateFilter(_partNumberFilter));
            }
            catch (Exception) { }
        }
        /// <summary>
        /// The range is forwarded to the current clients but not stored, so clients built by a
        /// later Connect do not receive it.
        /// </summary>
        public void UpdateRange(IPAddress lower, IPAddress upper)
        {
            try
            {
                Clients.ForEach(c => c.UpdateRange(lower, upper));
            }
            catch (Exception) { }
        }
        /// <summary>
        /// Handlers are removed first, so stop events raised while clients disconnect do not reach
        /// this manager's subscribers. Clients.Clear in the finally block empties the list even
        /// when a client throws.
        /// </summary>
        public void Dispose()
        {
            try
            {
                try
                {
                    Clients.ForEach(c => UnSubscribeFromEvents(c));
                    Clients.ForEach(c => c.Disconnect());
                    Clients.ForEach(c => c.Dispose());
                    Clients.ForEach(c => { c = null; });
                }
                catch (Exception) { }
            }
            finally
            {
                Clients.Clear();
            }
        }
        #endregion
        /// <summary>
        /// Error code given to the SocketException that Port.IsAvailable reports for a busy service
        /// port.
        /// </summary>
        private const int WSAEADDRINUSE = 10048;
        public static class Port
        {
            /// <summary>
            /// True when no active UDP listener on this machine uses the port, whatever address the
            /// listener is bound to.
            /// </summary>
            public static bool IsAvailable(int port2check)
            {
                return !IPGlobalProperties.GetIPGlobalProperties().GetActiveUdpListeners().Any(p => p.Port == port2check);
            }
            /// <summary>
            /// Checks the ports of enabled services only and returns at the first one in use,
            /// reporting that port; with Default|ICRON and a listener on the ICRON port, the result
            /// names 6137. The third argument is false on that path since only enabled entries
            /// reach it. When all enabled ports are free, the result carries no exception, port 0
            /// and true.
            /// </summary>
            public static UdpPortStateInfo IsAvailable(UdpServiceType serviceType)
            {
                var dic = UdpDiscoveryManager.GetUdpServiceContext(serviceType);

                foreach (var item in dic.Values)
                {
                    if (item.Item2)// True for the enabled services only
                    {
                        if (!IsAvailable(item.Item1))
                            return new UdpPortStateInfo(new SocketException(WSAEADDRINUSE), item.Item1, !item.Item2);
                    }
                }

                return new UdpPortStateInfo(null, 0, true);
            }
        }
        public static class Network
        {
            /// <summary>
            /// Keeps wireless, WMAN and WWAN adapters plus Ethernet adapters that are up, then only
            /// those that are up with at least one IPv4 unicast address, pairing each with its
            /// first such address. Any exception ends the scan and returns the adapters collected
            /// so far, possibly none.
            /// </summary>
            public static IList<IUnicastNetworkInformation> GetAllNetworkInterfaces()
            {
                IList<IUnicastNetworkInformation> networkInfo = new List<IUnicastNetworkInformation>();

                IEnumerable<NetworkInterface> nics;
                IEnumerable<GroupClass<UnicastIPAddressInformation>> ips;
                try
                {
                    nics = from ni in NetworkInterface.GetAllNetworkInterfaces() where (ni.NetworkInterfaceType == NetworkInterfaceType.Wireless80211 || ni.NetworkInterfaceType == NetworkInterfaceType.Wman || ni.NetworkInterfaceType == NetworkInterfaceType.Wwanpp || ni.NetworkInterfaceType == NetworkInterfaceType.Wwanpp2) || (ni.NetworkInterfaceType == NetworkInterfaceType.Ethernet && ni.OperationalStatus == OperationalStatus.Up && ni.NetworkInterfaceType != NetworkInterfaceType.Loopback && ni.NetworkInterfaceType != NetworkInterfaceType.Tunnel) select ni;

                    foreach (var nic in nics)
                    {
                        // Needed for the wireless types, whose part of the filter above does not
                        // check status.
                        if (nic.OperationalStatus != OperationalStatus.Up) continue;
                        // Only IPv4 addresses are kept, so an adapter with only IPv6 addresses is
                        // skipped.
                        ips = from UIP in nic.GetIPProperties().UnicastAddresses where UIP.Address.AddressFamily == AddressFamily.InterNetwork select new GroupClass<UnicastIPAddressInformation>(UIP);
                        if (ips.Count() > 0)
                        {
                            networkInfo.Add(new UnicastNetworkInformation(nic, ips.FirstOrDefault().UnicastIPInfo));
                        }
                    }
                }
                catch (Exception) { }

                return networkInfo;
            }
        }
    }
}
