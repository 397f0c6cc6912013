using System;

namespace RENRILIA.EDIDEditor.Model
{
    public class MaxTMDSInterpreter : IEDIDContentInterpreter
    {
        private readonly byte[] _drawData;

        /// <summary>
        /// Initialized the object with the drawData in the eedid of a hdmi device.
        /// </summary>
        /// <param name="drawData">eedid as a byte array</param>
        public MaxTMDSInterpreter(byte[] drawData)
        {
            _drawData = drawData;
        }

        /// <summary>
        /// Interprets the maximum TMDS Clock rate that the device can support.
        /// </summary>
        /// <returns>max TMDS clock.</returns>
        public string Interpret()
        {
            string maxTMDSClock = String.Empty;
            if (_drawData.Length > 7)
            {
                maxTMDSClock = ((int)_drawData[7]*5).ToString();
            }
            return maxTMDSClock;
        }
    }
}
