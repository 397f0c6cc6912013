using System.Linq.Expressions;
using System.Collections.Generic;
using RENRILIA.EDIDEditor.Model;
using RENRILIA.EDIDEditor.Service;

namespace RENRILIA.EDIDEditor.Facade
{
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
                var presets = PresetReaderService.GetSupportedPresets(_detailedVideoFormat);
                return presets;
            }
        }


       //Updates Detailed parameters on the basis of preset selected
        public void UpdateDetailedParameters(IDetailedTimingDescriptor detailedTimingDescriptor, IDetailedTimingPreset selectedDetailedTimingPreset)
        {
            if (detailedTimingDescriptor == null || selectedDetailedTimingPreset == null)
            {
                throw new EDIDReadWriteException("Detailed Parameters cannot be updated with the selected preset.");
            }

            detailedTimingDescriptor.PixelClock = selectedDetailedTimingPreset.DetailedTimingDescriptor.PixelClock;
            detailedTimingDescriptor.ActiveTime[Orientation.HOR] =
                selectedDetailedTimingPreset.DetailedTimingDescriptor.ActiveTime[Orientation.HOR];
            detailedTimingDescriptor.ActiveTime[Orientation.VER] =
                selectedDetailedTimingPreset.DetailedTimingDescriptor.ActiveTime[Orientation.VER];
            detailedTimingDescriptor.BlankingTime[Orientation.HOR] =
                selectedDetailedTimingPreset.DetailedTimingDescriptor.BlankingTime[Orientation.HOR];
            detailedTimingDescriptor.BlankingTime[Orientation.VER] =
                selectedDetailedTimingPreset.DetailedTimingDescriptor.BlankingTime[Orientation.VER];
            detailedTimingDescriptor.Border[Orientation.HOR] =
                selectedDetailedTimingPreset.DetailedTimingDescriptor.Border[Orientation.HOR];
            detailedTimingDescriptor.Border[Orientation.VER] =
                selectedDetailedTimingPreset.DetailedTimingDescriptor.Border[Orientation.VER];
            detailedTimingDescriptor.SyncOffset[Orientation.HOR] =
                selectedDetailedTimingPreset.DetailedTimingDescriptor.SyncOffset[Orientation.HOR];
            detailedTimingDescriptor.SyncOffset[Orientation.VER] =
                selectedDetailedTimingPreset.DetailedTimingDescriptor.SyncOffset[Orientation.VER];
            detailedTimingDescriptor.SyncPulseWidth[Orientation.HOR] =
                selectedDetailedTimingPreset.DetailedTimingDescriptor.SyncPulseWidth[Orientation.HOR];
            detailedTimingDescriptor.SyncPulseWidth[Orientation.VER] =
                selectedDetailedTimingPreset.DetailedTimingDescriptor.SyncPulseWidth[Orientation.VER];
            detailedTimingDescriptor.ImageSize[Orientation.HOR] =
                selectedDetailedTimingPreset.DetailedTimingDescriptor.ImageSize[Orientation.HOR];
            detailedTimingDescriptor.ImageSize[Orientation.VER] =
                selectedDetailedTimingPreset.DetailedTimingDescriptor.ImageSize[Orientation.VER];
            detailedTimingDescriptor.Polarity[Orientation.HOR] =
                selectedDetailedTimingPreset.DetailedTimingDescriptor.Polarity[Orientation.HOR];
            detailedTimingDescriptor.Polarity[Orientation.VER] =
                selectedDetailedTimingPreset.DetailedTimingDescriptor.Polarity[Orientation.VER];
            detailedTimingDescriptor.Frequency[Orientation.HOR] =
                selectedDetailedTimingPreset.DetailedTimingDescriptor.Frequency[Orientation.HOR];
            detailedTimingDescriptor.Frequency[Orientation.VER] =
                selectedDetailedTimingPreset.DetailedTimingDescriptor.Frequency[Orientation.VER];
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

        internal void SetPresetReaderServiceForTest(IPresetReaderService stubbedPresetReaderService)
        {
            _presetReaderService = stubbedPresetReaderService;
        }

        public IList<IStandardTiming> StandardTimingPresets
        {
            get
            {
              return StandardTimingPresetService.GetSupportedPresets;
            }
        }

        #region private property
        private IStandardTimingPresetService StandardTimingPresetService
        {
            get
            {
                return _standardTimingPresetService ?? (_standardTimingPresetService = new StandardTimingPresetService());
            }
        }
        #endregion private property
    }
}
