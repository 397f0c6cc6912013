/*
 * Resolution facts: horizontal and vertical counts, a resolution string, and flags for
 * interlacing, HDTV resolution and YUV 4:2:0 support.
 */
namespace RENRILIA.EDIDManager.II.Contracts
{
    public interface IEDIDResolution
    {
        #region Properties

        int HorizontalResolution { get; }

        int VerticalResolution { get; }

        string Resolution { get; }

        bool IsInterlaced { get; }

        bool IsHDTVResolution { get; }
        
        bool IsYUV420Supported { get; }

        #endregion


    }
}
