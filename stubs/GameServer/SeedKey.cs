// Stands in for the game's server: the private half of the client's RSA key, which opens the
// 21-byte seed the client seals at the start of each connection (Connection.SendEncryptStart).
using System;
using System.Globalization;
using System.Numerics;

namespace GameServer
{
    static class SeedKey
    {
        // The client's 256-bit modulus (e = 17) is the product of two 128-bit primes. They were
        // found by factoring the modulus with Debian's pari-gp (`default(parisizemax, 2*10^9);
        // factor(0xa930...7e55)`, about two minutes); d = 17^-1 mod (p-1)(q-1), also from gp.
        static readonly BigInteger P = BigInteger.Parse("260969850860639715774104701137822035099", CultureInfo.InvariantCulture);
        static readonly BigInteger Q = BigInteger.Parse("293236967585145386174531480390111958991", CultureInfo.InvariantCulture);
        static readonly BigInteger D = BigInteger.Parse("67522947968401441848617146591375896888544162819852333115744224530061161733253", CultureInfo.InvariantCulture);
        static readonly BigInteger N = P * Q;

        /// <summary>Opens a PKCS#1 v1.5 block (00 02 padding 00 message) sealed with the client's key.</summary>
        public static byte[] Open(byte[] sealedBlock)
        {
            BigInteger c = new BigInteger(sealedBlock, isUnsigned: true, isBigEndian: true);
            byte[] m = BigInteger.ModPow(c, D, N).ToByteArray(isUnsigned: true, isBigEndian: true);
            // The leading 00 is dropped by ToByteArray, so the block starts at the 02.
            if (m.Length < 3 || m[0] != 2)
                throw new InvalidOperationException("bad seed block");
            int sep = Array.IndexOf(m, (byte)0, 1);
            if (sep < 0)
                throw new InvalidOperationException("bad seed block");
            byte[] seed = new byte[m.Length - sep - 1];
            Buffer.BlockCopy(m, sep + 1, seed, 0, seed.Length);
            return seed;
        }
    }
}
