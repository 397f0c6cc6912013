/*
 * Adds no members to IDescriptor; only the distinct type sets it apart.
 */
namespace RENRILIA.EDIDEditor.Model
{
    public interface IDummyDescriptor : IDescriptor
    {
    }
}
