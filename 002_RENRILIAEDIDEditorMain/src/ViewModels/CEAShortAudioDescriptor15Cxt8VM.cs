/*
 * Exposes a Cxt8 short audio descriptor for display: three literal labels, 1024_TL, 960_TL and
 * MPS_L, each matched by a support string that StringDisplayHelper derives from the model at read
 * time, with no values cached in this class.
 */
namespace RENRILIA.EDIDEditor.Main.ViewModels
{
    #region RENRILIA References

    using RENRILIA.EDIDEditor.Main.ViewModels.Helpers;
    using RENRILIA.EDIDEditor.Model;

    #endregion

    /// <summary>
    /// S15Cxt8 ViewModel
    /// </summary>
    public class CEAShortAudioDescriptor15Cxt8VM : CEAShortAudioDescriptor15VM, ICEAShortAudioDescriptor15Cxt8VM
    {
        #region Member variables

        /// <summary>
        /// S15Cxt8 model
        /// </summary>
        private readonly ICEAShortAudioDescriptor15Cxt8 _shortAudioDescriptor15Cxt8;

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="CEAShortAudioDescriptor15Cxt8VM"/> class.
        /// </summary>
        /// <param name="shortAudioDescriptor15Cxt8">S15Cxt8 Object</param>
        public CEAShortAudioDescriptor15Cxt8VM(ICEAShortAudioDescriptor15Cxt8 shortAudioDescriptor15Cxt8)
                : base(shortAudioDescriptor15Cxt8)
        {
            // Kept under the Cxt8 interface type alongside the base's copy of the reference,
            // because the 1024, 960 and MPS members are read through this field.
            _shortAudioDescriptor15Cxt8 = shortAudioDescriptor15Cxt8;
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
                // Literal label paired with IsSupportedMPS further down.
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
                // Each get calls the helper with the model's present value, so edits to the model
                // show up on the next read.
                return StringDisplayHelper.GetSupportedDisplayString(_shortAudioDescriptor15Cxt8.Is1024SamplesSupported);
            }
        }

        /// <summary>
        /// 960_TL support
        /// </summary>
        public string IsSupportedDisplay960Samples
        {
            get
            {
                return StringDisplayHelper.GetSupportedDisplayString(_shortAudioDescriptor15Cxt8.Is960SamplesSupported);
            }
        }

        /// <summary>
        /// MPS_L support
        /// </summary>
        public string IsSupportedMPS
        {
            get
            {
                // MPS support uses the same helper as the sample-length values, keeping the three
                // rows consistent in wording.
                return StringDisplayHelper.GetSupportedDisplayString(_shortAudioDescriptor15Cxt8.IsMPSSupported);
            }
        }

        #endregion
    }
}
