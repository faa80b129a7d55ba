using System.Security.Cryptography;
using System.Collections.Generic;
using System;
using System.Text;

namespace AlleTo.Utils {
    /// <summary>
    /// The string overloads of the hash methods hash the UTF-8 bytes of their input. The string
    /// overload of CalculateFletcher32 instead parses its input as hex.
    /// </summary>
    public class Crypto {

        public static string ToBase64(string data) { return ToBase64(Encoding.UTF8.GetBytes(data)); }
        public static string ToBase64(byte[] data) { return Convert.ToBase64String(data); }
        public static byte[] FromBase64ToBytes(string data) { return Convert.FromBase64String(data); }
        public static string FromBase64ToString(string data) { return Encoding.UTF8.GetString(Convert.FromBase64String(data)); }

        /// <summary>
        /// Returns the XOR as a hex string, not as decoded text.
        /// </summary>
        public static string CalculateXOR(string data, string key) { return ConversionUtils.ToByteString(CalculateXOR(Encoding.UTF8.GetBytes(data), Encoding.UTF8.GetBytes(key)), ""); }

        /// <summary>
        /// The output has the same length as data. key must be at least as long as data or indexing
        /// throws, and extra key bytes are ignored. Example: 0x0F ^ 0xFF = 0xF0.
        /// </summary>
        public static byte[] CalculateXOR(byte[] data, byte[] key) {
            byte[] result = new byte[data.Length];
            for (int i = 0; i < data.Length; i++) {
                result[i] = (byte)(data[i] ^ key[i]);
            }
            return result;
        }

        ///<summary>Calculate an MD5 hash with the option to use native C# encoding or forced byte usage.</summary>
        ///<param name="input">String to calculate a hash from.</param>
        ///<param name="useMsCoreLib">Use native C# or opensource .NET implementation.</param>
        public static byte[] CalculateMD5(string input, bool useMsCoreLib) {
            if (useMsCoreLib) {
                using (var md5 = MD5.Create()) {
                    byte[] inputBytes = Encoding.UTF8.GetBytes(input);
                    byte[] hashBytes = md5.ComputeHash(inputBytes);
                    return hashBytes;
                }
            } else {
                AlleTo.Utils.Encryption.MD5 md5 = new AlleTo.Utils.Encryption.MD5();
                // In this branch the string returned by ComputeHash is parsed as hex into bytes.
                return ConversionUtils.ToByteFromByteString(md5.ComputeHash(input));
            }
        }

        ///<summary>Calculate an SHA1 hash.</summary>
        ///<param name="input">String to calculate a hash from.</param>
        public static byte[] CalculateSHA1(string input) { using (var sha1 = System.Security.Cryptography.SHA1.Create()) { return sha1.ComputeHash(Encoding.UTF8.GetBytes(input)); } }

        ///<summary>Calculate an SHA256 hash.</summary>
        ///<param name="input">String to calculate a hash from.</param>
        public static byte[] CalculateSHA256(string input) { using (var sha256Hash = SHA256.Create()) { return sha256Hash.ComputeHash(Encoding.UTF8.GetBytes(input)); } }

        ///<summary>Calculate an SHA384 hash.</summary>
        ///<param name="input">String to calculate a hash from.</param>
        public static byte[] CalculateSHA384(string input) { using (var sha384Hash = SHA384.Create()) { return sha384Hash.ComputeHash(Encoding.UTF8.GetBytes(input)); } }

        ///<summary>Calculate an SHA512 hash.</summary>
        ///<param name="input">String to calculate a hash from.</param>
        public static byte[] CalculateSHA512(string input) { using (var sha512Hash = SHA512.Create()) { return sha512Hash.ComputeHash(Encoding.UTF8.GetBytes(input)); } }

        ///<summary>Calculates a 16 bit CRC from a byte array.</summary>
        ///<param name="data">Byte array based data to calculate a CRC for.</param>
        public static ushort CalculateCRC16(byte[] data) {
            // Byte-wise form of the CRC-16 with polynomial 0x1021, start value 0xFFFF and no final
            // XOR. Empty input returns 0xFFFF.
            ushort crc = 0xffff;
            for (int idx = 0; idx < data.Length; ++idx) {
                // Shifts promote to int, so each ushort cast drops the bits that the byte swap and
                // later shifts push above bit 15.
                crc = (ushort)(((crc >> 8) | (crc << 8)));
                crc ^= data[idx];
                crc ^= (ushort)((crc & 0xFF) >> 4);
                crc ^= (ushort)((crc << 8) << 4);
                crc ^= (ushort)(((crc & 0xFF) << 4) << 1);
            } return crc;
        }
        public static uint CalculateFletcher32(string input) { return CalculateFletcher32(ConversionUtils.ToByteFromByteString(input)); }
        public static uint CalculateFletcher32(byte[] input) {
            uint sum1 = 0xffff, sum2 = 0xffff;
            // Odd-length input gets one extra word, holding the trailing byte alone as a value
            // from 0 to 255.
            uint len = (uint)((input.Length + 1) / 2);
            int index = 0;
            List<ushort> data16 = new List<ushort>();
            // Words are read through ToUInt16, so their byte order is the host's.
            for (int x = 0; x < input.Length; x += 2) { data16.Add(x + 1 < input.Length ? ConversionUtils.ToUInt16(input, x) : (ushort)input[x]); }

            while (len > 0) {
                // Blocks of at most 359 words keep sum2 within 32 bits before each fold. Empty
                // input skips the loop and returns 0xFFFFFFFF.
                uint tlen = (len > 359 ? 359 : len);
                len -= tlen;
                do {
                    sum2 += sum1 += data16[index++];
                } while ((--tlen) > 0);
                sum1 = (sum1 & 0xffff) + (sum1 >> 16);
                sum2 = (sum2 & 0xffff) + (sum2 >> 16);
            }
            /* Second modular reduction, needed to get down to 16 bits */
            sum1 = (sum1 & 0xffff) + (sum1 >> 16);
            sum2 = (sum2 & 0xffff) + (sum2 >> 16);
            return (sum2 << 16 | sum1);
        }

        ///<summary>Generates a random byte array.</summary>
        ///<param name="length">Bytes to generate.</param>
        public static byte[] Random(int length) {
            // A length of 0 gives an empty array; a negative length throws.
            byte[] randomBytes = new byte[length];
            RNGCryptoServiceProvider rng = new RNGCryptoServiceProvider();
            rng.GetBytes(randomBytes);
            return randomBytes;
        }

        ///<summary>Performs the AES cryptographic standard on the given data, and encrypts it.</summary>
        ///<param name="data">Data to encrypt.</param>
        ///<param name="key">key to use in the process.</param>
        ///<param name="IV">Initialization Vector/ secondary security key.</param>
        ///<param name="mode">Mode of which emthod to be use, like cipher or CBC.</param>
        ///<param name="padding">Parameter to determine how the buffer will be handled when undersized.</param>
        ///<param name="keySize">Size of the key to use in the process.</param>
        ///<param name="blockSize">Size of the blocks to use to divide the data.</param>
        public static byte[] AES(byte[] data, byte[] key, byte[] IV, CipherMode mode, PaddingMode padding = PaddingMode.None, int keySize = 128, int blockSize = 128) {
            // The initializer sets members in order. KeySize must come before Key and BlockSize
            // before IV, because setting a size discards the key or IV already held. key must be
            // keySize / 8 bytes long.
            using (var aes = new AesManaged {
                KeySize = keySize,
                Key = key,
                BlockSize = blockSize,
                Mode = mode,
                Padding = padding,
                IV = IV
            }) {
                // With PaddingMode.None, the data length must be a multiple of blockSize / 8 (16
                // bytes at 128) or the transform throws. The whole ciphertext is returned
                // byte-reversed, so a reader must flip it back before decrypting.
                return ConversionUtils.FlipBytes(aes.CreateEncryptor(aes.Key, aes.IV).TransformFinalBlock(data, 0, data.Length));
            };
        }
    }
}
