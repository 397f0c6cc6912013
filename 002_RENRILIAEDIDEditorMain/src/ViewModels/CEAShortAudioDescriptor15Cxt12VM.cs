namespace RENRILIA.EDIDEditor.Main.ViewModels
{
    #region RENRILIA References

    using Model;

    #endregion

    /// <summary>
    /// S15Cxt12 ViewModel
    /// </summary>
    public class CEAShortAudioDescriptor15Cxt12VM : CEAShortAudioDescriptor15VM, ICEAShortAudioDescriptor15Cxt12VM
    {
        #region Member variables

        /// <summary>
        /// S15Cxt12 model
        /// </summary>
        private readonly ICEAShortAudioDescriptor15Cxt12 _shortAudioDescriptor15Cxt12;

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="CEAShortAudioDescriptor15Cxt12VM"/> class.
        /// </summary>
        /// <param name="shortAudioDescriptor15Cxt12">S15Cxt12 Object</param>
        public CEAShortAudioDescriptor15Cxt12VM(ICEAShortAudioDescriptor15Cxt12 shortAudioDescriptor15Cxt12)
                : base(shortAudioDescriptor15Cxt12)
        {
            _shortAudioDescriptor15Cxt12 = shortAudioDescriptor15Cxt12;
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
