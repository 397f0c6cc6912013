using RENRILIA.Infrastructure.ViewModels;
using RENRILIA.Infrastructure.ViewModels.ParametersVM;
using RENRILIA.EDIDEditor.Model;
using System.Linq;
using System.Text;

namespace RENRILIA.EDIDEditor.Main.ViewModels
{
  public class CEAShortAudioDescriptor12VM : CEAShortAudioDescriptorVM, ICEAShortAudioDescriptor12VM
  {
    #region Private Objects

    private ICEAShortAudioDescriptor12 _shortAudioDescriptor12;

    #endregion

    #region Private Properties

    /// <summary>
    /// Gets the Dolby Atmos label.
    /// </summary>
    public string DoblyAtmosLabel
    {
      get
      {
        return "Dolby Atmos";
      }
    }

    /// <summary>
    /// Gets the EMDF hash calculation label.
    /// </summary>
    public string EMDFHashCalcLabel
    {
      get
      {
        return "EMDF Hash Calculation";
      }
    }

    /// <summary>
    /// Gets whether Dolby Atmos is supported.
    /// </summary>
    public bool IsDolbyAtmosSupported
    {
      get
      {
        return _shortAudioDescriptor12.DolbyAtmos_Supported == Supported.Yes;
      }
    }

    /// <summary>
    /// Gets whether the EMDF hash calculation is optional.
    /// </summary>
    public bool IsEMDFHashCalculationOptional
    {
      get
      {
        return _shortAudioDescriptor12.EMDFHashCalculation_Optional == Optional.Yes;
      }
    }

    #endregion Private Properties

    #region Constructor

    /// <summary>
    /// Initializes a new instance of the <see cref="CEAShortAudioDescriptor12VM"/> class.
    /// </summary>
    /// <param name="shortAudioDescriptor12">The short audio descriptor.</param>
    public CEAShortAudioDescriptor12VM(ICEAShortAudioDescriptor12 shortAudioDescriptor12)
      : base(shortAudioDescriptor12)
    {
      this._shortAudioDescriptor12 = shortAudioDescriptor12;
    }

    #endregion

    #region Public Properties

    /// <summary>
    /// Gets the audio format specific data.
    /// </summary>
    /// <value>
    /// The audio format specific data.
    /// </value>
    public override string AudioFormatSpecificData
    {
      get
      {
        var dolbyAtmosString = GetDolbyAtmosSupport();
        if (!string.IsNullOrEmpty(dolbyAtmosString))
        {
          return dolbyAtmosString;
        }

        return string.Empty;
      }
    }

    /// <summary>
    /// Gets show DolbyAtmos Display Support string.
    /// </summary>
    /// <value>
    /// The  DolbyAtmos_Supported.
    /// </value>
    public string DolbyAtmos_Supported
    {
      get
      {
        return Helpers.StringDisplayHelper.GetSupportedDisplayString(_shortAudioDescriptor12.DolbyAtmos_Supported);
      }
    }

    /// <summary>
    /// Gets the EMDF hash calculation optional display string.
    /// </summary>
    /// <value>
    /// The EMDFHashCalculation_Optional.
    /// </value>
    public string EMDFHashCalculation_Optional
    {
      get
      {
        return Helpers.StringDisplayHelper.GetOptionalDisplayString(_shortAudioDescriptor12.EMDFHashCalculation_Optional);
      }
    }

    #endregion Public Properties

    #region Private Methods

    /// <summary>
    /// Gets the dolby atmos support string
    /// </summary>
    private string GetDolbyAtmosSupport()
    {
      StringBuilder dolbyAtmosString = new StringBuilder();
      if (IsDolbyAtmosSupported)
      {
        dolbyAtmosString.Append("Atmos");
      }

      return dolbyAtmosString.ToString();
    }

    #endregion
  }
}
