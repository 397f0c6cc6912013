/*
 * Finds the largest resolution an EDID advertises by pooling timings from the VESA block and every
 * extension block, then picking one winner. The constructor checks the VESA block and keeps the
 * extension blocks only when there are any. Interpret calls CalculateMaxResolution, which
 * concatenates the lists from seven Get methods, removes duplicates and applies a width,
 * progressive, height and refresh tie-break. The 4:2:0 list is also kept apart so the winner can
 * be flagged when it appears there. That flag is only ever set to true, so it persists across
 * later Interpret calls on the same instance.
 */
using System.Collections.Generic;
using System.Linq;

namespace RENRILIA.EDIDEditor.Model
{
    public class MaxResolutionInterpreter : IEDIDContentInterpreter
    {
        private readonly Lanterex.EDIDLib.IEDIDVesaBlock _vesaBlock;
        /// <summary>
        /// Null when the EDID has no extension blocks; every CEA getter tests this before reading
        /// anything.
        /// </summary>
        private readonly Lanterex.EDIDLib.ICEA861EBlock[] _ceaBlocks;

        /// <summary>
        /// Set by CalculateMaxResolution when the chosen resolution also appears in the YCbCr 4:2:0
        /// list; read by Interpret to append the suffix.
        /// </summary>
        private bool _420Flag = false;

        /// <summary>
        /// Initialized the object with an IEDID to be used for interpreting its contents.
        /// </summary>
        /// <param name="edid"></param>
        public MaxResolutionInterpreter(Lanterex.EDIDLib.IEDID edid)
        {
            // Every link down to the VESA segments must exist, because the three VESA getters
            // dereference Segments without further checks.
            if (edid == null || edid.Blocks == null || edid.Blocks.EDIDVesaBlock == null || edid.Blocks.EDIDVesaBlock.Segments == null)
            {
                throw new System.ArgumentException("EDID file VESA block cannot be null. File might not be valid.");
            }
            else
            {
                _vesaBlock = edid.Blocks.EDIDVesaBlock;
                // An empty array is stored as null, so each CEA getter can skip extension blocks
                // with one null test.
                if (edid.Blocks.CEA861Blocks != null && edid.Blocks.CEA861Blocks.Count() > 0)
                {
                    this._ceaBlocks = edid.Blocks.CEA861Blocks;
                }
                else
                    this._ceaBlocks = null;
            }
        }

        /// <summary>
        /// Interprets the Max Resolution supported, found in the edid.
        /// </summary>
        /// <returns></returns>
        public string Interpret()
        {
            // Runs the calculation first; the 4:2:0 flag is read only after it, so this order must
            // stay.
            Resolution maxResolution = CalculateMaxResolution();
            if (maxResolution != null && this._420Flag)
            {
                // For example, a 3840x2160 winner that is also listed in a 4:2:0 block gives its
                // string form followed by " (4:2:0)".
                return maxResolution.ToString() + " (4:2:0)";
            }
            else if (maxResolution != null)
            {
                return maxResolution.ToString();
            }
            else
            {
                // No timings from any source yields an empty string, not an exception.
                return "";
            }
        }

        /// <summary>
        /// Calculates the max resolution in list of all supported timings HDMI-Edid supports.
        /// </summary>
        /// <returns>Resolution - Maximum Supported HDMI Edid resolution</returns>
        private Resolution CalculateMaxResolution()
        {
            // Sources are appended in a fixed order: established, standard, VESA detailed, CEA
            // video, 4:2:0, HDMI VSDB, CEA detailed. Distinct keeps that order, so it decides the
            // final tie-break.
            IList<Resolution> resolutionList = new List<Resolution>();
            Resolution maxResolution = null;

            // from establishedTimings
            resolutionList = this.GetEstablishedTimings();
            // from standardTiming
            resolutionList = resolutionList.Concat(this.GetStandardTimings()).ToList();
            // from DetailedTimings
            resolutionList = resolutionList.Concat(this.GetDetailedTimingDescriptors()).ToList();
            // from DataBlocks
            resolutionList = resolutionList.Concat(this.GetCEAVideoDataBlockTimings()).ToList();
            // Kept as its own list so the winner can be tested against it below, while its entries
            // still join the pooled list.
            List<Resolution> colorCodingResolutionList = this.GetCEAYCbCrVideoDataBlockTimings().ToList();
            resolutionList = resolutionList.Concat(colorCodingResolutionList).ToList();
            resolutionList = resolutionList.Concat(this.GetCEAHDMIVSDBTimings()).ToList();
            resolutionList = resolutionList.Concat(this.GetCEADetailedTimingDescriptors()).ToList();
            // Removes duplicates by Resolution's equality, so a timing listed in several blocks
            // counts once.
            resolutionList = resolutionList.Distinct().ToList();

            // get max resolution.
            IEnumerable<Resolution> maxHorizontal = resolutionList.Where(a => a.Horizontal == resolutionList.Max(b => b.Horizontal));
            // Would be having only 1 resolution which the second check shows that when count is 1, and return that.
            if (maxHorizontal.Count() > 1)
            {
                // Among the widest entries, progressive ones are preferred; interlaced ones remain
                // only when nothing else has that width. E.g. 3840x2160i60 and 3840x2160@30 leave
                // only the 30 Hz progressive entry.
                if (maxHorizontal.Where(a => !a.IsInterlace).Count() > 0)
                {
                    maxHorizontal = maxHorizontal.Where(a => !a.IsInterlace).Select(a => a);
                }
                // Keeps the tallest of the remaining entries; if several share that height, the
                // next line takes the highest frequency and, on a further tie, the first in list
                // order, so VESA sources win over CEA ones.
                IEnumerable<Resolution> maxHorizontalVertical = maxHorizontal.Where(a => a.Vertical == maxHorizontal.Max(b => b.Vertical));
                // If there are more than one result, obtain the one with maximum FPS.
                maxResolution = maxHorizontalVertical.Where(a => a.Frequency == maxHorizontalVertical.Max(b => b.Frequency)).FirstOrDefault();
            }
            else
            {
                // Reached with exactly one widest entry or none; an empty pool never evaluates the
                // Max lambda, so this yields null and Interpret returns an empty string.
                maxResolution = maxHorizontal.FirstOrDefault();
            }

            // Flags the winner when any entry from the YCbCr 4:2:0 list equals it; the loop only
            // sets the flag and never clears it.
            foreach (Resolution resolution in colorCodingResolutionList)
            {
                if (resolution.Equals(maxResolution))
                {
                    this._420Flag = true;
                }
            }
            return maxResolution;
        }

        /// <summary>
        /// Get Established Timings
        /// </summary>
        /// <returns></returns>
        private IList<Resolution> GetEstablishedTimings()
        {
            // Requires both the established timings segment and its SupportedTimings;
            // SupportedList must then be non-null because it is iterated directly. Every entry is
            // recorded as progressive.
            IList<Resolution> resolutionList = new List<Resolution>();
            if (this._vesaBlock.Segments.EDIDEstablishedTimings != null && this._vesaBlock.Segments.EDIDEstablishedTimings.SupportedTimings != null)
            {
                resolutionList = new List<Resolution>();
                foreach (Lanterex.EDIDLib.ISummaryTimings establishedTiming in this._vesaBlock.Segments.EDIDEstablishedTimings.SupportedTimings.SupportedList)
                {
                    resolutionList.Add(new Resolution(establishedTiming.HorizontalResolution, establishedTiming.VerticalResolution, establishedTiming.VerticalFrequency, false));
                }
            }
            return resolutionList;
        }

        private IList<Resolution> GetStandardTimings()
        {
            IList<Resolution> resolutionList = new List<Resolution>();
            if (this._vesaBlock.Segments.EDIDStandardTimings != null && this._vesaBlock.Segments.EDIDStandardTimings.STDTimingIdentifications != null)
            {
                foreach (Lanterex.EDIDLib.IEDIDStandardTimingID standardTiming in this._vesaBlock.Segments.EDIDStandardTimings.STDTimingIdentifications)
                {
                    // Only entries with positive width, height and refresh rate are kept, each
                    // recorded as progressive.
                    if (standardTiming.ActivePixelsHorizontal > 0 && standardTiming.ActivePixelsVertical > 0 && standardTiming.ImageRefreshRate > 0)
                    {
                        resolutionList.Add(new Resolution(standardTiming.ActivePixelsHorizontal, standardTiming.ActivePixelsVertical, standardTiming.ImageRefreshRate, false));
                    }
                }
            }
            return resolutionList;
        }

        private IList<Resolution> GetDetailedTimingDescriptors()
        {
            IList<Resolution> resolutionList = new List<Resolution>();
            // A missing VESA detailed timing list yields an empty result.
            if (this._vesaBlock.Segments.EDIDDetailedTimingDescriptors != null)
            {
                foreach (Lanterex.EDIDLib.IEDIDDetailedTimingDescriptor Descriptor in this._vesaBlock.Segments.EDIDDetailedTimingDescriptors)
                {
                    // Descriptors with zero or negative active width or height are skipped.
                    if (Descriptor.VerticalActive > 0 && Descriptor.HorizontalActive > 0)
                    {
                        // Refresh rate is the pixel clock divided by total pixels per frame,
                        // scaled by 1,000,000 and rounded to two decimals. E.g. PixelClock 148.5
                        // with totals (1920+280) x (1080+45) = 2,475,000 gives 148.5 / 2,475,000 x
                        // 1,000,000 = 60.00.
                        double frequency = System.Math.Round(((Descriptor.PixelClock / ((Descriptor.HorizontalActive + Descriptor.HorizontalBlanking) * (Descriptor.VerticalActive + Descriptor.VerticalBlanking))) * 1000000f), 2);
                        // Counts as interlaced only when the mode's integer value is exactly 0x80;
                        // any other value is progressive.
                        bool isInterlaced = ((int)Descriptor.InterlacedMode == 0x80);
                        resolutionList.Add(new Resolution(Descriptor.HorizontalActive, Descriptor.VerticalActive, frequency, isInterlaced));
                    }
                }
            }
            return resolutionList;
        }

        /// <summary>
        /// Get CEA861E Video Data Block timings
        /// </summary>
        /// <returns></returns>
        private IList<Resolution> GetCEAVideoDataBlockTimings()
        {
            IList<Resolution> resolutionList = new List<Resolution>();

            // With no extension blocks stored, this returns an empty list.
            if (this._ceaBlocks != null)
            {
                foreach (Lanterex.EDIDLib.ICEA861EBlock ceaBlock in this._ceaBlocks)
                {
                    // A block is used only when it, its segments and a non-empty video data block
                    // list exist; descriptors without summary timings are skipped below.
                    if (ceaBlock != null && ceaBlock.Segments != null && ceaBlock.Segments.CEAVideoDataBlock != null && ceaBlock.Segments.CEAVideoDataBlock.Count() > 0)
                    {
                        foreach (Lanterex.EDIDLib.ICEAVideoDataBlock dataBlock in ceaBlock.Segments.CEAVideoDataBlock)
                        {
                            Lanterex.EDIDLib.ICEAShortVideoDescriptor[] videoDescriptors = dataBlock.ShortVideoDescriptors;
                            if (videoDescriptors != null)
                            {
                                foreach (Lanterex.EDIDLib.ICEAShortVideoDescriptor shortVideoDescriptor in videoDescriptors)
                                {
                                    if (shortVideoDescriptor.VideoDescriptionSummaryTimings != null)
                                    {
                                        // Interlacing comes from the summary timing itself, unlike
                                        // the HDMI VSDB source.
                                        resolutionList.Add(new Resolution(shortVideoDescriptor.VideoDescriptionSummaryTimings.HorizontalResolution, shortVideoDescriptor.VideoDescriptionSummaryTimings.VerticalResolution, shortVideoDescriptor.VideoDescriptionSummaryTimings.VerticalFrequency, shortVideoDescriptor.VideoDescriptionSummaryTimings.IsInterlaced));
                                    }
                                }
                            }
                        }
                    }
                }
            }
            return resolutionList;
        }

        /// <summary>
        /// Get CEA861E YCbCr Colorimetry Value.
        /// </summary>
        /// <returns></returns>
        private IList<Resolution> GetCEAYCbCrVideoDataBlockTimings()
        {
            IList<Resolution> resolutionList = new List<Resolution>();
            if (this._ceaBlocks != null)
            {
                foreach (Lanterex.EDIDLib.ICEA861EBlock ceaBlock in this._ceaBlocks)
                {
                    // Same walk as the video data block method, but over YCbCr 4:2:0 video data
                    // blocks; CalculateMaxResolution keeps this list to set the 4:2:0 flag.
                    if (ceaBlock != null && ceaBlock.Segments != null && ceaBlock.Segments.CEAYCbCr420VideoDataBlock != null && ceaBlock.Segments.CEAYCbCr420VideoDataBlock.Count() > 0)
                    {
                        foreach (Lanterex.EDIDLib.ICEAYCbCr420VideoDataBlock dataBlock in ceaBlock.Segments.CEAYCbCr420VideoDataBlock)
                        {
                            Lanterex.EDIDLib.ICEAShortVideoDescriptor[] videoDescriptors = dataBlock.ShortVideoDescriptors;
                            if (videoDescriptors != null)
                            {
                                foreach (Lanterex.EDIDLib.ICEAShortVideoDescriptor shortVideoDescriptor in videoDescriptors)
                                {
                                    if (shortVideoDescriptor.VideoDescriptionSummaryTimings != null)
                                    {
                                        resolutionList.Add(new Resolution(shortVideoDescriptor.VideoDescriptionSummaryTimings.HorizontalResolution, shortVideoDescriptor.VideoDescriptionSummaryTimings.VerticalResolution, shortVideoDescriptor.VideoDescriptionSummaryTimings.VerticalFrequency, shortVideoDescriptor.VideoDescriptionSummaryTimings.IsInterlaced));
                                    }
                                }
                            }
                        }
                    }
                }
            }
            return resolutionList;

        }

        /// <summary>
        /// Get CEA HDMI Vendor Specific Data Block.
        /// </summary>
        /// <returns></returns>
        private IList<Resolution> GetCEAHDMIVSDBTimings()
        {
            IList<Resolution> resolutionList = new List<Resolution>();
            if (this._ceaBlocks != null)
            {
                foreach (Lanterex.EDIDLib.ICEA861EBlock ceaBlock in this._ceaBlocks)
                {
                    // No count check is needed here: an empty HDMI VSDB list simply makes the loop
                    // do nothing.
                    if (ceaBlock != null && ceaBlock.Segments != null && ceaBlock.Segments.CEAHdmiVSDB != null)
                    {
                        foreach (Lanterex.EDIDLib.ICEAHdmiVSDB hdmivsdb in ceaBlock.Segments.CEAHdmiVSDB)
                        {
                            IList<Lanterex.EDIDLib.ICEAHdmiVSDBVideoDescriptor> videoDescriptors = hdmivsdb.HDMIVideoDescriptors;
                            if (videoDescriptors != null)
                            {
                                foreach (Lanterex.EDIDLib.ICEAHdmiVSDBVideoDescriptor shortVideoDescriptor in videoDescriptors)
                                {
                                    // Every HDMI VSDB entry is recorded as progressive, taking
                                    // width, height and frequency straight from the descriptor.
                                    resolutionList.Add(new Resolution(shortVideoDescriptor.HActive, shortVideoDescriptor.VActive, shortVideoDescriptor.VFrequency, false));
                                }
                            }
                        }
                    }
                }
            }
            return resolutionList;
        }

        private IList<Resolution> GetCEADetailedTimingDescriptors()
        {
            IList<Resolution> resolutionList = new List<Resolution>();

            if (this._ceaBlocks != null)
            {
                foreach (Lanterex.EDIDLib.ICEA861EBlock ceaBlock in this._ceaBlocks)
                {
                    // Extension-block detailed timings are handled like the VESA ones: same skip
                    // rule, same frequency formula and same 0x80 interlace test.
                    if (ceaBlock != null && ceaBlock.Segments != null && ceaBlock.Segments.EDIDDetailedTimingDescriptors != null)
                    {
                        Lanterex.EDIDLib.IEDIDDetailedTimingDescriptor[] dataBlock = ceaBlock.Segments.EDIDDetailedTimingDescriptors;
                        if (dataBlock != null)
                        {
                            foreach (
                                Lanterex.EDIDLib.IEDIDDetailedTimingDescriptor Descriptor in dataBlock)
                            {
                                if (Descriptor.VerticalActive > 0 && Descriptor.HorizontalActive > 0)
                                {
                                    double frequency =
                                        System.Math.Round(((Descriptor.PixelClock /
                                                            ((Descriptor.HorizontalActive + Descriptor.HorizontalBlanking
                                                              )*
                                                             (Descriptor.VerticalActive + Descriptor.VerticalBlanking)))*
                                                           1000000f), 2);
                                    bool isInterlaced = ((int) Descriptor.InterlacedMode == 0x80);
                                    resolutionList.Add(new Resolution(Descriptor.HorizontalActive,
                                                                      Descriptor.VerticalActive, frequency, isInterlaced));
                                }
                            }
                        }
                    }
                }
            }

            return resolutionList;
        }
    }
}
