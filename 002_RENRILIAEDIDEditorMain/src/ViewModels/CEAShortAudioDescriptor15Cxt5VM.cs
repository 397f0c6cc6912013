/*
 * Exposes a Cxt5 short audio descriptor for display as two literal labels, 1024_TL and 960_TL,
 * plus two support strings that StringDisplayHelper converts from the model at read time.
 */
namespace RENRILIA.EDIDEditor.Main.ViewModels
{
    #region RENRILIA references

    using RENRILIA.EDIDEditor.Main.ViewModels.Helpers;
    using RENRILIA.EDIDEditor.Model;

    #endregion

    /// <summary>
    /// S15Cxt5 ViewModel
    /// </summary>
    public class CEAShortAudioDescriptor15Cxt5VM : CEAShortAudioDescriptor15VM, ICEAShortAudioDescriptor15Cxt5VM
    {
        #region Member variables

        /// <summary>
        /// S15Cxt5 model
        /// </summary>
        private readonly ICEAShortAudioDescriptor15Cxt5 _shortAudioDescriptor15Cxt5;

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="CEAShortAudioDescriptor15Cxt5VM"/> class.
        /// </summary>
        /// <param name="shortAudioDescriptor15Cxt5">S15Cxt5 Object</param>
        public CEAShortAudioDescriptor15Cxt5VM(ICEAShortAudioDescriptor15Cxt5 shortAudioDescriptor15Cxt5)
                : base(shortAudioDescriptor15Cxt5)
        {
            // Held with the Cxt5 interface type, which is the type that exposes
            // Is1024SamplesSupported and Is960SamplesSupported; the base constructor gets the same
            // object.
            _shortAudioDescriptor15Cxt5 = shortAudioDescriptor15Cxt5;
        }

        #endregion

        #region Public Properties
     
        /// <summary>
        /// 1024_TL label
        /// </summary>
        public string _1024tlLabel
        {
            get
            {
                // Literal label meant to sit beside IsSupportedDisplay1024Samples.
                return "1024_TL";
            }
        }

        /// <summary>
        /// 960_TL label
        /// </summary>
        public string _960tllLabel
        {
            get
            {
                return "960_TL";
            }
        }

        /// <summary>
        /// 1024_TL support
        /// </summary>
        public string IsSupportedDisplay1024Samples
        {
            get
            {
                // Recomputed from the model on each get; this view model stores no copy of the
                // result.
                return StringDisplayHelper.GetSupportedDisplayString(_shortAudioDescriptor15Cxt5.Is1024SamplesSupported);
            }
        }

        /// <summary>
        /// 960_TL support
        /// </summary>
        public string IsSupportedDisplay960Samples
        {
            get
            {
                // Mirrors the 1024 property, reading Is960SamplesSupported instead.
                return StringDisplayHelper.GetSupportedDisplayString(_shortAudioDescriptor15Cxt5.Is960SamplesSupported);
            }
        }
     
        #endregion
    }
}
