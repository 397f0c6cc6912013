/*
 * Event data carrying one DetailedVideoFormat value, set in the constructor and returned by the
 * read-only VideoFormat property.
 */
using System;
using RENRILIA.EDIDEditor.Model;

namespace RENRILIA.EDIDEditor.Main
{
    public class VideoFormatEventArgs : EventArgs
    {
        #region Local Variables

        private readonly DetailedVideoFormat _videoFormat;

        #endregion

        public VideoFormatEventArgs(DetailedVideoFormat videoFormat)
        {
            _videoFormat = videoFormat;
        }

        public DetailedVideoFormat VideoFormat
        {
            get { return _videoFormat; }
        }
    }
}
