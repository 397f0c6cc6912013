/*
 * Keeps a list of SVR values as ints, created on first read so ListOfSVR is never null.
 */
using System.Collections.Generic;

namespace RENRILIA.EDIDEditor.Model
{
    public class VideoFormatPreferenceDataBlock : CEADataBlock, IVideoFormatPreferenceDataBlock
    {
        private List<int> _listOfSVR;
        public List<int> ListOfSVR
        {
            get
            {
                return _listOfSVR ?? (_listOfSVR = new List<int>());
            }
        }
    }
}
