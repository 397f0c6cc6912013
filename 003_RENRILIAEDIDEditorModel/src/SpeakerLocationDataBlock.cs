/*
 * Holds speaker location descriptors in a lazily created list, and each descriptor stores a
 * channel index, an active flag, a COORD flag, a speaker ID and X, Y, Z ints.
 */
using System.Collections.Generic;

namespace RENRILIA.EDIDEditor.Model
{
    public class SpeakerLocationDataBlock : CEADataBlock, ISpeakerLocationDataBlock
    {
        private List<ISpeakerLocationDescriptor> _listOfSLD;
        public List<ISpeakerLocationDescriptor> ListOfSLD
        {
            get
            {
                return _listOfSLD ?? (_listOfSLD = new List<ISpeakerLocationDescriptor>());
            }
        }
    }

    public class SpeakerLocationDescriptor : ISpeakerLocationDescriptor
    {
        public int ChannelIndex { get; set; }

        public bool Active { get; set; }

        /// <summary>
        /// COORD and the three coordinates are independent, and nothing here clears or ignores the
        /// coordinates when COORD is false.
        /// </summary>
        public bool COORD { get; set; }

        public int SpeakerID { get; set; }

        public int Coord_X { get; set; }

        public int Coord_Y { get; set; }

        public int Coord_Z { get; set; }
        
    }
}
