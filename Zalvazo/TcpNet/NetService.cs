using System;
using System.Threading;
using System.Collections.Generic;

namespace Zalvazo.TcpNet
{
	public abstract class NetService
	{
		/// <summary>
		/// Our thread that will process
		/// </summary>
		protected Thread _thread;

		/// <summary>
		/// Represents whether or not the NetService is running
		/// </summary>
		protected bool _run;

		/// <summary>
		/// Queue of inbound messages
		/// </summary>
		protected Queue<Message> _inboundMsgs;

		/// <summary>
		/// Queue of messages to be sent
		/// </summary>
		protected Queue<Message> _outboundMsgs;

		/// <summary>
		/// Fires when the client has lost connection to its host
		/// </summary>
		public event ConnectionLostEventHandler ConnectionLost;
		public event ConnectionRestoredEventHandler ConnectionRestored;


		public abstract void InitSalsaEncryption();


		public static NetService CreateClientService(string host, int port)
		{
			return new ClientNetService(host, port);
		}

		public static NetService CreateServerService(string host, int listenPort)
		{
			throw new Exception("TODO: Implement support for NetService.CreateServerService");
		}

		public abstract void Shutdown();

		public abstract Message CreateMessage(ushort type);

		/// <summary>
		/// Gets the next message on the inbound message queue.  Returns null if the net service is not running
		/// or there are no messages to be processed.  This method should be thread save on any implementation
		/// so don't worry about that.
		/// </summary>
		/// <returns></returns>
		public Message GetNextMessage()
		{
			Message msg = null;
			lock (this)
			{
				if (_inboundMsgs.Count > 0)
					msg = _inboundMsgs.Dequeue() as Message;
			}
			return msg;
		}

		/// <summary>
		/// Queues a message to be sent immediately.  This should be thread safe.
		/// </summary>
		/// <param name="msg"></param>
		public void SendMessage(Message msg)
		{
			lock (this)
			{
				this._outboundMsgs.Enqueue(msg);
			}
		}

		protected virtual void OnConnectionLost(Connection sender)
		{
			if (ConnectionLost != null)
				ConnectionLost(sender);
		}

		protected virtual void OnConnectionRestored(Connection sender)
		{
			if (ConnectionRestored != null)
				ConnectionRestored(sender);
		}
	}
}
