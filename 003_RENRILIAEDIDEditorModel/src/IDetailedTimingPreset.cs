/*
 * Read-only pairing of display text with the detailed timing descriptor it presents.
 */
namespace RENRILIA.EDIDEditor.Model
{
    public interface IDetailedTimingPreset
    {
        string DisplayText { get; }
        IDetailedTimingDescriptor DetailedTimingDescriptor { get; }
    }
}
