// Stands in for the game's server: message bodies through the client's precompiled model
// (dkserializer), and gzip where the client unpacks it.
using System.IO;
using System.IO.Compression;
using Zalvazo.TcpNet;

namespace GameServer
{
    static class Wire
    {
        static readonly dkserializer s_model = new dkserializer();
        static readonly object s_lock = new object();

        public static byte[] Pack(object message)
        {
            using (MemoryStream ms = new MemoryStream())
            {
                lock (s_lock)
                    s_model.Serialize(ms, message);
                return ms.ToArray();
            }
        }

        /// <summary>Reads a client body; CombatEnd may come gzipped (1F 8B), the rest plain.</summary>
        public static T Unpack<T>(Message msg) where T : class
        {
            byte[] body = new byte[msg.Length];
            System.Buffer.BlockCopy(msg.Buffer, 0, body, 0, body.Length);
            if (body.Length >= 2 && body[0] == 0x1F && body[1] == 0x8B)
                body = Gunzip(body);
            using (MemoryStream ms = new MemoryStream(body))
            {
                lock (s_lock)
                    return (T)s_model.Deserialize(ms, null, typeof(T));
            }
        }

        /// <summary>Deterministic for the same input (no time stamp in the header), so a data set
        /// packed again after a restart hashes the same.</summary>
        public static byte[] Gzip(byte[] data)
        {
            using (MemoryStream ms = new MemoryStream())
            {
                using (GZipStream gz = new GZipStream(ms, CompressionLevel.Optimal, true))
                    gz.Write(data, 0, data.Length);
                return ms.ToArray();
            }
        }

        public static byte[] Gunzip(byte[] data)
        {
            using (GZipStream gz = new GZipStream(new MemoryStream(data), CompressionMode.Decompress))
            using (MemoryStream ms = new MemoryStream())
            {
                gz.CopyTo(ms);
                return ms.ToArray();
            }
        }
    }
}
