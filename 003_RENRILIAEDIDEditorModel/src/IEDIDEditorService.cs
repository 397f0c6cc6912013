/*
 * Editor service contract: it either converts an EDID to a target video format or applies edits,
 * and both calls return a DTO.
 */
namespace RENRILIA.EDIDEditor.Model
{
    public interface IEDIDEditorService
    {
        IEDIDContentDTO Convert(DetailedVideoFormat desiredVideoFormat, IEDIDContentDTO sourceEDID);
        IEDIDContentDTO ApplyChanges(IEDIDContentDTO editedEDID);
    }
}
