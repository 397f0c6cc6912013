// Stand-in for the maker's Lanterex.Communication library, which links to a device over USB or Telnet: a link to the
// in-process device stand-in (DeviceStandIn). No port or socket is opened. A Telnet link reaches the device only at
// this machine's address (127.0.0.1, ::1 or localhost), and only with the device's password when it has one.
using System;
using System.IO;
using System.Net;

namespace Lanterex.Communication
{
    public class LanterexDevice : IDisposable
    {
        public enum DeviceState
        {
            Error,
            Connected,
            AuthenticationRequired,
            AwaitingUserChallenge,
            AwaitingPasswordChallenge,
        }

        public enum ConnectionBehavior
        {
            InitiateCommunications,
            ClearCommunications,
        }

        public enum FileTransferResults
        {
            Ok,
            Failed,
        }

        private readonly TelnetSettings _telnetSettings;
        private bool _isConnected;
        private bool _isDisposed;

        public LanterexDevice(USBSettings settings)
        {
            if (settings == null)
                throw new ArgumentNullException("settings");
        }

        public LanterexDevice(TelnetSettings settings)
        {
            if (settings == null)
                throw new ArgumentNullException("settings");
            _telnetSettings = settings;
        }

        /// <summary>Opens the link: a USB link always connects; a Telnet link needs this machine's address and the device's password.</summary>
        public DeviceState Connect(int timeoutMs, ConnectionBehavior behavior)
        {
            if (_isDisposed)
                throw new ObjectDisposedException("LanterexDevice");

            if (_telnetSettings != null)
            {
                if (!IsThisMachine(_telnetSettings.EndPoint.Host))
                    return DeviceState.Error;
                if (DeviceStandIn.Password.Length > 0 && _telnetSettings.Password != DeviceStandIn.Password)
                    return _telnetSettings.Password.Length == 0 ? DeviceState.AuthenticationRequired : DeviceState.AwaitingPasswordChallenge;
            }
            _isConnected = true;
            return DeviceState.Connected;
        }

        public void Disconnect()
        {
            _isConnected = false;
        }

        /// <summary>Sends the command to the device and returns it with the device's answer.</summary>
        public SISCommand SendSISCommand(SISCommand command, ConnectionBehavior behavior)
        {
            CheckConnected();
            DeviceStandIn.Answer(command);
            return command;
        }

        /// <summary>Copies a local file into the device's file store under <paramref name="remoteName"/>.</summary>
        public FileTransferResults PutFile(string localPath, string remoteName)
        {
            CheckConnected();
            try
            {
                DeviceStandIn.PutFile(remoteName, File.ReadAllBytes(localPath));
                return FileTransferResults.Ok;
            }
            catch (IOException)
            {
                return FileTransferResults.Failed;
            }
            catch (UnauthorizedAccessException)
            {
                return FileTransferResults.Failed;
            }
        }

        /// <summary>Copies the device's stored file <paramref name="name"/> into the local folder <paramref name="dir"/>.</summary>
        public FileTransferResults GetFile(string name, string dir, int timeout)
        {
            CheckConnected();
            byte[] data = DeviceStandIn.GetFile(name);
            if (data == null)
                return FileTransferResults.Failed;
            try
            {
                File.WriteAllBytes(Path.Combine(dir, name), data);
                return FileTransferResults.Ok;
            }
            catch (IOException)
            {
                return FileTransferResults.Failed;
            }
            catch (UnauthorizedAccessException)
            {
                return FileTransferResults.Failed;
            }
        }

        public void Dispose()
        {
            Disconnect();
            _isDisposed = true;
        }

        private void CheckConnected()
        {
            if (_isDisposed)
                throw new ObjectDisposedException("LanterexDevice");
            if (!_isConnected)
                throw new InvalidOperationException("The device is not connected.");
        }

        private static bool IsThisMachine(string host)
        {
            IPAddress address;
            if (IPAddress.TryParse(host, out address))
                return IPAddress.IsLoopback(address);
            return string.Equals(host, "localhost", StringComparison.OrdinalIgnoreCase);
        }
    }
}
