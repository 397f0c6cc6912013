namespace RENRILIA.EDIDEditor.Main.ViewModels
{
    #region RENRILIA References

    using Model;

    #endregion

    /// <summary>
    /// S15Cxt11 ViewModel
    /// </summary>
    public class CEAShortAudioDescriptor15Cxt11VM : CEAShortAudioDescriptor15VM, ICEAShortAudioDescriptor15Cxt11VM
    {
        #region Member variables

        /// <summary>
        /// S15Cxt11 model
        /// </summary>
        private readonly ICEAShortAudioDescriptor15Cxt11 _shortAudioDescriptor15Cxt11;

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="CEAShortAudioDescriptor15Cxt11VM"/> class.
        /// </summary>
        /// <param name="shortAudioDescriptor15Cxt11">S15Cxt11 Object</param>
        public CEAShortAudioDescriptor15Cxt11VM(ICEAShortAudioDescriptor15Cxt11 shortAudioDescriptor15Cxt11)
                : base(shortAudioDescriptor15Cxt11)
        {
            _shortAudioDescriptor15Cxt11 = shortAudioDescriptor15Cxt11;
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Maximum Channels Supported
        /// </summary>
        public string MaximumChannels
        {
            get
            {
                return string.Empty;
            }
        }

        #endregion
    }
}
