/*
 * Immutable three-column report row. The constructor stores each string as given, nulls included,
 * and the three properties return them unchanged, so a row's content cannot change after it is
 * built.
 */
namespace RENRILIA.EDIDEditor.Main.ViewModels
{
    internal class RowWith3ColumnsVM : IRowWith3ColumnsVM
    {
        private readonly string _column1Data;
        private readonly string _column2Data;
        private readonly string _column3Data;

        public RowWith3ColumnsVM(string column1Data, string column2Data, string column3Data)
        {
            _column1Data = column1Data;
            _column2Data = column2Data;
            _column3Data = column3Data;
        }

        #region IRowWith3ColumnsVM Members

        public string Column1Data
        {
            get { return _column1Data; }
        }

        public string Column2Data
        {
            get { return _column2Data; }
        }

        public string Column3Data
        {
            get { return _column3Data; }
        }

        #endregion
    }
}
