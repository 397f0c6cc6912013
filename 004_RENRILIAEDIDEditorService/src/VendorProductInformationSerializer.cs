/*
 * Writes the vendor and product section into bytes 8 through 19 of the EDID buffer. The
 * three-letter manufacturer ID is packed into two bytes. The hexadecimal product code and the
 * decimal serial number are stored byte-reversed or in machine byte order. Week, year offset and
 * version each take one byte. Parse failures from the product code, serial number or ID length
 * propagate to the caller.
 */
using System;
using RENRILIA.EDIDEditor.Model;
using Lanterex.EDIDLib;

namespace RENRILIA.EDIDEditor.Service
{
    public class VendorProductInformationSerializer: IEDIDContentDTOSerializer
    {
        private readonly IVendorProductInformation _vendorProductInformation;
        private byte[] _serializedData;

        public VendorProductInformationSerializer(IVendorProductInformation vendorProductInformation, byte[] serializedData)
        {
            _vendorProductInformation = vendorProductInformation;
            _serializedData = serializedData;
        }

        public void Serialize()
        {
            SerializeManufacturerID();
            SerializeProductCode();
            SerializeSerialNumber();
            SerializeWeekOfManufacture();
            SerializeYearOfManufacture();
            SerializeEDIDVersion();
        }

        /// <summary>
        /// The three letter codes are packed into 16 bits: letter one is shifted left 2, letter two
        /// is split across both bytes, and letter three takes the low bits of byte 9. With codes 1,
        /// 2 and 3, byte 8 is (1&lt;&lt;2)|(2&gt;&gt;3) = 0x04, and byte 9 is (2&lt;&lt;5)|3 =
        /// 0x43. An ID shorter than three characters throws IndexOutOfRangeException.
        /// </summary>
        private void SerializeManufacturerID()
        {
            byte firstByte = EDIDConverter.ASCIICharToEISAByte(_vendorProductInformation.ManufacturerID[0]);
            // The compound shift converts back to byte implicitly, so bits shifted past bit 7 are
            // dropped.
            firstByte <<= 2;
            
            byte intermediate = EDIDConverter.ASCIICharToEISAByte(_vendorProductInformation.ManufacturerID[1]);
            byte secondByteFirstNibble = (byte)(intermediate >> 3);

            byte second_byte = (byte)(firstByte | secondByteFirstNibble);

            // Shifting left by 5 keeps only the low 3 bits of letter two in the top of byte 9; the
            // high bits were already placed in byte 8.
            intermediate = (byte)(intermediate << 5);
            byte third_byte = EDIDConverter.ASCIICharToEISAByte(_vendorProductInformation.ManufacturerID[2]);
            third_byte = (byte)(intermediate | third_byte);

            _serializedData[8] = second_byte;
            _serializedData[9] = third_byte;
        }

        private void SerializeProductCode()
        {
            // The reversed array's first two entries go to bytes 10 and 11; a result with fewer
            // than two bytes throws here.
            byte[] temp = EDIDConverter.ReverseBytes(EDIDConverter.HexStringToBytes(_vendorProductInformation.ProductCode));
            _serializedData[10] = temp[0];
            _serializedData[11] = temp[1];
        }

        private void SerializeSerialNumber()
        {
            // UInt32.Parse takes decimal text and throws on negative, non-numeric or over-range
            // input. BitConverter follows machine byte order, so on little-endian hardware a
            // serial of 1 is written as 01 00 00 00.
            byte[] temp = BitConverter.GetBytes(UInt32.Parse(_vendorProductInformation.SerialNumber));
            _serializedData[12] = temp[0];
            _serializedData[13] = temp[1];
            _serializedData[14] = temp[2];
            _serializedData[15] = temp[3];
        }

        private void SerializeWeekOfManufacture()
        {
            _serializedData[16] = (byte)_vendorProductInformation.WeekOfManufacture;
        }

        private void SerializeYearOfManufacture()
        {
            // The year is stored as an offset from 1990, so 2015 becomes 25. In the default
            // unchecked context the byte cast keeps only the low 8 bits for years outside 1990 to
            // 2245.
            var temp = (byte)(_vendorProductInformation.YearOfManufacture - 1990);
            _serializedData[17] = temp;
        }

        private void SerializeEDIDVersion()
        {
            // Masking keeps only the low byte of each version part.
            _serializedData[18] = (byte)(_vendorProductInformation.Version.Major & 0xFF);
            _serializedData[19] = (byte)(_vendorProductInformation.Version.Minor & 0xFF);
        }
    }
}
