/*
 * Copies each library HDMI Forum vendor-specific data block into a new editor block, appends it to
 * the shared content object's CEA data blocks and returns that object. The registration ID,
 * version, TMDS rate, VRR bounds and chunk bytes are copied as they are. The rate and slice fields
 * are converted by enum cast. Each capability flag becomes Supported.Yes or Supported.No. A null
 * input array leaves the content object untouched.
 */
using Lanterex.EDIDLib;

namespace RENRILIA.EDIDEditor.Model
{
  /// <summary>
  /// Builds a CEAHDMIForumVendorSpecificDataBlock object.
  /// </summary>
  public class CEAHdmiForumVSDBBuilder : IEDIDContentDTOBuilder
  {
    #region member data

    private readonly ICEAHdmiForumVSDB[] _hdmiForumVSDB;

    private readonly IEDIDContentDTO _edidContentDTO;

    #endregion

    /// <summary>
    /// Initializes a new instance of the <see cref="CEAHdmiForumVSDBBuilder" /> class.
    /// </summary>
    /// <param name="edidContentDTO">The edid content dto.</param>
    /// <param name="hdmiForumVSDB">The HDMI forum VSDB.</param>
    public CEAHdmiForumVSDBBuilder(IEDIDContentDTO edidContentDTO, ICEAHdmiForumVSDB[] hdmiForumVSDB)
    {
      _edidContentDTO = edidContentDTO;
      _hdmiForumVSDB = hdmiForumVSDB;
    }

    #region IEDIDContentDTOBuilder Members

    /// <summary>
    /// Builds this instance.
    /// </summary>
    /// <returns></returns>
    public IEDIDContentDTO Build()
    {
      // A null array adds nothing; an empty array also adds nothing, since the loop does not run.
      if (_hdmiForumVSDB == null)
      {
        return _edidContentDTO;
      }

      foreach (var hdmiForumVSDB in _hdmiForumVSDB)
      {
        var block = new CEAHDMIForumVendorSpecificDataBlock();
        block.BlockTypeTag = (int)hdmiForumVSDB.CEADataBlockTagCode;
        block.ExtendedTag = (int)hdmiForumVSDB.ExtendedTagCode;
        block.PayloadLength = hdmiForumVSDB.PayloadLength;
        block.IEEERegID = hdmiForumVSDB.IEEERegID;
        block.Version = hdmiForumVSDB.Version;
        block.MaxTMDSCharacterRate = hdmiForumVSDB.MaxTMDSCharacterRate;
        // Every flag below uses the same rule: only the library's Unsupported value gives No, so
        // any other value gives Yes.
        block.OSDDisparity3D = hdmiForumVSDB.OSDDisparity3D == Lanterex.EDIDLib.OSDDisparity3D.Unsupported ? Supported.No : Supported.Yes;
        block.DualView = hdmiForumVSDB.DualView == Lanterex.EDIDLib.DualView.Unsupported ? Supported.No : Supported.Yes;
        block.IndependentView = hdmiForumVSDB.IndependentView == Lanterex.EDIDLib.IndependentView.Unsupported ? Supported.No : Supported.Yes;
        block.LTE340McscScramble = hdmiForumVSDB.LTE340McscScramble == Lanterex.EDIDLib.LTE340McscScramble.Unsupported ? Supported.No : Supported.Yes;
        block.CCBPCI = hdmiForumVSDB.CBBPCI == Lanterex.EDIDLib.CCBPCI.Unsupported ? Supported.No : Supported.Yes;
        block.RRCapable = hdmiForumVSDB.RRCapable == Lanterex.EDIDLib.RRCapable.Unsupported ? Supported.No : Supported.Yes;
        block.SCDC = hdmiForumVSDB.SCDC == Lanterex.EDIDLib.SCDCPresent.Unsupported ? Supported.No : Supported.Yes;
        block.DC30Bit420 = hdmiForumVSDB.DC30Bit420 == Lanterex.EDIDLib.DC30Bit420.Unsupported ? Supported.No : Supported.Yes;
        block.DC36Bit420 = hdmiForumVSDB.DC36Bit420 == Lanterex.EDIDLib.DC36Bit420.Unsupported ? Supported.No : Supported.Yes;
        block.DC48Bit420 = hdmiForumVSDB.DC48Bit420 == Lanterex.EDIDLib.DC48Bit420.Unsupported ? Supported.No : Supported.Yes;
        // The enum cast keeps the underlying number, so the source value is read as an editor
        // Max_FRL_Rate by numeric value, not by name.
        block.FixedLinkRate = (Max_FRL_Rate)hdmiForumVSDB.Max_FRL_Rate;
        block.MDelta = hdmiForumVSDB.MDelta == Lanterex.EDIDLib.MDelta.Unsupported ? Supported.No : Supported.Yes;
        block.CinemaVRR = hdmiForumVSDB.CinemaVRR == Lanterex.EDIDLib.CinemaVRR.Unsupported ? Supported.No : Supported.Yes;
        block.CNMVRR = hdmiForumVSDB.CNMVRR == Lanterex.EDIDLib.CNMVRR.Unsupported ? Supported.No : Supported.Yes;
        block.FastVActive = hdmiForumVSDB.FastVActive == Lanterex.EDIDLib.FastVActive.Unsupported ? Supported.No : Supported.Yes;
        block.ALLM = hdmiForumVSDB.ALLM == Lanterex.EDIDLib.AutoLowLatencyMode.Unsupported ? Supported.No : Supported.Yes;
        block.FAPA_Start = hdmiForumVSDB.FAPA_Start == Lanterex.EDIDLib.FAPA_Start.Unsupported ? Supported.No : Supported.Yes;
        // VRR bounds are copied as raw values; no range check is made and VRRMin is not compared
        // with VRRMax.
        block.VRRMax = hdmiForumVSDB.VRRMax;
        block.VRRMin = hdmiForumVSDB.VRRMin;
        block.DSCNative420 = hdmiForumVSDB.DSCNative420 == Lanterex.EDIDLib.DSCNative420.Unsupported ? Supported.No : Supported.Yes;
        block.DSCAllBpp = hdmiForumVSDB.DSCAllBpp == Lanterex.EDIDLib.DSCAllBpp.Unsupported ? Supported.No : Supported.Yes;
        block.DSC16Bpc = hdmiForumVSDB.DSC16Bpc == Lanterex.EDIDLib.DSC16Bpc.Unsupported ? Supported.No : Supported.Yes;
        block.DSC12Bpc = hdmiForumVSDB.DSC12Bpc == Lanterex.EDIDLib.DSC12Bpc.Unsupported ? Supported.No : Supported.Yes;
        block.DSC10Bpc = hdmiForumVSDB.DSC10Bpc == Lanterex.EDIDLib.DSC10Bpc.Unsupported ? Supported.No : Supported.Yes;
        block.DSC1p2 = hdmiForumVSDB.DSC1p2 == Lanterex.EDIDLib.DSC1p2.Unsupported ? Supported.No : Supported.Yes;
        // Like the link rate above, the DSC rate and slice fields are mapped by numeric value
        // through casts, so the two enum sets must keep matching numbers.
        block.DSC_Max_FRL_Rate = (DSC_Max_FRL_Rate)hdmiForumVSDB.DSC_Max_FRL_Rate;
        block.DSCMaxSlices = (DSC_Max_Slices)hdmiForumVSDB.DSCMaxSlices;
        block.DSCTotalChunkBytes = hdmiForumVSDB.DSCTotalChunkBytes;

        // Each converted block is appended after the existing data blocks, in input order.
        _edidContentDTO.CEABlock.DataBlocks.Add(block);
      }

      return _edidContentDTO;
    }

    #endregion
  }
}
