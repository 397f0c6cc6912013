// Stand-in for the maker's EDID library (Lanterex.EDIDLib): byte helpers the EDID writers use.
using System;
using System.Linq;
using System.Text;

namespace Lanterex.EDIDLib
{
    public static class EDIDConverter
    {
        public const byte LineFeedChar = 0x0A;

        public static byte[] ASCIIStringToBytes(string s) => Encoding.ASCII.GetBytes(s ?? string.Empty);

        /// <summary>A PNP id letter as its 5-bit code ('A' = 1).</summary>
        public static byte ASCIICharToEISAByte(char c) => (byte)((char.ToUpperInvariant(c) - 'A' + 1) & 0x1F);

        /// <summary>"1A2B" (optionally "0x1A2B") as bytes, most significant first; an odd length is left-padded with 0.</summary>
        public static byte[] HexStringToBytes(string hex)
        {
            hex = hex.Trim();
            if (hex.StartsWith("0x", StringComparison.OrdinalIgnoreCase))
                hex = hex.Substring(2);
            if (hex.Length % 2 == 1)
                hex = "0" + hex;
            return Enumerable.Range(0, hex.Length / 2).Select(i => Convert.ToByte(hex.Substring(2 * i, 2), 16)).ToArray();
        }

        public static byte[] ReverseBytes(byte[] b) => b.Reverse().ToArray();
    }

    public static class EDIDCalculator
    {
        public static byte GetLSBByte0(int v) => (byte)(v & 0xFF);
        public static byte GetLSBByte1(int v) => (byte)(v >> 8 & 0xFF);
        public static byte GetLowerNibble(byte b) => (byte)(b & 0x0F);
        public static byte ShiftToUpperNibble(byte b) => (byte)(b << 4 & 0xF0);
        public static byte ClearBit(byte b, int bit) => (byte)(b & ~(1 << bit));
        public static bool IsBitSet(byte b, int bit) => (b >> bit & 1) == 1;
    }

    public static class EDIDEncoder
    {
        /// <summary>Gamma as stored in byte 23: gamma*100 - 100.</summary>
        public static byte EncodeGamma(double gamma) => (byte)Math.Round(gamma * 100 - 100);

        /// <summary>A chromaticity coordinate as a 10-bit fraction: the high 8 bits and the two low bits.</summary>
        public static void EncodeColor(double value, out byte highBits, out int bit1, out int bit0)
        {
            int v = (int)Math.Round(value * 1024);
            v = Math.Max(0, Math.Min(1023, v));
            highBits = (byte)(v >> 2);
            bit1 = v >> 1 & 1;
            bit0 = v & 1;
        }
    }
}
