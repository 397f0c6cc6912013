/*
 * Extends DisplayParametersBuilder for EDID 1.4 data. It creates EDIDv14DisplayParameters instead
 * of DisplayParameter, adds the digital interface standard and color encoding formats, and
 * replaces the color bit depth mapping. Build creates the parameters through the override, runs
 * the two 1.4 steps and then calls base.Build. The base InstantiateDisplayParameter call is then a
 * no-op, and its virtual BuildColorBitDepth call lands on the override here. Both 1.4 steps write
 * only when digital features exist and DisplayParameters implements IEDIDv14DisplayParameters; a
 * DTO that already holds a plain DisplayParameter skips them.
 */
using Lanterex.EDIDLib;

namespace RENRILIA.EDIDEditor.Model
{
  public class EDIDv14DisplayParametersBuilder : DisplayParametersBuilder
  {
    /// <summary>
    /// The base fields are private, so the same constructor arguments are kept again here for the
    /// steps of this class.
    /// </summary>
    private readonly IEDIDContentDTO _edidContentDTO;
    private readonly IEDIDVesaSegments _edidVESASegments;
    
    public EDIDv14DisplayParametersBuilder(IEDIDContentDTO edidContentDTO, IEDIDVesaSegments edidVESASegments) : base(edidContentDTO, edidVESASegments)
    {
      _edidContentDTO = edidContentDTO;
      _edidVESASegments = edidVESASegments;
    }

    public override IEDIDContentDTO Build()
    {
      // This runs before the 1.4 steps because they cast DisplayParameters; through the override,
      // a null value is replaced with the 1.4 type.
      InstantiateDisplayParameter();

      BuildDigitalVideoInterfaceStandard();
      BuildColorEncodingFormats();

      // base.Build calls InstantiateDisplayParameter again, which changes nothing now that
      // DisplayParameters is set, and then runs the common steps.
      return base.Build();
    }

    public override void BuildColorBitDepth()
    {
      // Unlike the base step, this writes nothing for a display without digital features, leaving
      // ColorBitDepth at whatever value it already had.
      if (_edidVESASegments != null && _edidVESASegments.EDIDDisplayDigitalFeatures != null)
      {
        _edidContentDTO.VESABlock.DisplayParameters.ColorBitDepth = GetMappedColorBitValue(_edidVESASegments.EDIDDisplayDigitalFeatures.ColorBitDepth);
      }
    }

    /// <summary>
    /// Example: ColorBitDepth.Bit10 yields "10". Any value not listed, including an undefined
    /// depth, yields the text "Undefined".
    /// </summary>
    private static string GetMappedColorBitValue(ColorBitDepth colorBitDepth)
    {
      switch (colorBitDepth)
      {
        case ColorBitDepth.Bit6:
          return 6.ToString();
        case ColorBitDepth.Bit8:
          return 8.ToString();
        case ColorBitDepth.Bit10:
          return 10.ToString();
        case ColorBitDepth.Bit12:
          return 12.ToString();
        case ColorBitDepth.Bit14:
          return 14.ToString();
        case ColorBitDepth.Bit16:
          return 16.ToString();
        default:
          return "Undefined";
      }
    }

    private void BuildDigitalVideoInterfaceStandard()
    {
      // The as cast yields null when DisplayParameters is not a 1.4 type, and the check below then
      // skips the step.
      var edidv14DisplayParameters = _edidContentDTO.VESABlock.DisplayParameters as IEDIDv14DisplayParameters;
      // Unlike the base steps, _edidVESASegments is dereferenced without a null check, so this
      // builder needs non-null segments.
      if (IsDigitalDisplay(_edidVESASegments.EDIDDisplayDigitalFeatures) && IsEDIDv14DisplayParameter(edidv14DisplayParameters))
      {
        edidv14DisplayParameters.DigitalVideoInterfaceStandard = GetMappedInterfaceStandard(_edidVESASegments.EDIDDisplayDigitalFeatures.DigitalVideoInterfaceStandardSupported);
      }
    }

    private void BuildColorEncodingFormats()
    {
      var edidv14DisplayParameters = _edidContentDTO.VESABlock.DisplayParameters as IEDIDv14DisplayParameters;
      if (IsDigitalDisplay(_edidVESASegments.EDIDDisplayDigitalFeatures) && IsEDIDv14DisplayParameter(edidv14DisplayParameters))
      {
        // ColorSpace is built from the digital features, a null second argument and the version
        // read from VendorProductInformation, which must already be filled on the DTO.
        edidv14DisplayParameters.ColorSpace = new ColorSpace(_edidVESASegments.EDIDDisplayDigitalFeatures, null, _edidContentDTO.VESABlock.VendorProductInformation.Version);
      }
    }

    /// <summary>
    /// Each supported standard maps to the model member of the same name; Undefined and any
    /// unlisted value both become Undefined.
    /// </summary>
    private static DigitalVideoInterfaceStandard GetMappedInterfaceStandard(DigitalVideoInterfaceStandardSupported digitalVideoInterfaceStandard)
    {
      switch (digitalVideoInterfaceStandard)
      {
        case DigitalVideoInterfaceStandardSupported.DisplayPort:
          return DigitalVideoInterfaceStandard.DisplayPort;
        case DigitalVideoInterfaceStandardSupported.DVI:
          return DigitalVideoInterfaceStandard.DVI;
        case DigitalVideoInterfaceStandardSupported.HDMIa:
          return DigitalVideoInterfaceStandard.HDMIa;
        case DigitalVideoInterfaceStandardSupported.HDMIb:
          return DigitalVideoInterfaceStandard.HDMIb;
        case DigitalVideoInterfaceStandardSupported.MDDI:
          return DigitalVideoInterfaceStandard.MDDI;
        case DigitalVideoInterfaceStandardSupported.FutureUse:
          return DigitalVideoInterfaceStandard.FutureUse;
        case DigitalVideoInterfaceStandardSupported.Undefined:
          return DigitalVideoInterfaceStandard.Undefined;
        default:
          return DigitalVideoInterfaceStandard.Undefined;
      }
    }

    private static bool IsDigitalDisplay(IEDIDDisplayDigitalFeatures displayDigitalFeatures)
    {
      return displayDigitalFeatures != null;
    }

    private static bool IsEDIDv14DisplayParameter(IEDIDv14DisplayParameters edidv14DisplayParameters)
    {
      return edidv14DisplayParameters != null;
    }

    protected override void InstantiateDisplayParameter()
    {
      if (_edidContentDTO.VESABlock.DisplayParameters == null)
      {
        _edidContentDTO.VESABlock.DisplayParameters = new EDIDv14DisplayParameters();
      }
    }
  }
}
