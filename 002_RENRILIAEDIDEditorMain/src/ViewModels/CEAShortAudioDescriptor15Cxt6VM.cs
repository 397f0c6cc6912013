/*
 * Turns a Cxt6 short audio descriptor model into display text: two literal labels for 1024_TL and
 * 960_TL and two support strings that StringDisplayHelper derives from the model whenever they are
 * read.
 */
namespace RENRILIA.EDIDEditor.Main.ViewModels
{
    #region RENRILIA references

    using RENRILIA.EDIDEditor.Main.ViewModels.Helpers;
    using RENRILIA.EDIDEditor.Model;

    #endregion

    /// <summary>
    /// S15Cxt6 ViewModel
    /// </summary>
    public class CEAShortAudioDescriptor15Cxt6VM : CEAShortAudioDescriptor15VM, ICEAShortAudioDescriptor15Cxt6VM
    {
        #region Member variables

        /// <summary>
        /// S15Cxt6 model
        /// </summary>
        private readonly ICEAShortAudioDescriptor15Cxt6 _shortAudioDescriptor15Cxt6;

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="CEAShortAudioDescriptor15Cxt6VM"/> class.
        /// </summary>
        /// <param name="shortAudioDescriptor15Cxt6">S15Cxt6 Object</param>
        public CEAShortAudioDescriptor15Cxt6VM(ICEAShortAudioDescriptor15Cxt6 shortAudioDescriptor15Cxt6)
                : base(shortAudioDescriptor15Cxt6)
        {
            // The base constructor receives this object too, but only this field has the Cxt6
            // interface type that carries the two sample-support members.
            _shortAudioDescriptor15Cxt6 = shortAudioDescriptor15Cxt6;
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
                // A plain literal; no resource lookup is involved.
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
                // Passes the model's current 1024 support value to the helper on every read, so
                // nothing here can go stale.
                return StringDisplayHelper.GetSupportedDisplayString(_shortAudioDescriptor15Cxt6.Is1024SamplesSupported);
            }
        }

        /// <summary>
        /// 960_TL support
        /// </summary>
        public string IsSupported960Samples
        {
            get
            {
                // Works like the 1024 property but reads Is960SamplesSupported; the helper decides
                // the displayed wording.
                return StringDisplayHelper.GetSupportedDisplayString(_shortAudioDescriptor15Cxt6.Is960SamplesSupported);
            }
        }

        #endregion
    }
}
