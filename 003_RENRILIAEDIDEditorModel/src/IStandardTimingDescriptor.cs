using System.Collections.Generic;

namespace RENRILIA.EDIDEditor.Model
{
    /// <summary>
    /// Represents a list of standard timings
    /// </summary>
    public interface IStandardTimingDescriptor : IDescriptor
    {
        IList<IStandardTiming> StandardTimings { get; }
    }
}
