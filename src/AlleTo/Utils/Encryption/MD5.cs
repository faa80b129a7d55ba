using System;
using System.Text;

namespace AlleTo.Utils.Encryption {
    /// <summary>
    /// Managed MD5 (RFC 1321) that needs no platform crypto. ComputeHash hashes the UTF-8 bytes of
    /// its input and returns the digest as a hex string, two uppercase digits per byte like
    /// ConversionUtils; "abc" gives "900150983CD24FB0D6963F7D28E17F72".
    /// </summary>
    public class MD5 {

        private static readonly int[] Shifts = {
            7, 12, 17, 22, 7, 12, 17, 22, 7, 12, 17, 22, 7, 12, 17, 22,
            5, 9, 14, 20, 5, 9, 14, 20, 5, 9, 14, 20, 5, 9, 14, 20,
            4, 11, 16, 23, 4, 11, 16, 23, 4, 11, 16, 23, 4, 11, 16, 23,
            6, 10, 15, 21, 6, 10, 15, 21, 6, 10, 15, 21, 6, 10, 15, 21
        };

        private static readonly uint[] Sines = BuildSines();

        ///<summary>Hashes the UTF-8 bytes of a string.</summary>
        ///<param name="input">String to hash.</param>
        public string ComputeHash(string input) {
            return ConversionUtils.ToByteString(ComputeHash(Encoding.UTF8.GetBytes(input)), "");
        }

        ///<summary>Returns the 16-byte digest of the data.</summary>
        ///<param name="data">Bytes to hash.</param>
        private static byte[] ComputeHash(byte[] data) {
            // Padding: a 1 bit, zeros up to 56 mod 64 bytes, then the bit length, little-endian.
            int paddedLength = ((data.Length + 8) / 64 + 1) * 64;
            byte[] message = new byte[paddedLength];
            Array.Copy(data, message, data.Length);
            message[data.Length] = 0x80;
            ulong bitLength = (ulong)data.Length * 8;
            for (int i = 0; i < 8; i++) {
                message[paddedLength - 8 + i] = (byte)(bitLength >> (8 * i));
            }

            uint a0 = 0x67452301, b0 = 0xefcdab89, c0 = 0x98badcfe, d0 = 0x10325476;
            uint[] words = new uint[16];

            for (int chunk = 0; chunk < paddedLength; chunk += 64) {
                for (int i = 0; i < 16; i++) {
                    int j = chunk + i * 4;
                    words[i] = (uint)(message[j] | message[j + 1] << 8 | message[j + 2] << 16 | message[j + 3] << 24);
                }

                uint a = a0, b = b0, c = c0, d = d0;
                for (int i = 0; i < 64; i++) {
                    uint f;
                    int g;
                    if (i < 16) {
                        f = (b & c) | (~b & d);
                        g = i;
                    } else if (i < 32) {
                        f = (d & b) | (~d & c);
                        g = (5 * i + 1) % 16;
                    } else if (i < 48) {
                        f = b ^ c ^ d;
                        g = (3 * i + 5) % 16;
                    } else {
                        f = c ^ (b | ~d);
                        g = (7 * i) % 16;
                    }

                    f = f + a + Sines[i] + words[g];
                    a = d;
                    d = c;
                    c = b;
                    b = b + ((f << Shifts[i]) | (f >> (32 - Shifts[i])));
                }

                a0 += a;
                b0 += b;
                c0 += c;
                d0 += d;
            }

            byte[] digest = new byte[16];
            uint[] state = { a0, b0, c0, d0 };
            for (int i = 0; i < 16; i++) {
                digest[i] = (byte)(state[i / 4] >> (8 * (i % 4)));
            }
            return digest;
        }

        /// <summary>
        /// The round constants: floor(abs(sin(i + 1)) * 2^32).
        /// </summary>
        private static uint[] BuildSines() {
            uint[] sines = new uint[64];
            for (int i = 0; i < 64; i++) {
                sines[i] = (uint)(long)Math.Floor(Math.Abs(Math.Sin(i + 1)) * 4294967296.0);
            }
            return sines;
        }
    }
}
