// Stands in for the game's server: the hash the client keeps of its cached full data set
// (DkUtil.JenkinsHash over the raw FullDataSetResponse body, sent back as have_data_hash), so the
// server can tell a current cache from a stale one. Bob Jenkins' lookup3 mix with both seeds 0,
// result (c << 32) + b, the client's variant.
namespace GameServer
{
    static class CacheHash
    {
        static uint Rot(uint x, int k) { return (x << k) | (x >> (32 - k)); }

        public static ulong Of(byte[] data)
        {
            uint length = (uint)data.Length;
            uint a, b, c;
            a = b = c = 0xdeadbeef + length;
            int i = 0;
            while (length > 12)
            {
                a += (uint)(data[i] | data[i + 1] << 8 | data[i + 2] << 16 | data[i + 3] << 24);
                b += (uint)(data[i + 4] | data[i + 5] << 8 | data[i + 6] << 16 | data[i + 7] << 24);
                c += (uint)(data[i + 8] | data[i + 9] << 8 | data[i + 10] << 16 | data[i + 11] << 24);
                a -= c; a ^= Rot(c, 4); c += b;
                b -= a; b ^= Rot(a, 6); a += c;
                c -= b; c ^= Rot(b, 8); b += a;
                a -= c; a ^= Rot(c, 16); c += b;
                b -= a; b ^= Rot(a, 19); a += c;
                c -= b; c ^= Rot(b, 4); b += a;
                i += 12;
                length -= 12;
            }
            if (length == 0)
                return ((ulong)c << 32) + b;

            // The last 1..12 bytes, little-endian into a, b, c.
            for (int k = 0; k < length; ++k)
            {
                uint v = (uint)data[i + k] << (8 * (k % 4));
                if (k < 4) a += v; else if (k < 8) b += v; else c += v;
            }
            c ^= b; c -= Rot(b, 14);
            a ^= c; a -= Rot(c, 11);
            b ^= a; b -= Rot(a, 25);
            c ^= b; c -= Rot(b, 16);
            a ^= c; a -= Rot(c, 4);
            b ^= a; b -= Rot(a, 14);
            c ^= b; c -= Rot(b, 24);
            return ((ulong)c << 32) + b;
        }
    }
}
