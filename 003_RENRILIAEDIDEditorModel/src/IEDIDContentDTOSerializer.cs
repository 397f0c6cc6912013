/*
 * Serializer contract with a single parameterless Serialize call and no return value.
 */
namespace RENRILIA.EDIDEditor.Model
{
    public interface IEDIDContentDTOSerializer
    {
        void Serialize();
    }
}
