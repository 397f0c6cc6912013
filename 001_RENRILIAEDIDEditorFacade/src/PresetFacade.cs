/*
 * Supplies timing presets for a video format fixed at construction, and copies a chosen preset's
 * detailed timing into an existing descriptor. Detailed presets come from a preset reader service
 * and standard timings from a standard timing preset service. Both services are created on first
 * use and kept in fields, and the reader can be swapped through an internal setter. Preset lists
 * are fetched from the services on every property read rather than stored here.
 */
using System.Linq.Expressions;
using System.Collections.Generic;
using RENRILIA.EDIDEditor.Model;
using RENRILIA.EDIDEditor.Service;

namespace RENRILIA.EDIDEditor.Facade
{
    /// <summary>
    /// Contract for looking up detailed and standard timing presets and for applying a detailed
    /// preset to a descriptor.
    /// </summary>
    public interface IPresetFacade
    {
        IList<IDetailedTimingPreset> Presets { get; }
        void UpdateDetailedParameters(IDetailedTimingDescriptor detailedTimingDescriptor,
            IDetailedTimingPreset selectedDetailedTimingPreset);
        IList<IStandardTiming> StandardTimingPresets { get; } 
    }

    public class PresetFacade : IPresetFacade
    {
        #region Private Variables
        private IPresetReaderService _presetReaderService;
        private IStandardTimingPresetService _standardTimingPresetService;
        /// <summary>
        /// Set once in the constructor; every Presets read passes it to the reader service, so one
        /// facade serves one format.
        /// </summary>
        private readonly DetailedVideoFormat _detailedVideoFormat;
        #endregion

        #region Constructor
        public PresetFacade(DetailedVideoFormat detailedVideoFormat)
        {
            _detailedVideoFormat = detailedVideoFormat;
        }

        #endregion Constructor
        #region Public Methods

        public IList<IDetailedTimingPreset> Presets
        {
            get
            {
                // Queried anew on each access, so enumerating Presets twice makes two calls to
                // GetSupportedPresets.
                var presets = PresetReaderService.GetSupportedPresets(_detailedVideoFormat);
                return presets;
            }
        }


       //Updates Detailed parameters on the basis of preset selected
        public void UpdateDetailedParameters(IDetailedTimingDescriptor detailedTimingDescriptor, IDetailedTimingPreset selectedDetailedTimingPreset)
        {
            // Both arguments are checked before any field is written, so a null argument never
            // leaves the target partly updated.
            if (detailedTimingDescriptor == null || selectedDetailedTimingPreset == null)
            {
                throw new EDIDReadWriteException("Detailed Parameters cannot be updated with the selected preset.");
            }

            // Values are written through the target's own indexers rather than by replacing its
            // containers, so only the Horizontal and Vertical entries of each set change and the
            // target keeps its own objects. Each indexed pair, for example ActiveTime, is copied
            // horizontal first, then vertical.
            detailedTimingDescriptor.PixelClock = selectedDetailedTimingPreset.DetailedTimingDescriptor.PixelClock;
            detailedTimingDescriptor.ActiveTime[Orientation.Horizontal] =
                selectedDetailedTimingPreset.DetailedTimingDescriptor.ActiveTime[Orientation.Horizontal];
            detailedTimingDescriptor.ActiveTime[Orientation.Vertical] =
                selectedDetailedTimingPreset.DetailedTimingDescriptor.ActiveTime[Orientation.Vertical];
            detailedTimingDescriptor.BlankingTime[Orientation.Horizontal] =
                selectedDetailedTimingPreset.DetailedTimingDescriptor.BlankingTime[Orientation.Horizontal];
            detailedTimingDescriptor.BlankingTime[Orientation.Vertical] =
                selectedDetailedTimingPreset.DetailedTimingDescriptor.BlankingTime[Orientation.Vertical];
            detailedTimingDescriptor.Border[Orientation.Horizontal] =
                selectedDetailedTimingPreset.DetailedTimingDescriptor.Border[Orientation.Horizontal];
            detailedTimingDescriptor.Border[Orientation.Vertical] =
                selectedDetailedTimingPreset.DetailedTimingDescriptor.Border[Orientation.Vertical];
            detailedTimingDescriptor.SyncOffset[Orientation.Horizontal] =
                selectedDetailedTimingPreset.DetailedTimingDescriptor.SyncOffset[Orientation.Horizontal];
            detailedTimingDescriptor.SyncOffset[Orientation.Vertical] =
                selectedDetailedTimingPreset.DetailedTimingDescriptor.SyncOffset[Orientation.Vertical];
            detailedTimingDescriptor.SyncPulseWidth[Orientation.Horizontal] =
                selectedDetailedTimingPreset.DetailedTimingDescriptor.SyncPulseWidth[Orientation.Horizontal];
            detailedTimingDescriptor.SyncPulseWidth[Orientation.Vertical] =
                selectedDetailedTimingPreset.DetailedTimingDescriptor.SyncPulseWidth[Orientation.Vertical];
            detailedTimingDescriptor.ImageSize[Orientation.Horizontal] =
                selectedDetailedTimingPreset.DetailedTimingDescriptor.ImageSize[Orientation.Horizontal];
            detailedTimingDescriptor.ImageSize[Orientation.Vertical] =
                selectedDetailedTimingPreset.DetailedTimingDescriptor.ImageSize[Orientation.Vertical];
            detailedTimingDescriptor.Polarity[Orientation.Horizontal] =
                selectedDetailedTimingPreset.DetailedTimingDescriptor.Polarity[Orientation.Horizontal];
            detailedTimingDescriptor.Polarity[Orientation.Vertical] =
                selectedDetailedTimingPreset.DetailedTimingDescriptor.Polarity[Orientation.Vertical];
            detailedTimingDescriptor.Frequency[Orientation.Horizontal] =
                selectedDetailedTimingPreset.DetailedTimingDescriptor.Frequency[Orientation.Horizontal];
            detailedTimingDescriptor.Frequency[Orientation.Vertical] =
                selectedDetailedTimingPreset.DetailedTimingDescriptor.Frequency[Orientation.Vertical];
            // The scalar settings come last; together with the pixel clock they complete the copy.
            detailedTimingDescriptor.IsInterlaced = selectedDetailedTimingPreset.DetailedTimingDescriptor.IsInterlaced;
            detailedTimingDescriptor.RefreshMode = selectedDetailedTimingPreset.DetailedTimingDescriptor.RefreshMode;
            detailedTimingDescriptor.StereoMode = selectedDetailedTimingPreset.DetailedTimingDescriptor.StereoMode;
        }

        #endregion


        #region Private Properties

        private IPresetReaderService PresetReaderService
        {
            get
            {
                return _presetReaderService ?? (_presetReaderService = new PresetReaderService());
            }
        }
        #endregion

        /// <summary>
        /// Overwrites the cached reader whether or not one was already created, so every later
        /// Presets read uses the supplied service.
        /// </summary>
        internal void SetPresetReaderServiceForTest(IPresetReaderService stubbedPresetReaderService)
        {
            _presetReaderService = stubbedPresetReaderService;
        }

        public IList<IStandardTiming> StandardTimingPresets
        {
            get
            {
              // GetSupportedPresets is read here as a property, and the facade's video format is
              // not passed to it.
              return StandardTimingPresetService.GetSupportedPresets;
            }
        }

        #region private property
        private IStandardTimingPresetService StandardTimingPresetService
        {
            get
            {
                // Created once per facade and reused by every StandardTimingPresets read.
                return _standardTimingPresetService ?? (_standardTimingPresetService = new StandardTimingPresetService());
            }
        }
        #endregion private property
    }
}
