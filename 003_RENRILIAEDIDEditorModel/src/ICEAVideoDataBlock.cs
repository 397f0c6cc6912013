/*
 * Video data block contract exposing its short video descriptors as a get-only list that callers
 * fill in place.
 */
using System.Collections.Generic;

namespace RENRILIA.EDIDEditor.Model
{
    public interface ICEAVideoDataBlock : ICEADataBlock
    {
        #region Properties

        IList<IShortVideoDescriptor> ShortVideoDescriptors { get; }

        #endregion
    }
}
