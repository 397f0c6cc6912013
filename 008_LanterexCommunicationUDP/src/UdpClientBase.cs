using System;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;
using System.Threading;
using System.Net;
using System.Net.Sockets;
using System.Net.NetworkInformation;
using System.Threading.Tasks;

using Lanterex.Communication.UDP.Extensions;
using Lanterex.Communication.UDP.Instrumentation;
using Lanterex.Communication.UDP.SIS.Serial;

namespace Lanterex.Communication.UDP
{
	public abstract class UdpClientBase : IUdpClient, IDisposable
	{
		internal const long DEFAULT_UDP_BROADCAST_INTERVAL = 3000;
		internal const long MIN_UDP_BROADCAST_INTERVAL = 3000;
		internal const long MAX_UDP_BROADCAST_INTERVAL = 10000;

		private EventHandler<Int32> _portOccupied = null;
		private EventHandler<UdpMessageEventArgs> _udpMessageReceived = null;
		private EventHandler _broadcastStopped = null;
		private EventHandler _broadcastStarted = null;
		private EventHandler _broadcastRequestSent = null;

		// MultiNIC Specific
		private List<String> mDeviceFilter = null;

		protected System.Net.IPAddress Lower = null;
		protected System.Net.IPAddress Upper = null;

		// Event Queue processing
		protected AutoResetEvent _eventProcessingWaitHandle = null;
		protected Queue<EventQueueData> _eventQueue = null;

		protected Int64 BroadcastInterval = UdpClientBase.DEFAULT_UDP_BROADCAST_INTERVAL;

		protected UdpClientBase(UdpServiceType serviceType, Int64 interval = UdpClientBase.DEFAULT_UDP_BROADCAST_INTERVAL)
		{
			BroadcastInterval = interval;
			BroadcastPort = UdpDiscoveryManager.GetUdpServiceContext(serviceType)[serviceType].Item1;

			this.InstructionFilter = EventInstructionFilter.None;

			// MultiNIC specific
			mDeviceFilter = new List<String>();

			_eventQueue = new Queue<EventQueueData>();
			_eventProcessingWaitHandle = new AutoResetEvent(false);
			this.IsPaused = false;
		}

		#region Public Accessors for Internal variables

		/// <summary>
		/// Current Broadcast Addresses.
		/// </summary>
		public List<IPAddress> BroadcastAddresses { get; private set; }

		/// <summary>
		/// Port number on which to broadcast and receive data.
		/// </summary>
		public Int32 BroadcastPort { get; protected set; }

		/// <summary>
		/// Indicates if the Broadcast Discovery Service is broadcasting.
		/// </summary>
		public Boolean IsBroadcasting { get; protected set; }

		#endregion Public Accessors for Internal variables

		#region Public Events

		public event EventHandler<Int32> PortOccupied
		{
			add    { _portOccupied += value; }
			remove { _portOccupied -= value; }
		}

		/// <summary>
		/// Event to be raised when a UDP Message is received.
		/// </summary>
		public event EventHandler<UdpMessageEventArgs> UdpMessageReceived
		{
			add    { _udpMessageReceived += value; }
			remove { _udpMessageReceived -= value; }
		}

		/// <summary>
		/// Event to be raised when a Data is sent out on the Network.
		/// </summary>
		public event EventHandler BroadcastRequestSent
		{
			add    { _broadcastRequestSent += value; }
			remove { _broadcastRequestSent -= value; }
		}

		/// <summary>
		/// Event to be raisred when the Broadcasting has started.
		/// </summary>
		public event EventHandler BroadcastStarted
		{
			add    { _broadcastStarted += value; }
			remove { _broadcastStarted -= value; }
		}

		/// <summary>
		/// Event to be raised when the Broadcasting has stopped.
		/// </summary>
		public event EventHandler BroadcastStopped
		{
			add    { _broadcastStopped += value; }
			remove { _broadcastStopped -= value; }
		}

		#endregion

		#region Protected Invokers

		/// <summary>
		/// Event Invoker for Broadcast Started Event.
		/// </summary>
		/// <param name="sender">The sender raising the event.</param>
		/// <param name="e">Empty EventArgs object.</param>
		protected void OnBroadcastStarted(Object sender, EventArgs e)
		{
			EventHandler handler = _broadcastStarted;
			if (handler != null)
				handler(sender, e);			
		}

		/// <summary>
		/// Event Invoker for Broadcast Stopped Event.
		/// </summary>
		/// <param name="sender">The sender raising the event.</param>
		/// <param name="e">Empty EventArgs object.</param>
		protected void OnBroadcastStopped(Object sender, EventArgs e)
		{
			EventHandler handler = _broadcastStopped;
			if (handler != null)
				handler(sender, e);
		}

		/// <summary>
		/// Event Invoker for Broadcast Request Sent event.
		/// </summary>
		/// <param name="sender">The sender raising the event.</param>
		/// <param name="e">Empty EventArgs object.</param>
		protected void OnBroadcastRequestSent(Object sender, EventArgs e)
		{
			EventHandler handler = _broadcastRequestSent;
			if (handler != null)
				handler(sender, e);
		}

		/// <summary>
		///  Event Invoker for UDP Message Received Event.
		/// </summary>
		/// <param name="sender">The sender raising the event.</param>
		/// <param name="e">The UdpMessageEventArgs containing the Response from the Device.</param>
		protected void OnUdpMessageReceived(Object sender, UdpMessageEventArgs e)
		{
			EventHandler<UdpMessageEventArgs> handler = _udpMessageReceived;
			if (handler != null)
				handler(sender, e);
		}

		/// <summary>
		/// Event Invoker for PortOccupiedEvent.
		/// </summary>
		/// <param name="sender">The sender raising the event.</param>
		/// <param name="port">port number for which the exception was raised.</param>
		protected void OnPortOccupied(Object sender, int port)
		{
			EventHandler<Int32> handler = _portOccupied;
			if (handler != null)
				handler(sender, port);
		}

		#endregion

		#region Internal Methods

		/// <summary>
		/// Method to clear the MultiNIC filter.
		/// </summary>
		public virtual void ClearRange()
		{
			Lower = null;
			Upper = null;
			this.InstructionFilter = EventInstructionFilter.None;
		}

		/// <summary>
		/// Method to Connect and Start the Broadcast Discovery Service.
		/// </summary>
		/// <param name="ni">Not used. The selected networks, or else the first NIC with IPv4 Address for Internet Access, are used.</param>
		public virtual void Connect(IUnicastNetworkInformation ni = null)
		{
			if (IsBroadcasting)
				throw new InvalidOperationException("The Broadcast Discovery Service is already running!\r\nYou must first stop the broadcaster before attempting to start it.");

			Initialize();
			Start();
		}

		/// <summary>
		/// Method to Connect and Start the Broadcast Discovery Service.
		/// </summary>
		/// <param name="nic">The network card to use for Service.</param>
		/// <param name="nics">List of Unicast Network Cards. This accounts for multiple NICs.</param>
		[Obsolete("The method is deprecated. Please use the Connect method with IEnumerable<IUnicastNetworkInformation> parameter instead.",true)]
		public virtual void Connect(IUnicastNetworkInformation nic, List<IUnicastNetworkInformation> nics)
		{
			if (IsBroadcasting)
				throw new InvalidOperationException("The Broadcast Discovery Service is already running!\r\nYou must first stop the broadcaster before attempting to start it.");


			SelectedNetworks = new List<IUnicastNetworkInformation>() { nic };
			AdditionalNetworks = nics;

			Initialize();
		}

		public virtual void Connect(IEnumerable<IUnicastNetworkInformation> nics)
		{
			if (IsBroadcasting)
				throw new InvalidOperationException("The Broadcast Discovery Service is already running!\r\nYou must first stop the broadcaster before attempting to start it.");

			SelectedNetworks = nics;
			Initialize();
			Start();
		}

		/// <summary>
		/// Method to pause the Broadcast Discovery Service.
		/// </summary>
		public void Pause()
		{
			this.IsPaused = true;
		}

		/// <summary>
		/// Method to resume the Broadcast Discovery Service.
		/// </summary>
		public void Resume()
		{
			this.IsPaused = false;
		}

		/// <summary>
		/// Method to Stop and Disconnect the Broadcast Discovery Service.
		/// </summary>
		public virtual void Disconnect()
		{
			UnInitialize("Disconnect");
			Stop();
		}

		/// <summary>
		/// Method to update the MultiNIC Filter.
		/// </summary>
		/// <param name="partNumbers">List of Device Part Numbers.</param>
		/// <remarks>
		/// The Service will start accepting response only from devices who's DEVICE NAME matches the names in the List.
		/// If the argument it NULL, or if the list contains no data, the filter will be automatically disabled.
		/// </remarks>
		public virtual void UpdateFilter(IEnumerable<String> partNumbers)
		{
			if (partNumbers == null)
			{
				this.InstructionFilter = EventInstructionFilter.None;
				mDeviceFilter = new List<String>();
			}
			else if (partNumbers.Count() == 0)
			{
				this.InstructionFilter = EventInstructionFilter.None;
				mDeviceFilter = new List<String>();
			}
			else
			{
				mDeviceFilter = new List<String>(partNumbers);
				this.InstructionFilter = EventInstructionFilter.PartNumber;
			}
		}

		/// <summary>
		///  Method to Update the MultiNIC Filter.
		/// </summary>
		/// <param name="lower">>Lower limit of the IP Range filter.</param>
		/// <param name="upper">>Upper limit of the IP Range filter.</param>
		/// <remarks>
		/// The Service will start accepting responses only from devices whose IP Addresses fall in the range.
		/// </remarks>
		public virtual void UpdateRange(IPAddress lower, IPAddress upper)
		{
			if (lower == null)
				throw new ArgumentNullException("IPAddress 'From' is null!");

			if (upper == null)
				throw new ArgumentNullException("IPAddress 'To' is null!");

			this.Lower = lower;
			this.Upper = upper;
			this.InstructionFilter = EventInstructionFilter.Range;
		}

		///<summary>
		/// Virtual method to release the resources of the Broadcast Discovery Service.
		/// <remarks>
		/// IDisposable Interface.
		/// </remarks>
		///</summary>
		public virtual void Dispose()
		{
			// Cleanup Managed Resources
			UnInitialize("Dispose()");
		}

		/// <summary>
		/// Method to change the Broadcast Interval.
		/// </summary>
		/// <param name="value">New Broadcast Interval in Milliseconds.</param>
		/// <remarks>
		/// Method is thread-safe..
		/// </remarks>
		internal void SetBroadcastInterval(Int64 value)
		{
			Interlocked.Exchange(ref this.BroadcastInterval, value);
		}

		/// <summary>
		/// Methd to change the Network Interface on-the-fly.
		/// </summary>
		/// <param name="nics">New Network Interface to Use By the Broadcasting Service.</param>
		internal void SetNetworkInterface(List<IUnicastNetworkInformation> nics)
		{
			SelectedNetworks = nics;
		}

		#endregion Internal Methods

		#region Private / Protected Methods

		/// <summary>
		///  Method to check if the Device is part of the MultiNIC Filter.
		/// </summary>
		/// <param name="name">Name of the Device.</param>
		/// <returns></returns>
		protected bool HasMatch(String name)
		{
			if (mDeviceFilter == null)
				return false;
			if (mDeviceFilter.Count == 0)
				return false;
			if (String.IsNullOrEmpty(name))
				return false;

			return mDeviceFilter.Any(f => (string.Compare(f, name, true) == 0));
		}

		/// <summary>
		/// Get's the InterNetwork InstructionFilter NetworkCard for the System.
		/// </summary>
		/// <returns>
		/// If a network card with active gateway is found, then a NetworkInterface object with the IP Address will be returned.
		/// Else, an InvalidOperationException will be thrown.
		/// </returns>
		internal static IUnicastNetworkInformation GetUnicastNetworkInformation()
		{
			IUnicastNetworkInformation unicastNetworkInformation = null;

			// Get the local host
			// For finding the Local Host IP Address
			var localHost = Dns.GetHostEntry(Dns.GetHostName());

			var activeInterfaces = // Ethernet & Wireless Interfaces Currently Active And Contains Local Host (Machine) IP
			  from ni in NetworkInterface.GetAllNetworkInterfaces()
			  where (ni.NetworkInterfaceType == NetworkInterfaceType.Wireless80211
			  || ni.NetworkInterfaceType == NetworkInterfaceType.Wman
			  || ni.NetworkInterfaceType == NetworkInterfaceType.Wwanpp
			  || ni.NetworkInterfaceType == NetworkInterfaceType.Wwanpp2)
			  || ((ni.NetworkInterfaceType == NetworkInterfaceType.Ethernet)
			  && (ni.OperationalStatus == OperationalStatus.Up)
			  && (ni.GetIPProperties().GatewayAddresses.Count != 0)
			  && (ni.NetworkInterfaceType != NetworkInterfaceType.Loopback)
			  && (ni.NetworkInterfaceType != NetworkInterfaceType.Tunnel))
			  select ni;

			foreach (NetworkInterface nif in activeInterfaces)
			{
				if (nif.OperationalStatus != OperationalStatus.Up) // WLAN Adapter Not Active
					continue;

				var localInformation = from a in nif.GetIPProperties().UnicastAddresses
									   from b in localHost.AddressList
									   let c = new { UIP = a, ADD = b }

									   // IPAdress InstructionFilter Only
									   where string.Compare(c.ADD.ToString(), c.UIP.Address.ToString(), true) == 0
									   && c.UIP.Address.AddressFamily == AddressFamily.InterNetwork
									   && c.ADD.AddressFamily == AddressFamily.InterNetwork

									   select new { c.UIP, c.ADD };


				if (localInformation.Count() > 0) // Found The Right Network
				{
					UnicastIPAddressInformation unicastIp = localInformation.FirstOrDefault().UIP;

					// We Got Everything to Calculate the Broadcast IP
					unicastNetworkInformation = new UnicastNetworkInformation(nif, unicastIp);
					break;
				}
			}

			if (unicastNetworkInformation == null)
				throw new InvalidOperationException("GetUnicastNetworkInformation");

			return unicastNetworkInformation;
		}

		/// <summary>
		/// Gets the Broadcast IP for the System.
		/// </summary>
		/// <returns>IPAddress for Broadcasting.</returns>
		/// <remarks>
		/// If multiple NICs are enabled, the service will return the first active non-loopback NIC with InterNetwork.
		/// </remarks>
		protected IPAddress GetBroadcastAddress()
		{
			// Get the local host
			// For finding the Local Host IP Address
			var localHost = Dns.GetHostEntry(Dns.GetHostName());

			var activeInterfaces = // Ethernet & WLAN Interfaces Currently Active And Contains Local Host (Machine) IP
				from ni in NetworkInterface.GetAllNetworkInterfaces()
				where (ni.OperationalStatus == OperationalStatus.Up)
				&& (ni.NetworkInterfaceType != NetworkInterfaceType.Loopback)
				&& (ni.Name.ToLower().IndexOf("vmware") == -1)
				select ni;

			foreach (NetworkInterface nif in activeInterfaces)
			{
				var localInformation = from a in nif.GetIPProperties().UnicastAddresses
									   from b in localHost.AddressList
									   let c = new { UIP = a, ADD = b }

									   // IPAdress InstructionFilter Only
									   where string.Compare(c.ADD.ToString(), c.UIP.Address.ToString(), true) == 0
									   && c.UIP.Address.AddressFamily == AddressFamily.InterNetwork
									   && c.ADD.AddressFamily == AddressFamily.InterNetwork

									   select new { c.UIP, c.ADD };


				if (localInformation.Count() > 0)
				{
					UnicastIPAddressInformation unicastIp = localInformation.FirstOrDefault().UIP;
					IPAddress localAddress = localInformation.FirstOrDefault().ADD;

					// We Got Everything to Calculate the Broadcast IP
					IPAddress broadCast = unicastIp.Address.GetBroadcastAddress(unicastIp.IPv4Mask);

					return broadCast;
				}
			}

			return null;
		}

		protected List<IPAddress> GetBroadcastAddresses()
		{
			try
			{
                // Don't Override the Old Way of Search for (1st) NIC Card with InterNetwork
                if (this.SelectedNetworks == null)
                    SetNetworkInterface(new List<IUnicastNetworkInformation>() { GetUnicastNetworkInformation() });
			}
			catch (Exception ex)
			{
				// Save The Exception
				InstrumentationHelper.LogException(false, ex);
			}

			return GetBroadcastAddressesHelper();
		}
		private List<IPAddress> GetBroadcastAddressesHelper()
		{
			List<IPAddress> result = new List<IPAddress>();

			if (this.SelectedNetworks != null)
			{
				result.AddRange(this.SelectedNetworks.Where(n => n != null).Select(n => n.BroadcastAddress));
			}
			else
			{
				// One Without Any When Network Card is Available!!!
				result.Add(GetBroadcastAddress());
			}

			return result;
		}

		/// <summary>
		/// Filter's the UDP Response Based on the Instruction Filter Mode
		/// </summary>
		/// <param name="response">UdpResponse message.</param>
		protected void ProcessFilters(UdpResponse response)
		{
			try
			{
				UdpMessageEventArgs args = new UdpMessageEventArgs(response);

				if (this.InstructionFilter == EventInstructionFilter.PartNumber)
				{
					if ((HasMatch(args.PartNumber)))
						OnUdpMessageReceived(this, args);
				}
				else if (this.InstructionFilter == EventInstructionFilter.Range)
				{
					IPAddress address = null;
					if (IPAddressExtensions.TryParse(args.IpAddress, out address))
					{
						if (address.IsWithinRange(this.Lower, this.Upper))
							OnUdpMessageReceived(this, args);
					}
				}
				else
				{
					OnUdpMessageReceived(this, args);
				}
			}
			catch (Exception e)
			{
				// Save The Exception
				InstrumentationHelper.LogException(false, e);
			}
		}

		#endregion Private / Protected Methods

		#region Virtual Methods
		protected virtual void Initialize()
		{
			// Required For Calculating Broadcast IP
			this.BroadcastAddresses = GetBroadcastAddresses();

			R_cts = new CancellationTokenSource();
			B_cts = new CancellationTokenSource();
		}

		protected virtual void UnInitialize(string callingMethod)
		{
			try
			{
				if (R_cts != null)
				{
					R_cts.Cancel();
					R_cts.Dispose();
					R_cts = null;
				}
			}
			catch
			{
			}

			try
			{
				if (B_cts != null)
				{
					B_cts.Cancel();
					B_cts.Dispose();
					B_cts = null;
				}
			}
			catch
			{
			}

			// Clear the Queue
			if (_eventQueue != null)
			{
				lock (_eventQueue)
				{
					_eventQueue.Clear();
				}
			}

			// Kill the Command Event Processor
			try
			{
				if (_eventProcessingWaitHandle != null)
				{
					_eventProcessingWaitHandle.Set();
					_eventProcessingWaitHandle.Dispose();
				}
			}
			catch
			{
			}
			finally
			{
				_eventProcessingWaitHandle = null;
			}
		}

		protected virtual void Stop()
		{
			try
			{
				this.IsBroadcasting = false;

				InstrumentCommUDP.Log.BroadcastStop("UDP");
				OnBroadcastStopped(this, EventArgs.Empty);
			}
			catch (Exception ex)
			{
				InstrumentationHelper.LogException(false, ex);
			}
			finally
			{
			}
		}
		protected virtual void Start()
		{
			try
			{
				if (this.IsBroadcasting)
					return;

				// Set the Broadcaster State
				this.IsBroadcasting = true;

				// Event Processing and More
				Task.Factory.StartNew(() => SendEventThreadProc(R_cts.Token));

				// Broadcast
				Task.Factory.StartNew(() => BroadcastingThreadProc(B_cts.Token));
				lock (_eventQueue)
				{
					_eventQueue.Enqueue(new EventQueueData(EventType.BroadcastStarted, null));
				}
				_eventProcessingWaitHandle.Set();

				InstrumentCommUDP.Log.BroadcastStart("UDP");
			}
			catch (Exception ex)
			{
				InstrumentationHelper.LogException(false, ex);
			}
		}

		protected virtual void SendEventThreadProc(CancellationToken ct)
		{
			Int32 cmdCount = 0;

			while (_eventProcessingWaitHandle.WaitOne())
			{
				if (ct.IsCancellationRequested)
					return;

				_eventProcessingWaitHandle.Reset();

				lock (_eventQueue)
				{
					cmdCount = _eventQueue.Count;
				}

				while (cmdCount > 0)
				{
					EventQueueData eQueueData = new EventQueueData(EventType.None, null);
					EventType eType = EventType.None;

					lock (_eventQueue)
					{
						if (_eventQueue.Count > 0)
						{
							eQueueData = _eventQueue.Dequeue();
							eType = eQueueData.EventType;
							cmdCount = _eventQueue.Count;
						}
					}

					if (eType == EventType.DataReceived)
					{
						UdpDataContext udpIncomingData = (UdpDataContext)eQueueData.Data;
						ProcessUdpPacket(udpIncomingData);
					}
					else if (eType == EventType.DataSent)
					{
						OnBroadcastRequestSent(this, EventArgs.Empty);
					}
					else if (eType == EventType.BroadcastStarted)
					{
						OnBroadcastStarted(this, EventArgs.Empty);
					}

					if (ct.IsCancellationRequested)
						return;
				}
			}
		}

		/// <summary>
		/// Binds the service's port, sends the broadcast request to each target every interval (unless paused)
		/// and queues each packet received, until cancelled.
		/// </summary>
		protected virtual void BroadcastingThreadProc(CancellationToken ct)
		{
			try
			{
				using (Socket socket = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp))
				{
					socket.EnableBroadcast = true;
					socket.Bind(new IPEndPoint(IPAddress.Any, BroadcastPort));

					byte[] buffer = new byte[UInt16.MaxValue];
					DateTime nextBroadcast = DateTime.MinValue;
					while (!ct.IsCancellationRequested)
					{
						if (!IsPaused && DateTime.UtcNow >= nextBroadcast)
						{
							SendBroadcastRequest(socket);
							nextBroadcast = DateTime.UtcNow.AddMilliseconds(Interlocked.Read(ref BroadcastInterval));
						}

						if (!socket.Poll(100000, SelectMode.SelectRead))
							continue;

						EndPoint remote = new IPEndPoint(IPAddress.Any, 0);
						try
						{
							Int32 read = socket.ReceiveFrom(buffer, ref remote);
							QueueEvent(EventType.DataReceived, new UdpDataContext(buffer.Take(read).ToArray(), (IPEndPoint)remote, socket, read));
						}
						catch (SocketException ex) when (ex.SocketErrorCode == SocketError.ConnectionReset)
						{
							// An earlier request found no listener (Windows reports the ICMP reply here).
						}
					}
				}
			}
			catch (SocketException ex) when (ex.SocketErrorCode == SocketError.AddressAlreadyInUse)
			{
				OnPortOccupied(this, BroadcastPort);
				Stop();
			}
			catch (Exception ex)
			{
				InstrumentationHelper.LogException(false, ex);
			}
		}

		private void SendBroadcastRequest(Socket socket)
		{
			byte[] request = GetBroadcastRequest();
			foreach (IPEndPoint target in GetBroadcastTargets())
			{
				try
				{
					socket.SendTo(request, target);
				}
				catch (SocketException ex)
				{
					InstrumentationHelper.LogException(false, ex);
				}
			}
			QueueEvent(EventType.DataSent, null);
		}

		/// <summary>
		/// The broadcast address of each chosen network at the service's port, or the one target that the
		/// appSettings key "Lanterex.Communication.UDP.BroadcastTarget" names ("address" or "address:port").
		/// </summary>
		private IEnumerable<IPEndPoint> GetBroadcastTargets()
		{
			IPEndPoint target;
			if (IPEndPoint.TryParse(ConfigurationManager.AppSettings["Lanterex.Communication.UDP.BroadcastTarget"] ?? "", out target))
				return new[] { target.Port == 0 ? new IPEndPoint(target.Address, BroadcastPort) : target };

			return (BroadcastAddresses ?? new List<IPAddress>()).Where(a => a != null).Select(a => new IPEndPoint(a, BroadcastPort));
		}

		private void QueueEvent(EventType eventType, Object data)
		{
			lock (_eventQueue)
			{
				_eventQueue.Enqueue(new EventQueueData(eventType, data));
			}
			_eventProcessingWaitHandle?.Set();
		}

		/// <summary>
		/// Reports a received packet that the client's instruction takes for a device's reply, through the filters.
		/// </summary>
		private void ProcessUdpPacket(UdpDataContext context)
		{
			Command command = new Command(context.Response, context.EndPoint);
			if (OnPacketReceive(command))
				ProcessFilters(new UdpResponse(command));
		}

		protected abstract byte[] GetBroadcastRequest();
		protected abstract bool OnPacketReceive(Command command);
		#endregion Virtual Methods

		#region Protected Properties

		public bool IsPaused { get; set; }

		/// <summary>
		/// Gets the Network Interface to Use for Binding IPEndPoint.
		/// </summary>
		[Obsolete("SelectedNetwork is deprecated, please use SelectedNetworks instead.",true)]
		protected IUnicastNetworkInformation SelectedNetwork { get; private set; }

		/// <summary>
		/// Gets the Network Interface to Use for Binding IPEndPoint.
		/// </summary>
		protected IEnumerable<IUnicastNetworkInformation> SelectedNetworks { get; private set; }

		/// <summary>
		/// Gets the Secondary Network Interface(s) to Use for Binding IPEndPoint.
		/// </summary>
		[Obsolete("The 'AdditionalNetworks' property is deprecated. Please use 'SelectedNetworks' instead.", true)]
		protected List<IUnicastNetworkInformation> AdditionalNetworks { get; private set; }

		// MultiNIC specific
		protected EventInstructionFilter InstructionFilter { get; set; }

		protected CancellationTokenSource B_cts { get; set; }
		protected CancellationTokenSource R_cts { get; set; }

		#endregion
	}
}
