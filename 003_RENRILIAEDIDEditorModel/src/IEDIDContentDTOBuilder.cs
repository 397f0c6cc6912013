/*
 * Builder contract that fills an EDID content DTO and returns it.
 */
namespace RENRILIA.EDIDEditor.Model
{
    public interface IEDIDContentDTOBuilder
    {
        IEDIDContentDTO Build();
    }
}
