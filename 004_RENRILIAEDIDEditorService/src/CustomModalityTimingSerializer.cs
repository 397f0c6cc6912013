/*
 * PropertyAddress gives each detailed-timing property a fixed integer position, and BitIndex names
 * the eight bit positions 0 through 7 of a byte, so code can refer to positions and bits by name.
 */
using RENRILIA.EDIDEditor.Model;

namespace RENRILIA.EDIDEditor.Service
{
    internal enum PropertyAddress
    {
        HorizontalActive = 02,
        VerticalActive = 05,
        HorizontalBlanking = 03,
        VerticalBlanking = 06,
        HorizontalSyncOffset = 08,
        VerticalSyncOffset = 10,
        HorizontalSyncPulse = 09,
        VerticalSyncPulse = 10,
        HorizontalImageSize = 12,
        VerticalImageSize = 13,
        HorizontalBorder = 15,
        VerticalBorder = 16,
        Flags = 17
    }

    public enum BitIndex
    {
        Index0 = 0,
        Index1 = 1,
        Index2 = 2,
        Index3 = 3,
        Index4 = 4,
        Index5 = 5,
        Index6 = 6,
        Index7 = 7
    }
}
