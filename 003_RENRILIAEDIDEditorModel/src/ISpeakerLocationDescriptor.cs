namespace RENRILIA.EDIDEditor.Model
{
    /// <summary>
    /// Represents the bits 18 to 23 of a CEA Speaker Location Data Block.
    /// </summary>
    public interface ISpeakerLocationDescriptor
    {
        int ChannelIndex { get; set; }
        bool Active { get; set; }
        bool COORD { get; set; }
        int SpeakerID { get; set; }

        int Coord_X { get; set; }
        int Coord_Y { get; set; }
        int Coord_Z { get; set; }
    }
}
