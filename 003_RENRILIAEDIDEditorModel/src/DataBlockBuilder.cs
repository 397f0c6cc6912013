/*
 * Rebuilds the CEA extension's data blocks in the DTO in the order they appear in the source EDID.
 * Build registers one action for each kind of data block the library parsed, keyed in a
 * SortedDictionary by the begin address of that kind's first block. It then runs the actions in
 * ascending address order, and each action calls a per-kind builder that writes its blocks into
 * the shared DTO. Per-kind builders are created lazily on first use and reused afterwards. A kind
 * whose array is null or empty never gets a builder.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace RENRILIA.EDIDEditor.Model
{
    /// <summary>
    /// Works as a composite: its Build delegates to other IEDIDContentDTOBuilder instances, all of
    /// which write into the DTO passed to this constructor.
    /// </summary>
    public class DataBlockBuilder : IEDIDContentDTOBuilder
    {
        /// <summary>
        /// The single DTO instance that this class and every per-kind builder it creates write into
        /// and return.
        /// </summary>
        private readonly IEDIDContentDTO _edidContentDTO;
        /// <summary>
        /// Source of every data block array; a lazy builder property reads its array from here only
        /// at the moment it constructs the builder.
        /// </summary>
        private readonly Lanterex.EDIDLib.ICEA861ESegments _ceaSegments;
        /// <summary>
        /// This field and those below cache the per-kind builders; each starts null and is set by
        /// its matching property on first access, after which that property returns the same
        /// instance.
        /// </summary>
        private IEDIDContentDTOBuilder _hdmiVSDBBuilder;
        private IEDIDContentDTOBuilder _audioDataBlockBuilder;
        private IEDIDContentDTOBuilder _colorimetryDataBlockBuilder;
        private IEDIDContentDTOBuilder _hdmiLatencyVSDBBuilder;
        private IEDIDContentDTOBuilder _speakerAllocationDataBlockBuilder;
        private IEDIDContentDTOBuilder _vesaDTCDataBlockBuilder;
        private IEDIDContentDTOBuilder _vesaDeviceDisplayDataBlockBuilder;
        private IEDIDContentDTOBuilder _vesaVideoTimingBlockExtensionBuilder;
        private IEDIDContentDTOBuilder _miscellaneousAudioFieldsBuilder;
        private IEDIDContentDTOBuilder _hdmiVideoDataBlockBuilder;
        private IEDIDContentDTOBuilder _hdrDynamicMetaDataBlockBuilder;
        private IEDIDContentDTOBuilder _videoFormatPreferenceDataBlockBuilder;
        private IEDIDContentDTOBuilder _roomConfigurationDataBlockBuilder;
        private IEDIDContentDTOBuilder _speakerLocationDataBlockBuilder;
        private IEDIDContentDTOBuilder _infoFrameDataBlockBuilder;
        private IEDIDContentDTOBuilder _ceaReservedDataBlockBuilder;
        private IEDIDContentDTOBuilder _vendorSpecificAudioBlockBuilder;
        private IEDIDContentDTOBuilder _vsdbBuilder;
        private IEDIDContentDTOBuilder _vendorSpecificVideoBlockBuilder;
        private IEDIDContentDTOBuilder _videoCapabilityDataBlockBuilder;
        private IEDIDContentDTOBuilder _yCbCr420CapabilityMapBuilder;
        private IEDIDContentDTOBuilder _yCbCr420VideoDataBlockBuilder;
        private IEDIDContentDTOBuilder _videoDataBlockBuilder;
        private IEDIDContentDTOBuilder _hdmiForumVSDBBuilder;
        private IEDIDContentDTOBuilder _hdrMetadataBlockBuilder;
        private IEDIDContentDTOBuilder _hdmiAudioDataBlockBuilder;

        /// <summary>
        /// Only stores its arguments; no builder is created and no segment array is read until
        /// Build runs.
        /// </summary>
        public DataBlockBuilder(IEDIDContentDTO edidContentDTO,
            Lanterex.EDIDLib.ICEA861ESegments ceaSegments)
        {
            _edidContentDTO = edidContentDTO;
            _ceaSegments = ceaSegments;
        }

        /// <summary>
        /// The ?? operator returns the cached builder when one exists; otherwise the assignment
        /// creates it, stores it and yields the new instance. The array is passed only at creation,
        /// so a later Build reuses the array captured the first time even if _ceaSegments would now
        /// return a different one.
        /// </summary>
        private IEDIDContentDTOBuilder HDMIVSDBBuilder => _hdmiVSDBBuilder ??
                                                          (_hdmiVSDBBuilder =
                                                              new CEAHdmiVsdbBuilder(_edidContentDTO,
                                                                  _ceaSegments.CEAHdmiVSDB));

        private IEDIDContentDTOBuilder AudioDataBlockBuilder => _audioDataBlockBuilder ??
                                                                (_audioDataBlockBuilder =
                                                                    new CEAAudioDataBlockBuilder(_edidContentDTO,
                                                                        _ceaSegments.CEAAudioDataBlock));

        private IEDIDContentDTOBuilder ColorimetryDataBlockBuilder => _colorimetryDataBlockBuilder ??
                                                                      (_colorimetryDataBlockBuilder =
                                                                          new CEAColorimetryDataBlockBuilder(
                                                                              _edidContentDTO,
                                                                              _ceaSegments.CEAColorimetryDataBlock));

        private IEDIDContentDTOBuilder HdmiLatencyVSDBBuilder => _hdmiLatencyVSDBBuilder ??
                                                                 (_hdmiLatencyVSDBBuilder =
                                                                     new CEAHdmiLatencyVSDBBuilder(_edidContentDTO,
                                                                         _ceaSegments.CEAHdmiLatencyVSDB));

        private IEDIDContentDTOBuilder SpeakerAllocationDataBlockBuilder =>
            _speakerAllocationDataBlockBuilder ??
            (_speakerAllocationDataBlockBuilder =
                new CEASpeakerAllocationDataBlockBuilder(
                    _edidContentDTO,
                    _ceaSegments.CEASpeakerAllocationDataBlock));

        private IEDIDContentDTOBuilder VesaDTCDataBlockBuilder => _vesaDTCDataBlockBuilder ??
                                                                  (_vesaDTCDataBlockBuilder =
                                                                      new CEAVesaDTCDataBlockBuilder(_edidContentDTO,
                                                                          _ceaSegments.CEAVesaDTCDataBlock));

        private IEDIDContentDTOBuilder VesaDeviceDisplayDataBlockBuilder => _vesaDeviceDisplayDataBlockBuilder ??
                                                                            (_vesaDeviceDisplayDataBlockBuilder =
                                                                                new
                                                                                    CEAVesaDeviceDisplayDataBlockBuilder
                                                                                    (_edidContentDTO,
                                                                                        _ceaSegments
                                                                                            .CEAVesaDeviceDisplayDataBlock));

        private IEDIDContentDTOBuilder VesaVideoTimingBlockExtensionBuilder =>
            _vesaVideoTimingBlockExtensionBuilder ??
            (_vesaVideoTimingBlockExtensionBuilder =
                new CEAVesaVideoTimingBlockExtensionBuilder(_edidContentDTO,
                    _ceaSegments.CEAVesaVideoTimingBlockExtension));

        private IEDIDContentDTOBuilder MiscellaneousAudioFieldsBuilder => _miscellaneousAudioFieldsBuilder ??
                                                                          (_miscellaneousAudioFieldsBuilder =
                                                                              new
                                                                                  CEAMiscellaneousAudioFieldsBuilder(
                                                                                  _edidContentDTO,
                                                                                  _ceaSegments
                                                                                      .CEAMiscellaneousAudioFields));

        private IEDIDContentDTOBuilder HDMIVideoDataBlockBuilder => _hdmiVideoDataBlockBuilder ??
                                                                    (_hdmiVideoDataBlockBuilder =
                                                                        new CEAHDMIVideoDataBlockBuilder(
                                                                            _edidContentDTO,
                                                                            _ceaSegments.HDMIVideoDataBlock));

        private IEDIDContentDTOBuilder HDRDynamicMetaDataBlockBuilder =>
            _hdrDynamicMetaDataBlockBuilder ??
            (_hdrDynamicMetaDataBlockBuilder =
                new HDRDynamicMetaDataBlockBuilder(_edidContentDTO,
                    _ceaSegments.HDRDynamicMetaDataBlock));

        private IEDIDContentDTOBuilder VideoFormatPreferenceDataBlockBuilder =>
            _videoFormatPreferenceDataBlockBuilder ??
            (_videoFormatPreferenceDataBlockBuilder =
                new VideoFormatPreferenceDataBlockBuilder(_edidContentDTO,
                    _ceaSegments.VideoFormatPreferenceDataBlock));

        private IEDIDContentDTOBuilder RoomConfigurationDataBlockBuilder => _roomConfigurationDataBlockBuilder ??
                                                                            (_roomConfigurationDataBlockBuilder =
                                                                                new
                                                                                    RoomConfigurationDataBlockBuilder
                                                                                    (_edidContentDTO,
                                                                                        _ceaSegments
                                                                                            .RoomConfigurationDataBlock));

        private IEDIDContentDTOBuilder SpeakerLocationDataBlockBuilder => _speakerLocationDataBlockBuilder ??
                                                                          (_speakerLocationDataBlockBuilder =
                                                                              new SpeakerLocationDataBlockBuilder(
                                                                                  _edidContentDTO,
                                                                                  _ceaSegments
                                                                                      .SpeakerLocationDataBlock));

        private IEDIDContentDTOBuilder InfoFrameDataBlockBuilder => _infoFrameDataBlockBuilder ??
                                                                    (_infoFrameDataBlockBuilder =
                                                                        new InfoFrameDataBlockBuilder(
                                                                            _edidContentDTO,
                                                                            _ceaSegments.InfoFrameDataBlock));

        /// <summary>
        /// The CEAExtendedDataBlock array is routed to CEAReservedDataBlockBuilder, matching the
        /// last registration in Build.
        /// </summary>
        private IEDIDContentDTOBuilder CEAReservedDataBlockBuilder => _ceaReservedDataBlockBuilder ??
                                                                      (_ceaReservedDataBlockBuilder =
                                                                          new CEAReservedDataBlockBuilder(
                                                                              _edidContentDTO,
                                                                              _ceaSegments.CEAExtendedDataBlock));

        private IEDIDContentDTOBuilder VendorSpecificAudioBlockBuilder => _vendorSpecificAudioBlockBuilder ??
                                                                          (_vendorSpecificAudioBlockBuilder =
                                                                              new CEAVendorSpecificAudioBlockBuilder(
                                                                                  _edidContentDTO,
                                                                                  _ceaSegments
                                                                                      .CEAVendorSpecificAudioBlock));

        private IEDIDContentDTOBuilder VsdbBuilder => _vsdbBuilder ??
                                                      (_vsdbBuilder =
                                                          new CEAVsdbBuilder(_edidContentDTO,
                                                              _ceaSegments
                                                                  .CEAVendorSpecificDataBlock));

        private IEDIDContentDTOBuilder VendorSpecificVideoBlockBuilder => _vendorSpecificVideoBlockBuilder ??
                                                                          (_vendorSpecificVideoBlockBuilder =
                                                                              new
                                                                                  CEAVendorSpecificVideoBlockBuilder(
                                                                                  _edidContentDTO,
                                                                                  _ceaSegments
                                                                                      .CEAVendorSpecificVideoBlock));

        private IEDIDContentDTOBuilder VideoCapabilityDataBlockBuilder => _videoCapabilityDataBlockBuilder ??
                                                                          (_videoCapabilityDataBlockBuilder =
                                                                              new CEAVideoCapabilityDataBlockBuilder(
                                                                                  _edidContentDTO,
                                                                                  _ceaSegments
                                                                                      .CEAVideoCapabilityDataBlock));

        private IEDIDContentDTOBuilder YCbCr420CapabilityMapBuilder => _yCbCr420CapabilityMapBuilder ??
                                                                       (_yCbCr420CapabilityMapBuilder =
                                                                           new CEAYCbCr420CapabilityMapBuilder(
                                                                               _edidContentDTO,
                                                                               _ceaSegments
                                                                                   .CEAYCbCr420CapabilityMapDataBlock));

        private IEDIDContentDTOBuilder YCbCr420VideoDataBlockBuilder => _yCbCr420VideoDataBlockBuilder ??
                                                                        (_yCbCr420VideoDataBlockBuilder =
                                                                            new CEAYCbCr420VideoDataBlockBuilder(
                                                                                _edidContentDTO,
                                                                                _ceaSegments
                                                                                    .CEAYCbCr420VideoDataBlock));

        private IEDIDContentDTOBuilder VideoDataBlockBuilder => _videoDataBlockBuilder ??
                                                                (_videoDataBlockBuilder =
                                                                    new CEAVideoDataBlockBuilder(_edidContentDTO,
                                                                        _ceaSegments.CEAVideoDataBlock));

        private IEDIDContentDTOBuilder HdmiForumVSDBBuilder => _hdmiForumVSDBBuilder ??
                                                               (_hdmiForumVSDBBuilder =
                                                                   new CEAHdmiForumVSDBBuilder(_edidContentDTO,
                                                                       _ceaSegments.CEAHdmiForumVSDB));

        private IEDIDContentDTOBuilder HDRMetadataBlockBuilder => _hdrMetadataBlockBuilder ??
                                                                  (_hdrMetadataBlockBuilder =
                                                                      new CEAHDRMetadataBlockBuilder(_edidContentDTO,
                                                                          _ceaSegments.CEAHDRMetadataBlock));

        private IEDIDContentDTOBuilder HdmiAudioDataBlockBuilder => _hdmiAudioDataBlockBuilder ??
                                                                    (_hdmiAudioDataBlockBuilder =
                                                                        new CEAHdmiAudioDataBlockBuilder(
                                                                            _edidContentDTO,
                                                                            _ceaSegments.CEAHdmiAudioDataBlock));

        /// <summary>
        /// Maps a block's begin address to the action that builds its kind; SortedDictionary
        /// enumerates keys in ascending order, so actions registered for addresses 20, 4 and 9 run
        /// as 4, 9, 20.
        /// </summary>
        private readonly SortedDictionary<int, Action> AddressToDataBlockDictionary = new SortedDictionary<int, Action>();

        public IEDIDContentDTO Build()
        {
            // Clearing lets Build run again without Add throwing on keys left from the previous
            // call; it does not remove data blocks already added to the DTO.
            AddressToDataBlockDictionary.Clear();

            // Registration order here does not decide output order: each lambda only captures
            // which builder to call, and nothing is built until BuildDataBlocksAccordingToAddress
            // runs them by address. The lambdas go through the lazy properties, so a builder is
            // created only if its kind was registered.
            AddDataBlock(_ceaSegments.CEAHdmiVSDB, () => { HDMIVSDBBuilder.Build(); });
            AddDataBlock(_ceaSegments.CEAAudioDataBlock, () => { AudioDataBlockBuilder.Build(); });
            AddDataBlock(_ceaSegments.CEAColorimetryDataBlock, () => { ColorimetryDataBlockBuilder.Build(); });
            AddDataBlock(_ceaSegments.CEAHdmiLatencyVSDB, () => { HdmiLatencyVSDBBuilder.Build(); });
            AddDataBlock(_ceaSegments.CEASpeakerAllocationDataBlock,
                () => { SpeakerAllocationDataBlockBuilder.Build(); });
            AddDataBlock(_ceaSegments.CEAVesaDTCDataBlock, () => { VesaDTCDataBlockBuilder.Build(); });
            AddDataBlock(_ceaSegments.CEAVesaDeviceDisplayDataBlock,
                () => { VesaDeviceDisplayDataBlockBuilder.Build(); });
            AddDataBlock(_ceaSegments.CEAVesaVideoTimingBlockExtension,
                () => { VesaVideoTimingBlockExtensionBuilder.Build(); });
            AddDataBlock(_ceaSegments.CEAMiscellaneousAudioFields, () => { MiscellaneousAudioFieldsBuilder.Build(); });
            AddDataBlock(_ceaSegments.HDMIVideoDataBlock, () => { HDMIVideoDataBlockBuilder.Build(); });
            AddDataBlock(_ceaSegments.HDRDynamicMetaDataBlock, () => { HDRDynamicMetaDataBlockBuilder.Build(); });
            AddDataBlock(_ceaSegments.VideoFormatPreferenceDataBlock,
                () => { VideoFormatPreferenceDataBlockBuilder.Build(); });
            AddDataBlock(_ceaSegments.CEAVendorSpecificAudioBlock, () => { VendorSpecificAudioBlockBuilder.Build(); });
            AddDataBlock(_ceaSegments.CEAVendorSpecificDataBlock, () => { VsdbBuilder.Build(); });
            AddDataBlock(_ceaSegments.CEAVendorSpecificVideoBlock, () => { VendorSpecificVideoBlockBuilder.Build(); });
            AddDataBlock(_ceaSegments.CEAVideoCapabilityDataBlock, () => { VideoCapabilityDataBlockBuilder.Build(); });
            AddDataBlock(_ceaSegments.CEAYCbCr420CapabilityMapDataBlock,
                () => { YCbCr420CapabilityMapBuilder.Build(); });
            AddDataBlock(_ceaSegments.CEAYCbCr420VideoDataBlock, () => { YCbCr420VideoDataBlockBuilder.Build(); });
            AddDataBlock(_ceaSegments.CEAVideoDataBlock, () => { VideoDataBlockBuilder.Build(); });
            AddDataBlock(_ceaSegments.CEAHdmiForumVSDB, () => { HdmiForumVSDBBuilder.Build(); });
            AddDataBlock(_ceaSegments.CEAHDRMetadataBlock, () => { HDRMetadataBlockBuilder.Build(); });
            AddDataBlock(_ceaSegments.CEAHdmiAudioDataBlock, () => { HdmiAudioDataBlockBuilder.Build(); });
            AddDataBlock(_ceaSegments.RoomConfigurationDataBlock, () => { RoomConfigurationDataBlockBuilder.Build(); });
            AddDataBlock(_ceaSegments.SpeakerLocationDataBlock, () => { SpeakerLocationDataBlockBuilder.Build(); });
            AddDataBlock(_ceaSegments.InfoFrameDataBlock, () => { InfoFrameDataBlockBuilder.Build(); });
            AddDataBlock(_ceaSegments.CEAExtendedDataBlock, () => { CEAReservedDataBlockBuilder.Build(); });

            // Ordering uses only the first block of each kind. For example, if VESA DTC blocks
            // begin at 10 and 40 and a YCbCr 4:2:0 video block at 20, the VESA DTC action runs
            // first and CEAVesaDTCDataBlockBuilder appends both of its blocks before the YCbCr
            // 4:2:0 one.
            BuildDataBlocksAccordingToAddress();

            // Returns the constructor's DTO; the builders' return values are discarded inside the
            // actions because each builder mutates this same object.
            return _edidContentDTO;
        }

        /// <summary>
        /// Registers buildDataBlockAction under the begin address of the first element of
        /// dataBlock. Typed segment arrays reach this IEDIDCell[] parameter through array
        /// covariance, and only BeginAddress is read from them.
        /// </summary>
        private void AddDataBlock(Lanterex.EDIDLib.IEDIDCell[] dataBlock, Action buildDataBlockAction)
        {
            // A kind that was not parsed (null) or has no blocks (empty) is skipped, so its action
            // never runs and its builder is never created.
            if (dataBlock == null) return;
            if (dataBlock.Count() <= 0) return;

            // Add throws ArgumentException if another kind was already registered at the same
            // begin address. If the first element is null, FirstOrDefault returns null and reading
            // BeginAddress throws NullReferenceException.
            AddressToDataBlockDictionary.Add(dataBlock.FirstOrDefault().BeginAddress, buildDataBlockAction);
        }

        /// <summary>
        /// Runs every registered action in ascending begin-address order. An exception from one
        /// action stops the loop, and blocks appended by earlier actions remain in the DTO.
        /// </summary>
        private void BuildDataBlocksAccordingToAddress()
        {
            foreach (var keyValuePair in AddressToDataBlockDictionary)
            {
                keyValuePair.Value();
            }
        }
    }
}
