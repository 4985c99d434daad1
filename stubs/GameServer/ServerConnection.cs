// Stands in for the game's server: one accepted TCP connection speaking the client's framing
// (varint body length, varint message type, body), opened by the client's sealed seed and then
// carried over the two Salsa20 streams of Zalvazo.TcpNet.
using System;
using System.IO;
using System.Net.Sockets;
using dkprotocol;
using Zalvazo.TcpNet;
using Zalvazo.TcpNet.Encryption;

namespace GameServer
{
    class ServerConnection : IDisposable
    {
        readonly TcpClient m_tcp;
        readonly NetworkStream m_stream;
        readonly object m_sendLock = new object();
        Encryptor m_encryptor;

        public ServerConnection(TcpClient tcp)
        {
            m_tcp = tcp;
            m_tcp.NoDelay = true;
            m_stream = tcp.GetStream();
        }

        public string Remote { get { return m_tcp.Client.RemoteEndPoint != null ? m_tcp.Client.RemoteEndPoint.ToString() : "?"; } }

        /// <summary>
        /// Reads the client's clear MSG_ENCRYPTSTART (uint32 2, uint32 length, sealed seed) and
        /// sets up the streams as the mirror of Connection.InitSalsaEncryption.
        /// </summary>
        public void AcceptEncryptStart()
        {
            Message start = ReadFrame();
            if (start == null)
                throw new EndOfStreamException();
            if (start.Type != (ushort)MessageType.MSG_ENCRYPTSTART)
                throw new InvalidDataException("expected MSG_ENCRYPTSTART, got " + start.Type);
            start.ResetParse();
            start.ParseUInt32();
            int sealedLength = (int)start.ParseUInt32();
            byte[] sealedSeed = new byte[sealedLength];
            start.Read(sealedSeed, 0, sealedLength);
            byte[] seed = SeedKey.Open(sealedSeed);

            // The client's derivation: its "in" stream (server to client) is keyed with writeKey and
            // readIV, its "out" stream with readKey and writeIV. This side takes them crosswise.
            byte[] readIV = new byte[8];
            byte[] writeIV = new byte[8];
            byte[] writeKey = new byte[32];
            byte[] readKey = new byte[32];
            Buffer.BlockCopy(seed, 5 + (seed[0] & 0x7), readIV, 0, 8);
            for (int i = 0; i < 8; ++i)
                writeIV[i] = (byte)~readIV[7 - i];
            Buffer.BlockCopy(seed, 1 + ((seed[0] >> 4) & 0x3), writeKey, 0, 16);
            int startOfWriteKey = 1 + ((seed[0] >> 6) & 0x3);
            for (int i = 0; i < 16; ++i)
                writeKey[16 + i] = (byte)~seed[startOfWriteKey + i];
            for (int i = 0; i < 32; ++i)
                readKey[i] = (byte)~writeKey[31 - i];

            Encryptor encryptor = Encryptor.CreateEncryptor(new SalsaEncryptorStream(), new SalsaEncryptorStream());
            encryptor.SetInitializationVectors(writeIV, readIV);
            encryptor.SetKeys(readKey, writeKey);
            m_encryptor = encryptor;
        }

        /// <summary>Blocks for the next message; null when the client has gone.</summary>
        public Message Receive()
        {
            Message msg = ReadFrame();
            if (msg == null || msg.Length == 0)
                return msg;
            // Every non-empty body from the client is encrypted, whatever its type.
            byte[] body = new byte[msg.Length];
            Buffer.BlockCopy(msg.Buffer, 0, body, 0, body.Length);
            m_encryptor.Decrypt(body, body.Length);
            Message plain = new Message(msg.Type, body.Length);
            plain.Write(body, 0, body.Length);
            plain.ResetParse();
            return plain;
        }

        /// <summary>Frames and sends one body; bodies of types above 6 go over the server's stream.</summary>
        public void Send(MessageType type, byte[] body)
        {
            lock (m_sendLock)
            {
                byte[] payload = (byte[])body.Clone();
                if ((int)type > 6 && payload.Length > 0)
                    m_encryptor.Encrypt(payload, payload.Length);
                DataSerializeBuffer frame = new DataSerializeBuffer(payload.Length + 10);
                frame.PackVarUInt32((uint)payload.Length);
                frame.PackVarUInt32((uint)type);
                frame.Write(payload, 0, payload.Length);
                m_stream.Write(frame.Buffer, 0, frame.Length);
                m_stream.Flush();
            }
        }

        Message ReadFrame()
        {
            DataSerializeBuffer header = new DataSerializeBuffer(10);
            int fields = 0;
            while (fields < 2)
            {
                int b = m_stream.ReadByte();
                if (b < 0)
                    return null;
                header.PackUInt8((byte)b);
                if ((b & 0x80) == 0)
                    ++fields;
            }
            header.ResetParse();
            uint length = header.ParseVarUInt32();
            uint type = header.ParseVarUInt32();

            byte[] body = new byte[length];
            int read = 0;
            while (read < body.Length)
            {
                int n = m_stream.Read(body, read, body.Length - read);
                if (n <= 0)
                    return null;
                read += n;
            }
            Message msg = new Message((ushort)(type & 0xFFFF), body.Length);
            msg.Write(body, 0, body.Length);
            msg.ResetParse();
            return msg;
        }

        public void Dispose()
        {
            m_tcp.Close();
        }
    }
}
