/*
 * Lists the kinds of section that the view-model factory can build for a CEA extension block.
 */
namespace RENRILIA.EDIDEditor.Main
{
    public enum CEABlockSectionType
    {
        BlockTitle,
        Header,
        HexData,
        DataBlock,
        DTDs,
        Unsupported
    }
}
