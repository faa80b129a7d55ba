/*
 * xUnit tests pin the behaviour of the AlleTo.Utils helpers: ConversionUtils byte, bit, text,
 * sample and timestamp conversions, Crypto hashes, checksums, encodings and AES, and a
 * FileCompress zip round trip. The tests share no state and each asserts concrete values, so a
 * failing assertion points at the conversion that changed. Only the file test touches disk, in a
 * new temp folder.
 */
using System;
using System.Collections;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using AlleTo.Utils;
using Xunit;

namespace Game.Tests
{
	public class ConversionUtilsTests
	{
		[Fact]
		public void BytesAndHexStringsRoundTrip()
		{
			// Byte strings are uppercase hex with the least significant byte first, so int 1 gives
			// 01 00 00 00; the second argument goes between bytes and a null array gives an empty
			// string.
			Assert.Equal("01000000", ConversionUtils.ToByteString(1));
			Assert.Equal("0A FF", ConversionUtils.ToByteString(new byte[] { 0x0A, 0xFF }, " "));
			Assert.Equal("", ConversionUtils.ToByteString((byte[])null));
			// Parsing must accept mixed case; FlipBytes reverses byte order, so 0A0B0C becomes
			// 0C0B0A, and a non-hex digit such as G must throw FormatException.
			Assert.Equal(new byte[] { 0x0A, 0xFF }, ConversionUtils.ToByteFromByteString("0aFF"));
			Assert.Equal(new byte[] { 0x0C, 0x0B, 0x0A }, ConversionUtils.FlipBytes("0A0B0C"));
			Assert.Throws<FormatException>(() => ConversionUtils.ToByteFromByteString("0G"));
		}

		[Fact]
		public void NumbersReadBackFromTheirBytes()
		{
			// Readers take little-endian hex: FEFF is 0xFFFE, which as Int16 is -2; 02 must read
			// as false, so a nonzero byte alone does not make ToBool true.
			Assert.Equal(1u, ConversionUtils.ToUInt32("01000000"));
			Assert.Equal(-2, ConversionUtils.ToInt16("FEFF"));
			Assert.Equal(long.MaxValue, ConversionUtils.ToInt64(ConversionUtils.ToByteString(long.MaxValue)));
			Assert.True(ConversionUtils.ToBool("01"));
			Assert.False(ConversionUtils.ToBool("02"));
		}

		[Fact]
		public void SignedBytesUseSignAndMagnitude()
		{
			// With the flag true a negative sbyte is sign and magnitude, 0x80 | 5 = 0x85; with it
			// false it is two's complement, 256 - 5 = 0xFB; zero must survive the sign-magnitude
			// round trip.
			Assert.Equal(0x85, ConversionUtils.ToByte((sbyte)-5, true));
			Assert.Equal(0xFB, ConversionUtils.ToByte((sbyte)-5, false));
			Assert.Equal(-5, ConversionUtils.ToInt8(0x85, true));
			Assert.Equal(-5, ConversionUtils.ToInt8(0xFB, false));
			Assert.Equal(0, ConversionUtils.ToInt8(ConversionUtils.ToByte((sbyte)0, true), true));
			// dBm maps the same way: -70 becomes 256 - 70 = 186 and back.
			Assert.Equal(186, ConversionUtils.ToByteFromDBm(-70));
			Assert.Equal(-70, ConversionUtils.TodBm(186));
		}

		[Fact]
		public void BitsAreTakenLowestFirst()
		{
			// Bits count from the lowest with an exclusive end: bits 4 to 7 of 0xB0 are 1011 = 11,
			// and bits 60 to 63 of -1 are four ones = 15.
			Assert.Equal(11, ConversionUtils.ToLongFromBits(0xB0, 4, 8));
			Assert.Equal(15, ConversionUtils.ToLongFromBits(-1, 60, 64));
			// In 0180, bit 0 is the low bit of 0x01 and bit 15 the high bit of 0x80, so bits run
			// lowest first inside each byte and bytes follow in order.
			BitArray bits = ConversionUtils.ToBitsFromBytes("0180");
			Assert.True(bits[0]);
			Assert.True(bits[15]);
			Assert.False(bits[8]);
			// With 1 as the second argument, bit 0 must come from the second byte, since the first
			// byte is zero.
			Assert.True(ConversionUtils.ToBitsFromBytes(new byte[] { 0x00, 0x01 }, 1)[0]);
			BitArray flipped = ConversionUtils.FlipBits(new BitArray(new[] { true, false, false }));
			Assert.Equal(new[] { false, false, true }, new[] { flipped[0], flipped[1], flipped[2] });
			BitArray appended = ConversionUtils.AppendBits(new BitArray(new[] { true }), new BitArray(new[] { false, true }));
			Assert.Equal(3, appended.Count);
			Assert.True(appended[2]);
			Assert.Equal(new byte[] { 0x01, 0x02 }, ConversionUtils.ToByte(new BitArray(new byte[] { 0x01, 0x02 }), 2));
		}

		[Fact]
		public void TextDecodesFromHexWithExclusiveEnd()
		{
			Assert.Equal("Hello", ConversionUtils.ToASCII("48656C6C6F"));
			// The index overload has an exclusive end: bytes 1 and 2 of Hello give el.
			Assert.Equal("el", ConversionUtils.ToASCII(Encoding.ASCII.GetBytes("Hello"), 1, 3));
			Assert.Equal("é", ConversionUtils.ToUTF8("C3A9"));
			Assert.Equal("414243", ConversionUtils.ToByteString("ABC"));
			Assert.Equal('A', ConversionUtils.ToChar("41"));
			// 133 is 65 for A plus 66 for B plus 2; the next line requires that character order
			// does not change the result.
			Assert.Equal(133u, ConversionUtils.ToUIntFromCharSequence("AB", 2));
			Assert.Equal(ConversionUtils.ToUIntFromCharSequence("AB", 0), ConversionUtils.ToUIntFromCharSequence("BA", 0));
		}

		[Fact]
		public void PartsAndSlicesKeepTheirBounds()
		{
			byte[] data = { 1, 2, 3, 4, 5, 6, 7, 8, 9, 10 };
			// Ten bytes in parts of four make three parts, the last one short.
			Assert.Equal(3, ConversionUtils.GetMaxPartOfNBytes(data, 4));
			// Part 2 of size 4 starts at byte 8 and holds the rest, 9 and 10; part 2 of size 5
			// starts exactly at the end and is empty, while part 3 starts past it and gives null.
			Assert.Equal(new byte[] { 9, 10 }, ConversionUtils.GetNthDataPartsForByteLength(data, 2, 4));
			Assert.Empty(ConversionUtils.GetNthDataPartsForByteLength(data, 2, 5));
			Assert.Null(ConversionUtils.GetNthDataPartsForByteLength(data, 3, 5));
			// The slice end is exclusive, so 1 to 3 gives the second and third bytes; a null array
			// gives null.
			Assert.Equal(new byte[] { 2, 3 }, ConversionUtils.ByteArraySlice(new byte[] { 1, 2, 3, 4 }, 1, 3));
			Assert.Null(ConversionUtils.ByteArraySlice(null, 0));
			Assert.True(ConversionUtils.ArrayContains(new object[] { "a", 2 }, 2));
			Assert.False(ConversionUtils.ArrayContains(new object[] { "a" }, "b"));
		}

		[Fact]
		public void SamplesScaleToShortsAndBack()
		{
			// Samples scale by short.MaxValue, so -1 becomes -32767, not short.MinValue; FF FF
			// reads little-endian as -1, which scales back to -1/32767.
			Assert.Equal(new short[] { short.MaxValue, -short.MaxValue }, ConversionUtils.ToShortArrayFromFloatArray(new[] { 1f, -1f }));
			Assert.Equal(-1f / short.MaxValue, ConversionUtils.ToFloatArrayFromShortByteArray(new byte[] { 0xFF, 0xFF })[0]);
			float[] back = ConversionUtils.ToFloatArrayFromShortByteArray(ConversionUtils.ToShortByteArrayFromFloatArray(new[] { 0.5f }));
			// 0.5 is checked only to three decimals because it passes through a whole short.
			Assert.Equal(0.5f, back[0], 3);
		}

		[Fact]
		public void TimestampsCountFromTheEpoch()
		{
			DateTime time = new DateTime(2020, 1, 1, 0, 0, 1, 999, DateTimeKind.Utc);
			// By default the result is milliseconds since 1970 UTC; with false it is whole
			// seconds, the .999 dropped.
			Assert.Equal(1577836801999L, ConversionUtils.ToUnixTimeStampFromDateTime(time));
			Assert.Equal(1577836801L, ConversionUtils.ToUnixTimeStampFromDateTime(time, false));
			// Reading back must give the same instant once converted to UTC, so the returned kind
			// may be local.
			Assert.Equal(time, ConversionUtils.ToDateTimeFromUnixTimeStamp(1577836801999L).ToUniversalTime());
			// Differences are whole seconds truncated toward zero: -2.5 s gives -2, and 150 ticks
			// (15 microseconds) gives 0.
			Assert.Equal(-2, ConversionUtils.ToTimeStampFromDateTime(time.AddSeconds(-2.5), time));
			Assert.Equal(0, ConversionUtils.ToTimeStampFromDateTime(time.AddTicks(150), time));
		}
	}

	public class CryptoTests
	{
		[Fact]
		public void HashesMatchTheirStandards()
		{
			const string md5OfAbc = "900150983CD24FB0D6963F7D28E17F72";
			// Both settings of the flag must give the same digest for short, empty and
			// 1001-character non-ASCII input.
			Assert.Equal(md5OfAbc, ConversionUtils.ToByteString(Crypto.CalculateMD5("abc", true)));
			Assert.Equal(md5OfAbc, ConversionUtils.ToByteString(Crypto.CalculateMD5("abc", false)));
			Assert.Equal(ConversionUtils.ToByteString(Crypto.CalculateMD5("", true)), ConversionUtils.ToByteString(Crypto.CalculateMD5("", false)));
			string longText = new string('x', 1000) + "é";
			Assert.Equal(Crypto.CalculateMD5(longText, true), Crypto.CalculateMD5(longText, false));
			Assert.Equal("A9993E364706816ABA3E25717850C26C9CD0D89D", ConversionUtils.ToByteString(Crypto.CalculateSHA1("abc")));
			Assert.Equal("BA7816BF8F01CFEA414140DE5DAE2223B00361A396177A9CB410FF61F20015AD", ConversionUtils.ToByteString(Crypto.CalculateSHA256("abc")));
			// SHA-384 and SHA-512 are checked by length only, 48 and 64 bytes.
			Assert.Equal(48, Crypto.CalculateSHA384("abc").Length);
			Assert.Equal(64, Crypto.CalculateSHA512("abc").Length);
		}

		[Fact]
		public void ChecksumsMatchTheirStandards()
		{
			// 0x29B1 is the check value for 123456789 of the CRC-16 form that starts at 0xFFFF,
			// which an empty input returns unchanged.
			Assert.Equal(0x29B1, Crypto.CalculateCRC16(Encoding.ASCII.GetBytes("123456789")));
			Assert.Equal(0xFFFF, Crypto.CalculateCRC16(new byte[0]));
			Assert.Equal(0xF04FC729u, Crypto.CalculateFletcher32(Encoding.ASCII.GetBytes("abcde")));
			// The hex-string overload must read 6162636465 as the bytes of abcde and give the same
			// sum.
			Assert.Equal(0xF04FC729u, Crypto.CalculateFletcher32("6162636465"));
			Assert.Equal(0xFFFFFFFFu, Crypto.CalculateFletcher32(new byte[0]));
		}

		[Fact]
		public void EncodingsRoundTrip()
		{
			Assert.Equal("aGk=", Crypto.ToBase64("hi"));
			Assert.Equal("hi", Crypto.FromBase64ToString("aGk="));
			// XOR must accept inputs of different lengths; the first byte is 0x0F ^ 0xFF = 0xF0.
			Assert.Equal("F0", Crypto.CalculateXOR(new byte[] { 0x0F }, new byte[] { 0xFF, 0x01 })[0].ToString("X2"));
			// The string overload returns hex: ab with itself gives two zero bytes, one per
			// character.
			Assert.Equal("0000", Crypto.CalculateXOR("ab", "ab"));
			Assert.Equal(16, Crypto.Random(16).Length);
		}

		[Fact]
		public void AesEncryptsToTheReversedCipherText()
		{
			byte[] key = ConversionUtils.ToByteFromByteString("000102030405060708090A0B0C0D0E0F");
			byte[] plain = ConversionUtils.ToByteFromByteString("00112233445566778899AABBCCDDEEFF");
			// The expected text is the standard AES-128 result for this key and block, but it
			// matches only after FlipBytes, so Crypto.AES returns its cipher bytes reversed; a
			// 5-byte input in ECB must throw.
			byte[] cipher = Crypto.AES(plain, key, new byte[16], CipherMode.ECB);
			Assert.Equal("69C4E0D86A7B0430D8CDB78070B4C55A", ConversionUtils.ToByteString(ConversionUtils.FlipBytes(cipher)));
			Assert.ThrowsAny<CryptographicException>(() => Crypto.AES(new byte[5], key, new byte[16], CipherMode.ECB));
		}
	}

	public class FileCompressTests
	{
		[Fact]
		public void ZippedFilesUnzipElsewhere()
		{
			string dir = Directory.CreateTempSubdirectory().FullName;
			string first = Path.Combine(dir, "first.txt");
			string second = Path.Combine(dir, "second.txt");
			File.WriteAllText(first, "one");
			File.WriteAllText(second, "two");
			string zip = Path.Combine(dir, "files.zip");

			// Unzip must create the out folder, which does not exist yet, and restore each file
			// under its bare name with its text.
			FileCompress.Zip(zip, first, second);
			string outDir = Path.Combine(dir, "out");
			FileCompress.Unzip(zip, outDir);

			Assert.Equal("one", File.ReadAllText(Path.Combine(outDir, "first.txt")));
			Assert.Equal("two", File.ReadAllText(Path.Combine(outDir, "second.txt")));
		}
	}
}
