/*
 * CEA data block whose entries form a read-only ListOfSVR of integers.
 */
using System.Collections.Generic;

namespace RENRILIA.EDIDEditor.Model
{
    public interface IVideoFormatPreferenceDataBlock : ICEADataBlock
    {
        List<int> ListOfSVR { get; }
    }
}
