using System.Collections.Generic;

namespace RENRILIA.EDIDEditor.Model
{
    /// <summary>
    /// Contract for a standard timing preset service.
    /// </summary>
    public interface IStandardTimingPresetService
    {
        /// <summary>
        /// Gets the supported standard timing preset values.
        /// </summary>
        IList<IStandardTiming> GetSupportedPresets { get; }
    }
}
