/*
 * Holds one received UDP packet as an immutable value: its bytes, the sender's endpoint, and
 * optionally the receiving socket and a byte count. The constructors chain from four arguments
 * down to two, so every instance has passed the null checks on the response and endpoint.
 */
using System;
using System.Net;
using System.Net.Sockets;

namespace Lanterex.Communication.UDP
{
    struct UdpDataContext
    {
        private byte[] mResponse;
        private IPEndPoint mIPEndPoint;
        private Socket mSocket;
        private Int32 mRead;
        /// <summary>
        /// Chains through the socket overload, so the null checks run before the count is stored.
        /// </summary>
        public UdpDataContext(byte[] response, IPEndPoint e, Socket s, Int32 r) : this(response, e, s)
        {
            this.mRead = r;
        }

        public UdpDataContext(byte[] response, IPEndPoint e, Socket s)
            : this(response, e)
        {
            if (s == null)
                throw new ArgumentNullException("Socket is null");
            this.mSocket = s;
        }

        /// <summary>
        /// A struct constructor must assign every field, so the count and socket are set here even
        /// when a chained constructor overwrites them.
        /// </summary>
        public UdpDataContext(byte[] response, IPEndPoint e)
        {
            this.mRead = 0;
            this.mSocket = null;

            if (response == null)
                throw new ArgumentNullException("response is null");
            if (e == null)
                throw new ArgumentNullException("IPEndPoint is null");

            this.mResponse = response;
            this.mIPEndPoint = e;
        }

        public Byte[] Response
        {
            get { return mResponse; }
        }

        public IPEndPoint EndPoint
        {
            get { return mIPEndPoint; }
        }

        public Socket Socket
        {
            get { return mSocket; }
        }

        public Int32 Read
        {
            get { return mRead; }
        }
    }
}
