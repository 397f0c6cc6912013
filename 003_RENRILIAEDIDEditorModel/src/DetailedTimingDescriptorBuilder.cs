/*
 * Converts library detailed timing descriptors into model IDetailedTimingDescriptor objects and
 * appends them to the VESA descriptor list or to the CEA block's DTD list, chosen by DTDLocation.
 * Build keeps entries whose BeginAddress matches the requested slot. A slot whose numeric value is
 * 0 takes every entry. Each match gets a fresh model object through a reset followed by the lazy
 * DetailedTimingDescriptor property, so appended entries never share an instance. Paired
 * horizontal and vertical values are stored as two-entry dictionaries keyed by Orientation, and
 * the library's polarity and stereo enums are mapped onto model enums.
 */
using System.Collections.Generic;
using Lanterex.EDIDLib;

namespace RENRILIA.EDIDEditor.Model
{
  public class DetailedTimingDescriptorBuilder : IEDIDContentDTOBuilder
  {
    private IEDIDContentDTO _edidContentDTO;
    private readonly DTDLocation _dtdLocation;
    private readonly IEDIDDetailedTimingDescriptor[] _detailedTimingDescriptors;
    private readonly DescriptorAddress _descriptorAddress;
    /// <summary>
    /// Holds the descriptor being filled for the current match; it is set to null before each match
    /// and recreated on its next read.
    /// </summary>
    private IDetailedTimingDescriptor _detailedTimingDescriptor;

    public DetailedTimingDescriptorBuilder(IEDIDContentDTO edidContentDTO, DTDLocation dtdLocation, IEDIDDetailedTimingDescriptor[] detailedTimingDescriptors, DescriptorAddress descriptorAddress)
    {
      _edidContentDTO = edidContentDTO;
      _dtdLocation = dtdLocation;
      _detailedTimingDescriptors = detailedTimingDescriptors;
      _descriptorAddress = descriptorAddress;
    }

    public IEDIDContentDTO Build()
    {
      foreach (var descriptor in _detailedTimingDescriptors)
      {
        // Example: if _descriptorAddress casts to 0, the second test is true for every entry, so
        // all descriptors are converted and tagged with that same address.
        if(descriptor.BeginAddress == (int)_descriptorAddress || (int)_descriptorAddress == 0)
        {
          // The reset forces a new object for this entry; without it, the previous entry's
          // instance would be overwritten and added to the list a second time.
          ResetCurrentTimingDescriptor();
          DetailedTimingDescriptor.DescriptorAddress = _descriptorAddress;
          DetailedTimingDescriptor.PixelClock = descriptor.PixelClock;

          // Each dictionary is cleared before filling because IDictionary.Add throws when the key
          // already exists.
          DetailedTimingDescriptor.ImageSize.Clear();
          AddDictionaryValues(DetailedTimingDescriptor.ImageSize, descriptor.HorizontalImageSize, descriptor.VerticalImageSize);

          DetailedTimingDescriptor.RefreshMode = descriptor.RefreshMode;

          DetailedTimingDescriptor.ActiveTime.Clear();
          AddDictionaryValues(DetailedTimingDescriptor.ActiveTime, descriptor.HorizontalActive, descriptor.VerticalActive);

          DetailedTimingDescriptor.BlankingTime.Clear();
          AddDictionaryValues(DetailedTimingDescriptor.BlankingTime, descriptor.HorizontalBlanking, descriptor.VerticalBlanking);

          DetailedTimingDescriptor.SyncOffset.Clear();
          AddDictionaryValues(DetailedTimingDescriptor.SyncOffset, descriptor.HorizontalSyncOffset, descriptor.VerticalSyncOffset);

          DetailedTimingDescriptor.SyncPulseWidth.Clear();
          AddDictionaryValues(DetailedTimingDescriptor.SyncPulseWidth, descriptor.HorizontalSyncPulse, descriptor.VerticalSyncPulse);

          DetailedTimingDescriptor.Border.Clear();
          AddDictionaryValues(DetailedTimingDescriptor.Border, descriptor.HorizontalBorder, descriptor.VerticalBorder);

          DetailedTimingDescriptor.Frequency.Clear();
          AddDictionaryValues(DetailedTimingDescriptor.Frequency, descriptor.HFrequency, descriptor.VerticalFrequency);

          // Any horizontal or vertical polarity other than PositiveHigh collapses to Negative. The
          // overload below then maps PositiveHigh to Polarity.Positive and everything else to
          // Polarity.Negative.
          var horizontalPolarity = descriptor.HorizontalPolarity.Equals(HorizontalPolarity.PositiveHigh) ? HorizontalPolarity.PositiveHigh : HorizontalPolarity.Negative;
          var verticalPolarity = descriptor.VerticalPolarity.Equals(VerticalPolarity.PositiveHigh) ? VerticalPolarity.PositiveHigh : VerticalPolarity.Negative;
          // Polarity is filled without a Clear, so it relies on the dictionary of the freshly
          // created object being empty.
          AddDictionaryValues(DetailedTimingDescriptor.Polarity, horizontalPolarity, verticalPolarity);

          // Only InterlacedNormalDisplay counts as interlaced; every other InterlacedMode value
          // gives false.
          DetailedTimingDescriptor.IsInterlaced = descriptor.InterlacedMode.Equals(InterlacedMode.InterlacedNormalDisplay) ? true : false;
          DetailedTimingDescriptor.StereoMode = GetMappedStereoMode(descriptor.StereoMode);

          // For a DTDLocation other than VESA or CEA, the descriptor is built but appended
          // nowhere.
          switch (_dtdLocation)
          {
            case DTDLocation.VESA:
              _edidContentDTO.VESABlock.Descriptors.Add(DetailedTimingDescriptor);
              break;
            case DTDLocation.CEA:
              _edidContentDTO.CEABlock.DetailedTimingDescriptors.Add(DetailedTimingDescriptor);
              break;
          }
        }
      }
      return _edidContentDTO;
    }

    /// <summary>
    /// The getter creates a DetailedTimingDescriptor on first read after a reset, so every field
    /// assignment in one loop pass targets the same new object.
    /// </summary>
    private IDetailedTimingDescriptor DetailedTimingDescriptor
    {
      get { return _detailedTimingDescriptor ?? (_detailedTimingDescriptor = new DetailedTimingDescriptor()); }
      set { _detailedTimingDescriptor = value; }
    }

    private void ResetCurrentTimingDescriptor()
    {
      DetailedTimingDescriptor = null;
    }

    /// <summary>
    /// All three overloads use Add, which throws if Horizontal or Vertical is already present, so
    /// callers must pass an empty dictionary.
    /// </summary>
    private static void AddDictionaryValues(IDictionary<Orientation, int> dictionary, int horizontalValue, int verticalValue)
    {
      dictionary.Add(Orientation.Horizontal, horizontalValue);
      dictionary.Add(Orientation.Vertical, verticalValue);
    }

    private static void AddDictionaryValues(IDictionary<Orientation, double> dictionary, double horizontalValue, double verticalValue)
    {
      dictionary.Add(Orientation.Horizontal, horizontalValue);
      dictionary.Add(Orientation.Vertical, verticalValue);
    }

    private static void AddDictionaryValues(IDictionary<Orientation, Polarity> dictionary, HorizontalPolarity horizontalPolarity, VerticalPolarity verticalPolarity)
    {
      dictionary.Add(Orientation.Horizontal, horizontalPolarity.Equals(HorizontalPolarity.PositiveHigh)? Polarity.Positive : Polarity.Negative);
      dictionary.Add(Orientation.Vertical, verticalPolarity.Equals(VerticalPolarity.PositiveHigh) ? Polarity.Positive : Polarity.Negative);
    }

    /// <summary>
    /// Each listed library stereo mode maps to the model member of the same name, except
    /// NormalDisplay, which becomes NoStereo; any unlisted value also becomes NoStereo.
    /// </summary>
    private static StereoMode GetMappedStereoMode(Lanterex.EDIDLib.StereoMode stereoMode)
    {
      switch (stereoMode)
      {
        case Lanterex.EDIDLib.StereoMode.NormalDisplay:
          return StereoMode.NoStereo;
        case Lanterex.EDIDLib.StereoMode.FieldSequentialRightImage:
          return StereoMode.FieldSequentialRightImage;
        case Lanterex.EDIDLib.StereoMode.FieldSequentialLeftImage:
          return StereoMode.FieldSequentialLeftImage;
        case Lanterex.EDIDLib.StereoMode.TwoWayInterleavedRightImage:
          return StereoMode.TwoWayInterleavedRightImage;
        case Lanterex.EDIDLib.StereoMode.TwoWayInterleavedLeftImage:
          return StereoMode.TwoWayInterleavedLeftImage;
        case Lanterex.EDIDLib.StereoMode.FourWayInterleaved:
          return StereoMode.FourWayInterleaved;
        case Lanterex.EDIDLib.StereoMode.SideBySideInterleaved:
          return StereoMode.SideBySideInterleaved;
        default:
          return StereoMode.NoStereo;
      }
    }
  }
}
