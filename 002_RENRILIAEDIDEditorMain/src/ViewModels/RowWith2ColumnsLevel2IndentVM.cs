/*
 * Two-column report row that inherits the indented row's label and value. It adds an optional
 * suffix and superscript, plus a flag that says whether the suffix is shown.
 */
namespace RENRILIA.EDIDEditor.Main.ViewModels
{
    internal class RowWith2ColumnsLevel2IndentVM : RowWith2ColumnsIndentedVM, IRowWith2ColumnsLevel2IndentVM
    {

        private readonly bool _isDataSuffixVisible;
        private readonly string _suffix = string.Empty;
        private readonly string _superscript = string.Empty;
        /// <summary>
        /// With this constructor the flag stays false, and the suffix and superscript keep their
        /// empty-string initializers.
        /// </summary>
        public RowWith2ColumnsLevel2IndentVM(string column1Data, string column2Data) : base(column1Data, column2Data)
        {
        }
        /// <summary>
        /// Stores the three extras exactly as given, so passing null here replaces the empty-string
        /// defaults.
        /// </summary>
        public RowWith2ColumnsLevel2IndentVM(string column1Data, string column2Data, bool isDataSuffixVisible, string suffix, string superscript) : base(column1Data, column2Data)
        {
            _isDataSuffixVisible = isDataSuffixVisible;
            _suffix = suffix;
            _superscript = superscript;
        }
        public bool IsDataSuffixVisible => _isDataSuffixVisible;
        public string Suffix => _suffix;
        public string Superscript => _superscript;
    }
}
