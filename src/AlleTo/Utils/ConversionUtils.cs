using System.Collections;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace AlleTo.Utils {
    /// <summary>
    /// Numeric byte conversions use BitConverter, so their byte order is the host's. On a
    /// little-endian host the int 1 becomes 01 00 00 00, with hex string "01000000". Hex strings
    /// carry two uppercase digits per byte and no prefix.
    /// </summary>
    public class ConversionUtils {

        /// <summary>
        /// With 32767, a sample of 1.0 maps to short.MaxValue and -1.0 maps to -32767, so scaling a
        /// sample in [-1, 1] never produces -32768.
        /// </summary>
        public const float FLOAT_SHORT_FACTOR = (float)short.MaxValue;

        ///<summary>Converts a boolean value to a hexadecimal string representation of the byte value that holds the boolean value.</summary>
        ///<param name="value">Boolean value to convert.</param>
        public static string ToByteString(bool value) { return ToByteString(ToByte(value)); }

        ///<summary>Converts a byte value to a hexadecimal string representation.</summary>
        ///<param name="value">Byte value to convert</param>
        public static string ToByteString(byte value) { return value.ToString("X2"); }

        ///<summary>Converts an sbyte value to a hexadecimal string representation.</summary>
        ///<param name="value">SByte value to convert.</param>
        ///<param name="signed">If the SByte conversion should default to a signed or unsigned conversion.</param>
        public static string ToByteString(sbyte value, bool signed) { return ToByte(value, signed).ToString("X2"); }

        ///<summary>Converts a short value to a hexadecimal string representation.</summary>
        ///<param name="value">Short value to convert.</param>
        public static string ToByteString(short value) { return ToByteString(ToByte(value), ""); }

        ///<summary>Converts an ushort value to a hexadecimal string representation.</summary>
        ///<param name="value">UShort value to convert.</param>
        public static string ToByteString(ushort value) { return ToByteString(ToByte(value), ""); }

        ///<summary>Converts an int value to a hexadecimal string representation.</summary>
        ///<param name="value">Int value to convert.</param>
        public static string ToByteString(int value) { return ToByteString(ToByte(value), ""); }

        ///<summary>Converts an uint value to a hexadecimal string representation.</summary>
        ///<param name="value">UInt value to convert.</param>
        public static string ToByteString(uint value) { return ToByteString(ToByte(value), ""); }

        ///<summary>Converts a long value to a hexadecimal string representation.</summary>
        ///<param name="value">Long value to convert.</param>
        public static string ToByteString(long value) { return ToByteString(ToByte(value), ""); }

        ///<summary>Converts an ulong value to a hexadecimal string representation.</summary>
        ///<param name="value">ULong value to convert.</param>
        public static string ToByteString(ulong value) { return ToByteString(ToByte(value), ""); }

        ///<summary>Converts a string to its hexadecimal string representation.</summary>
        ///<param name="value">String to convert.</param>
        public static string ToByteString(string value) { return ToByteString(value.ToCharArray()); }

        ///<summary>Converts a character to a hexadecimal string representation.</summary>
        ///<param name="value">Char to convert.</param>
        public static string ToByteString(char value) { return ToByteString(ToByte(value)); }

        ///<summary>Converts a a char array to a hexadecimal string representation.</summary>
        ///<param name="value">Char array to convert.</param>
        public static string ToByteString(char[] value) { return ToByteString(ToByte(value), ""); }

        ///<summary>Converts a byte array to a hexadecimal string representation.</summary>
        ///<param name="value">Byte array to convert.</param>
        ///<param name="delimiter">Optional string delimiter to apply between each byte for more readable output.</param>
        public static string ToByteString(byte[] value, string delimiter = "") {
            // A null array yields an empty string rather than an exception.
            if (value == null) { return ""; }
            // BitConverter.ToString gives "0A-FF". Its dashes become the delimiter, so a delimiter
            // of " " gives "0A FF".
            return BitConverter.ToString(value).Replace("-", delimiter);
        }

        ///<summary>Converts a BitArray to a byte array.</summary>
        ///<param name="bits">BitArray to convert.</param>
        ///<param name="numberOfBytes">How many bytes will be in the byte array.</param>
        public static byte[] ToByte(BitArray bits, ulong numberOfBytes) {
            // numberOfBytes must cover ceil(bits.Count / 8) bytes or CopyTo throws; 10 bits need 2
            // bytes. Any extra bytes stay zero.
            byte[] ret = new byte[numberOfBytes];
            // Bit 0 of the BitArray lands in the least significant bit of byte 0.
            bits.CopyTo(ret, 0);

            return ret;
        }

        ///<summary>Converts a boolean value to a single byte value.</summary>
        ///<param name="value">Boolean value to convert.</param>
        public static byte ToByte(bool value) { return BitConverter.GetBytes(value)[0]; }

        ///<summary>Converts an sbyte value to a single byte value.</summary>
        ///<param name="value">SByte value to convert.</param>
        ///<param name="signed">If the SByte conversion should default to a signed or unsigned conversion.</param>
        public static byte ToByte(sbyte value, bool signed) {
            // Positive values, and every value when signed is false, keep the plain
            // two's-complement byte.
            if (value > 0 || !signed) { return (byte)value; }

            // Signed non-positive values are stored as sign and magnitude, so -5 becomes 0x85
            // instead of 0xFB. Zero also takes this path and becomes 0x80, which ToInt8 reads back
            // as 0.
            return (byte)~(~-value & 0x7F);
        }

        ///<summary>Converts a short value to an array of 2 bytes.</summary>
        ///<param name="value">Short value to convert.</param>
        public static byte[] ToByte(short value) { return BitConverter.GetBytes(value); }

        ///<summary>Converts a short array to an array of 2 bytes each.</summary>
        ///<param name="value">Short array to convert.</param>
        public static byte[] ToByte(short[] value) {
            // Each short takes two bytes in host order at offset i * 2.
            byte[] output = new byte[value.Length * 2];
            for (int i = 0; i < value.Length; i++) {
                BitConverter.GetBytes(value[i]).CopyTo(output, i * 2);
            }
            return output;
        }

        ///<summary>Converts a ushort value to an array of 2 bytes.</summary>
        ///<param name="value">UShort value to convert.</param>
        public static byte[] ToByte(ushort value) { return BitConverter.GetBytes(value); }

        ///<summary>Converts an int value to an array of 4 bytes.</summary>
        ///<param name="value">Int value to convert.</param>
        public static byte[] ToByte(int value) { return BitConverter.GetBytes(value); }

        ///<summary>Converts an uint value to an array of 4 bytes.</summary>
        ///<param name="value">UInt value to convert.</param>
        public static byte[] ToByte(uint value) { return BitConverter.GetBytes(value); }

        ///<summary>Converts a long value to an array of 8 bytes.</summary>
        ///<param name="value">Long value to convert.</param>
        public static byte[] ToByte(long value) { return BitConverter.GetBytes(value); }

        ///<summary>Converts an ulong value to an array of 8 bytes.</summary>
        ///<param name="value">ULong value to convert.</param>
        public static byte[] ToByte(ulong value) { return BitConverter.GetBytes(value); }

        ///<summary>Converts a character to a single byte value.</summary>
        ///<param name="value">Char value to convert.</param>
        public static byte ToByte(char value) { return BitConverter.GetBytes(value)[0]; }

        ///<summary>Converts a character array to a byte array.</summary>
        ///<param name="value">Char array value to convert.</param>
        public static byte[] ToByte(char[] value) {
            byte[] output = new byte[value.Length];
            for (int i = 0; i < output.Length; i++) {
                output[i] = (byte)value[i];
            }
            return output;
        }

        ///<summary>Converts a hexadecimal string representation to a byte array.</summary>
        ///<param name="value">Hexadecimal string to convert.</param>
        public static byte[] ToByteFromByteString(string value) {
            // Reads two hex digits per byte, in either case. An odd-length string makes the last
            // Substring throw, and null throws on Length. An empty string yields an empty array.
            byte[] output = new byte[value.Length / 2];

            for (int i = 0; i < value.Length; i += 2) {
                string byteString = value.Substring(i, 2);
                // Convert.ToByte with base 16 throws FormatException on any non-hex digit.
                output[i / 2] = Convert.ToByte(byteString, 16);
            }
            return output;
        }

        ///<summary>Converts a string to a byte array using ASCII encoding.</summary>
        ///<param name="value">ASCII string to convert.</param>
        public static byte[] ToByteFromASCII(string value) { return System.Text.Encoding.ASCII.GetBytes(value); }

        ///<summary>Converts a string to a byte array using UTF8 encoding.</summary>
        ///<param name="value">UTF8 string to convert.</param>
        public static byte[] ToByteFromUTF8(string value) { return System.Text.Encoding.UTF8.GetBytes(value); }

        ///<summary>Converts a hexadecimal string representation of a byte (1 byte) value into a boolean value.</summary>
        ///<param name="value">Byte to convert.</param>
        public static bool ToBool(string value) { return ToBool(ToUInt8(value)); }

        ///<summary>Converts a byte value into a boolean value.</summary>
        ///<param name="value">Byte to convert.</param>
        public static bool ToBool(byte value) { return value == 0x01; }

        ///<summary>Converts a hexadecimal string representation of a byte (1 byte) value into an signed byte value.</summary>
        ///<param name="value">Byte to convert.</param>
        ///<param name="signed">If the result should be asigned/unsigned signed byte value.</param>
        public static sbyte ToInt8(string value, bool signed) { return ToInt8(ToUInt8(value), signed); }

        ///<summary>Converts a byte value into an signed byte value.</summary>
        ///<param name="value">Byte to convert.</param>
        ///<param name="signed">If the result should be asigned/unsigned signed byte value.</param>
        public static sbyte ToInt8(byte value, bool signed) {
            // Unsigned mode reinterprets the bits, so 0xFB gives -5.
            if (!signed) {
                return (sbyte)value;
            } else {
                // isNeg is 1 when the top bit is set, else 0.
                int isNeg = (value & 0x80) >> 7;
                // Sign-and-magnitude decoding, the inverse of ToByte(sbyte, true). For 0x85: 0x85
                // ^ 0x7F = 0xFA, plus 1 gives 0xFB, which reads as -5. Bytes below 0x80 pass
                // through unchanged.
                return (sbyte)((value ^ (127 * isNeg)) + isNeg);
            }
        }

        ///<summary>Converts a hexadecimal string representation of a byte (1 byte) value into its byte value.</summary>
        ///<param name="value">Byte to convert.</param>
        public static byte ToUInt8(string value) { return ToUInt8(ToByteFromByteString(value), 0); }

        ///<summary>Converts a byte value into its byte value.</summary>
        ///<param name="value">Byte to convert.</param>
        ///<param name="startIndex">Which index in the byte array is the starting point of the value in the byte array.</param>
        public static byte ToUInt8(byte[] value, int startIndex) { return value[startIndex]; }

        ///<summary>Converts a hexadecimal string representation of an array of bytes (2 byte length) value into its short value.</summary>
        ///<param name="value">2 byte to convert.</param>
        public static short ToInt16(string value) { return ToInt16(ToByteFromByteString(value), 0); }

        ///<summary>Converts an array of bytes (2 byte length) into its short value.</summary>
        ///<param name="value">2 byte to convert.</param>
        ///<param name="startIndex">Which index in the byte array is the starting point of the value in the byte array.</param>
        public static short ToInt16(byte[] value, int startIndex) { return BitConverter.ToInt16(value, startIndex); }

        ///<summary>Converts a hexadecimal string representation of an array of bytes (2 byte length) value into its ushort value.</summary>
        ///<param name="value">2 byte to convert.</param>
        public static ushort ToUInt16(string value) { return ToUInt16(ToByteFromByteString(value), 0); }

        ///<summary>Converts an array of bytes (2 byte length) into its ushort value.</summary>
        ///<param name="value">2 byte to convert.</param>
        ///<param name="startIndex">Which index in the byte array is the starting point of the value in the byte array.</param>
        public static ushort ToUInt16(byte[] value, int startIndex) { return BitConverter.ToUInt16(value, startIndex); }

        ///<summary>Converts a hexadecimal string representation of an array of bytes (4 byte length) value into its int value.</summary>
        ///<param name="value">4 byte to convert.</param>
        public static int ToInt32(string value) { return ToInt32(ToByteFromByteString(value), 0); }

        ///<summary>Converts an array of bytes (4 byte length) into its int value.</summary>
        ///<param name="value">4 byte to convert.</param>
        ///<param name="startIndex">Which index in the byte array is the starting point of the value in the byte array.</param>
        public static int ToInt32(byte[] value, int startIndex) { return BitConverter.ToInt32(value, startIndex); }

        ///<summary>Converts a hexadecimal string representation of an array of bytes (4 byte length) value into its uint value.</summary>
        ///<param name="value">4 byte to convert.</param>
        public static uint ToUInt32(string value) { return ToUInt32(ToByteFromByteString(value), 0); }

        ///<summary>Converts an array of bytes (4 byte length) into its uint value.</summary>
        ///<param name="value">4 byte to convert.</param>
        ///<param name="startIndex">Which index in the byte array is the starting point of the value in the byte array.</param>
        public static uint ToUInt32(byte[] value, int startIndex) { return BitConverter.ToUInt32(value, startIndex); }

        ///<summary>Converts a hexadecimal string representation of an array of bytes (8 byte length) value into its long value.</summary>
        ///<param name="value">8 byte to convert.</param>
        public static long ToInt64(string value) { return ToInt64(ToByteFromByteString(value), 0); }

        ///<summary>Converts an array of bytes (8 byte length) into its long value.</summary>
        ///<param name="value">8 byte to convert.</param>
        ///<param name="startIndex">Which index in the byte array is the starting point of the value in the byte array.</param>
        public static long ToInt64(byte[] value, int startIndex) { return BitConverter.ToInt64(value, startIndex); }

        ///<summary>Converts a hexadecimal string representation of an array of bytes (8 byte length) value into its ulong value.</summary>
        ///<param name="value">8 byte to convert.</param>
        public static ulong ToUInt64(string value) { return ToUInt64(ToByteFromByteString(value), 0); }

        ///<summary>Converts an array of bytes (8 byte length) into its ulong value.</summary>
        ///<param name="value">8 byte to convert.</param>
        ///<param name="startIndex">Which index in the byte array is the starting point of the value in the byte array.</param>
        public static ulong ToUInt64(byte[] value, int startIndex) { return BitConverter.ToUInt64(value, startIndex); }

        ///<summary>Converts a single byte (1 byte) into a BitArray using a hexadecimal string representation of that byte.</summary>
        ///<param name="value">Byte in hex string to convert.</param>
        public static BitArray ToBitsFromByte(string value) { return ToBitsFromByte(ToByteFromByteString(value)[0]); }

        ///<summary>Converts a single byte (1 byte) into a BitArray.</summary>
        ///<param name="value">Byte to convert.</param>
        public static BitArray ToBitsFromByte(byte value) { return new BitArray(new byte[] { value }); }

        ///<summary>Converts an array of bytes into a BitArray using a hexadecimal string representation.</summary>
        ///<param name="value">Bytes in a hexadecimal string.</param>
        public static BitArray ToBitsFromBytes(string value) { return ToBitsFromBytes(ToByteFromByteString(value), 0); }

        ///<summary>Converts an array of bytes into a BitArray.</summary>
        ///<param name="value">Byte Array to convert.</param>
        ///<param name="startIndex">Which index in the byte array is the starting point of the value in the byte array.</param>
        public static BitArray ToBitsFromBytes(byte[] value, int startIndex) {
            // Only a positive startIndex slices; zero or a negative value uses the whole array.
            if (startIndex > 0) {
                return ToBitsFromBytes(ByteArraySlice(value, startIndex), 0);
            } else {
                // BitArray puts bit 0 of byte 0 at index 0, so index 8 is the lowest bit of the
                // second byte.
                return new BitArray(value);
            }
        }

        ///<summary>Converts a string representation of a byte to a character.</summary>
        ///<param name="value">ASCII string representation of a byte, to convert.</param>
        public static char ToChar(string value) { return ToChar(ToByteFromByteString(value)[0]); }

        ///<summary>Converts a byte to a char value.</summary>
        ///<param name="value">Byte to convert.</param>
        public static char ToChar(byte value) { return (char)value; }

        ///<summary>Converts an ASCII encoded string representation of a byte into a regular string.</summary>
        ///<param name="value">ASCII string to convert.</param>
        public static string ToASCII(string value) { return ToASCII(ToByteFromByteString(value), 0, value.Length / 2); }

        ///<summary>Converts a byte array into an ASCII string.</summary>
        ///<param name="value">ASCII string to convert.</param>
        ///<param name="startIndex">Which index in the byte array is the starting point of the value in the byte array.</param>
        public static string ToASCII(byte[] value, int startIndex, int endIndex) {
            // endIndex is exclusive and only applied when startIndex is positive. From 0 the whole
            // array is decoded and endIndex is ignored.
            if (startIndex > 0) {
                return ToASCII(ByteArraySlice(value, startIndex, endIndex));
            } else {
                // Encoding.ASCII turns bytes above 0x7F into '?'.
                return ToASCII(value);
            }
        }

        ///<summary>Converts a byte array into an ASCII string.</summary>
        ///<param name="value">ASCII string to convert.</param>
        public static string ToASCII(byte[] value) { return System.Text.Encoding.ASCII.GetString(value); }

        ///<summary>Converts an UTF8 encoded string representation of a byte into a regular string.</summary>
        ///<param name="value">UTF8 string to convert.</param>
        public static string ToUTF8(string value) {
            byte[] bytes = ToByteFromByteString(value);
            return ToUTF8(bytes, 0, bytes.Length);
        }

        ///<summary>Converts a byte array into an UTF8 string.</summary>
        ///<param name="value">UTF8 string to convert.</param>
        ///<param name="startIndex">Which index in the byte array is the starting point of the value in the byte array.</param>
        public static string ToUTF8(byte[] value, int startIndex, int endIndex) {
            // Same rule as ToASCII: endIndex is exclusive and ignored when startIndex is 0 or
            // less.
            if (startIndex > 0) {
                return ToUTF8(ByteArraySlice(value, startIndex, endIndex));
            } else {
                return ToUTF8(value);
            }
        }

        ///<summary>Converts a byte array into an UTF8 string.</summary>
        ///<param name="value">UTF8 string to convert.</param>
        public static string ToUTF8(byte[] value) { return System.Text.Encoding.UTF8.GetString(value); }

        ///<summary>Converts the bounding character values in a string to an uint for character validation comparison purposes.</summary>
        ///<param name="input">Input string to compare.</param>
        ///<param name="factor">A factor to also consider in the comparison check.</param>
        public static uint ToUIntFromCharSequence(string input, int factor) {
            // Sums the char codes plus a position term: "AB" with factor 2 gives 65 + (66 + 2) =
            // 133. With a factor of 0 the value ignores order, so "AB" and "BA" give the same
            // result.
            int sum = 0;
            for (int i = 0; i < input.Length; i++) {
                // The int sum wraps silently on overflow, and the final cast turns a negative sum
                // into a large uint.
                sum += input[i] + (i * factor);
            }

            return (uint)sum;
        }

        ///<summary>Converts bits to a long value.</summary>
        ///<param name="value">Long value to operate on.</param>
        ///<param name="fromValue">From which bit of the long value to start evaluation from.</param>
        ///<param name="toValue">Up to which bit of the long value will be evaluted.</param>
        public static long ToLongFromBits(long value, int fromValue, int toValue) {
            // Index i in bits is bit i of value on a little-endian host.
            BitArray bits = new BitArray(BitConverter.GetBytes(value));
            // Takes bits from fromValue (inclusive) to toValue (exclusive). Requires 0 <=
            // fromValue <= toValue <= 64; equal bounds give 0.
            BitArray result = new BitArray(toValue - fromValue);
            for (int i = 0; i < toValue - fromValue; i++) {
                result[i] = bits[i + fromValue];
            }
            // The extracted bits move down to bit 0 and the rest is zero-filled, so there is no
            // sign extension. Value 0xB0 with bits 4 to 8 gives 11, and bits 60 to 64 of -1 give
            // 15, not -1.
            byte[] output = new byte[8];

            result.CopyTo(output, 0);
            return BitConverter.ToInt64(output, 0);
        }

        ///<summary>Converts a unix time(stamp) into a datetime object.</summary>
        ///<param name="unixTimeStamp">Unix time (stamp).</param>
        ///<param name="milliseconds">If unix timestamp is in milliseconds.</param>
        public static DateTime ToDateTimeFromUnixTimeStamp(long unixTimeStamp, bool milliseconds = true) {
            // The epoch is built as UTC so that ToLocalTime below shifts it into the machine's
            // time zone. The returned DateTime has Kind Local.
            System.DateTime dtDateTime = new DateTime(1970, 1, 1, 0, 0, 0, 0, System.DateTimeKind.Utc);

            if (milliseconds) {
                try {
                    dtDateTime = dtDateTime.AddMilliseconds(unixTimeStamp).ToLocalTime();
                } catch (Exception) {
                    dtDateTime = dtDateTime.AddSeconds(unixTimeStamp).ToLocalTime();
                }
            } else {
                dtDateTime = dtDateTime.AddSeconds(unixTimeStamp).ToLocalTime();
            }

            return dtDateTime;
        }

        ///<summary>Converts a datetime object into a unix time(stamp).</summary>
        ///<param name="value">datetime object to convert.</param>
        ///<param name="milliseconds">If unix timestamp is in milliseconds.</param>
        public static long ToUnixTimeStampFromDateTime(DateTime value, bool milliseconds = true) {
            // DateTime subtraction ignores Kind, so the result is a true Unix time only when value
            // already holds UTC.
            TimeSpan span = value - new System.DateTime(1970, 1, 1, 0, 0, 0, 0, DateTimeKind.Utc);
            // The cast truncates toward zero: 1999.9 ms gives 1999.
            if (milliseconds) { return (long)span.TotalMilliseconds; } else { return (long)span.TotalSeconds; }
        }

        ///<summary>Converts a datetime into a timestamp in whole seconds.</summary>
        ///<param name="to">DateTime to convert.</param>
        ///<param name="start">DateTime starting point to convert.</param>
        public static long ToTimeStampFromDateTime(DateTime to, DateTime start) {
            TimeSpan span = (to - start);
            // The invariant culture fixes '.' as the decimal separator, which the cut below relies
            // on. Under a comma locale the fraction would stay in and long.Parse would throw.
            // Fixed-point never takes the exponent form (1.5E-05), and 17 decimals are too
            // many to round the fraction up into the next whole second.
            string s = span.TotalSeconds.ToString("F17", System.Globalization.CultureInfo.InvariantCulture);
            // Dropping the fraction truncates toward zero: 90.75 s gives 90, and -2.5 s gives -2.
            if (s.Contains(".")) { s = s.Substring(0, s.LastIndexOf(".")); }
            return long.Parse(s);
        }

        /// <summary>
        /// Inputs should stay within [-1, 1], because the float-to-short cast truncates and does
        /// not clamp. 0.5 gives 16383.
        /// </summary>
        public static short[] ToShortArrayFromFloatArray(float[] array) {
            short[] returnArray = new short[array.Length];
            for (int i = 0; i < returnArray.Length; i++) {
                returnArray[i] = (short)(array[i] * FLOAT_SHORT_FACTOR);
            }
            return returnArray;
        }

        /// <summary>
        /// Dividing by 32767 maps short.MinValue to about -1.00003, just below -1.
        /// </summary>
        public static float[] ToFloatArrayFromShortArray(short[] array) {
            float[] returnArray = new float[array.Length];
            for (int i = 0; i < returnArray.Length; i++) {
                returnArray[i] = array[i] / FLOAT_SHORT_FACTOR;
            }
            return returnArray;
        }

        /// <summary>
        /// Reads each sample little-endian (low byte first) whatever the host. A trailing odd byte
        /// is ignored.
        /// </summary>
        public static float[] ToFloatArrayFromShortByteArray(byte[] value) {
            float[] floatArray = new float[value.Length / 2];
            for (int i = 0; i < floatArray.Length; i++) {
                // The short cast makes 0xFF 0xFF read as -1 rather than 65535. Bytes 0x00 0x40
                // give 16384, about 0.50002.
                floatArray[i] = (short)(value[i * 2] + (value[i * 2 + 1] << 8)) / FLOAT_SHORT_FACTOR;
            }

            return floatArray;
        }

        /// <summary>
        /// Writes through BitConverter, so the bytes match what ToFloatArrayFromShortByteArray
        /// reads only on a little-endian host. Inputs need the same [-1, 1] range as
        /// ToShortArrayFromFloatArray.
        /// </summary>
        public static byte[] ToShortByteArrayFromFloatArray(float[] value) {
            byte[] byteArray = new byte[value.Length * 2];
            for (int i = 0; i < value.Length; i++) {
                BitConverter.GetBytes((short)(value[i] * FLOAT_SHORT_FACTOR)).CopyTo(byteArray, i * 2);
            }

            return byteArray;
        }

        ///<summary>Converts a dBm value to its unsigned byte representation.</summary>
        ///<param name="dbm">dBm value to convert.</param>
        public static byte ToByteFromDBm(sbyte dbm) {
            // Gives the same bits as a plain two's-complement cast: -70 becomes 186.
            if (dbm >= 0) { return (byte)dbm; }
            return (byte)(dbm + 256);
        }

        ///<summary>Converts an unsigned byte representation back into a dBm value.</summary>
        ///<param name="value">Byte to convert.</param>
        public static sbyte TodBm(byte value) {
            // Inverse of ToByteFromDBm: 186 gives -70, and values below 128 stay positive.
            if (value < 128) { return (sbyte)value; }
            return (sbyte)(value - 256);
        }

        ///<summary>Reverses the order of the bytes in a byte array.</summary>
        ///<param name="toFlip">Byte array to reverse.</param>
        public static byte[] FlipBytes(byte[] toFlip) {
            byte[] output = new byte[toFlip.Length];
            for (int i = 0; i < toFlip.Length; i++) {
                output[i] = toFlip[toFlip.Length - 1 - i];
            }
            return output;
        }

        ///<summary>Converts a hexadecimal string representation to a byte array in reversed byte order.</summary>
        ///<param name="toFlip">Hexadecimal string to convert.</param>
        public static byte[] FlipBytes(string toFlip) {
            // Reverses the byte order, not the digit order: "0A0B0C" gives 0C 0B 0A. Requires an
            // even length; an odd length drives the start index negative and Substring throws.
            byte[] output = new byte[toFlip.Length / 2];
            for (int i = 0; i < toFlip.Length; i += 2) {
                string byteString = toFlip.Substring(toFlip.Length - 2 - i, 2);
                output[i / 2] = Convert.ToByte(byteString, 16);
            }
            return output;
        }

        ///<summary>Reverses the order of the bits in a BitArray in place.</summary>
        ///<param name="array">BitArray to reverse.</param>
        public static BitArray FlipBits(BitArray array) {
            // Mutates the input and returns the same instance. For odd lengths the middle bit
            // stays in place.
            int length = array.Length;
            int half = length / 2;
            for (int i = 0; i < half; i++) {
                bool bit = array[i];
                array[i] = array[length - i - 1];
                array[length - i - 1] = bit;
            }
            return array;
        }

        ///<summary>Appends one BitArray after another.</summary>
        ///<param name="current">BitArray to start with.</param>
        ///<param name="after">BitArray to append.</param>
        public static BitArray AppendBits(BitArray current, BitArray after) {
            // Builds a new BitArray of length current.Count + after.Count, with after starting at
            // index current.Count. Neither input is changed.
            bool[] bits = new bool[current.Count + after.Count];
            current.CopyTo(bits, 0);
            after.CopyTo(bits, current.Count);
            return new BitArray(bits);
        }

        ///<summary>Calculates how many parts a byte array holds based on the maximum byte length per part.</summary>
        ///<param name="data">Data to divide.</param>
        ///<param name="partLength">Maximum byte length per part of the byte array.</param>
        public static int GetMaxPartOfNBytes(byte[] data, int partLength) {
            // Rounds up so a short last part still counts: 10 bytes with partLength 4 give 3
            // parts. An empty array gives 0.
            return Mathf.CeilToInt((float)data.Length / (float)partLength);
        }

        ///<summary>Gets the part at an index of a byte array based on the maximum byte length per part.</summary>
        ///<param name="data">Data to convert.</param>
        ///<param name="partIndex">Index to compare the byte array for.</param>
        ///<param name="partLength">Maximum byte length per part of the byte array.</param>
        public static byte[] GetNthDataPartsForByteLength(byte[] data, uint partIndex, int partLength) {

            // Computed in ulong so that partIndex * partLength cannot overflow uint or int.
            ulong startIndex = (ulong)partIndex * (ulong)partLength;

            // Only a start beyond the end yields null; a start exactly at the end yields an empty
            // array. With 10 bytes and partLength 5, index 2 gives an empty array and index 3
            // gives null.
            if ((ulong)data.LongLength < startIndex) { return null; }

            // This branch handles the last, shorter part. With 10 bytes and partLength 4, index 2
            // starts at 8 and returns 2 bytes.
            if ((ulong)data.LongLength < (ulong)((long)startIndex + (long)partLength)) {
                ulong max = (ulong)data.LongLength - startIndex;
                byte[] output = new byte[max];
                for (ulong i = 0; i < max; i++) {
                    output[i] = data[startIndex + i];
                }
                return output;
            } else {
                byte[] ret = new byte[partLength];
                for (ulong i = 0; i < (ulong)partLength; i++) {
                    ret[i] = data[startIndex + i];
                }
                return ret;
            }
        }

        ///<summary>Validates if an object is contained in an object array using reference and then equals check.</summary>
        ///<param name="list">Object array to check in.</param>
        ///<param name="obj">Object to check for.</param>
        public static bool ArrayContains(object[] list, object obj) {
            foreach (var o in list) {
                // Reference equality is checked first, so a null element matches a null obj. A
                // null element against a non-null obj throws on Equals, and a null list throws.
                if (o == obj || o.Equals(obj)) {
                    return true;
                }
            }
            return false;
        }

        ///<summary>Slices a byte array.</summary>
        ///<param name="list">Byte array to slice.</param>
        ///<param name="sliceIndex">From where to cut the array.</param>
        ///<param name="max">If maximum value is bigger than sliceIndex, array will be returned cut.</param>
        public static byte[] ByteArraySlice(byte[] list, int sliceIndex, int max = -1) {
            // A null list or a negative sliceIndex returns null rather than throwing.
            if (list == null || sliceIndex < 0) { return null; }
            // max is an exclusive end, and -1 means the array's length. {1,2,3,4} sliced at 1 with
            // max 3 gives {2,3}.
            if (max == -1) { max = list.Length; }
            // A sliceIndex greater than max makes the size negative and the allocation throws. A
            // sliceIndex equal to max yields an empty array.
            byte[] output = new byte[max - sliceIndex];
            for (int i = sliceIndex; i < max; i++) {
                output[i - sliceIndex] = list[i];
            }
            return output;
        }
    }
}
