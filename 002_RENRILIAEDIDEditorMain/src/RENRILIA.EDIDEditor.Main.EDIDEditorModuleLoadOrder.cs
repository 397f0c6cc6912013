/*
 * Enumerates the sections of the base block for CreateBlock0VM, with explicit values 0 to 10 so
 * that each member's integer stays fixed even if the members are reordered.
 */
namespace RENRILIA.EDIDEditor.Main
{
    public enum Block0SectionType
    {
        BlockTitle = 0,
        HexData = 1,
        VendorProductInfo = 2,
        DisplayParameters = 3,
        ColorCharacteristics = 4,
        Timings = 5,
        Descriptor1 = 6,
        Descriptor2 = 7,
        Descriptor3 = 8,
        Descriptor4 = 9,
        ExtensionDetails = 10
    }
}
