/*
 * Converts a standard timing ID from the library into the editor's standard timing model, and maps
 * aspect ratio pairs to the editor's aspect option values. Both mappings produce only the four
 * options 16:10, 16:9, 4:3 and 5:4, and throw EDIDReadWriteException for anything else.
 */
using Lanterex.EDIDLib;

namespace RENRILIA.EDIDEditor.Model
{
    public static class StandardTimingHelper
    {
        public static IStandardTiming CreateNewStandardTiming(IEDIDStandardTimingID edidStandardTimingID)
        {
            // A null ID throws before any object is built, so callers never receive a partly
            // filled timing.
            if (edidStandardTimingID == null)
            {
                throw new EDIDReadWriteException();
            }

            // Refresh rate and active pixel counts are copied as read. The aspect ratio is set
            // afterwards and can still throw, in which case this object is discarded.
            var newStandardTiming = new StandardTiming
            {
                RefreshRate = edidStandardTimingID.ImageRefreshRate,
                ActivePixels = { { Orientation.Horizontal, edidStandardTimingID.ActivePixelsHorizontal }, { Orientation.Vertical, edidStandardTimingID.ActivePixelsVertical } }
            };

            SetAspectRatio(newStandardTiming, edidStandardTimingID.ImageAspectRatio);

            return newStandardTiming;
        }

        public static AspectRatioOption GetAspectRatioOption(int aspectRatioX, int aspectRatioY)
        {
            // Matching needs the exact pair: 32 and 18 throws even though it reduces to 16:9,
            // because the values are not reduced first.
            if (aspectRatioX == 16 && aspectRatioY == 10)
            {
                return AspectRatioOption.Option16x10;
            }

            if (aspectRatioX == 16 && aspectRatioY == 9)
            {
                return AspectRatioOption.Option16x9;
            }

            if (aspectRatioX == 4 && aspectRatioY == 3)
            {
                return AspectRatioOption.Option4x3;
            }

            if (aspectRatioX == 5 && aspectRatioY == 4)
            {
                return AspectRatioOption.Option5x4;
            }

            throw new EDIDReadWriteException("Invalid aspect ratio.");
        }

        private static void SetAspectRatio(IStandardTiming standardTiming, ImageAspectRatio imageAspectRatio)
        {
            var aspect = AspectRatioOption.Option16x10;

            // Each of the four library aspect values selects one option. Any other value throws
            // without touching the timing's aspect ratio.
            switch (imageAspectRatio)
            {
                case ImageAspectRatio.Byte01A8Format:
                    aspect = AspectRatioOption.Option16x10;
                    break;
                case ImageAspectRatio.Byte14A4Format:
                    aspect = AspectRatioOption.Option16x9;
                    break;
                case ImageAspectRatio.Byte0534Format:
                    aspect = AspectRatioOption.Option4x3;
                    break;
                case ImageAspectRatio.Byte0554Format:
                    aspect = AspectRatioOption.Option5x4;
                    break;
                default:
                    throw new EDIDReadWriteException("Invalid aspect ratio.");
            }

            standardTiming.AspectRatio = aspect;
        }
    }
}
