using System.Collections.Generic;

namespace RENRILIA.EDIDEditor.Model
{
    public interface IVESABlock
    {
        // Base EDID Block Bytes 08 to 17
        IVendorProductInformation VendorProductInformation { get; }
        // Block Bytes 1A to 24
        IDisplayParameters DisplayParameters { get; set; }
        // Block Byte 19 and Byte 25 to 34
        IColorCharacteristics ColorCharacteristics { get; }
        // Block byte 35 to 37
        IList<string> EstablishedTimings { get; }
        // Block Byte 38 to 53
        IList<IStandardTiming> StandardTimings { get; }
        // Block Byte 54 to 125
        IList<IDescriptor> Descriptors { get; }
        // Block Byte 126
        int ExtensionBlock { get; set; }
        // Block Byte 127
        int Checksum { get; set; }
    }
}
