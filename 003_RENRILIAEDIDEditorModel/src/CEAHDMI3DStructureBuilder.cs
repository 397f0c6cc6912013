/*
 * Turns a library 3D structure description into editor 3D-supported-video entries and appends them
 * to two lists supplied by the caller. The content object is only read and then returned. Build
 * runs the masked-VIC pass first and the 2D VIC order pass second. Both passes resolve indices
 * against the video data block found in the content object's CEA block. The masked pass attaches
 * every mapped Structure3D_ALL value to each chosen short video descriptor. The order pass
 * attaches the single mapped structure of each order entry. Indices past the end of the descriptor
 * list are skipped rather than raising.
 */
using System.Collections.Generic;
using Lanterex.EDIDLib;

namespace RENRILIA.EDIDEditor.Model
{
  /// <summary>
  /// Builds a CEAHDMI3DStructure object.
  /// </summary>
  public class CEAHDMI3DStructureBuilder : IEDIDContentDTOBuilder
  {
    #region member data

    private readonly IEDIDContentDTO _edidContentDTO;

    /// <summary>
    /// Caller-owned list filled by the masked or all-descriptor pass; it is only appended to, so
    /// any entries already in it stay.
    /// </summary>
    private readonly IList<ICEAHDMI3DSupportedVideo> _hdmi3DSupportedVideo;

    /// <summary>
    /// Caller-owned list that gets one entry per 2D VIC order whose index is in range and whose
    /// descriptor is non-null.
    /// </summary>
    private readonly IList<ICEAHDMI3DSupportedVideo> _hdmi2DVICOrderData;

    private readonly ICEAHdmi3DStructure _hdmi3DStructure;

    /// <summary>
    /// Cache behind VideoDataBlock; stays null while no video data block is found.
    /// </summary>
    private ICEAVideoDataBlock _videoDataBlock;

    #endregion

    /// <summary>
    /// Initializes a new instance of the <see cref="CEAHDMI3DStructureBuilder" /> class.
    /// </summary>
    /// <param name="edidContentDTO">The edid content dto.</param>
    /// <param name="hdmi3DSupportedVideo">The HDMI3 d supported video.</param>
    /// <param name="hdmi2DVICOrderData">The HDMI2 d vic order data.</param>
    /// <param name="hdmi3DStructure">The HDMI3 d structure.</param>
    public CEAHDMI3DStructureBuilder(IEDIDContentDTO edidContentDTO, IList<ICEAHDMI3DSupportedVideo> hdmi3DSupportedVideo, IList<ICEAHDMI3DSupportedVideo> hdmi2DVICOrderData, ICEAHdmi3DStructure hdmi3DStructure)
    {
      _edidContentDTO = edidContentDTO;
      _hdmi3DSupportedVideo = hdmi3DSupportedVideo;
      _hdmi2DVICOrderData = hdmi2DVICOrderData;
      _hdmi3DStructure = hdmi3DStructure;
    }

    /// <summary>
    /// Builds this instance.
    /// </summary>
    /// <returns></returns>
    public IEDIDContentDTO Build()
    {
      // Masked VICs are handled before 2D VIC orders; both passes share the cached video data
      // block but write to separate lists.
      BuildMaskedVICs();
      Build2DVICOrders();

      return _edidContentDTO;
    }

    #region private methods

    private ICEAVideoDataBlock VideoDataBlock
    {
      get
      {
        // The ?? assignment stores a found block once; a failed lookup (null after the as cast)
        // leaves the field null, so the search repeats on the next access.
        return _videoDataBlock ?? (_videoDataBlock = DescriptorHelper.GetDataBlock(_edidContentDTO.CEABlock.DataBlocks, typeof(ICEAVideoDataBlock)) as ICEAVideoDataBlock);
      }
    }

    private void BuildMaskedVICs()
    {
      var supported3DStructures = GetSupported3DStructures();
      // With an empty Structure3D_ALL nothing is added here, even when masked VICs or a video data
      // block exist.
      if (supported3DStructures.Count == 0)
      {
        return;
      }

      // A null mask means every short video descriptor gets the structures; an empty but non-null
      // mask adds nothing because IsMaskedVICsValid fails.
      if (_hdmi3DStructure.MaskedVICs == null)
      {
        AddAllShortVideoDescriptorsTo3DSupportedVideo(supported3DStructures);
        return;
      }

      if (IsMaskedVICsValid() && VideoDataBlock != null)
      {
        AddMaskedVICsTo3DSupportedVideo(supported3DStructures);
      }
    }

    private void AddMaskedVICsTo3DSupportedVideo(IList<Structure3D> supported3DStructures)
    {
      // Each mask value is used as a zero-based index into ShortVideoDescriptors; with 4
      // descriptors, values 0 to 3 are used and 4 or more are skipped. Duplicate values give
      // duplicate entries.
      foreach (var maskedVIC in _hdmi3DStructure.MaskedVICs)
      {
        if (IsIndexOutOfRange(maskedVIC))
          continue;

        var shortVideoDescriptor = VideoDataBlock.ShortVideoDescriptors[maskedVIC];
        // Null descriptor slots produce no entry.
        if (shortVideoDescriptor != null)
        {
          var video = Create3DSupportedVideo(shortVideoDescriptor, supported3DStructures);
          _hdmi3DSupportedVideo.Add(video);
        }
      }
    }

    private void AddAllShortVideoDescriptorsTo3DSupportedVideo(IList<Structure3D> supported3DStructures)
    {
      if (VideoDataBlock != null)
      {
        foreach (var shortVideoDescriptor in VideoDataBlock.ShortVideoDescriptors)
        {
          var video = Create3DSupportedVideo(shortVideoDescriptor, supported3DStructures);
          _hdmi3DSupportedVideo.Add(video);
        }
      }
    }

    private void Build2DVICOrders()
    {
      // Runs only when there is at least one order entry and a video data block to index into.
      if (_hdmi3DStructure.Hdmi2DVICOrders != null && _hdmi3DStructure.Hdmi2DVICOrders.Count > 0 && VideoDataBlock != null)
      {
        foreach (var vicOrder in _hdmi3DStructure.Hdmi2DVICOrders)
        {
          if (IsIndexOutOfRange(vicOrder.VICOrder))
            continue;

          Add3DSupportedVideoTo2DVICOrderData(vicOrder);
        }
      }
    }

    private void Add3DSupportedVideoTo2DVICOrderData(ICEAHdmi2DVICOrder vicOrder)
    {
      var shortVideo = VideoDataBlock.ShortVideoDescriptors[vicOrder.VICOrder];
      if (shortVideo != null)
      {
        // Each order entry carries one structure, so the new entry gets a one-element list mapped
        // from the library enum.
        var video = Create3DSupportedVideo(shortVideo, new List<Structure3D>() { GetMapped3DStructure(vicOrder.Structure3D) });
        _hdmi2DVICOrderData.Add(video);
      }
    }

    private static ICEAHDMI3DSupportedVideo Create3DSupportedVideo(IShortVideoDescriptor svd, IList<Structure3D> supported3DStructures)
    {
      var supportedVideo = new CEAHDMI3DSupportedVideo(svd);
      // The shared structure values are copied into each entry's own Supported3DStructure
      // collection, so entries do not share one list.
      foreach (var structure in supported3DStructures)
      {
        supportedVideo.Supported3DStructure.Add(structure);
      }

      return supportedVideo;
    }

    private IList<Structure3D> GetSupported3DStructures()
    {
      var structures = new List<Structure3D>();
      // Keeps the order of Structure3D_ALL and does not remove duplicates.
      foreach (var structure in _hdmi3DStructure.Structure3D_ALL)
      {
        structures.Add(GetMapped3DStructure(structure));
      }

      return structures;
    }

    private bool IsMaskedVICsValid()
    {
      return _hdmi3DStructure.MaskedVICs.Count > 0;
    }

    private bool IsIndexOutOfRange(int index)
    {
      // Only the upper bound is tested: with Count 3, index 3 or more is out of range. Callers
      // have already checked that VideoDataBlock is non-null.
      return VideoDataBlock != null && index > VideoDataBlock.ShortVideoDescriptors.Count - 1;
    }

    private static Structure3D GetMapped3DStructure(Lanterex.EDIDLib.Structure3D structure)
    {
      // Maps library values to the editor enum by matching name; the library's Reserved becomes
      // FutureUse.
      switch (structure)
      {
        case Lanterex.EDIDLib.Structure3D.FieldAlternative:
          return Structure3D.FieldAlternative;
        case Lanterex.EDIDLib.Structure3D.FramePacking:
          return Structure3D.FramePacking;
        case Lanterex.EDIDLib.Structure3D.LDepth:
          return Structure3D.LDepth;
        case Lanterex.EDIDLib.Structure3D.LDepthGraphics:
          return Structure3D.LDepthGraphics;
        case Lanterex.EDIDLib.Structure3D.LineAlternative:
          return Structure3D.LineAlternative;
        case Lanterex.EDIDLib.Structure3D.Reserved:
          return Structure3D.FutureUse;
        case Lanterex.EDIDLib.Structure3D.SideBySideFull:
          return Structure3D.SideBySideFull;
        case Lanterex.EDIDLib.Structure3D.SideBySideHalf:
          return Structure3D.SideBySideHalf;
        case Lanterex.EDIDLib.Structure3D.TopAndBottom:
          return Structure3D.TopAndBottom;
      }

      // Any library value not listed above falls back to FramePacking.
      return Structure3D.FramePacking;
    }

    #endregion
  }
}
