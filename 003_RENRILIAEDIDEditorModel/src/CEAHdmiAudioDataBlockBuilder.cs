/*
 * Copies each library HDMI audio data block into a new editor CEAHDMIAudioDataBlock and appends it
 * to the shared content object's CEA data blocks, then returns that object. For each block, the
 * header fields and stream count are copied and the non-mixed flag becomes a Supported value. Each
 * short audio descriptor is converted according to its interface and format code. The speaker
 * allocation is wrapped when one exists. A null input array leaves the content object untouched.
 */
using Lanterex.EDIDLib;

namespace RENRILIA.EDIDEditor.Model
{
  /// <summary>
  /// Builds a CEAHDMIAudioDataBlock object.
  /// </summary>
  public class CEAHdmiAudioDataBlockBuilder : IEDIDContentDTOBuilder
  {
    #region member data

    private readonly ICEAHdmiAudioDataBlock[] _hdmiAudioDataBlock;

    private readonly IEDIDContentDTO _edidContentDTO;

    #endregion

    /// <summary>
    /// Initializes a new instance of the <see cref="CEAHdmiAudioDataBlockBuilder" /> class.
    /// </summary>
    /// <param name="edidContentDTO">The edid content dto.</param>
    /// <param name="hdmiAudioDataBlock">The HDMI audio data block.</param>
    public CEAHdmiAudioDataBlockBuilder(IEDIDContentDTO edidContentDTO, ICEAHdmiAudioDataBlock[] hdmiAudioDataBlock)
    {
      _edidContentDTO = edidContentDTO;
      _hdmiAudioDataBlock = hdmiAudioDataBlock;
    }

    #region IEDIDContentDTOBuilder Members

    /// <summary>
    /// Builds this instance.
    /// </summary>
    /// <returns></returns>
    public IEDIDContentDTO Build()
    {
      // A null array adds nothing and returns at once; an empty array also adds nothing, through
      // the loop below.
      if (_hdmiAudioDataBlock == null)
      {
        return _edidContentDTO;
      }

      foreach (var hdmiAudioDataBlock in _hdmiAudioDataBlock)
      {
        var block = new CEAHDMIAudioDataBlock();
        block.BlockTypeTag = (int)hdmiAudioDataBlock.CEADataBlockTagCode;
        block.ExtendedTag = (int)hdmiAudioDataBlock.ExtendedTagCode;
        block.PayloadLength = hdmiAudioDataBlock.PayloadLength;
        block.MaxStreamCount = hdmiAudioDataBlock.MaxStreamCount;
        // Only the library's Unsupported value maps to No; any other value maps to Yes.
        block.NonMixed = hdmiAudioDataBlock.NonMixed == Lanterex.EDIDLib.NonMixed.Unsupported ? Supported.No : Supported.Yes;

        //ShortAudioDescriptors
        foreach (var shortAudioDescriptor in hdmiAudioDataBlock.ShortAudioDescriptors)
        {
          var descriptorLPCM = shortAudioDescriptor as Lanterex.EDIDLib.ICEAShortAudioDescriptorLPCM;
          // A descriptor is copied as LPCM only when it implements the LPCM interface and its
          // format code is LPCM; a descriptor that matches neither this check nor the 9-to-13
          // check is dropped.
          if (descriptorLPCM != null && descriptorLPCM.AudioFormat == Lanterex.EDIDLib.DescriptorAudioFormatCode.LPCM)
          {
            var lpcm = new CEAShortAudioDescriptorLPCM(descriptorLPCM);
            lpcm.AudioFormat = (int)descriptorLPCM.AudioFormat;
            lpcm.Is16BitSupported = descriptorLPCM.SupportedBitRate_16_Bit;
            lpcm.Is20BitSupported = descriptorLPCM.SupportedBitRate_20_Bit;
            lpcm.Is24BitSupported = descriptorLPCM.SupportedBitRate_24_Bit;
            lpcm.MaxChannels = descriptorLPCM.MaxChannel;

            // Descriptors are stored under their BeginAddress rather than by position in the loop.
            block.ShortAudioDescriptors.Add(descriptorLPCM.BeginAddress, lpcm);
          }

          var descriptor913 = shortAudioDescriptor as ICEAShortAudioDescriptor913;
          // Formats 9 to 13 keep their format-dependent value and channel count; the bit-depth
          // flags apply only to LPCM.
          if (descriptor913 != null && descriptor913.AudioFormat == Lanterex.EDIDLib.DescriptorAudioFormatCode.AudioFormatCode9To13)
          {
            var sa913 = new CEAShortAudioDescriptor9To13(descriptor913);
            sa913.AudioFormat = (int)descriptor913.AudioFormat;
            sa913.AudioFormatCodeDependentValue = descriptor913.DependentAudioCodeFormat;
            sa913.MaxChannels = descriptor913.MaxChannel;

            block.ShortAudioDescriptors.Add(descriptor913.BeginAddress, sa913);
          }
        }

        //HdmiSpeakerAllocationDescriptor
        if (hdmiAudioDataBlock.SpeakerAllocationDescriptor != null)
        {
          // Set only when the source has a speaker allocation; otherwise this property is not
          // assigned here.
          block.HDMI3DSpeakerAllocationDescriptor = new CEAHDMI3DSpeakerAllocationDescriptor(hdmiAudioDataBlock.SpeakerAllocationDescriptor);
          block.HDMI3DSpeakerAllocationDescriptor.AllocationType = hdmiAudioDataBlock.SpeakerAllocationDescriptor.AllocationType;
        }

        // Blocks are appended in input order, after whatever data blocks the CEA block already
        // holds.
        _edidContentDTO.CEABlock.DataBlocks.Add(block);
      }

      return _edidContentDTO;
    }

    #endregion
  }
}
