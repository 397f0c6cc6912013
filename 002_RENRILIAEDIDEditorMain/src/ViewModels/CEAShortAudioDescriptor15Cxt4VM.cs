/*
 * Presents a Cxt4 short audio descriptor model as two literal labels, 1024_TL and 960_TL, each
 * paired with a support string that StringDisplayHelper produces from the model when the property
 * is read.
 */
namespace RENRILIA.EDIDEditor.Main.ViewModels
{
    #region RENRILIA references

    using RENRILIA.EDIDEditor.Main.ViewModels.Helpers;
    using RENRILIA.EDIDEditor.Model;

    #endregion

    /// <summary>
    /// S15Cxt4 ViewModel
    /// </summary>
    public class CEAShortAudioDescriptor15Cxt4VM : CEAShortAudioDescriptor15VM, ICEAShortAudioDescriptor15Cxt4VM
    {
        #region Member variables

        /// <summary>
        /// S15Cxt4 model
        /// </summary>
        private readonly ICEAShortAudioDescriptor15Cxt4 _shortAudioDescriptor15Cxt4;

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="CEAShortAudioDescriptor15Cxt4VM"/> class.
        /// </summary>
        /// <param name="shortAudioDescriptor15Cxt4">S15Cxt4 Object</param>
        public CEAShortAudioDescriptor15Cxt4VM(ICEAShortAudioDescriptor15Cxt4 shortAudioDescriptor15Cxt4)
                : base(shortAudioDescriptor15Cxt4)
        {
            // Kept under the Cxt4 interface type in addition to what the base receives, since the
            // sample-support members are reached only through this field.
            _shortAudioDescriptor15Cxt4 = shortAudioDescriptor15Cxt4;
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
                // Fixed literal shown beside the 1024 support value below.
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
        public string ISupportedDisplay1024Samples
        {
            get
            {
                // Evaluated on every read with no stored copy, so the text always reflects the
                // model's current Is1024SamplesSupported value.
                return StringDisplayHelper.GetSupportedDisplayString(_shortAudioDescriptor15Cxt4.Is1024SamplesSupported);
            }
        }

        /// <summary>
        /// 960_TL support
        /// </summary>
        public string IsSupported960Samples
        {
            get
            {
                // Same helper conversion as the 1024 property, applied to Is960SamplesSupported
                // instead; the two differ only in which model member they read.
                return StringDisplayHelper.GetSupportedDisplayString(_shortAudioDescriptor15Cxt4.Is960SamplesSupported);
            }
        }

        #endregion
    }
}
