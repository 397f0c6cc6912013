/*
 * Writes a monitor range limits descriptor into the shared buffer at its DescriptorAddress: header
 * 00 00 00 FD 00, four scan-rate bytes, a pixel clock byte and constant trailing bytes. Each value
 * fits a single byte, so nothing is masked or split and offsets 0-17 are all overwritten.
 */
using System;
using RENRILIA.EDIDEditor.Model;

namespace RENRILIA.EDIDEditor.Service
{
    public class MonitorRangeLimitsSerializer : IEDIDContentDTOSerializer
    {
        readonly IMonitorRangeLimits _monitorRangeLimits;
        readonly Byte[] _serializedData;

        public MonitorRangeLimitsSerializer(IMonitorRangeLimits monitorRangeLimits, Byte[] serializedData)
        {
            _monitorRangeLimits = monitorRangeLimits;
            _serializedData = serializedData;
        }

        public void Serialize()
        {
            Int32 descriptorAddress = (Int32)_monitorRangeLimits.DescriptorAddress;
            _serializedData[descriptorAddress + 0] = 0x00;
            _serializedData[descriptorAddress + 1] = 0x00;
            _serializedData[descriptorAddress + 2] = 0x00;
            _serializedData[descriptorAddress + 3] = 0xFD;
            _serializedData[descriptorAddress + 4] = 0x00;

            // Convert.ToByte throws OverflowException for values outside 0-255, so such a rate
            // aborts after the header is already written.
            Byte minVertical = Convert.ToByte(_monitorRangeLimits.MinimumScanRangeRate[Orientation.Vertical]);
            _serializedData[descriptorAddress + 5] = minVertical;

            Byte maxVertical = Convert.ToByte(_monitorRangeLimits.MaximumScanRangeRate[Orientation.Vertical]);
            _serializedData[descriptorAddress + 6] = maxVertical;

            Byte minHorizontal = Convert.ToByte(_monitorRangeLimits.MinimumScanRangeRate[Orientation.Horizontal]);
            _serializedData[descriptorAddress + 7] = minHorizontal;

            Byte maxHorizontal = Convert.ToByte(_monitorRangeLimits.MaximumScanRangeRate[Orientation.Horizontal]);
            _serializedData[descriptorAddress + 8] = maxHorizontal;

            // The model value is divided by 10 before storing; for example 170 stores 17.
            Byte maximumPixelClock = Convert.ToByte(_monitorRangeLimits.MaximumSupportedPixelClock / 10);
            _serializedData[descriptorAddress + 9] = maximumPixelClock;

            _serializedData[descriptorAddress + 10] = 0x00;

            // Offsets 11-17 are constant: 0x0A followed by six 0x20 bytes.
            _serializedData[descriptorAddress + 11] = 0x0A;
            _serializedData[descriptorAddress + 12] = 0x20;
            _serializedData[descriptorAddress + 13] = 0x20;
            _serializedData[descriptorAddress + 14] = 0x20;
            _serializedData[descriptorAddress + 15] = 0x20;
            _serializedData[descriptorAddress + 16] = 0x20;
            _serializedData[descriptorAddress + 17] = 0x20;
        }
    }
}
