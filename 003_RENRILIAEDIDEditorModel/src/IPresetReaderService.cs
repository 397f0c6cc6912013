/*
 * Returns the detailed timing presets available for a given video format.
 */
using System.Collections.Generic;

namespace RENRILIA.EDIDEditor.Model
{
    public interface IPresetReaderService
    {
        IList<IDetailedTimingPreset> GetSupportedPresets(DetailedVideoFormat detailedVideoFormat);
    }
}
