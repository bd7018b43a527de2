/*
 * Encrypts and decrypts strings with RijndaelManaged: encryption returns Base64 text and
 * decryption takes Base64 text. Two public pairs fix the settings. The RJ256 pair uses CBC, zero
 * padding and 256-bit key and block sizes, and falls back to the default key and IV when either
 * argument is null. The RJ128 pair uses ECB, PKCS7 and 128-bit sizes with the caller's key. Both
 * pairs go through the private encrypt and decrypt, which turn key, IV and text into UTF-8 bytes,
 * so text can only be read back with the same pair and key that produced it.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;


public class AesCryptGraphy
{
    /// <summary>
    /// 暗号化、復号に使用するキーを返します。
    /// </summary>
    /// <returns></returns>
    public static string getDefauleKey()
    {
        string key = "YOUR_AES_KEY_16B";
        return key;      // 128 / 8
    }

    /// <summary>
    /// 暗号化用　初期化ベクトルを返します。
    /// </summary>
    /// <returns></returns>
    public static string getDefaultInitVector()
    {
        string iv = "YOUR_AES_IV_32_BYTES_PLACEHOLDER";
        return iv;  // blockSize 256 / 8
    }


    /// <summary>
    /// A 256-bit block makes this Rijndael rather than standard AES, which fixes the block at 128
    /// bits, so only Rijndael code with the same settings can read the output. Example: 10 bytes of
    /// UTF-8 text are zero-padded to one 32-byte block, which gives 44 Base64 characters.
    /// </summary>
    public static string encryptRJ256(string prm_text_to_encrypt, string prm_key = null, string prm_iv = null)
    {
        prm_key = prm_key ?? getDefauleKey();
        prm_iv = prm_iv ?? getDefaultInitVector();
        return encrypt(prm_text_to_encrypt, System.Security.Cryptography.CipherMode.CBC, 
                       System.Security.Cryptography.PaddingMode.Zeros, 256, 256, prm_key, prm_iv);
    }

   
    public static string DecryptRJ256(string prm_text_to_decrypt, string prm_key = null, string prm_iv = null)
    {
        prm_key = prm_key ?? getDefauleKey();
        prm_iv = prm_iv ?? getDefaultInitVector();
        return decrypt(prm_text_to_decrypt, System.Security.Cryptography.CipherMode.CBC,
                       System.Security.Cryptography.PaddingMode.Zeros, 256, 256, prm_key, prm_iv);
    }


    /// <summary>
    /// ECB does not use an IV, so the key passed in the IV slot only fills the argument. PKCS7
    /// always adds padding: 10 bytes become 16 and exactly 16 bytes become 32, which is 24 and 44
    /// Base64 characters.
    /// </summary>
    public static string connectParameterEncryptRJ128(string prm_text_to_encrypt, string prm_key)
    {
        return encrypt(prm_text_to_encrypt, System.Security.Cryptography.CipherMode.ECB,
                       System.Security.Cryptography.PaddingMode.PKCS7, 128, 128, prm_key, prm_key);
    }

    /// <summary>
    /// Input that is not valid Base64 throws FormatException, and a wrong key usually shows up as a
    /// CryptographicException when the PKCS7 padding fails its check.
    /// </summary>
    public static string connectParameterDecryptRJ128(string prm_text_to_decrypt ,string prm_key)
    {
        return decrypt(prm_text_to_decrypt, System.Security.Cryptography.CipherMode.ECB, 
                       System.Security.Cryptography.PaddingMode.PKCS7, 128, 128, prm_key, prm_key);
    }


    /// <summary>
    /// RijndaelManaged で暗号化を行う
    /// </summary>
    /// <param name="prm_text_to_encrypt"></param>
    /// <param name="key"></param>
    /// <param name="prm_iv"></param>
    /// <returns></returns>
    private static string encrypt(string prm_text_to_encrypt, CipherMode cMode, PaddingMode pMode, int keySize, int blockSize, string prm_key, string prm_iv)
    {
        string cipherString = prm_text_to_encrypt;
        RijndaelManaged rijndael = new RijndaelManaged();
        rijndael.Padding = pMode;
        rijndael.Mode = cMode;
        // KeySize and BlockSize are set before the transform is created. The key's UTF-8 byte
        // count must be a legal Rijndael key length (16, 24 or 32 bytes), and in CBC the IV's byte
        // count must equal BlockSize / 8, or creating the transform throws.
        rijndael.KeySize = keySize;
        rijndael.BlockSize = blockSize;

        byte[] encrypted, key = new byte[0], toEncrypt, iv = new byte[0];

        ///// UTF7禁止対策
#pragma warning disable 612, 618  // 警告非表示
        key = System.Text.UTF8Encoding.UTF8.GetBytes(prm_key);
        // Lengths are counted in UTF-8 bytes, so a non-ASCII character counts as more than one
        // byte toward the key and IV sizes.
        iv = System.Text.UTF8Encoding.UTF8.GetBytes(prm_iv);
#pragma warning restore 612, 618  // 警告非表示


        ICryptoTransform encryptor = rijndael.CreateEncryptor(key, iv);

        MemoryStream msEncrypt = new MemoryStream();
        CryptoStream csEncrypt = new CryptoStream(msEncrypt, encryptor, CryptoStreamMode.Write);

        ///// UTF7禁止対策
#pragma warning disable 612, 618  // 警告非表示
        toEncrypt = System.Text.UTF8Encoding.UTF8.GetBytes(cipherString);
#pragma warning restore 612, 618  // 警告非表示

        csEncrypt.Write(toEncrypt, 0, toEncrypt.Length);
        // FlushFinalBlock pads and encrypts the last partial block. Without it the tail of the
        // text would stay inside the CryptoStream and never reach msEncrypt.
        csEncrypt.FlushFinalBlock();

        encrypted = msEncrypt.ToArray();

        return (System.Convert.ToBase64String(encrypted));
    }

    /// <summary>
    /// RijndaelManaged で複合を行う
    /// </summary>
    /// <param name="prm_text_to_decrypt"></param>
    /// <param name="key"></param>
    /// <param name="iv"></param>
    /// <returns></returns>
    private static string decrypt(string prm_text_to_decrypt,CipherMode cMode,PaddingMode pMode,int keySize,int blockSize, string prm_key,string prm_iv)
    {
        string cipherString = prm_text_to_decrypt;
        RijndaelManaged rijndael = new RijndaelManaged();
        rijndael.Padding = pMode;
        rijndael.Mode = cMode;
        rijndael.KeySize = keySize;
        rijndael.BlockSize = blockSize;

	    byte[] key = new byte[0], iv = new byte[0];

        ///// UTF7禁止対策
#pragma warning disable 612, 618  // 警告非表示
        key = System.Text.UTF8Encoding.UTF8.GetBytes(prm_key);
        iv = System.Text.UTF8Encoding.UTF8.GetBytes(prm_iv);
#pragma warning restore 612, 618  // 警告非表示

        ICryptoTransform decryptor = rijndael.CreateDecryptor(key, iv);
        // The ciphertext arrives as Base64, the same form that encrypt returns.
        byte[] toEncryptArray = System.Convert.FromBase64String(cipherString);
        byte[] fromEncrypt = new byte[toEncryptArray.Length];

        MemoryStream msDecrypt = new MemoryStream(toEncryptArray);
        CryptoStream csDecrypt = new CryptoStream(msDecrypt, decryptor, CryptoStreamMode.Read);
        MemoryStream msPlain = new MemoryStream();
        // Reading through the CryptoStream decrypts and, for PKCS7, strips the padding; zero
        // padding is left in place as trailing zero bytes.
        csDecrypt.CopyTo(msPlain);
        fromEncrypt = msPlain.ToArray();

        string plainText = System.Text.UTF8Encoding.UTF8.GetString(fromEncrypt);
        if (pMode == PaddingMode.Zeros)
        {
            // Zero padding cannot be told apart from data, so trailing NUL characters are trimmed
            // from the decoded string, and any NULs that ended the original text are lost as well.
            plainText = plainText.TrimEnd('\0');
        }
        return plainText;
    }
}
