/*
 * Sends a GM command over an IP link session and blocks the caller until a matching reply, an
 * error event or the timeout releases a manual-reset event. GetGMCommand and SetGMCommand follow
 * the same path: null checks, a ping of the session host, resetting the instance fields, attaching
 * the handlers, sending and connecting if needed, then waiting. The handlers store the reply or an
 * error text in those fields and call SignalWait to wake the waiting caller. Each finally block
 * disposes the event and detaches the handlers, so session events stop reaching this instance once
 * the call ends.
 */
using System;
using System.Threading;
using Lanterex.Communication.Services.Base.Contracts;
using Lanterex.Pro.Communication.Contracts.Data;
using Lanterex.Pro.Communication.Contracts.IPLinkPro;
using Lanterex.Pro.Communication.Contracts.GlobalMessaging;
using Lanterex.Pro.Communication.Utility;

namespace Lanterex.Communication.Services.Base.Services
{
    public class GMCommServiceBase : IGMCommService
    {
        #region Private Variables

        /// <summary>
        /// Released by SignalWait; WaitOne on it is what blocks both public methods until a reply,
        /// an error or the timeout.
        /// </summary>
        private ManualResetEvent _waitEvent;
        private bool _gmCommandReceived;

        /// <summary>
        /// The command being sent; OnCommandReceived compares incoming URIs against its URIString.
        /// </summary>
        private IGMCommand _gmCommand;
        /// <summary>
        /// GetGMCommand resets this to null, so null is returned when no matching reply arrives
        /// before the timeout.
        /// </summary>
        private IGMCommand _returnGMCommand;
        /// <summary>
        /// Filled by the error handlers with a prefix naming the event; a non-blank value after
        /// Send and Connect makes the call return without waiting.
        /// </summary>
        private string _errorStr;

        #endregion

        #region Public Methods

        /// <summary>
        /// Get a GM property.
        /// </summary>
        public IGMCommand GetGMCommand(IIPLinkProSession proSession, IGMCommand gmCommand, int timeout = 15000)
        {
            if (proSession == null)
            {
                throw new ArgumentNullException("proSession");
            }
            if (gmCommand == null)
            {
                throw new ArgumentNullException("gmCommand");
            }

            // A host that fails the ping makes the method return null before any field changes or
            // handlers are attached.
            var pingResult = ArpHelper.PingIt(proSession.Host, 3000, null, null, true);
            if (pingResult != ArpHelper.ErrorCode.Success)
            {
                return null;
            }

            // Resetting the per-call state keeps a reply or error from an earlier call on this
            // instance from being reported for this one.
            _gmCommand = gmCommand;
            _returnGMCommand = null;
            _errorStr = "";
            _waitEvent = new ManualResetEvent(false);

            // Handlers are attached before Send so a reply or error raised during Send or Connect
            // is already captured.
            proSession.GMCommandSent += OnCommandSent;
            proSession.GMCommandReceived += OnCommandReceived;
            proSession.CommandError += OnCommandError;
            proSession.ConnectionError += OnConnectionError;
            proSession.PasswordError += OnPasswordError;

            try
            {
                proSession.Send(gmCommand);
                if (!proSession.IsConnected())
                {
                    proSession.Connect();
                }

                // check for error
                if (!String.IsNullOrWhiteSpace(_errorStr))
                {
                    // An error raised during Send or Connect has already set the text, so the wait
                    // is skipped and the stored reply, null unless one arrived, is returned.
                    return _returnGMCommand;
                }
                // Blocks for up to timeout milliseconds, so the default 15000 waits 15 seconds; on
                // timeout _returnGMCommand simply stays null.
                _waitEvent.WaitOne(timeout);
            }
            catch
            {
                throw;
            }
            finally
            {
                // After disposal a handler firing late reaches a disposed event, which SignalWait
                // tolerates.
                if (_waitEvent != null)
                {
                    _waitEvent.Close();
                    _waitEvent.Dispose();
                }
                // Detaching the handlers stops late session events from changing fields that a
                // later call on this instance relies on.
                proSession.GMCommandSent -= OnCommandSent;
                proSession.GMCommandReceived -= OnCommandReceived;
                proSession.CommandError -= OnCommandError;
                proSession.ConnectionError -= OnConnectionError;
                proSession.PasswordError -= OnPasswordError;
            }
            return _returnGMCommand;
        }

        /// <summary>
        /// Set a GM property.
        /// </summary>
        public void SetGMCommand(IIPLinkProSession proSession, IGMCommand gmCommand, int timeout = 15000)
        {
            if (proSession == null)
            {
                throw new ArgumentNullException("proSession");
            }
            if (gmCommand == null)
            {
                throw new ArgumentNullException("gmCommand");
            }

            // Same ping gate as GetGMCommand; a failure returns without sending anything.
            var pingResult = ArpHelper.PingIt(proSession.Host, 3000, null, null, true);
            if (pingResult != ArpHelper.ErrorCode.Success)
            {
                return;
            }

            _gmCommand = gmCommand;
            _errorStr = string.Empty;
            _waitEvent = new ManualResetEvent(false);

            proSession.GMCommandSent += OnCommandSent;
            proSession.GMCommandReceived += OnCommandReceived;
            proSession.CommandError += OnCommandError;
            proSession.ConnectionError += OnConnectionError;
            proSession.PasswordError += OnPasswordError;

            try
            {
                proSession.Send(gmCommand);
                if (!proSession.IsConnected())
                {
                    proSession.Connect();
                }

                // check for error
                if (!String.IsNullOrWhiteSpace(_errorStr))
                {
                    return;
                }
                // Waits for the reply or an error for up to timeout milliseconds; the outcome is
                // not reported to the caller.
                _waitEvent.WaitOne(timeout);
            }
            catch
            {
                throw;
            }
            finally
            {
                if (_waitEvent != null)
                {
                    _waitEvent.Close();
                    _waitEvent.Dispose();
                }
                proSession.GMCommandSent -= OnCommandSent;
                proSession.GMCommandReceived -= OnCommandReceived;
                proSession.CommandError -= OnCommandError;
                proSession.ConnectionError -= OnConnectionError;
                proSession.PasswordError -= OnPasswordError;
            }
        }

        #endregion

        #region Event Handlers

        /// <summary>
        /// Handle command error response
        /// </summary>
        private void OnCommandError(object source, IStatusEventArgs e)
        {
            // Each error handler records its text and wakes the waiter, so a failure ends the wait
            // early instead of running out the timeout.
            _errorStr = "CommandError: " + e.Error;
            SignalWait();
        }

        /// <summary>
        /// Handle connection error response
        /// </summary>
        private void OnConnectionError(object source, IStatusEventArgs e)
        {
            _errorStr = "ConnectionError: " + e.Error;
            SignalWait();
        }

        /// <summary>
        /// Handle password error response
        /// </summary>
        private void OnPasswordError(object source, IStatusEventArgs e)
        {
            _errorStr = "PasswordError: " + e.Error;
            SignalWait();
        }

        private void OnCommandSent(IIPLinkProSession sender, IGMCommand dataReceived)
        {
        }

        private void OnCommandReceived(IIPLinkProSession sender, IGMCommand dataReceived)
        {
            // Only a non-echo message whose URI matches the sent command and whose method is "set"
            // counts as the reply.
            if (!dataReceived.IsEcho
                && dataReceived.IsURIMatch(_gmCommand.URIString)
                && dataReceived.MethodString == "set")
            {
                _returnGMCommand = dataReceived;
                _gmCommandReceived = true;
                StopCallback();
            }
        }
        #endregion


        #region Private Functions

        private void StopCallback()
        {
            if (_gmCommandReceived)
            {
                SignalWait();
            }
        }

        private void SignalWait()
        {
            // Reading the field once makes the null check and Set act on the same event even if a
            // new call replaces the field meanwhile.
            var waitEvent = _waitEvent;
            if (waitEvent == null)
            {
                return;
            }
            try
            {
                // A finished call may already have disposed this event; the resulting exception is
                // swallowed so a late handler does not throw into the session.
                waitEvent.Set();
            }
            catch (ObjectDisposedException)
            {
            }
        }
        #endregion
    }
}
