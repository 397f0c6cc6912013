namespace RENRILIA.EDIDEditor.Main.ViewModels
{
    #region RENRILIA references

    using System.Text;
    using RENRILIA.EDIDEditor.Main.ViewModels.Helpers;
    using RENRILIA.EDIDEditor.Model;

    #endregion

    /// <summary>
    /// CEAShortAudioDescriptor10VM class 
    /// </summary>
    public class CEAShortAudioDescriptor10VM : CEAShortAudioDescriptorVM, ICEAShortAudioDescriptor10VM
    {
        #region Member variables declarations

        /// <summary>
        /// ShortAudioDescriptor10 object
        /// </summary>
        private readonly ICEAShortAudioDescriptor10 _shortAudioDescriptor10;

        #endregion

        #region Constructor(s) and Destructor

        /// <summary>
        /// Initializes a new instance of the <see cref="CEAShortAudioDescriptor10VM"/> class.
        /// </summary>
        /// <param name="shortAudioDescriptor10">S10 Object</param>
        public CEAShortAudioDescriptor10VM(ICEAShortAudioDescriptor10 shortAudioDescriptor10)
                : base(shortAudioDescriptor10)
        {
            _shortAudioDescriptor10 = shortAudioDescriptor10;
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets Dollby Atmos label
        /// </summary>
        public string DoblyAtmosLabel
        {
            get
            {
                return "Dolby Atmos";
            }
        }

        /// <summary>
        /// Gets ACMOD28Label
        /// </summary>
        public string ACMOD28Label
        {
            get
            {
                return "ACMOD 28";
            }
        }

        /// <summary>
        /// Gets Whether IsDolbyAtmosSupported
        /// </summary>
        public bool IsDolbyAtmosSupported
        {
            get
            {
                return _shortAudioDescriptor10.DolbyAtmos_Supported == Supported.Yes;
            }         
        }

        /// <summary>
        /// Gets Whether IsACMOD28Supported
        /// </summary>
        public bool IsACMOD28Supported
        {
            get
            {
                return _shortAudioDescriptor10.ACMOD28_Supported == Supported.Yes;
            }
        }

        /// <summary>
        /// Gets Audio Format Specific Data
        /// </summary>
        public override string AudioFormatSpecificData
        {
            get
            {
                string dolbyAtmosSupport = GetDolbyAtmosSupport();

                return string.IsNullOrEmpty(dolbyAtmosSupport) ?
                    string.Empty :
                    dolbyAtmosSupport;
            }
        }

        /// <summary>
        /// Gets DolbyAtmos_Supported
        /// </summary>
        public string DolbyAtmos_Supported
        {
            get
            {
                return StringDisplayHelper.GetSupportedDisplayString(_shortAudioDescriptor10.DolbyAtmos_Supported);
            }
        }

        /// <summary>
        /// Gets ACMOD28_Supported
        /// </summary>
        public string ACMOD28_Supported
        {
            get
            {
                return StringDisplayHelper.GetSupportedDisplayString(_shortAudioDescriptor10.ACMOD28_Supported);
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Gets customized atmos support string
        /// </summary>
        /// <returns>formatted atmos Support string</returns>
        private string GetDolbyAtmosSupport()
        {
            var sb = new StringBuilder();

            if (IsDolbyAtmosSupported)
            {
                sb.Append("Atmos");
            }

            return sb.ToString();
        }

        #endregion
    }
}
