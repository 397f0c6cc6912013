/*
 * Plain holder for one speaker location descriptor's display strings. SpeakerLocationDataBlockVM
 * fills it and leaves the three Coord_ values null unless coordinates are present.
 */
namespace RENRILIA.EDIDEditor.Main.ViewModels
{
    public class SpeakerLocationDescriptorVM : ISpeakerLocationDescriptorVM
    {
        #region Public Properties
        public string ChannelIndex { get; set; }

        public string Active { get; set; }

        public string COORD { get; set; }

        public string SpeakerID { get; set; }

        public string Coord_X { get; set; }

        public string Coord_Y { get; set; }

        public string Coord_Z { get; set; }
        #endregion
    }
}
