namespace RENRILIA.EDIDEditor.Main.ViewModels
{
    #region RENRILIA references

    using RENRILIA.EDIDEditor.Model;

    #endregion

    #region System references

    using System.Text;

    #endregion

    /// <summary>
    /// ViewModel for Short Audio Descriptor 15 Cxt=13
    /// </summary>
    public class CEAShortAudioDescriptor15Cxt13VM : CEAShortAudioDescriptor15VM, ICEAShortAudioDescriptor15Cxt13VM
    {
        #region Member variable declarations

        /// <summary>
        /// ShortAudioDescriptor15 object
        /// </summary>
        private readonly ICEAShortAudioDescriptor15Cxt13 _shortAudioDescriptor15Cxt13;

        #endregion

        #region Constructor(s) and Destructor

        /// <summary>
        /// Initializes a new instance of the <see cref="CEAShortAudioDescriptor15Cxt13VM"/> class.
        /// </summary>
        /// <param name="shortAudioDescriptor15Cxt13">S15Cxt13 Object</param>
        public CEAShortAudioDescriptor15Cxt13VM(ICEAShortAudioDescriptor15Cxt13 shortAudioDescriptor15Cxt13)
                : base(shortAudioDescriptor15Cxt13)
        {
            _shortAudioDescriptor15Cxt13 = shortAudioDescriptor15Cxt13;
        }

        #endregion

        #region CEAShortAudioDescriptor15VM Members

        /// <summary>
        /// Gets Whether is 24BitSupported
        /// </summary>
        public bool Is24BitSupported
        {
            get
            {
                return _shortAudioDescriptor15Cxt13.Is24BitSupported;
            }
        }

        /// <summary>
        /// Gets Whether is 20BitSupported
        /// </summary>
        public bool Is20BitSupported
        {
            get
            {
                return _shortAudioDescriptor15Cxt13.Is20BitSupported;
            }
        }

        /// <summary>
        /// Gets Whether is 16BitSupported
        /// </summary>
        public bool Is16BitSupported
        {
            get
            {
                return _shortAudioDescriptor15Cxt13.Is16BitSupported;
            }
        }

        /// <summary>
        /// Gets AudioFormatSpecificData
        /// </summary>
        public override string AudioFormatSpecificData
        {
            get
            {
                string bitSupport = GetFormattedBitSupport();

                return string.IsNullOrEmpty(bitSupport) ? 
                    ResourceLocator.GetResourceString("Fixed_NoBitSupport") : 
                    bitSupport;
            }
        }

        #endregion

        /// <summary>
        /// Gets customized bit support whether 16/20/24 bits supported
        /// </summary>
        /// <returns>formatted bit support string</returns>
        private string GetFormattedBitSupport()
        {
            var sb = new StringBuilder();

            if (Is16BitSupported)
            {
                AppendBitSupport(sb, "16");
            }

            if (Is20BitSupported)
            {
                AppendBitSupport(sb, "20");
            }

            if (Is24BitSupported)
            {
                AppendBitSupport(sb, "24");
            }

            if (sb.Length > 0)
            {
                sb.Append(" bit");
            }

            return sb.ToString();
        }

        /// <summary>
        /// Appends given bit support
        /// </summary>
        /// <param name="stringBuilder">string builder</param>
        /// <param name="valueToAppend">bit support range to append</param>
        private static void AppendBitSupport(StringBuilder stringBuilder, string valueToAppend)
        {
            if (stringBuilder.Length > 0)
            {
                stringBuilder.Append(string.Format("/{0}", valueToAppend));
            }
            else
            {
                stringBuilder.Append(valueToAppend);
            }
        }
    }
}
