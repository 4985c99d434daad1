/*
 * Connects in the constructor, throwing if that fails, then starts Run on a background thread.
 * Every 10 ms Run passes queued outbound messages to the connection, flushes it, and queues each
 * completed inbound message, locking on this around both queues. While disconnected it retries
 * Reconnect at most every 15 seconds.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Security.Cryptography;

namespace Zalvazo.TcpNet
{
	class ClientNetService : NetService
	{
	    private static RNGCryptoServiceProvider _rngProvider = new RNGCryptoServiceProvider();

		private Connection _connection;
		private DateTime _reconnectTime;

		public ClientNetService(string host, int port)
		{
		    _connection = Connection.CreateClientConnection(host, port);
		    if (_connection == null)
		    {
		        throw new Exception("Unable to connect to host " + host + ":" + port);
		    }

		    _connection.ConnectionLost += OnConnectionLost;
		    _connection.ConnectionRestored += OnConnectionRestored;

			_inboundMsgs = new Queue<Message>(10);
			_outboundMsgs = new Queue<Message>(10);

			// Set before Start so Run does not exit at once; Shutdown clears it, and the loop ends
			// after its current pass.
			_run = true;
			_thread = new Thread(Run);
			_thread.Start();
		}

		public override void Shutdown()
		{
			_run = false;
		}

		public override Message CreateMessage(ushort type)
		{
			return new Message(type, _connection);
		}

		protected override void OnConnectionLost(Connection sender)
		{
			_reconnectTime = DateTime.Now.AddSeconds(15);
		    base.OnConnectionLost(sender);
		}

		private void Run()
		{
			while (_run)
			{
				if (_connection.Connected == true)
				{
					lock (this)
					{
						while (_outboundMsgs.Count > 0)
						{
							_connection.SendMessage(_outboundMsgs.Dequeue());
						}
					}
					_connection.Flush();

					while (_connection.Read() == true)
					{
						lock (this)
						{
							_inboundMsgs.Enqueue(_connection.PopMessage());
						}
					}
				}
				else if (_reconnectTime <= DateTime.Now && !_connection.Reconnect())
				{
					// Puts the next attempt 15 seconds out; before any loss _reconnectTime is
					// DateTime.MinValue, so the first attempt is immediate.
					_reconnectTime = DateTime.Now.AddSeconds(15);
				}

				// Throttle usage to 100Hz
				Thread.Sleep(10);
			}
		}

	    public override void InitSalsaEncryption()
	    {
	        byte[] encryptionSetupBuffer = new byte[21];

	        // Connection.InitSalsaEncryption derives both keys and both IVs from these 21 random
	        // bytes, then sends the bytes.
	        _rngProvider.GetBytes(encryptionSetupBuffer);

            _connection.InitSalsaEncryption(encryptionSetupBuffer);
	    }
	}
}
