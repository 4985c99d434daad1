using System;
using System.IO;

namespace Zalvazo.TcpNet
{
    /// <summary>
    /// DataSerializeBuffer is the class that contains both the byte array, and
    /// the means for serializing data into bytes. This class wraps a C#
    /// MemoryStream to provide the serialization methods.
    /// </summary>
    public class DataSerializeBuffer
    {
        private MemoryStream _data;
        private BinaryWriter _writer;
        private BinaryReader _reader;

        public DataSerializeBuffer(int bufferLength)
        {
            _data = new MemoryStream(bufferLength);
            _writer = new BinaryWriter(_data);
            _reader = new BinaryReader(_data);

            byte[] buf = _data.GetBuffer();
            for (int i = 0; i < bufferLength; ++i)
            {
                buf[i] = 0x85;
            }

            _writer.Seek(0, SeekOrigin.Begin);
        }

        public DataSerializeBuffer(byte[] data)
        {
            _data = new MemoryStream(data, 0, data.Length, true, true);
            _writer = new BinaryWriter(_data);
            _reader = new BinaryReader(_data);
            
        }

        public int ReadPos
        {
            get
            {
                return (int)_reader.BaseStream.Position;
            }
        }

        public int WritePos
        {
            get
            {
                return (int)_writer.BaseStream.Position;
            }
        }

        public int Capacity
        {
            get
            {
                return _data.Capacity;
            }
        }

        /// <summary>
        /// The length of the underlying buffer 
        /// </summary>
        public int Length
        {
            get
            {
                return (int)_writer.BaseStream.Length;
            }
        }

        /// <summary>
        /// The raw byte array from the underlying MemoryStream buffer.
        /// </summary>
        public byte[] Buffer
        {
            get
            {
                return _data.GetBuffer();
            }
        }

        /// <summary>
        /// Simply returns the underlying Zalvazo.TcpNet memory stream
        /// object.
        /// </summary>
        public MemoryStream Stream
        {
            get
            {
                return _data;
            }
        }

        /// <summary>
        /// Relative seek for both the Read and Write positions in
        /// the DataSerializeBuffer.
        /// </summary>
        public void Skip(int bytes)
        {
            _writer.Seek(bytes, SeekOrigin.Current);
        }

        /// <summary>
        /// Absolute seek for both the Read and Write positions in
        /// the DataSerializeBuffer. This is often called before
        /// attempting to Read or Parse from the DataSerializeBuffer.
        /// </summary>
        public void ResetParse()
        {
            _writer.Seek(0, SeekOrigin.Begin);
            _reader.BaseStream.Seek(0, SeekOrigin.Begin);
        }

        public void Write(byte[] data, int offset, int count)
        {
            EnlargeBuffer(count);
            _writer.Write(data, offset, count);
        }

        /// <summary>
        /// Writes an 8-bit signed value to the underlying 
        /// MemoryStream.
        /// </summary>
        public void PackInt8(sbyte data)
        {
            EnlargeBuffer(1);
            _writer.Write(data);
        }

        /// <summary>
        /// Writes an 8-bit unsigned value to the underlying 
        /// MemoryStream.
        /// </summary>
        public void PackUInt8(byte data)
        {
            EnlargeBuffer(1);
            _writer.Write(data);
        }

        /// <summary>
        /// Writes a 16-bit signed value to the underlying 
        /// MemoryStream.
        /// </summary>
        public void PackInt16(short data)
        {
            EnlargeBuffer(2);
            _writer.Write(Swap(BitConverter.GetBytes(data)));
        }

        /// <summary>
        /// Writes a 16-bit unsigned value to the underlying 
        /// MemoryStream.
        /// </summary>
        public void PackUInt16(ushort data)
        {
            EnlargeBuffer(2);
            _writer.Write(Swap(BitConverter.GetBytes(data)));
        }

        /// <summary>
        /// Writes a 32-bit signed value to the underlying 
        /// MemoryStream.
        /// </summary>
        public void PackInt32(int data)
        {
            EnlargeBuffer(4);
            _writer.Write(Swap(BitConverter.GetBytes(data)));
        }

        /// <summary>
        /// Writes a 32-bit unsigned value to the underlying 
        /// MemoryStream.
        /// </summary>
        public void PackUInt32(uint data)
        {
            EnlargeBuffer(4);
            _writer.Write(Swap(BitConverter.GetBytes(data)));
        }

        /// <summary>
        /// Writes a 64-bit signed value to the underlying 
        /// MemoryStream.
        /// </summary>
        public void PackInt64(long data)
        {
            EnlargeBuffer(8);
            _writer.Write(Swap(BitConverter.GetBytes(data)));
        }

        /// <summary>
        /// Writes a 64-bit unsigned value to the underlying 
        /// MemoryStream.
        /// </summary>
        public void PackUInt64(ulong data)
        {
            EnlargeBuffer(8);
            _writer.Write(Swap(BitConverter.GetBytes(data)));
        }

        /// <summary>
        /// Writes a float value to the underlying 
        /// MemoryStream.
        /// </summary>
        public void PackFloat(float data)
        {
            EnlargeBuffer(4);
            _writer.Write(Swap(BitConverter.GetBytes(data)));
        }

        /// <summary>
        /// Writes a double value to the underlying 
        /// MemoryStream.
        /// </summary>
        public void PackDouble(double data)
        {
            EnlargeBuffer(8);
            _writer.Write(Swap(BitConverter.GetBytes(data)));
        }

        /// <summary>
        /// Writes a 32-bit length prefixed block of data to
        /// the underlying MemoryStream.
        /// </summary>
        public void PackBlock(byte[] data)
        {
            EnlargeBuffer(data.Length + 4);
            PackUInt32((uint)data.Length);
            _writer.Write(data);
        }

        /// <summary>
        /// Writes a variable length signed 32-bit value
        /// to the underlying MemoryStream.
        /// </summary>
        public void PackVarInt32(Int32 data)
        {
            PackVarInt64(data);
        }

        /// <summary>
        /// Writes a variable length unsigned 32-bit value
        /// to the underlying MemoryStream.
        /// </summary>
        public void PackVarUInt32(uint data)
        {
            PackVarUInt64(data);
        }

        /// <summary>
        /// Writes a variable length signed 64-bit value
        /// to the underlying MemoryStream.
        /// </summary>
        public void PackVarInt64(Int64 data)
        {
            UInt64 d = (UInt64)data;
            d <<= 1;

            if (data < 0)
            {
                d = ~d;
            }

            PackVarUInt64(d);
        }

        /// <summary>
        /// Writes a variable length unsigned 64-bit value
        /// to the underlying MemoryStream.
        /// </summary>
        public void PackVarUInt64(UInt64 data)
        {
            uint bytesUsed = 1;

            if (data >= (1UL << 7))
            {
                if (data < (1UL << 14))
                {
                    bytesUsed = 2;
                }
                else if (data < (1UL << 21))
                {
                    bytesUsed = 3;
                }
                else if (data < (1UL << 28))
                {
                    bytesUsed = 4;
                }
                else if (data < (1UL << 35))
                {
                    bytesUsed = 5;
                }
                else if (data < (1UL << 42))
                {
                    bytesUsed = 6;
                }
                else if (data < (1UL << 49))
                {
                    bytesUsed = 7;
                }
                else if (data < (1UL << 56))
                {
                    bytesUsed = 8;
                }
                else if (data < (1UL << 63))
                {
                    bytesUsed = 9;
                }
                else
                {
                    bytesUsed = 10;
                }
            }

            // It appears that this MemoryStream class malfunctions when you write an
            // empty buffer, so don't do that.
            EnlargeBuffer((int)bytesUsed);

            byte[] buffer = new byte[bytesUsed];
            int pos = 0;
            while (data > 0x7F)
            {
                buffer[pos++] = (byte)((0x80) | ((byte)data & 0x7F));
                data >>= 7;
            }

            buffer[pos] = (byte)((byte)data & 0x7F);
            _writer.Write(buffer);
        }

        /// <summary>
        /// Writes a length prefixed string to the underlying MemoryStream.
        /// The length prefix is variably sized.
        /// </summary>
        public void PackVarString(string data)
        {
            EnlargeBuffer(5 + data.Length);
            _writer.Write(data);
        }

        /// <summary>
        /// Write a length prefixed block of data to the underlying MemoryStream.
        /// The length prefix is variably sized.
        /// </summary>
        public void PackVarBlock(byte[] data)
        {
            EnlargeBuffer(data.Length + 5);
            PackVarUInt32((uint)data.Length);
            _writer.Write(data);
        }

        public void Read(byte[] data, int offset, int count)
        {
            _reader.Read(data, offset, count);
        }

        /// <summary>
        /// Reads an 8-bit signed value from the underlying 
        /// MemoryStream.
        /// </summary>
        public sbyte ParseInt8()
        {
            return (sbyte)_reader.ReadByte();
        }

        /// <summary>
        /// Reads an 8-bit unsigned value from the underlying 
        /// MemoryStream.
        /// </summary>
        public byte ParseUInt8()
        {
            return (byte)_reader.ReadByte();
        }

        /// <summary>
        /// Reads a 16-bit signed value from the underlying 
        /// MemoryStream.
        /// </summary>
        public short ParseInt16()
        {
            byte[] data = _reader.ReadBytes(2);
            return BitConverter.ToInt16(Swap(data), 0);
        }

        /// <summary>
        /// Reads a 16-bit unsigned value from the underlying 
        /// MemoryStream.
        /// </summary>
        public ushort ParseUInt16()
        {
            byte[] data = _reader.ReadBytes(2);
            return BitConverter.ToUInt16(Swap(data), 0);
        }

        /// <summary>
        /// Reads a 32-bit signed value from the underlying 
        /// MemoryStream.
        /// </summary>
        public int ParseInt32()
        {
            byte[] data = _reader.ReadBytes(4);
            return BitConverter.ToInt32(Swap(data), 0);
        }

        /// <summary>
        /// Reads a 32-bit unsigned value from the underlying 
        /// MemoryStream.
        /// </summary>
        public uint ParseUInt32()
        {
            byte[] data = _reader.ReadBytes(4);
            return BitConverter.ToUInt32(Swap(data), 0);
        }

        /// <summary>
        /// Reads a 64-bit signed value from the underlying 
        /// MemoryStream.
        /// </summary>
        public long ParseInt64()
        {
            byte[] data = _reader.ReadBytes(8);
            return BitConverter.ToInt64(Swap(data), 0);
        }

        /// <summary>
        /// Reads a 64-bit unsigned value from the underlying 
        /// MemoryStream.
        /// </summary>
        public ulong ParseUInt64()
        {
            byte[] data = _reader.ReadBytes(8);
            return BitConverter.ToUInt64(Swap(data), 0);
        }

        /// <summary>
        /// Reads a float value from the underlying 
        /// MemoryStream.
        /// </summary>
        public float ParseFloat()
        {
            byte[] data = _reader.ReadBytes(4);
            return BitConverter.ToSingle(Swap(data), 0);
        }

        /// <summary>
        /// Reads a double value from the underlying 
        /// MemoryStream.
        /// </summary>
        public double ParseDouble()
        {
            byte[] data = _reader.ReadBytes(8);
            return BitConverter.ToDouble(Swap(data), 0);
        }

        /// <summary>
        /// Parses a variable length signed 32-bit value
        /// from the underlying MemoryStream.
        /// </summary>
        public Int32 ParseVarInt32()
        {
            UInt32 s = ParseVarUInt32();
            bool invert = (s & 1) == 1;
            s >>= 1;

            if (invert)
            {
                s = ~s;
            }

            return (Int32)s;
        }

        /// <summary>
        /// Parses a variable length unsigned 32-bit value
        /// from the underlying MemoryStream.
        /// </summary>
        public UInt32 ParseVarUInt32()
        {
            uint data = 0u;
            int shift = 0;
            for (int loop = 0; loop < 5; loop++)
            {
                byte curChar = _reader.ReadByte();
                data |= (((uint)curChar & 0x7F) << shift);
                if ((curChar & 128) == 0)
                {
                    return data;
                }
                shift += 7;
            }

            throw new Exception("Buffer overrun!");
        }

        /// <summary>
        /// Parses a variable length signed 64-bit value
        /// from the underlying MemoryStream.
        /// </summary>
        public Int64 ParseVarInt64()
        {
            UInt64 s = ParseVarUInt64();
            bool invert = (s & 1) == 1;
            s >>= 1;

            if (invert)
            {
                s = ~s;
            }

            return (Int64)s;
        }

        /// <summary>
        /// Parses a variable length unsigned 64-bit value
        /// from the underlying MemoryStream.
        /// </summary>
        public UInt64 ParseVarUInt64()
        {
            ulong data = 0u;
            int shift = 0;
            for (int loop = 0; loop < 10; loop++)
            {
                byte curChar = _reader.ReadByte();
                data |= (((ulong)curChar & 0x7F) << shift);
                if ((curChar & 128) == 0)
                {
                    return data;
                }
                shift += 7;
            }

            throw new Exception("Buffer overrun!");
        }

        /// <summary>
        /// Parses a variable length prefixed string from the underlying MemoryStream.
        /// </summary>
        public string ParseVarString()
        {
            return _reader.ReadString();
        }

        /// <summary>
        /// Parses a variable length prefixed block of bytes from the underlying MemoryStream.
        /// </summary>
        public byte[] ParseVarBlock()
        {
            UInt32 blockLength = ParseVarUInt32();
            return _reader.ReadBytes((int)blockLength);
        }

        /// <summary>
        /// Reverses the byte order of 2, 4 or 8 byte arrays on big-endian platforms.
        /// </summary>
        private static byte[] Swap(byte[] bytes)
        {
            if (BitConverter.IsLittleEndian)
            {
                return bytes;
            }
            else
            {
                byte[] revbytes = new byte[bytes.Length];

                switch (bytes.Length)
                {
                    case 8:
                        revbytes[0] = bytes[7];
                        revbytes[1] = bytes[6];
                        revbytes[2] = bytes[5];
                        revbytes[3] = bytes[4];
                        revbytes[4] = bytes[3];
                        revbytes[5] = bytes[2];
                        revbytes[6] = bytes[1];
                        revbytes[7] = bytes[0];
                        return revbytes;
                    case 4:
                        revbytes[0] = bytes[3];
                        revbytes[1] = bytes[2];
                        revbytes[2] = bytes[1];
                        revbytes[3] = bytes[0];
                        return revbytes;
                    case 2:
                        revbytes[0] = bytes[1];
                        revbytes[1] = bytes[0];
                        return revbytes;
                }
            }

            return bytes;
        }

        /// <summary>
        /// Enlarges the buffer by an additional amount.
        /// </summary>
        private void EnlargeBuffer(int bytes)
        {
            while (_data.Capacity < (_data.Position + bytes))
            {
                _data.Capacity += 512;
            }
        }
    }
}
