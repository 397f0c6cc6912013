/*
 * Detailed timing view model that keeps its one-based index in order to build a header that marks
 * entry 1 with an extra resource text.
 */
#region Using Directives

using RENRILIA.EDIDEditor.Model;

#endregion

namespace RENRILIA.EDIDEditor.Main.ViewModels
{
    public class EditablePreferredDetailedTimingVM : PreferredDetailedTimingVM
    {
        #region Fields

        private readonly int _oneBaseIndex;

        #endregion

        #region Constructors

        public EditablePreferredDetailedTimingVM(IDetailedTimingDescriptor detailedTimingDescriptor, int oneBaseIndex, DTDLocation dtdLocation, DetailedVideoFormat videoFormat)
            : base(detailedTimingDescriptor, oneBaseIndex, dtdLocation, videoFormat)
        {
            _oneBaseIndex = oneBaseIndex;
        }

        #endregion

        #region Methods

        public override string DescriptorHeader
        {
            get
            {
                var header = ResourceLocator.GetResourceString("Fixed_DetailedTimingHeader");
                string nativeString = ResourceLocator.GetResourceString("Fixed_NativeInParenthesis");
                // The header resource is a format string: {0} receives the index and {1} the
                // Fixed_NativeInParenthesis text when the index is 1. Index 3, for example, gets 3
                // and an empty string.
                return string.Format(header, _oneBaseIndex, _oneBaseIndex == 1 ? nativeString : string.Empty);
            }
        }

        #endregion
    }
}
