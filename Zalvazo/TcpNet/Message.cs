/*
 * A serialization buffer tagged with a ushort message type, optionally bound to a Connection, with
 * a separate slot for an encrypted buffer.
 */
using System;

namespace Zalvazo.TcpNet
{
	public class Message : DataSerializeBuffer
	{
		private ushort _type;
		private Connection _connection;

		public Message(ushort type, int length) : base(length)
		{
			_type = type;
		}

		/// <summary>
		/// Passes 256 to the base buffer as its length.
		/// </summary>
		public Message(ushort type, Connection connection) : base(256)
		{
			_type = type;
			_connection = connection;
		}

		public ushort Type { get { return _type; } set { _type = value; } }

		public Connection Connection { get { return _connection; } set { _connection = value; } }

		public DataSerializeBuffer EncryptedBuffer
		{
			get;
			set;
		}
	}
}
