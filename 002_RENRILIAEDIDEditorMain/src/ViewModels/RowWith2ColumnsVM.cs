/*
 * Immutable two-column report row: the label and value are set once in the constructor and
 * afterwards only read through the IRowWith2ColumnsVM properties.
 */
namespace RENRILIA.EDIDEditor.Main.ViewModels
{
    internal class RowWith2ColumnsVM : IRowWith2ColumnsVM
    {
        private readonly string _column1Data;
        private readonly string _column2Data;

        public RowWith2ColumnsVM(string column1Data, string column2Data)
        {
            _column1Data = column1Data;
            _column2Data = column2Data;
        }

        #region IRowWith2ColumnsVM Members

        public string Column1Data
        {
            get { return _column1Data; }
        }

        public string Column2Data
        {
            get { return _column2Data; }
        }

        #endregion
    }
}
