/*
 * Pairs a display label with a detailed timing descriptor, both fixed at construction and exposed
 * read-only. The descriptor reference is stored as given, so changes to that object show through
 * the preset.
 */
using Lanterex.EDIDLib;

namespace RENRILIA.EDIDEditor.Model
{
    public class DetailedTimingPreset : IDetailedTimingPreset
    {
        private readonly string _displayText;
        private readonly IDetailedTimingDescriptor _detailedTimingDescriptor;

        public DetailedTimingPreset(string displayText, IDetailedTimingDescriptor detailedTimingDescriptor)
        {
            _displayText = displayText;
            _detailedTimingDescriptor = detailedTimingDescriptor;
        }

        public IDetailedTimingDescriptor DetailedTimingDescriptor
        {
            get { return _detailedTimingDescriptor; }
        }

        public string DisplayText
        {
            get { return _displayText; }
        }
    }
}
