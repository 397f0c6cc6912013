/*
 * Converts an EDID to a VGA form without any HDMI or DVI base. Convert builds a new DTO from the
 * source buffer, clears the CEA block, sets EDID version 1.3, and replaces the display parameters
 * with VGA ones. It then runs descriptor correction and clears the extension block count. Range
 * limits are built once and cached, and the pixel clock cap comes from the VGA format limit.
 */
using System;
using System.Collections.Generic;
using Lanterex.EDIDLib;

namespace RENRILIA.EDIDEditor.Model
{
    public class VGAConverterStrategy : VideoFormatConverterBase, IVideoFormatConverterStrategy
    {
        #region Private Members

        private IMonitorRangeLimits _defaultRangeLimits;

        #endregion

        #region Constructor

        public VGAConverterStrategy(IEDID edid)
            : base(edid)
        {
        }

        #endregion

        #region Public Methods

        public IEDIDContentDTO Convert(IEDIDContentDTO sourceEDID)
        {
            // A null source fails here with an EDIDReadWriteException before any DTO is created.
            if (sourceEDID == null)
            {
                throw new EDIDReadWriteException("Object to be converted should never be null");
            }

            IEDIDContentDTO destinationDTO = CreateNewDTOInstance(sourceEDID.EDIDBuffer);

            ClearCEABlock(destinationDTO);     
            ChangeEDIDVersion(destinationDTO, new Version(1, 3));
            ConvertToVGADisplayParameters(sourceEDID, destinationDTO);
            PerformDescriptorCorrection(destinationDTO);
            ClearExtensionBlockCount(destinationDTO);            

            return destinationDTO;
        }

        #endregion

        #region Protected Methods

        protected override float MaxSupportedPixelClock
        {
            get { return DetailedTimingHelper.GetPixelClockLimit(DetailedVideoFormat.VGA); }
        }

        protected override IMonitorRangeLimits DefaultRangeLimits
        {
            get
            {
                // Built once through CreateDefaultRangeLimits; later reads return the cached
                // instance.
                return _defaultRangeLimits ?? (_defaultRangeLimits = CreateDefaultRangeLimits(
                    new Dictionary<Orientation, int>
                    {
                        { Orientation.Horizontal, 76 }, { Orientation.Vertical, 61 },
                    },
                    new Dictionary<Orientation, int>
                    {
                        { Orientation.Horizontal, 0XE }, { Orientation.Vertical, 0X17 },
                    },
                    170));
            }
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Builds a fresh VGA parameter set: colour bit depth and max image size come from the
        /// source's VESA display parameters, while the signal level standard and sync inputs are
        /// fixed. Image size entries are copied one by one into the new object's own collection, so
        /// the source collection is not shared.
        /// </summary>
        private static void ConvertToVGADisplayParameters(IEDIDContentDTO sourceEDID, IEDIDContentDTO destinationDTO)
        {
            VGADisplayParameters displayParameters = new VGADisplayParameters();
            displayParameters.ColorBitDepth = sourceEDID.VESABlock.DisplayParameters.ColorBitDepth;
            
            // Cleared first so only the source's entries end up in the collection.
            displayParameters.MaxImageSize.Clear();
            foreach (var dimension in sourceEDID.VESABlock.DisplayParameters.MaxImageSize)
            {
                displayParameters.MaxImageSize.Add(dimension.Key, dimension.Value);
            }

            // The enum value is stored as its name string.
            displayParameters.SignalLevelStandard = SignalLevelStandard.BlackPt_700W_300S_1OV.ToString();
            displayParameters.SyncInputsSupported = "Separate";

            destinationDTO.VESABlock.DisplayParameters = displayParameters;
        }


        #endregion
    }
}
