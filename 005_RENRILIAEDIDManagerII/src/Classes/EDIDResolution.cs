using RENRILIA.EDIDManager.II.Contracts;
using RENRILIA.EDIDManager.II.Contracts.Extensions;
using RENRILIA.EDIDManager.II.Extensions;
using RENRILIA.EDIDManager.II.Helpers;
using Lanterex.EDIDLib;
using System;

namespace RENRILIA.EDIDManager.II.Classes
{
    public class EDIDResolution : IEDIDResolution
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="EDIDResolution"/> class.
        /// </summary>
        /// <param name="horizontalResolution">The horizontal resolution.</param>
        /// <param name="verticalResolution">The vertical resolution.</param>
        /// <param name="isInterlaced">if set to <c>true</c> [is interlaced].</param>
        /// <param name="isHDTV">if set to <c>true</c> [is HDTV].</param>
        /// <param name="isYUV420Supported">if set to <c>true</c> [is YUV420 supported].</param>
        /// <exception cref="System.InvalidOperationException">YUV 4:2:0 is only supported for horizontal resolution above 3840 and verticalResolution 2160 in EDID Manager II.</exception>
        /// <exception cref="System.ArgumentOutOfRangeException">horizontalResolution cannot be less than 0 and verticalResolution cannot be less than 0.</exception>
        public EDIDResolution(int horizontalResolution, int verticalResolution, bool isInterlaced, bool isHDTV, bool isYUV420Supported)
        {
            if ((horizontalResolution < 0) && (verticalResolution < 0))
            {
                throw new ArgumentOutOfRangeException("horizontalResolution cannot be less than 0 and verticalResolution cannot be less than 0.");
            }

            if ((horizontalResolution < 3840) && (verticalResolution < 2160) && isYUV420Supported)
            {
                throw new InvalidOperationException("YUV 4:2:0 is only supported for horizontal resolution above 3840 and verticalResolution 2160 in EDID Manager II.");
            }

            HorizontalResolution = horizontalResolution;
            VerticalResolution = verticalResolution;
            IsInterlaced = isInterlaced;
            IsYUV420Supported = isYUV420Supported;
            IsHDTVResolution = isHDTV;
            Resolution = GetResolutionString();
        }

        #region "Internal Properties"

        internal static INullDictionary<EDIDMgrResolution, IEDIDResolution> ResolutionsDictionary { get; private set; } = GetResolutions();

        #endregion

        #region "Static Methods"

        private static INullDictionary<EDIDMgrResolution, IEDIDResolution> GetResolutions()
        {
            return new NullDictionary<EDIDMgrResolution, IEDIDResolution>()
            {
                {EDIDMgrResolution.Res8K_UHD, new EDIDResolution(7680, 4320, false, true, false)},
                {EDIDMgrResolution.Res8K_UHD_YUV420, new EDIDResolution(7680, 4320, false, true, true)},
                {EDIDMgrResolution.Res5120x2160, new EDIDResolution(5120, 2160, false, true, false)},
                {EDIDMgrResolution.Res4K_UHD, new EDIDResolution(4096, 2160, false, true, false)},
                {EDIDMgrResolution.Res4K_UHD_YUV420, new EDIDResolution(4096, 2160, false, true, true)},
                {EDIDMgrResolution.Res4K_Only3840x2160, new EDIDResolution(3840, 2160, false, true, false)},
                {EDIDMgrResolution.Res4K_YUV420, new EDIDResolution(3840, 2160, false, true, true)},
                {EDIDMgrResolution.Res3840x2160, new EDIDResolution(3840, 2160, false, false, false)},
                {EDIDMgrResolution.Res3840x1080, new EDIDResolution(3840, 1080, false, false, false)},
                {EDIDMgrResolution.Res2560x1600, new EDIDResolution(2560, 1600, false, false, false)},
                {EDIDMgrResolution.Res2560x1440, new EDIDResolution(2560, 1440, false, false, false)},
                {EDIDMgrResolution.Res2560x1080, new EDIDResolution(2560, 1080, false, false, false)},
                {EDIDMgrResolution.Res2048x2160, new EDIDResolution(2048, 2160, false, false, false)},
                {EDIDMgrResolution.Res1920x2160, new EDIDResolution(1920, 2160, false, false, false)},
                {EDIDMgrResolution.Res2K, new EDIDResolution(2048, 1080, false, true, false)},
                {EDIDMgrResolution.Res1080p, new EDIDResolution(1920, 1080, false, true, false)},
                {EDIDMgrResolution.Res1080i, new EDIDResolution(1920, 1080, true, true, false)},
                {EDIDMgrResolution.Res720p, new EDIDResolution(1280, 720, false, true, false)},
                {EDIDMgrResolution.Res720i, new EDIDResolution(1280, 720, true, true, false)},
                {EDIDMgrResolution.Res576p, new EDIDResolution(720, 576, false, true, false)},
                {EDIDMgrResolution.Res576i, new EDIDResolution(720, 576, true, true, false)},
                {EDIDMgrResolution.Res480p, new EDIDResolution(720, 480, false, true, false)},
                {EDIDMgrResolution.Res480i, new EDIDResolution(720, 480, true, true, false)},
                {EDIDMgrResolution.Res288p, new EDIDResolution(480, 272, false, true, false)},
                {EDIDMgrResolution.Res240p, new EDIDResolution(426, 240, false, true, false)},
                {EDIDMgrResolution.NA, new EDIDResolution(0, 0, false, false, false)}
            };
        }
        #endregion

        #region "Public Properties"

        /// <summary>
        /// Gets the horizontal resolution.
        /// </summary>
        /// <value>
        /// The horizontal resolution.
        /// </value>
        public int HorizontalResolution { get; private set; }

        /// <summary>
        /// Gets the vertical resolution.
        /// </summary>
        /// <value>
        /// The vertical resolution.
        /// </value>
        public int VerticalResolution { get; private set; }

        /// <summary>
        /// Gets a value indicating whether this instance is HDTV resolution.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is HDTV resolution; otherwise, <c>false</c>.
        /// </value>
        public bool IsHDTVResolution { get; private set; }

        /// <summary>
        /// Gets a value indicating whether this instance is interlaced.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is interlaced; otherwise, <c>false</c>.
        /// </value>
        public bool IsInterlaced { get; private set; }

        /// <summary>
        /// Gets a value indicating whether this instance is YUV420 supported.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is YUV420 supported; otherwise, <c>false</c>.
        /// </value>
        public bool IsYUV420Supported { get; private set; }

        /// <summary>
        /// Gets the resolution.
        /// </summary>
        /// <value>
        /// The resolution.
        /// </value>
        public string Resolution { get; private set; }

        #endregion

        #region "Private Methods"

        private string GetResolutionString()
        {
            eSummaryVideoFormat sumInterlace = IsHDTVResolution ? eSummaryVideoFormat.Digital : eSummaryVideoFormat.Analog;
            string resolution = string.Empty;
            if (IsHDTVResolution)
            {
                resolution = EdidManagerGlobal.Formatters.HdtvResolution(HorizontalResolution, VerticalResolution, IsInterlaced, sumInterlace, IsYUV420Supported);
            }
            else
            {
                resolution = EdidManagerGlobal.Formatters.Resolution(HorizontalResolution, VerticalResolution);
            }

            return resolution;
        }
        #endregion
    }
}
