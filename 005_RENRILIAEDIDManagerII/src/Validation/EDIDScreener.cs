/*
 * Decides whether an EDID is allowed by combining three checks. Its video format must be in the
 * required supported list, its timing string must not match any unsupported timing, and its audio
 * format must be in the supported audio list. The timing and audio lists are optional; a null list
 * lets every EDID pass that check.
 */
using RENRILIA.EDIDManager.II.Contracts;
using RENRILIA.EDIDManager.II.Contracts.Validation;
using RENRILIA.EDIDManager.II.Enums;
using System.Collections.Generic;
using System.Linq;

namespace RENRILIA.EDIDManager.II.Validation
{
    public class EDIDScreener : IEDIDScreener
    {
        #region Fields
        
        private EDIDAudioFormat[] _supportedAudioFormats;
        private EDIDVideoFormat[] _supportedVideoFormats;
        private IList<IEDIDTiming> _unSupportedEDIDTimings;

        #endregion

        #region Constructor

        public EDIDScreener(EDIDVideoFormat[] supportedVideoFormats, IList<IEDIDTiming> unsupportedTimings = null, EDIDAudioFormat[] supportedAudioFormat = null)
        {
            if(supportedVideoFormats == null)
                throw new System.ArgumentNullException("supportedVideoFormats parameter cannot be null");

            _supportedVideoFormats = supportedVideoFormats;
            _unSupportedEDIDTimings = unsupportedTimings;
            _supportedAudioFormats = supportedAudioFormat;
        }
        #endregion

        #region Methods

        /// <summary>
        /// Allow the specified edid.
        /// </summary>
        /// <param name="edid">Edid.</param>
        public bool Allow(IEDIDVM edid)
        {
            // Short-circuit order matters here. A null edid fails the video check first, so Allow
            // returns false before the timing check, which would otherwise dereference it when a
            // timing list is set.
            return IsSupportedVideoFormat(edid) && IsSupportedTiming(edid) && IsSupportedAudioFormat(edid);
        }

        /// <summary>
        /// Determines whether isSupportedTiming the specified edid.
        /// </summary>
        /// <param name="edid">Edid.</param>
        private bool IsSupportedTiming(IEDIDVM edid)
        {
            bool isSupported = true;
            if (_unSupportedEDIDTimings != null)
            {
                // The loop keeps scanning after a match. The result is the same: false once any
                // timing string matches exactly.
                foreach (IEDIDTiming unsupportedEDIDTiming in _unSupportedEDIDTimings)
                {
                    if (unsupportedEDIDTiming.TimingsToString.Equals(edid.TimingsToString))
                        isSupported = false;
                }
            }
            return isSupported;
        }

        /// <summary>
        /// Determines whether isSupportedVideoFormat the specified edid.
        /// </summary>
        /// <param name="edid">Edid.</param>
        private bool IsSupportedVideoFormat(IEDIDVM edid)
        {
            var isSupported = false;
            if (edid != null)
            {
                // The rank is compared as an EDIDVideoFormat through a plain cast of
                // VideoFormatRank.
                var videoFormat = (EDIDVideoFormat)edid.VideoFormatRank;
                isSupported = _supportedVideoFormats.Contains(videoFormat);
            }
            return isSupported;
        }

        /// <summary>
        /// Determines whether isSupportedAudioFormat the specified edid.
        /// </summary>
        /// <param name="edid">Edid.</param>
        private bool IsSupportedAudioFormat(IEDIDVM edid)
        {
            var isSupported = true;
            // With no audio list, or a null edid, audio passes. Audio is compared like video,
            // through a cast of AudioFormatRank.
            if (_supportedAudioFormats != null && edid != null)
            {

                var audioFormat = (EDIDAudioFormat)edid.AudioFormatRank;
                isSupported = _supportedAudioFormats.Contains(audioFormat);
            }
            return isSupported;
        }

        public void Dispose()
        {
            // Allow must not be called after this, since the video check reads the nulled array.
            _supportedVideoFormats = null;
            _unSupportedEDIDTimings = null;
            _supportedAudioFormats = null;
        }
        #endregion
    }
}
