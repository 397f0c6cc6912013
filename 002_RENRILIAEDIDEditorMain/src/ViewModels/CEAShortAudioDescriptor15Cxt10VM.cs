/*
 * Wraps a Cxt10 short audio descriptor model for display, pairing three literal labels (1024_TL,
 * 960_TL and MPS_L) with three support strings that StringDisplayHelper builds from the model each
 * time one of them is read.
 */
namespace RENRILIA.EDIDEditor.Main.ViewModels
{
    #region RENRILIA References

    using RENRILIA.EDIDEditor.Main.ViewModels.Helpers;
    using RENRILIA.EDIDEditor.Model;

    #endregion

    /// <summary>
    /// S15Cxt10 ViewModel
    /// </summary>
    public class CEAShortAudioDescriptor15Cxt10VM : CEAShortAudioDescriptor15VM, ICEAShortAudioDescriptor15Cxt10VM
    {
        #region Member variables

        /// <summary>
        /// S15Cxt10 model
        /// </summary>
        private readonly ICEAShortAudioDescriptor15Cxt10 _shortAudioDescriptor15Cxt10;

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="CEAShortAudioDescriptor15Cxt10VM"/> class.
        /// </summary>
        /// <param name="shortAudioDescriptor15Cxt10">S15Cxt10 Object</param>
        public CEAShortAudioDescriptor15Cxt10VM(ICEAShortAudioDescriptor15Cxt10 shortAudioDescriptor15Cxt10)
                : base(shortAudioDescriptor15Cxt10)
        {
            // The same object goes to the base constructor and is also kept here under its Cxt10
            // interface type, because that type exposes the 1024, 960 and MPS support members read
            // below.
            _shortAudioDescriptor15Cxt10 = shortAudioDescriptor15Cxt10;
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
               // The label is a literal, not a ResourceLocator lookup, so it does not vary with
               // loaded resources.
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
        /// MPSl label
        /// </summary>
        public string MPSlLabel
        {
            get
            {
                return "MPS_L";
            }
        }

        /// <summary>
        /// 1024_TL support
        /// </summary>
        public string IsSupportedDisplay1024Samples
        {
            get
            {
                // Nothing is cached: every get reads the model again, so the text follows any
                // later change to Is1024SamplesSupported.
                return StringDisplayHelper.GetSupportedDisplayString(_shortAudioDescriptor15Cxt10.Is1024SamplesSupported);
            }
        }

        /// <summary>
        /// 960_TL support
        /// </summary>
        public string IsSupportedDisplay960Samples
        {
            get
            {
                return StringDisplayHelper.GetSupportedDisplayString(_shortAudioDescriptor15Cxt10.Is960SamplesSupported);
            }
        }

        /// <summary>
        /// MPS_L support
        /// </summary>
        public string IsSupportedDisplayMPS
        {
            get
            {
                // MPS support goes through the same helper call as the two sample values, so all
                // three rows come out in one display style.
                return StringDisplayHelper.GetSupportedDisplayString(_shortAudioDescriptor15Cxt10.IsMPSSupported);
            }
        }

        #endregion
    }
}
