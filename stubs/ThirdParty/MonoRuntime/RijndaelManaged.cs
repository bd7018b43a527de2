// Stand-in for the RijndaelManaged of Unity's Mono runtime. Mono's takes 256-bit blocks, which the .NET runtime's
// does not (it throws for any block but 128), and AesCryptGraphy.encryptRJ256/DecryptRJ256 (the save files) use them.
// Being in the global namespace of Assembly-CSharp, it is found before System.Security.Cryptography.RijndaelManaged.
// The cipher itself is BouncyCastle's RijndaelEngine; CBC/ECB and Zeros/PKCS7 padding as Mono does them.
using System;
using System.Security.Cryptography;
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.Crypto.Engines;
using Org.BouncyCastle.Crypto.Modes;
using Org.BouncyCastle.Crypto.Parameters;

public sealed class RijndaelManaged : SymmetricAlgorithm
{
	public RijndaelManaged()
	{
		LegalBlockSizesValue = new[] { new KeySizes(128, 256, 64) };
		LegalKeySizesValue = new[] { new KeySizes(128, 256, 64) };
		BlockSizeValue = 128;
		KeySizeValue = 256;
		FeedbackSizeValue = 128;
		ModeValue = CipherMode.CBC;
		PaddingValue = PaddingMode.PKCS7;
	}

	public override ICryptoTransform CreateEncryptor(byte[] rgbKey, byte[] rgbIV)
	{
		return new RijndaelTransform(true, BlockSize, Mode, Padding, rgbKey, rgbIV);
	}

	public override ICryptoTransform CreateDecryptor(byte[] rgbKey, byte[] rgbIV)
	{
		return new RijndaelTransform(false, BlockSize, Mode, Padding, rgbKey, rgbIV);
	}

	public override void GenerateIV()
	{
		IVValue = RandomNumberGenerator.GetBytes(BlockSize / 8);
	}

	public override void GenerateKey()
	{
		KeyValue = RandomNumberGenerator.GetBytes(KeySize / 8);
	}

	private sealed class RijndaelTransform : ICryptoTransform
	{
		private readonly bool encrypting;
		private readonly PaddingMode padding;
		private readonly IBlockCipher cipher;
		private readonly int blockBytes;
		private byte[] heldBack = new byte[0];

		public RijndaelTransform(bool encrypting, int blockSize, CipherMode mode, PaddingMode padding, byte[] key, byte[] iv)
		{
			this.encrypting = encrypting;
			this.padding = padding;
			blockBytes = blockSize / 8;
			IBlockCipher engine = new RijndaelEngine(blockSize);
			ICipherParameters parameters = new KeyParameter(key);
			if (mode == CipherMode.CBC)
			{
				engine = new CbcBlockCipher(engine);
				byte[] blockIv = new byte[blockBytes];
				Array.Copy(iv, blockIv, Math.Min(iv.Length, blockBytes));
				parameters = new ParametersWithIV(parameters, blockIv);
			}
			else if (mode != CipherMode.ECB)
			{
				throw new CryptographicException("Mode not supported: " + mode);
			}
			cipher = engine;
			cipher.Init(encrypting, parameters);
		}

		public int InputBlockSize { get { return blockBytes; } }
		public int OutputBlockSize { get { return blockBytes; } }
		public bool CanTransformMultipleBlocks { get { return true; } }
		public bool CanReuseTransform { get { return false; } }

		public int TransformBlock(byte[] inputBuffer, int inputOffset, int inputCount, byte[] outputBuffer, int outputOffset)
		{
			byte[] input = new byte[heldBack.Length + inputCount];
			Array.Copy(heldBack, input, heldBack.Length);
			Array.Copy(inputBuffer, inputOffset, input, heldBack.Length, inputCount);
			// 復号では最後のブロックをパディング除去のために残す
			int keep = (!encrypting && padding == PaddingMode.PKCS7) ? blockBytes : 0;
			int count = Math.Max(0, input.Length - keep) / blockBytes * blockBytes;
			heldBack = new byte[input.Length - count];
			Array.Copy(input, count, heldBack, 0, heldBack.Length);
			Process(input, count, outputBuffer, outputOffset);
			return count;
		}

		public byte[] TransformFinalBlock(byte[] inputBuffer, int inputOffset, int inputCount)
		{
			byte[] input = new byte[heldBack.Length + inputCount];
			Array.Copy(heldBack, input, heldBack.Length);
			Array.Copy(inputBuffer, inputOffset, input, heldBack.Length, inputCount);
			heldBack = new byte[0];
			if (encrypting)
			{
				int rest = input.Length % blockBytes;
				int padLength = (padding == PaddingMode.PKCS7) ? blockBytes - rest : (rest == 0 ? 0 : blockBytes - rest);
				byte[] padded = new byte[input.Length + padLength];
				Array.Copy(input, padded, input.Length);
				if (padding == PaddingMode.PKCS7)
				{
					for (int i = input.Length; i < padded.Length; i++) padded[i] = (byte)padLength;
				}
				input = padded;
			}
			else if (input.Length % blockBytes != 0)
			{
				throw new CryptographicException("The input data is not a complete block.");
			}
			byte[] output = new byte[input.Length];
			Process(input, input.Length, output, 0);
			if (!encrypting && padding == PaddingMode.PKCS7 && output.Length > 0)
			{
				int padLength = output[output.Length - 1];
				if (padLength < 1 || padLength > blockBytes)
				{
					throw new CryptographicException("Padding is invalid and cannot be removed.");
				}
				Array.Resize(ref output, output.Length - padLength);
			}
			return output;
		}

		private void Process(byte[] input, int count, byte[] output, int outputOffset)
		{
			for (int i = 0; i < count; i += blockBytes)
			{
				cipher.ProcessBlock(input, i, output, outputOffset + i);
			}
		}

		public void Dispose()
		{
		}
	}
}
