using System;
using System.Net;
using System.Net.Sockets;
using System.Collections.Generic;
using System.Security.Cryptography;
using Zalvazo.TcpNet.Encryption;

namespace Zalvazo.TcpNet
{
    /// <summary>
    /// Connection represents both the TCP socket and the raw read/write
    /// buffers. Connections can also spawn Messages though PopMessage(...)
    /// which represent the application level of communication.
    ///
    /// Messages->Connections->NetService->Thread
    ///
    /// Connections do implement a read header method that should be implemented
    /// by the sub-class for that particular connection.
    /// </summary>
    public class Connection
    {
        private const int c_socketTimeout = 8000;
        private const int c_maxHeaderSize = 10;
        private const int c_numHeaderFields = 2;

        private TcpClient _tcp;
        private int _headerFieldCount;
        private DataSerializeBuffer _inboundHeader;

        private Message _inboundMsg;
        private Queue<Message> _outboundMsgs;

        private Encryptor _encryptor;

        private int _lastSendPos;

        public event ConnectionLostEventHandler ConnectionLost;
        public event ConnectionRestoredEventHandler ConnectionRestored;

        private Connection()
        {
            _outboundMsgs = new Queue<Message>(c_maxHeaderSize);
        }

        public static Connection CreateClientConnection(string host, int port)
        {
            Connection conn = null;
            TcpClient tcp = new TcpClient();
            IAsyncResult asyncResult = null;
        
            asyncResult = tcp.BeginConnect(host, port, (ar) => { if(ar != null) { TcpClient tc = (TcpClient)ar.AsyncState; if(tc != null && tc.Client != null) { try { tc.EndConnect(ar); } catch { } } } }, tcp);

            try
            {
                asyncResult.AsyncWaitHandle.WaitOne(c_socketTimeout, true);
            }
            catch
            {
                
            }

            if (tcp.Connected)
            {
                conn = new Connection();
                conn._tcp = tcp;
                conn._tcp.Client.Blocking = false;
                conn._inboundHeader = new DataSerializeBuffer(c_maxHeaderSize);
                conn._encryptor = Encryptor.CreateEncryptor(new SalsaEncryptorStream(), new SalsaEncryptorStream());
            }
            else
            {
                tcp.Close();
            }

            return conn;
        }

        public void InitSalsaEncryption(byte[] encryptionSetupBuffer)
        {
            byte[] readIV = new byte[8];
            byte[] writeIV = new byte[8];
            byte[] writeKey = new byte[32];
            byte[] readKey = new byte[32];


            int startOfIV = 5 + (encryptionSetupBuffer[0] & 0x7);
            Buffer.BlockCopy(encryptionSetupBuffer, startOfIV, readIV, 0, readIV.Length);
        
            for (int i = 0; i < readIV.Length; ++i)
            {
                writeIV[i] = (byte)(~readIV[((readIV.Length - 1) - i)]); // reverse the order + invert bits
            }
        
            int startOfReadKey = 1 + ((encryptionSetupBuffer[0] >> 4) & 0x3);
            Buffer.BlockCopy(encryptionSetupBuffer, startOfReadKey, writeKey, 0, 16);

            int startOfWriteKey = 1 + ((encryptionSetupBuffer[0] >> 6) & 0x3);
            for (int i = 0; i < readKey.Length / 2; ++i)
            {
                writeKey[16 + i] = (byte)(~encryptionSetupBuffer[startOfWriteKey + i]); // invert bits
            }
        
            for (int i = 0; i < readKey.Length; ++i)
            {
                readKey[i] = (byte)(~writeKey[((readKey.Length - 1) - i)]); // reverse order of apply invert operator
            }

            _encryptor.SetInitializationVectors(readIV, writeIV);
            _encryptor.SetKeys(writeKey, readKey);

            SendEncryptStart(encryptionSetupBuffer);
        }

        /// <summary>
        /// This should only be called by the net thread. It reads as much
        /// from the socket as it can and returns the first completed message.
        /// After calling Read() again PopMessage() should be called again. This
        /// ensures all available information is read from the pipe.
        /// </summary>
        /// <returns>true if a complete message is parsed.</returns>
        public bool Read()
        {
            if (_inboundMsg != null && _inboundMsg.WritePos == _inboundMsg.Capacity)
            {
                return true;
            }

            if (!_tcp.Connected)
            {
                return false;
            }

            if (!_tcp.Client.Poll(0, SelectMode.SelectRead))
            {
                return false;
            }

            if (_tcp.Client.Available == 0)
            {
                _tcp.Client.Disconnect(true);
                if (ConnectionLost != null)
                {
                    ConnectionLost(this);
                }

                return false;
            }

            // don't bother reading if there is nothing
            if (_headerFieldCount < c_numHeaderFields && !ReadHeader())
            {
                return false;
            }

            if (_inboundMsg != null)
            {
                if (_inboundMsg.WritePos < _inboundMsg.Capacity && !ReadBody())
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// This should be called by the net thread in order to send all waiting
        /// outbound messages.
        /// </summary>
        public void Flush()
        {
            if (!_tcp.Connected)
            {
                return;
            }

            while (_outboundMsgs.Count > 0)
            {
                if (!SendSingleMessage(_outboundMsgs.Peek()))
                {
                    break;
                }

                _outboundMsgs.Dequeue();
            }
        }

        /// <summary>
        /// Should be called by the net thread to get the raw Message object. This method
        /// can and should be called in a loop until null is returned.
        /// 
        /// Any changes to the Message object by the net thread will not be exposed
        /// to other threads until it has been locked through a NetService.
        /// </summary>
        /// <returns></returns>
        public Message PopMessage()
        {
            Message msg = _inboundMsg;

            _inboundMsg = null;
            _headerFieldCount = 0;

            if (msg != null)
            {
                msg.ResetParse();
            }

            return msg;
        }

        public void SendMessage(Message msg)
        {
            _outboundMsgs.Enqueue(msg);
        }

        public bool Reconnect()
        {
            if (this.Connected)
            {
                return true;
            }

            try
            {
                IPEndPoint ipep = (IPEndPoint)_tcp.Client.RemoteEndPoint;
                TcpClient oldTcp = _tcp;
                _tcp = new TcpClient(ipep.Address.ToString(), ipep.Port);
                oldTcp.Close();
            }
            catch
            {
                return false;
            }

            _tcp.Client.Blocking = false;

            if (ConnectionRestored != null)
            {
                ConnectionRestored(this);
            }

            return true;
        }

        public bool Connected
        {
            get
            {
                return _tcp.Connected;
            }
        }

        /// <returns>true if the header is complete, false if the socket would block</returns>
        private bool ReadHeader()
        {
            try
            {
                while (_headerFieldCount < c_numHeaderFields)
                {
                    int recvLen;
                    SocketError sockErr;
                    byte[] tempBuf = new byte[1];

                    recvLen = _tcp.Client.Receive(tempBuf, 0, 1, SocketFlags.None, out sockErr);
                    if (sockErr == SocketError.Success)
                    {
                        byte curByte = tempBuf[0];

                        _inboundHeader.PackUInt8(curByte);

                        if ((curByte & 0x80) == 0)
                        {
                            ++_headerFieldCount;
                        }
                    }
                    else if (sockErr == SocketError.WouldBlock)
                    {
                        return false;
                    }
                    else
                    {
                        return false;
                    }
                }
            }
            catch
            {
                return false;
            }

            _inboundHeader.ResetParse();
            uint bodyLength = _inboundHeader.ParseVarUInt32();
            uint opCode = _inboundHeader.ParseVarUInt32();
            _inboundHeader.ResetParse();

            _inboundMsg = new Message((ushort)(opCode & 0xFFFF), (int)bodyLength);
            _inboundMsg.Connection = this;

            return true;
        }

        /// <returns>true is the whole body is read, false otherwise</returns>
        private bool ReadBody()
        {
            try
            {
                int recvLen;
                SocketError sockErr;
                byte[] tempBuf = new byte[_inboundMsg.Capacity - _inboundMsg.WritePos];

                recvLen = _tcp.Client.Receive(tempBuf, 0, _inboundMsg.Capacity - _inboundMsg.WritePos, SocketFlags.None, out sockErr);
                if (sockErr == SocketError.Success)
                {
                    _inboundMsg.Write(tempBuf, 0, recvLen);
                }
                else if (sockErr != SocketError.WouldBlock)
                {
                    return false;
                }
            }
            catch
            {
            }

            // this "if" is only needed here because the initial connection to the server is unencrypted
            if (_inboundMsg.WritePos == _inboundMsg.Capacity)
            {
                if (_inboundMsg.Type > 6 && _inboundMsg.WritePos != 0)
                {
                    int len = _inboundMsg.WritePos;

                    byte[] decryptedBuffer = _encryptor.Decrypt(_inboundMsg.Buffer, len);
                    ushort msgType = _inboundMsg.Type;
                    _inboundMsg = new Message(msgType, (int)len);
                                                                
                    _inboundMsg.Write(decryptedBuffer, 0, len);
                }

                return true;
            }

            return false;
        }

        private bool SendSingleMessage(Message msg)
        {
            DataSerializeBuffer buffer;
            int curPos = _lastSendPos;

            if (curPos == 0)
            {
                buffer = new DataSerializeBuffer(msg.Length + c_maxHeaderSize);
                buffer.PackVarUInt32((uint)msg.Length);
                buffer.PackVarUInt32(msg.Type);

                if (msg.Length > 0)
                {
                    byte[] encryptedBuffer = _encryptor.Encrypt(msg.Buffer, msg.Length);
                    // still need to copy bodywith salsa
                    buffer.Write(encryptedBuffer, 0, msg.Length);
                }
            }
            else
            {
                buffer = msg.EncryptedBuffer;
            }

            while (curPos < buffer.Length)
            {
                try
                {
                    int sentLen;
                    SocketError sockErr;

                    sentLen = _tcp.Client.Send(buffer.Buffer, curPos, buffer.Length - curPos, SocketFlags.None, out sockErr);
                    if (sockErr == SocketError.Success)
                    {
                        curPos += sentLen;
                    }
                    else if (sockErr == SocketError.WouldBlock)
                    {
                        // Store encrypted message in it's current state.
                        msg.EncryptedBuffer = buffer;
                        _lastSendPos = curPos;
                        return false;
                    }
                    else
                    {
                        // Store encrypted message in it's current state.
                        msg.EncryptedBuffer = buffer;
                        _lastSendPos = curPos;
                        
                        return false;
                    }
                }
                catch
                {
                    // Store encrypted message in it's current state.
                    msg.EncryptedBuffer = buffer;
                    _lastSendPos = curPos;
                    return false;
                }
            }

            _lastSendPos = 0;
            return true;
        }


        /// <summary>
        /// This will begin encrypting the stream with the given key and IV
        /// </summary>
        /// <returns></returns>
        private bool SendEncryptStart(byte[] encryptionSetupBuffer)
        {
            RSAParameters rsaParameters = new RSAParameters();
            rsaParameters.Exponent = new byte[] { 0x11 };
            rsaParameters.Modulus = new byte[] { 0xa9, 0x30, 0x2F, 0x78, 0x64, 0x5A, 0x3E, 0x17,
                           0x96, 0x4C, 0xB6, 0x5C, 0x19, 0x39, 0xB2, 0x6C,
                           0x76, 0xFC, 0x35, 0x87, 0x6A, 0x44, 0x8E, 0x68,
                           0xFD, 0x11, 0x23, 0x0A, 0xA4, 0xA4, 0x7E, 0x55 };
            RSACryptoServiceProvider rsaCryptoServiceProvider = new RSACryptoServiceProvider();
            rsaCryptoServiceProvider.ImportParameters(rsaParameters);
            byte[] encData = rsaCryptoServiceProvider.Encrypt(encryptionSetupBuffer, false);

            DataSerializeBuffer buffer = new DataSerializeBuffer(encryptionSetupBuffer.Length + c_maxHeaderSize);
            uint length = (uint)(8 + encData.Length); // 4 for pad aligment, 4 for c_mSGTYPE_BEGINENCRYPT
            buffer.PackVarUInt32(length);
            buffer.PackVarUInt32(4); // c_mSGTYPE_BEGINENCRYPT
            buffer.PackUInt32(2);    // encdata->data_length + 4 ?
            buffer.PackBlock(encData);

            int curPos = 0;
            while (curPos < buffer.Length)
            {
                try
                {
                    int sentLen;
                    SocketError sockErr;

                    sentLen = _tcp.Client.Send(buffer.Buffer, curPos, buffer.Length - curPos, SocketFlags.None, out sockErr);
                    if (sockErr == SocketError.Success)
                    {
                        curPos += sentLen;
                    }
                    else if (sockErr == SocketError.WouldBlock)
                    {
                        return false;
                    }
                    else
                    {
                        return false;
                    }
                }
                catch 
                {
                    return false;
                }
            }

            return true;
        }

    }
}
