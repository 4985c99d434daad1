/*
 * Salsa20 with 8 rounds that XORs caller data in place with a keystream. SetKey loads a 32-byte
 * key and 8-byte IV into a 16-word state kept in a permuted layout. Transform then reads the
 * 64-byte keystream block, regenerating it and advancing the block counter whenever it runs out.
 * The keystream position carries over between Transform calls, so both ends must pass the same
 * bytes in the same order.
 */
using System;

namespace Zalvazo.TcpNet.Encryption
{
	public class Salsa20
	{
		/// <summary>
		/// The distance in bytes from the beginning of the readable region in
		/// the current buffer
		/// </summary>
		private int m_bufferReadPosition;

		/// <summary>
		/// The number of rounds to run.
		/// </summary>
		private int m_rounds;

		/// <summary>
		/// The current 512-bit (64-byte) Salsa20 state.
		/// </summary>
		private uint[] m_state = new uint[16];

		/// <summary>
		/// A 512-bit (64-byte) buffer that contains the next buffered block to
		/// be returned to callers.
		/// </summary>
		private byte[] m_currentBuffer = new byte[64];


        
        public Salsa20()
        {
            
        }

		/// <summary>
		/// Loading the key resets the read position to 64, so the next Transform starts from a
		/// fresh block built with this key and a zero counter.
		/// </summary>
		public void SetKey(byte[] keyBuffer, byte[] ivBuffer )
		{
			CipherSetKey(keyBuffer);
			CipherResynchronize(ivBuffer);
		}

		/// <summary>
		/// Returns the same array it was given. With 4 unread keystream bytes and length 10, the
		/// first pass XORs 4 bytes, the buffer is regenerated, and the second pass XORs the
		/// remaining 6.
		/// </summary>
		public byte[] Transform(byte[] data, int length)
		{
			int n = 0;
			while (n < length)
			{
				if (m_bufferReadPosition >= m_currentBuffer.Length) //we don't have any bytes in the current buffer so let's make some...
					GenerateNextSalsaBuffer();

				int count = Math.Min(length - n, 64 - m_bufferReadPosition);

				while (count-- > 0)
					data[n++] ^= m_currentBuffer[m_bufferReadPosition++];
			}
			return data;
		}

		/// <summary>
		/// Reads four bytes in the machine's byte order and moves offset past them, so repeated
		/// calls walk the buffer.
		/// </summary>
		protected void GetBlock(byte[] dataBlock, ref int offset, ref uint x)
		{
			x = BitConverter.ToUInt32(dataBlock, offset);
			offset += 4;
		}

		protected void CipherSetKey(byte[] keyBuffer)
		{
			m_rounds = 8;
			int y = 0;
			// Key words fill the state slots in this permuted order, and GenerateNextSalsaBuffer
			// writes its output using the same layout.
			GetBlock(keyBuffer, ref y, ref m_state[13]);
			GetBlock(keyBuffer, ref y, ref m_state[10]);
			GetBlock(keyBuffer, ref y, ref m_state[7]);
			GetBlock(keyBuffer, ref y, ref m_state[4]);
			GetBlock(keyBuffer, ref y, ref m_state[15]);
			GetBlock(keyBuffer, ref y, ref m_state[12]);
			GetBlock(keyBuffer, ref y, ref m_state[9]);
			GetBlock(keyBuffer, ref y, ref m_state[6]);
			m_state[0] = 1634760805u;
			// The values in slots 1 and 2 depend on whether the key is 16 bytes long. A 32-byte
			// key selects the second value of each.
			m_state[1] = (keyBuffer.Length == 16 ? 824206446u : 857760878u);
			m_state[2] = (keyBuffer.Length == 16 ? 2036477238u : 2036477234u);
			m_state[3] = 1797285236u;
			// Marks the buffer as used up, so no keystream left over from an earlier key is
			// reused.
			m_bufferReadPosition = 64;
		}


		protected void CipherResynchronize(byte[] ivBuffer)
		{
			int y = 0;
			// IV words fill slots 14 and 11. Slots 8 and 5 are the low and high halves of the
			// block counter, both reset to zero.
			GetBlock(ivBuffer, ref y, ref m_state[14]);
			GetBlock(ivBuffer, ref y, ref m_state[11]);
			m_state[8] = 0;
			m_state[5] = 0;
		}

		protected void GenerateNextSalsaBuffer()
		{
			uint[] x = new uint[16];
			for (int i = 0; i < 16; ++i)
			{
				x[i] = m_state[i];
			}
			// Each pass runs a column round and then a row round, so m_rounds of 8 gives 4 passes.
			for (int i = m_rounds; i > 0; i -= 2)
			{
				QuarterRound(ref x[0], ref x[4], ref x[8], ref x[12]);
				QuarterRound(ref x[1], ref x[5], ref x[9], ref x[13]);
				QuarterRound(ref x[2], ref x[6], ref x[10], ref x[14]);
				QuarterRound(ref x[3], ref x[7], ref x[11], ref x[15]);
				QuarterRound(ref x[0], ref x[13], ref x[10], ref x[7]);
				QuarterRound(ref x[1], ref x[14], ref x[11], ref x[4]);
				QuarterRound(ref x[2], ref x[15], ref x[8], ref x[5]);
				QuarterRound(ref x[3], ref x[12], ref x[9], ref x[6]);
			}

			// Adds the starting state back to each mixed word and writes each sum's four bytes
			// into the buffer.
			Buffer.BlockCopy(BitConverter.GetBytes((x[0] + m_state[0])), 0, m_currentBuffer, 0, 4);
			Buffer.BlockCopy(BitConverter.GetBytes((x[13] + m_state[13])), 0, m_currentBuffer, 4, 4);
			Buffer.BlockCopy(BitConverter.GetBytes((x[10] + m_state[10])), 0, m_currentBuffer, 8, 4);
			Buffer.BlockCopy(BitConverter.GetBytes((x[7] + m_state[7])), 0, m_currentBuffer, 12, 4);
			Buffer.BlockCopy(BitConverter.GetBytes((x[4] + m_state[4])), 0, m_currentBuffer, 16, 4);
			Buffer.BlockCopy(BitConverter.GetBytes((x[1] + m_state[1])), 0, m_currentBuffer, 20, 4);
			Buffer.BlockCopy(BitConverter.GetBytes((x[14] + m_state[14])), 0, m_currentBuffer, 24, 4);
			Buffer.BlockCopy(BitConverter.GetBytes((x[11] + m_state[11])), 0, m_currentBuffer, 28, 4);
			Buffer.BlockCopy(BitConverter.GetBytes((x[8] + m_state[8])), 0, m_currentBuffer, 32, 4);
			Buffer.BlockCopy(BitConverter.GetBytes((x[5] + m_state[5])), 0, m_currentBuffer, 36, 4);
			Buffer.BlockCopy(BitConverter.GetBytes((x[2] + m_state[2])), 0, m_currentBuffer, 40, 4);
			Buffer.BlockCopy(BitConverter.GetBytes((x[15] + m_state[15])), 0, m_currentBuffer, 44, 4);
			Buffer.BlockCopy(BitConverter.GetBytes((x[12] + m_state[12])), 0, m_currentBuffer, 48, 4);
			Buffer.BlockCopy(BitConverter.GetBytes((x[9] + m_state[9])), 0, m_currentBuffer, 52, 4);
			Buffer.BlockCopy(BitConverter.GetBytes((x[6] + m_state[6])), 0, m_currentBuffer, 56, 4);
			Buffer.BlockCopy(BitConverter.GetBytes((x[3] + m_state[3])), 0, m_currentBuffer, 60, 4);

			// Slots 8 and 5 form a 64-bit counter. When the low word wraps from 4294967295 to 0,
			// the high word is incremented.
			if ((m_state[8] += 1) == 0)
				m_state[5]++;

			m_bufferReadPosition = 0;
		}

		private uint RotlFixed(uint x, uint y) { return (x << (int)y) | (x >> (32 - (int)y)); }

		/// <summary>
		/// Implements the salsa20 quarter round.
		/// </summary>
		private void QuarterRound(ref uint a, ref uint b, ref uint c, ref uint d)
		{
			// Each step uses the value updated by the step before it, so the order of these lines
			// matters.
			b = b ^ RotlFixed(a + d, 7);
			c = c ^ RotlFixed(b + a, 9);
			d = d ^ RotlFixed(c + b, 13);
			a = a ^ RotlFixed(d + c, 18);
		}


	}
}
