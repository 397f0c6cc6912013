namespace RENRILIA.EDIDEditor.Main.ViewModels
{
    #region RENRILIA references

    using System.Text;
    using RENRILIA.EDIDEditor.Main.ViewModels.Helpers;
    using RENRILIA.EDIDEditor.Model;

    #endregion

    /// <summary>
    /// CEAShortAudioDescriptor11VM class 
    /// </summary>
    public class CEAShortAudioDescriptor11VM : CEAShortAudioDescriptorVM, ICEAShortAudioDescriptor11VM
    {
        #region Member variables declarations

        /// <summary>
        /// ShortAudioDescriptor11 object
        /// </summary>
        private readonly ICEAShortAudioDescriptor11 _shortAudioDescriptor11;

        #endregion

        #region Constructor(s) and Destructor

        /// <summary>
        /// Initializes a new instance of the <see cref="CEAShortAudioDescriptor11VM"/> class.
        /// </summary>
        /// <param name="shortAudioDescriptor11">S11 Object</param>
        public CEAShortAudioDescriptor11VM(ICEAShortAudioDescriptor11 shortAudioDescriptor11)
                : base(shortAudioDescriptor11)
        {
            _shortAudioDescriptor11 = shortAudioDescriptor11;
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets Master Audio label
        /// </summary>
        public string DTSHDMALabel
        {
            get
            {
                return "DTS-HD Master Audio";
            }
        }

        /// <summary>
        /// Gets DTS:X label
        /// </summary>
        public string DTSXLabel
        {
            get
            {
                return "DTS:X";
            }
        }

        /// <summary>
        /// Gets Whether it is IsDTSXSupported
        /// </summary>
        public bool IsDTSXSupported
        {
            get
            {
                return _shortAudioDescriptor11.DTS_X == Supported.Yes;
            }         
        }

        /// <summary>
        /// Gets Whether it is IsMasterAudioSupported
        /// </summary>
        public bool IsMasterAudioSupported
        {
            get
            {
                return _shortAudioDescriptor11.DTS_HD_Master_Audio == Supported.Yes;
            }
        }

        /// <summary>
        /// Gets AudioFormatSpecificData
        /// </summary>
        public override string AudioFormatSpecificData
        {
            get
            {
                string masterAudioSupport = GetMasterAudioAndDTSXDataSupport();

                return string.IsNullOrEmpty(masterAudioSupport) ?
                    string.Empty : 
                    masterAudioSupport;
            }
        }

        /// <summary>
        /// Gets DTS_HD_Master_Audio
        /// </summary>
        public string DTS_HD_Master_Audio
        {
            get
            {
                return StringDisplayHelper.GetSupportedDisplayString(_shortAudioDescriptor11.DTS_HD_Master_Audio);
            }
        }

        /// <summary>
        /// Gets DTS_X
        /// </summary>
        public string DTS_X
        {
            get
            {
               return StringDisplayHelper.GetSupportedDisplayString(_shortAudioDescriptor11.DTS_X);
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Gets customized master audio and DTS:X support string
        /// </summary>
        /// <returns>formatted audio data</returns>
        private string GetMasterAudioAndDTSXDataSupport()
        {
            var sb = new StringBuilder();
            if (IsMasterAudioSupported && IsDTSXSupported)
            {
                sb.Append("DTS:X");
            }
            else if (IsMasterAudioSupported && !IsDTSXSupported)
            {
                sb.Append("Master Audio");
            }

            return sb.ToString();
        }

        #endregion
    }
}
