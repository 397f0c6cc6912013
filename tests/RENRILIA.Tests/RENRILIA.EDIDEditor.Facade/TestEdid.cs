using System;
using System.Linq;

namespace RENRILIA.Tests.EDIDEditor.Facade
{
    /// <summary>EDID bytes made up for the tests (no product's EDID), laid out per VESA EDID 1.3 and CTA-861.</summary>
    internal static class TestEdid
    {
        public static byte[] Base(int extensions)
        {
            var b = new byte[128];
            new byte[] { 0x00, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0x00 }.CopyTo(b, 0);
            // "QXZ", product 0x1A2B, serial 0x89ABCDEF, week 10 of 2020, EDID 1.3, digital input
            new byte[] { 0x47, 0x1A, 0x2B, 0x1A, 0xEF, 0xCD, 0xAB, 0x89, 10, 30, 1, 3, 0x80, 52, 29, 120, 0x0A }.CopyTo(b, 8);
            // established: 640x480@60, 800x600@60, 1024x768@60; standard: 1280x1024@60 (5:4), 1920x1080@60 (16:9)
            new byte[] { 0x21, 0x08, 0x00, 0x81, 0x80, 0xD1, 0xC0 }.CopyTo(b, 35);
            for (int i = 42; i < 54; i++) b[i] = 1;
            Dtd1080p.CopyTo(b, 0x36);
            Descriptor(0xFD, new byte[] { 56, 76, 30, 81, 17, 0x00, 0x0A, 0x20, 0x20, 0x20, 0x20, 0x20, 0x20 }).CopyTo(b, 0x48);
            Descriptor(0xFC, Text("TESTVIEW 24")).CopyTo(b, 0x5A);
            Descriptor(0xFF, Text("SN0001")).CopyTo(b, 0x6C);
            b[126] = (byte)extensions;
            return Checksum(b);
        }

        /// <summary>Base block and a CTA-861 block: video (VIC 16 native, 4, 31, 3), audio (LPCM 2ch, AC-3 6ch),
        /// speaker allocation (FL/FR, LFE, FC, RL/RR), HDMI VSDB (1.0.0.0, 30/36-bit, Y444, 225 MHz, graphics), or the blocks given; one 720p DTD.</summary>
        public static byte[] WithCea(byte[] blocks = null)
        {
            var cea = new byte[128];
            blocks = blocks ?? new byte[]
            {
                0x44, 0x90, 0x04, 0x1F, 0x03,
                0x26, 0x09, 0x07, 0x07, 0x15, 0x04, 0x50,
                0x83, 0x0F, 0x00, 0x00,
                0x68, 0x03, 0x0C, 0x00, 0x10, 0x00, 0x38, 0x2D, 0x01
            };
            new byte[] { 0x02, 0x03, (byte)(4 + blocks.Length), 0x71 }.CopyTo(cea, 0);
            blocks.CopyTo(cea, 4);
            Dtd720p.CopyTo(cea, 4 + blocks.Length);
            return Base(1).Concat(Checksum(cea)).ToArray();
        }

        private static readonly byte[] Dtd1080p = { 0x02, 0x3A, 0x80, 0x18, 0x71, 0x38, 0x2D, 0x40, 0x58, 0x2C, 0x45, 0x00, 0x08, 0x22, 0x21, 0, 0, 0x1E };
        private static readonly byte[] Dtd720p = { 0x01, 0x1D, 0x00, 0x72, 0x51, 0xD0, 0x1E, 0x20, 0x6E, 0x28, 0x55, 0x00, 0x08, 0x22, 0x21, 0, 0, 0x1E };

        private static byte[] Descriptor(byte tag, byte[] data) => new byte[] { 0, 0, 0, tag, 0 }.Concat(data).ToArray();

        private static byte[] Text(string s) => (s + "\n").PadRight(13).Select(c => (byte)c).ToArray();

        private static byte[] Checksum(byte[] block)
        {
            block[127] = (byte)(256 - block.Take(127).Sum(x => x) % 256);
            return block;
        }
    }
}
