using System;
using System.Collections.Generic;
using System.Linq;
using RENRILIA.EDIDManager.II.Classes;
using RENRILIA.EDIDManager.II.Contracts;
using RENRILIA.EDIDManager.II.VMs.EDID_File;

namespace RENRILIA.EDIDManager.II.Comparer
{
    public class EDIDTimingEqualityComparer : IEqualityComparer<IEDIDTiming>
    {
        /// <summary>
        /// Compares two EDIDTiming to see if they have the same values for all relevent fields.
        /// </summary>
        public bool Equals(IEDIDTiming edidTiming1, IEDIDTiming edidTiming2)
        {
            if (edidTiming1 is EDIDTiming timing1 && edidTiming2 is EDIDTiming timing2)
            {
                return timing1.ResolutionData.HorizontalResolution == timing2.ResolutionData.HorizontalResolution &&
                    timing1.ResolutionData.VerticalResolution == timing2.ResolutionData.VerticalResolution &&
                    timing1.ResolutionData.IsHDTVResolution == timing2.ResolutionData.IsHDTVResolution &&
                    timing1.ResolutionData.IsYUV420Supported == timing2.ResolutionData.IsYUV420Supported &&
                    timing1.ResolutionData.IsInterlaced == timing2.ResolutionData.IsInterlaced &&
                    Equals(timing1.RefreshRateData.RefreshRateToString, timing2.RefreshRateData.RefreshRateToString);
            }
            else
            {
                return Equals(edidTiming1.TimingsToString, edidTiming2.TimingsToString);
            }
        }

        public int GetHashCode(IEDIDTiming edidTiming)
        {
            if (edidTiming is EDIDTiming timing)
            {
                if (timing == null)
                {
                    return 0;
                }

                int horizontalResolution = timing.ResolutionData.HorizontalResolution == 0 ? 0 : timing.ResolutionData.HorizontalResolution.GetHashCode();
                int verticalResolution = timing.ResolutionData.VerticalResolution == 0 ? 0 : timing.ResolutionData.VerticalResolution.GetHashCode();
                int interlaced = timing.ResolutionData.IsInterlaced.GetHashCode();
                int hdtv = timing.ResolutionData.IsHDTVResolution.GetHashCode();
                int yuv420Support = timing.ResolutionData.IsYUV420Supported.GetHashCode();

                // Combine the hash codes with an XOR.
                return horizontalResolution ^ verticalResolution ^ interlaced ^ hdtv ^ yuv420Support;
            }
            else
            {
                if (edidTiming.TimingsToString != null)
                {
                    return edidTiming.TimingsToString.GetHashCode();
                }
                else
                {
                    return 0;
                }
            }
        }
    }

    /// <summary>
    /// Compares BaseEDIDFile VMs to see if they have the same value for AudioFormatToString.
    /// </summary>
    public class AudioEqualityComparer : IEqualityComparer<BaseEDIDFileVM>
    {
        public bool Equals(BaseEDIDFileVM edid1, BaseEDIDFileVM edid2)
        {
            if (edid1.AudioFormatToString.Equals(edid2.AudioFormatToString))
            {
                return true;
            }

            return false;
        }

        public int GetHashCode(BaseEDIDFileVM edid)
        {
            // Implementation is based on the .NET Framework implementation
            if (edid == null)
            {
                return 0;
            }
            if (edid.AudioFormatToString != null)
            {
                return edid.AudioFormatToString.GetHashCode();
            }

            return 0;
        }
    }

    /// <summary>
    /// Used to check for if an edid already exists in a collection.
    /// </summary>
    public class EDIDEqualityComparer : IEqualityComparer<IEDIDVM>
    {
        /// <summary>
        /// Checks whether or not the passed in edids would create edid files that have equal binary representation.
        /// </summary>        
        public bool Equals(IEDIDVM edid1, IEDIDVM edid2)
        {
            return edid1.Equals(edid2);
        }

        /// <summary>
        /// Just used for the HashMap dictionary structure.  Not really used, but for good practice in case
        /// </summary>
        public int GetHashCode(IEDIDVM edid)
        {
            if (edid == null)
            {
                return 0;
            }

            if (edid is IEDIDFileVM)
            {
                byte[] data = ((IEDIDFileVM)edid).EDIDBuffer;

                int hashCode = 0;
                for (int i = 0; i < data.Length; i++)
                {
                    hashCode = hashCode ^ i;
                }

                return hashCode;
            }
            else
            {
                int resolution = ((IEDIDResolution)edid).Resolution == null ? 0 : ((IEDIDResolution)edid).Resolution.GetHashCode();
                int refreshRate = 0;

                if (edid != null)
                {
                    var refreshRates = ((IEDIDRefreshRates)edid).RefreshRates;
                    if (refreshRates?.FirstOrDefault() != null && edid != null)
                    {
                        var refreshRate2 = ((IEDIDRefreshRates)edid).RefreshRates?.FirstOrDefault();
                        const double noMatch = 0.0;
                        if (refreshRate2 > noMatch)
                        {
                            refreshRate = ((IEDIDRefreshRates)edid).RefreshRates.FirstOrDefault().GetHashCode();
                        }
                    }
                }

                int manufacturer = edid.ManufactureName == null ? 0 : edid.ManufactureName.GetHashCode();
                int videoFormat = string.IsNullOrEmpty(((IEDIDVideoFormat)edid).VideoFormatToString) ? 0 : ((IEDIDVideoFormat)edid).VideoFormatToString.GetHashCode();
                int audioFormat = string.IsNullOrEmpty(((IEDIDAudioFormat)edid).AudioFormatToString) ? 0 : ((IEDIDAudioFormat)edid).AudioFormatToString.GetHashCode();
                int isLanterex = edid.IsLanterex.GetHashCode();

                return 2222 ^ resolution ^ refreshRate ^ manufacturer ^ videoFormat ^ audioFormat ^ isLanterex;
            }
        }
    }

    /// <summary>
    ///  Compares BaseEDIDFile VMs to see if they have the same value for RefreshRate.
    /// </summary>
    public class RefreshRateEqualityComparer : IEqualityComparer<BaseEDIDFileVM>
    {
        public bool Equals(BaseEDIDFileVM edid1, BaseEDIDFileVM edid2)
        {
            // Compare multi-Refresh Rate edids.
            if (edid1.IsMultiRefreshRate && edid2.IsMultiRefreshRate)
            {
                if (edid1.RefreshRates.All(r => edid2.RefreshRates.Any(rr => rr.Equals(r))) &&
                    edid2.RefreshRates.All(r => edid1.RefreshRates.Any(rr => rr.Equals(r))))
                {
                    return true;
                }
            }
            // Compare single Refresh Rate edids.
            else if (edid1.IsMultiRefreshRate == false && edid2.IsMultiRefreshRate == false)
            {
                if (Equals(edid1.RefreshRate, edid2.RefreshRate))
                {
                    return true;
                }
            }

            return false;
        }

        public int GetHashCode(BaseEDIDFileVM edid)
        {
            // Implementation is based on the .NET Framework implementation
            if (edid == null)
            {
                return 0;
            }

            if (edid.RefreshRate.Equals(0.0) == false)
            {
                return edid.RefreshRate.GetHashCode();
            }

            return 0;
        }
    }

    /// <summary>
    /// Compares BaseEDIDFile VMs to see if they have the same information about their resolution.
    /// </summary>
    public class ResolutionEqualityComparer : IEqualityComparer<BaseEDIDFileVM>
    {
        public bool Equals(BaseEDIDFileVM edid1, BaseEDIDFileVM edid2)
        {
            return edid1.Resolution == edid2.Resolution && edid1.IsInterlaced == edid2.IsInterlaced;
        }

        public int GetHashCode(BaseEDIDFileVM edid)
        {
            // Implementation is based on the .NET Framework implementation
            if (edid == null)
            {
                return 0;
            }
            int resolution = edid.Resolution == null ? 0 : edid.Resolution.GetHashCode();
            int interlaced = edid.IsInterlaced.GetHashCode();

            return resolution ^ interlaced;
        }
    }
}
