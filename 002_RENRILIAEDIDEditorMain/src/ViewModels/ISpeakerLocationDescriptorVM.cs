/*
 * One speaker location descriptor held entirely as settable strings: channel index, active state,
 * COORD, speaker ID and three coordinates.
 */
namespace RENRILIA.EDIDEditor.Main.ViewModels
{
    public interface ISpeakerLocationDescriptorVM
    {
        string ChannelIndex { get; set; }

        string Active { get; set; }

        string COORD { get; set; }

        string SpeakerID { get; set; }

        string Coord_X { get; set; }

        string Coord_Y { get; set; }

        string Coord_Z { get; set; }
    }
}
