/*
 * Factory contract that returns a serializer for a given CEA data block.
 */
namespace RENRILIA.EDIDEditor.Model
{
    public interface IDataBlockSerializerFactory
    {
        IEDIDContentDTOSerializer CreateDataBlockSerializer(ICEADataBlock dataBlock);
    }
}
