/*
 * Picks a serializer for a CEA data block by testing the block's runtime interface type in a fixed
 * order. It constructs the matching serializer around the factory's byte array and offset helper.
 * Every serializer gets the same two instances, so blocks serialized one after another write
 * through one offset helper. The first matching type wins, so a block implementing several of
 * these interfaces is handled only by the earliest branch. A block matching none yields null.
 */
using System.Linq;
using System.Collections.Generic;

using RENRILIA.EDIDEditor.Model;

namespace RENRILIA.EDIDEditor.Service
{
  public class DataBlockSerializerFactory : IDataBlockSerializerFactory
  {
    /// <summary>
    /// Output buffer handed unchanged to every serializer the factory creates.
    /// </summary>
    private readonly byte[] _serializedData;
    private readonly IOffsetHelper _offsetHelper;
    /// <summary>
    /// The full block list, used here only by the HDMI vendor-specific serializer.
    /// </summary>
    private readonly IList<ICEADataBlock> _dataBlocks;

    public DataBlockSerializerFactory(byte[] serializedData, IOffsetHelper offsetHelper, IList<ICEADataBlock> dataBlocks)
    {
      _serializedData = serializedData;
      _offsetHelper = offsetHelper;
      _dataBlocks = dataBlocks;
    }

    /// <summary>
    /// Builds a new serializer on each call; nothing is cached between calls.
    /// </summary>
    public IEDIDContentDTOSerializer CreateDataBlockSerializer(ICEADataBlock dataBlock)
    {
      // Each check is an 'as' cast plus a null test, so a null dataBlock fails every branch and
      // reaches the final return null.
      var videoDataBlock = dataBlock as ICEAVideoDataBlock;
      if (videoDataBlock != null)
      {
        return new CEAVideoDataBlockSerializer(videoDataBlock, _serializedData, _offsetHelper);
      }

      var audioDataBlock = dataBlock as ICEAAudioDataBlock;
      if (audioDataBlock != null)
      {
        // Only these six negative keys can select the second audio serializer.
        var dtsHDExtendedAudioFormats = new[]{ -1, -2, -3, -4, -5, -6 };
        // The Count test runs first, so First() is never reached on an empty collection. A block
        // with one descriptor keyed -3 gets the version 2 serializer with -3. A block with two
        // descriptors uses the ordinary audio serializer, even if one of them is keyed -3.
        if (audioDataBlock.ShortAudioDescriptors.Count == 1 && 
            dtsHDExtendedAudioFormats.Contains(audioDataBlock.ShortAudioDescriptors.First().Key))
        {
          // The matched key is passed as an extra constructor argument.
          return new CEAAudioDataBlockSerializerVersion2(audioDataBlock, _serializedData, _offsetHelper, audioDataBlock.ShortAudioDescriptors.First().Key);
        }
        return new CEAAudioDataBlockSerializer(audioDataBlock, _serializedData, _offsetHelper);
      }

      var speakerAllocationDataBlock = dataBlock as ICEASpeakerAllocationDataBlock;
      if (speakerAllocationDataBlock != null)
      {
        return new CEASpeakerAllocationDataBlockSerializer(speakerAllocationDataBlock, _serializedData, _offsetHelper);
      }
      
      var videoCapabilityDataBlock = dataBlock as ICEAVideoCapabilityDataBlock;
      if (videoCapabilityDataBlock != null)
      {
        return new CEAVideoCapabilityDataBlockSerializer(videoCapabilityDataBlock, _serializedData, _offsetHelper);
      }

      var colorimetryDataBlock = dataBlock as ICEAColorimetryDataBlock;
      if (colorimetryDataBlock != null)
      {
        return new CEAColorimetryDataBlockSerializer(colorimetryDataBlock, _serializedData, _offsetHelper);
      }
      
      var yCbCr420VideoDataBlock = dataBlock as ICEAYCbCr420VideoDataBlock;
      if (yCbCr420VideoDataBlock != null)
      {
        return new CEAYCbCr420VideoDataBlockSerializer(yCbCr420VideoDataBlock, _serializedData, _offsetHelper);
      }

      var yCbCr420CapabilityMapDataBlock = dataBlock as ICEAYCbCr420CapabilityMapDataBlock;
      if (yCbCr420CapabilityMapDataBlock != null)
      {
        return new CEAYCbCr420CapabilityMapSerializer(yCbCr420CapabilityMapDataBlock, _serializedData, _offsetHelper);
      }

      var staticMetadataBlock = dataBlock as ICEAHDRStaticMetadataBlock;
      if (staticMetadataBlock != null)
      {
        return new CEAHDRStaticMetadataBlockSerializer(staticMetadataBlock, _serializedData, _offsetHelper);
      }

      var hdmiVendorSpecificDataBlock = dataBlock as ICEAHDMIVendorSpecificDataBlock;
      if (hdmiVendorSpecificDataBlock != null)
      {
        // This is the only branch that passes _dataBlocks, giving its serializer the whole list of
        // blocks and not just this one.
        return new CEAHDMIVendorSpecificDataBlockSerializer(hdmiVendorSpecificDataBlock, _serializedData, _offsetHelper, _dataBlocks);
      }
      
      // The HDMI Forum block is tested after the HDMI vendor-specific block. A type implementing
      // both interfaces therefore goes to the earlier serializer.
      var hdmiForumVendorSpecificDataBlock = dataBlock as ICEAHDMIForumVendorSpecificDataBlock;
      if (hdmiForumVendorSpecificDataBlock != null)
      {
        return new CEAHDMIForumVSDBSerializer(hdmiForumVendorSpecificDataBlock, _serializedData, _offsetHelper);
      }

      var hdmiAudioDataBlock = dataBlock as ICEAHDMIAudioDataBlock;
      if (hdmiAudioDataBlock != null)
      {
        return new CEAHDMIAudioDataBlockSerializer(hdmiAudioDataBlock, _serializedData, _offsetHelper);
      }

      var miscellaneousAudioFields = dataBlock as ICEAMiscellaneousAudioFields;
      if (miscellaneousAudioFields != null)
      {
        return new CEAMiscellaneousAudioFieldsSerializer(miscellaneousAudioFields, _serializedData, _offsetHelper);
      }

      var hdmiVideoDataBlock = dataBlock as ICEAHDMIVideoDataBlock;
      if (hdmiVideoDataBlock != null)
      {
        return new CEAHDMIVideoDataBlockSerializer(hdmiVideoDataBlock, _serializedData, _offsetHelper);
      }

      var vesaVideoTimingBlockExtension = dataBlock as ICEAVesaVideoTimingBlockExtension;
      if (vesaVideoTimingBlockExtension != null)
      {
        return new CEAVesaVideoTimingBlockExtensionSerializer(vesaVideoTimingBlockExtension, _serializedData, _offsetHelper);
      }

      var vesaDeviceDisplayDataBlock = dataBlock as ICEAVesaDeviceDisplayDataBlock;
      if (vesaDeviceDisplayDataBlock != null)
      {
        return new CEAVesaDeviceDisplayDataBlockSerializer(vesaDeviceDisplayDataBlock, _serializedData, _offsetHelper);
      }

      var vesaDTCDataBlock = dataBlock as ICEAVesaDTCDataBlock;
      if (vesaDTCDataBlock != null)
      {
        return new CEAVesaDTCDataBlockSerializer(vesaDTCDataBlock, _serializedData, _offsetHelper);
      }

      var vendorSpecificVideoDataBlock = dataBlock as ICEAVendorSpecificVideoDataBlock;
      if (vendorSpecificVideoDataBlock != null)
      {
        return new CEAVendorSpecificVideoDataBlockSerializer(vendorSpecificVideoDataBlock, _serializedData, _offsetHelper);
      }

      var vendorSpecificAudioDataBlock = dataBlock as ICEAVendorSpecificAudioDataBlock;
      if (vendorSpecificAudioDataBlock != null)
      {
        return new CEAVendorSpecificAudioDataBlockSerializer(vendorSpecificAudioDataBlock, _serializedData, _offsetHelper);
      }

      // The remaining interfaces lack the ICEA prefix but follow the same cast, test and construct
      // pattern with the shared buffer and helper.
      var videoFormatPreference = dataBlock as IVideoFormatPreferenceDataBlock;
      if (videoFormatPreference != null)
      {
        return new VideoFormatPreferenceDataBlockSerializer(videoFormatPreference, _serializedData, _offsetHelper);
      }

      var hdrDynamicMetaData = dataBlock as IHDRDynamicMetaDataBlock;
      if (hdrDynamicMetaData != null)
      {
        return new HDRDynamicMetaDataBlockSerializer(hdrDynamicMetaData, _serializedData, _offsetHelper);
      }

      var roomConfiguration = dataBlock as IRoomConfigurationDataBlock;
      if (roomConfiguration != null)
      {
        return new RoomConfigurationDataBlockSerializer(roomConfiguration, _serializedData, _offsetHelper);
      }

      var speakerLocationDataBlock = dataBlock as ISpeakerLocationDataBlock;
      if (speakerLocationDataBlock != null)
      {
        return new SpeakerLocationDataBlockSerializer(speakerLocationDataBlock, _serializedData, _offsetHelper);
      }

      var infoFrameDataBlock = dataBlock as IInfoFrameDataBlock;
      if (infoFrameDataBlock != null)
      {
        return new InfoFrameDataBlockSerializer(infoFrameDataBlock, _serializedData, _offsetHelper);
      }

      // Reserved blocks are tried last, so every more specific interface above takes priority.
      var reservedDataBlock = dataBlock as ICEAReservedDataBlock;
      if (reservedDataBlock != null)
      {
        return new CEAReservedDataBlockSerializer(reservedDataBlock, _serializedData, _offsetHelper);
      }

      // Unknown block types produce null rather than an exception, so the caller must check the
      // result before calling Serialize.
      return null;
    }
  }
}
