/*
 * Converts each library HDMI latency vendor-specific data block into an editor CEAHDMILatencyVSDB,
 * appends it to the shared content object's CEA data blocks and returns that object. For each
 * block it copies the header, address and latency fields and turns HDMI video descriptors into
 * short video descriptors. It reads the maximum TMDS clock and the colour depths through
 * interpreter objects and collects the content types. When a 3D structure is present, it runs
 * CEAHDMI3DStructureBuilder to fill the block's 3D and 2D VIC order lists. Concrete objects are
 * created through small factory methods.
 */
using System.Collections.Generic;
using Lanterex.EDIDLib;

namespace RENRILIA.EDIDEditor.Model
{
  /// <summary>
  /// Builds a CEAHDMILatencyVSDB object.
  /// </summary>
  public class CEAHdmiLatencyVSDBBuilder : IEDIDContentDTOBuilder
  {
    #region member data

    private readonly ICEAHdmiLatencyVSDB[] _hdmiLatencyVSDB;

    private readonly IEDIDContentDTO _edidContentDTO;

    #endregion

    /// <summary>
    /// Initializes a new instance of the <see cref="CEAHdmiLatencyVSDBBuilder" /> class.
    /// </summary>
    /// <param name="edidContentDTO">The edid content dto.</param>
    /// <param name="hdmiLatencyVSDB">The HDMI latency VSDB.</param>
    public CEAHdmiLatencyVSDBBuilder(IEDIDContentDTO edidContentDTO, ICEAHdmiLatencyVSDB[] hdmiLatencyVSDB)
    {
      _edidContentDTO = edidContentDTO;
      _hdmiLatencyVSDB = hdmiLatencyVSDB;
    }

    #region IEDIDContentDTOBuilder Members

    /// <summary>
    /// Builds this instance.
    /// </summary>
    /// <returns></returns>
    public IEDIDContentDTO Build()
    {
      // A null array adds nothing; an empty array also adds nothing, since the loop does not run.
      if (_hdmiLatencyVSDB == null)
      {
        return _edidContentDTO;
      }

      foreach (var hdmiLatencyVSDB in _hdmiLatencyVSDB)
      {
        var block = CreateNewHdmiLatencyVSDB();
        block.BlockTypeTag = (int)hdmiLatencyVSDB.CEADataBlockTagCode;
        block.ExtendedTag = (int)hdmiLatencyVSDB.ExtendedTagCode;
        block.PayloadLength = hdmiLatencyVSDB.PayloadLength;
        block.CECPhysicalAddress = hdmiLatencyVSDB.CECPhysicalAddress;
        block.IEEERegID = hdmiLatencyVSDB.IEEERegID;
        bool isHdmiVideoPresent = hdmiLatencyVSDB.HdmiVideoPresent == HdmiVideoPresent.Present;
        block.IsHdmiVideoPresent = isHdmiVideoPresent;
        // Video descriptors are copied only when the present flag is set and the list is non-null;
        // otherwise HDMIVideoDescriptors is left as the new block holds it.
        if (isHdmiVideoPresent && hdmiLatencyVSDB.HDMIVideoDescriptors != null)
        {
          foreach (var hdmiVideoDescriptor in hdmiLatencyVSDB.HDMIVideoDescriptors)
          {
            var shortVideoDescriptor = CreateNewShortVideoDescriptor();
            shortVideoDescriptor.MinVerticalFrequency = hdmiVideoDescriptor.MinVFrequency;
            // Resolutions are always built as progressive, since isInterlace is passed as false.
            shortVideoDescriptor.Resolution = CreateNewResolution(hdmiVideoDescriptor.HActive, hdmiVideoDescriptor.VActive, hdmiVideoDescriptor.VFrequency, false);
            shortVideoDescriptor.VideoDescription = hdmiVideoDescriptor.Description;
            shortVideoDescriptor.VideoIdentificationCode = hdmiVideoDescriptor.VIC;

            block.HDMIVideoDescriptors.Add(shortVideoDescriptor);
          }
        }

        int maxTmsd;
        // The interpreter reads the block's raw bytes and returns text; text that does not parse
        // as an integer sets MaximumTMDSClock to -1.
        var isSuccess = int.TryParse(CreateNewMaxTMDSInterpreter(hdmiLatencyVSDB.DrawData).Interpret(), out maxTmsd);
        block.MaximumTMDSClock = isSuccess ? maxTmsd : -1;
        // Unlike the Forum builder, these flags give Yes only for the library's Supported value
        // and No for anything else.
        block.Is3DSupported = hdmiLatencyVSDB.Is3DPresent == Is3DPresent.Supported ? Supported.Yes : Supported.No;
        block.IsAudioInfoSupported = hdmiLatencyVSDB.SupportedAI == AI.Supported ? Supported.Yes : Supported.No;
        block.IsDVIDualSupported = hdmiLatencyVSDB.SupportedDualDVI == DualDVI.Supported ? Supported.Yes : Supported.No;
        block.IsYUV444Supported = hdmiLatencyVSDB.SupportedDCY444 == DCY444.Supported ? Supported.Yes : Supported.No;
        // ImageSize and MultiPresent3D are converted by numeric cast, so values line up by number
        // rather than by name.
        block.ImageSize = (ImageSize)hdmiLatencyVSDB.ImageSize;
        block.MultiPresent3D = (int)hdmiLatencyVSDB.MultiPresent3D;
        // Each set CNC flag adds one content type, in the order Graphics, Photo, Cinema, Game; for
        // example, CNC0 and CNC2 give Graphics then Cinema.
        if (hdmiLatencyVSDB.CNC0 == CNC0.Supported)
        {
          block.SupportedContentTypes.Add(ContentType.Graphics);
        }

        if (hdmiLatencyVSDB.CNC1 == CNC1.Supported)
        {
          block.SupportedContentTypes.Add(ContentType.Photo);
        }

        if (hdmiLatencyVSDB.CNC2 == CNC2.Supported)
        {
          block.SupportedContentTypes.Add(ContentType.Cinema);
        }

        if (hdmiLatencyVSDB.CNC3 == CNC3.Supported)
        {
          block.SupportedContentTypes.Add(ContentType.Game);
        }

        block.VideoLatency = hdmiLatencyVSDB.VideoLatency;
        block.AudioLatency = hdmiLatencyVSDB.AudioLatency;
        // Interlaced latencies are copied only when flagged present; otherwise those two
        // properties are not assigned here.
        var isInterlaceLatencyAvailable = hdmiLatencyVSDB.InterlacedLatencyPresent == ILatencyPresent.Present;
        block.IsInterlacedLatencyDataAvailable = isInterlaceLatencyAvailable;
        if (isInterlaceLatencyAvailable)
        {
          block.InterlacedVideoLatency = hdmiLatencyVSDB.InterlacedVideoLatency;
          block.InterlacedAudioLatency = hdmiLatencyVSDB.InterlacedAudioLatency;
        }

        // After clearing, 8-bit depth is always added first, then 30, 36 and 48 bits when
        // supported; with 30 and 48 set, the list holds three entries.
        block.ColorBitDepth.Clear();
        block.ColorBitDepth.Add(CreateNewColorBitInterpreter(Lanterex.EDIDLib.ColorBitDepth.DC8Bits).Interpret());
        if (hdmiLatencyVSDB.Supported30BitPerPixel == DC30BpP.Supported)
        {
          block.ColorBitDepth.Add(CreateNewColorBitInterpreter(Lanterex.EDIDLib.ColorBitDepth.YUV444_30Bit).Interpret());
        }

        if (hdmiLatencyVSDB.Supported36BitPerPixel == DC36BpP.Supported)
        {
          block.ColorBitDepth.Add(CreateNewColorBitInterpreter(Lanterex.EDIDLib.ColorBitDepth.YUV444_36Bit).Interpret());
        }

        if (hdmiLatencyVSDB.Supported48BitPerPixel == DC48BpP.Supported)
        {
          block.ColorBitDepth.Add(CreateNewColorBitInterpreter(Lanterex.EDIDLib.ColorBitDepth.YUV444_48Bit).Interpret());
        }

        // The 3D builder appends straight into this block's own lists and looks up the video data
        // block in the shared content object. That block must already be in the CEA block, or no
        // 3D or 2D VIC order entries are added. The return value of its Build is not used.
        if (hdmiLatencyVSDB.HDMI3DStructure != null)
        {
          CreateHdmi3DStructureBuilder(_edidContentDTO, block.HDMI3DSupportedVideoData, block.HDMI2DVICOrderData, hdmiLatencyVSDB.HDMI3DStructure).Build();
        }

        // The block is appended only after its 3D lists are filled.
        _edidContentDTO.CEABlock.DataBlocks.Add(block);
      }

      return _edidContentDTO;
    }

    private static IEDIDContentDTOBuilder CreateHdmi3DStructureBuilder(IEDIDContentDTO edidContentDTO, IList<ICEAHDMI3DSupportedVideo> hdmi3DSupportedVideoData, IList<ICEAHDMI3DSupportedVideo> hdmi2DVICOrderData, ICEAHdmi3DStructure hdmi3DStructure)
    {
      return new CEAHDMI3DStructureBuilder(edidContentDTO, hdmi3DSupportedVideoData, hdmi2DVICOrderData, hdmi3DStructure);
    }

    /// <summary>
    /// These factory methods each return a new instance of a concrete editor or interpreter type.
    /// </summary>
    private static ICEAHDMILatencyVSDB CreateNewHdmiLatencyVSDB()
    {
      return new CEAHDMILatencyVSDB();
    }

    private static IShortVideoDescriptor CreateNewShortVideoDescriptor()
    {
      return new CEAShortVideoDescriptor();
    }

    private static Resolution CreateNewResolution(int horizontal, int vertical, double freq, bool isInterlace)
    {
      return new Resolution(horizontal, vertical, freq, isInterlace);
    }

    private static IEDIDContentInterpreter CreateNewMaxTMDSInterpreter(byte[] drawData)
    {
      return new MaxTMDSInterpreter(drawData);
    }

    private static IEDIDContentInterpreter CreateNewColorBitInterpreter(Lanterex.EDIDLib.ColorBitDepth colorBitDepth)
    {
      return new ColorBitDepthInterpreter(colorBitDepth);
    }

    #endregion
  }
}
