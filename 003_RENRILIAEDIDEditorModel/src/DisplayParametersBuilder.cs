/*
 * Fills VESABlock.DisplayParameters on the content DTO from the VESA segments: color bit depth,
 * the video input signal as text, maximum image size and power management. Build first makes sure
 * DisplayParameters exists and then runs the four steps in turn. Each step does nothing when the
 * segments are null. Build, BuildColorBitDepth and InstantiateDisplayParameter are virtual, so a
 * subclass can create a different parameter type and replace or add steps.
 */
using Lanterex.EDIDLib;

namespace RENRILIA.EDIDEditor.Model
{
  public class DisplayParametersBuilder : IEDIDContentDTOBuilder
  {
    private readonly IEDIDContentDTO _edidContentDTO;
    private readonly IEDIDVesaSegments _edidVESASegments;

    public DisplayParametersBuilder(IEDIDContentDTO edidContentDTO, IEDIDVesaSegments edidVESASegments)
    {
      _edidContentDTO = edidContentDTO;
      _edidVESASegments = edidVESASegments;
    }

    protected IEDIDContentDTO EDIDContentDTO
    {
      get
      {
        return _edidContentDTO;
      }
    }

    public virtual IEDIDContentDTO Build()
    {
      // This must run first because every later step writes into DisplayParameters and would fail
      // on null.
      InstantiateDisplayParameter();

      BuildColorBitDepth();
      BuildVideoInputDefinition();
      BuildMaxImageSize();
      BuildPowerManagement();

      return _edidContentDTO;
    }

    public virtual void BuildColorBitDepth()
    {
      if (_edidVESASegments != null)
      {
        // The null-conditional passes null to the interpreter when the display has no digital
        // features, which is the case for an analog display.
        var interpreter = new ColorBitDepthInterpreter(_edidVESASegments.EDIDDisplayDigitalFeatures?.ColorBitDepth);
        _edidContentDTO.VESABlock.DisplayParameters.ColorBitDepth = interpreter.Interpret();
      }
    }

    protected virtual void InstantiateDisplayParameter()
    {
      if (_edidContentDTO.VESABlock.DisplayParameters == null)
      {
        _edidContentDTO.VESABlock.DisplayParameters = new DisplayParameter();
      }
    }
    
    private void BuildVideoInputDefinition()
    {
      if (_edidVESASegments != null)
      {
        // Analog features win when present; otherwise the digital features must be non-null. The
        // enum value is stored as its ToString text.
        _edidContentDTO.VESABlock.DisplayParameters.VideoSignalInterface = _edidVESASegments.EDIDDisplayAnalogFeatures != null ? _edidVESASegments.EDIDDisplayAnalogFeatures.VideoInputSignal.ToString() : _edidVESASegments.EDIDDisplayDigitalFeatures.VideoInputSignal.ToString();
      }
    }

    private void BuildMaxImageSize()
    {
      if (_edidVESASegments == null)
      {
        return;
      }

      // The cast gives both sides of ?? a common interface type. Analog features are preferred,
      // and digital features are the fallback.
      IEDIDDisplayFeatures edidVESADisplayFeatures = (IEDIDDisplayFeatures)_edidVESASegments.EDIDDisplayAnalogFeatures ?? _edidVESASegments.EDIDDisplayDigitalFeatures;

      // Clearing first lets this step run again on the same DTO without Add throwing on duplicate
      // Orientation keys.
      _edidContentDTO.VESABlock.DisplayParameters.MaxImageSize.Clear();
      _edidContentDTO.VESABlock.DisplayParameters.MaxImageSize.Add(Orientation.Horizontal, edidVESADisplayFeatures.MaxHorizontalImageSize);
      _edidContentDTO.VESABlock.DisplayParameters.MaxImageSize.Add(Orientation.Vertical, edidVESADisplayFeatures.MaxVerticalImageSize);
    }

    private void BuildPowerManagement()
    {
      if (_edidVESASegments != null)
      {
        // The power management interpreter receives the whole segments object, not one feature
        // block.
        var interpreter = new PowerManagementInterpreter(_edidVESASegments);
        _edidContentDTO.VESABlock.DisplayParameters.PowerManagement = interpreter.Interpret();
      }
    }
  }
}
