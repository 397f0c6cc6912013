namespace RENRILIA.EDIDEditor.Main.ViewModels
{
    #region RENRILIA References

    using Model;

    #endregion

    /// <summary>
    /// S15Cxt7 ViewModel
    /// </summary>
    public class CEAShortAudioDescriptor15Cxt7VM : CEAShortAudioDescriptor15VM, ICEAShortAudioDescriptor15Cxt7VM
    {
        #region Member variables

        /// <summary>
        /// S15Cxt7 model
        /// </summary>
        private readonly ICEAShortAudioDescriptor15Cxt7 _shortAudioDescriptor15Cxt7;

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="CEAShortAudioDescriptor15Cxt7VM"/> class.
        /// </summary>
        /// <param name="shortAudioDescriptor15Cxt7">S15Cxt7 Object</param>
        public CEAShortAudioDescriptor15Cxt7VM(ICEAShortAudioDescriptor15Cxt7 shortAudioDescriptor15Cxt7)
                : base(shortAudioDescriptor15Cxt7)
        {
            _shortAudioDescriptor15Cxt7 = shortAudioDescriptor15Cxt7;
        }

        #endregion
    }
}
