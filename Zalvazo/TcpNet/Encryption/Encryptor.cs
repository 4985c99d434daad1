using System;
using System.Security.Cryptography;
using Zalvazo.TcpNet;
using UnityEngine;

namespace Zalvazo.TcpNet.Encryption
{
	/*
	Uses salsa20 with 8 rounds to encrypt data. IV must be pre-sent. There is zero IV buffer. Send 2 initialization
	vectors at startup. 1 "in" and 1 "out".
	 */
	public class Encryptor
	{
		private SalsaEncryptorStream _encryptorIn;
		private SalsaEncryptorStream _encryptorOut;
		private bool _initialized;

		private Encryptor() { }

		/// <summary>
		/// Static method for creating an instance of an Encryptor. This allows the ability to inject new Salsa instances.
		/// </summary>
		/// <param name="encryptorIn"></param>
		/// <param name="encryptorOut"></param>
		/// <returns></returns>
		public static Encryptor CreateEncryptor(SalsaEncryptorStream encryptorIn, SalsaEncryptorStream encryptorOut)
		{
			return new Encryptor
			{
				_encryptorIn = encryptorIn,
				_encryptorOut = encryptorOut
			};
		}

		public bool SetInitializationVectors(byte[] ivBufferIn, byte[] ivBufferOut)
		{
			//we have to prep the streams with their initialization vectors prior to generating actual keys.
			//once the keys are needed, there is no point in allowing sending/receiveing of iv data again.
			if (!_encryptorIn.SetInitializationVector(ivBufferIn))
			{
				return false;
			}
			if (!_encryptorOut.SetInitializationVector(ivBufferOut))
			{
				return false;
			}

			return true;
		}


		public bool SetKeys(byte[] pInKey, byte[] pOutKey)
		{
			if (!_encryptorIn.SetKey(pInKey) || !_encryptorOut.SetKey(pOutKey))
			{
				return false;
			}


			//mark as initialized once both streams have their key and iv data
			if (_encryptorIn.HasKeyBuffer() && _encryptorIn.HasIVBuffer() &&
			   _encryptorOut.HasKeyBuffer() && _encryptorOut.HasIVBuffer())
			{
				_initialized = true;
			}


			return true;
		}

		public byte[] Encrypt(byte[] plaintextBytes, int length)
		{
			if (!_initialized)
			{
				return null;
			}

			
			return _encryptorOut.Transform(plaintextBytes, length);
		}

		public byte[] Decrypt(byte[] encryptedBytes, int length)
		{
			if (!_initialized)
			{
				return null;
			}

			return _encryptorIn.Transform(encryptedBytes, length);
		}

		
	}



	public class SalsaEncryptorStream
	{
		public const int SALSA_SYMMETRIC_KEY_BYTES = 32;
		public const int SALSA_IV_BYTES = 8;


		private bool _haveKeyBuffer = false;
		private bool _haveIVBuffer = false;

		private Salsa20 _salsa20 = new Salsa20();

		private byte[] _keyBuffer = new byte[SALSA_SYMMETRIC_KEY_BYTES];
		private byte[] _ivBuffer = new byte[SALSA_IV_BYTES];


		public SalsaEncryptorStream()
		{

		}

		public bool SetKey(byte[] keyData)
		{
			//if we already have the key, get off our high horse
			if (_haveKeyBuffer)
			{
				return false;
			}
			//ensure the key is of the correct length
			if (keyData.Length != SalsaEncryptorStream.SALSA_SYMMETRIC_KEY_BYTES)
			{
				return false;
			}

			Array.Copy(keyData, _keyBuffer, SalsaEncryptorStream.SALSA_SYMMETRIC_KEY_BYTES);
			_haveKeyBuffer = true;
			if(_haveKeyBuffer && _haveIVBuffer)
			{
				InitTransforms();
			}
			return true;
		}

		public bool SetInitializationVector(byte[] ivBuffer)
		{
			if (_haveIVBuffer)
			{
				return false;
			}
			if (ivBuffer.Length != SalsaEncryptorStream.SALSA_IV_BYTES)
			{
				return false;
			}
			Array.Copy(ivBuffer, _ivBuffer, SalsaEncryptorStream.SALSA_IV_BYTES);
			_haveIVBuffer = true;

			if (_haveKeyBuffer && _haveIVBuffer)
			{
				InitTransforms();
			}
			return true;
		}

		protected void InitTransforms()
		{
			_salsa20.SetKey(_keyBuffer, _ivBuffer);
		}

		public byte[] Transform(byte[] inputBytes, int length)
		{
			return _salsa20.Transform(inputBytes, length);
		}

		public bool HasKeyBuffer()
		{
			return _haveKeyBuffer;
		}

		public bool HasIVBuffer()
		{
			return _haveIVBuffer;
		}


	}
}
