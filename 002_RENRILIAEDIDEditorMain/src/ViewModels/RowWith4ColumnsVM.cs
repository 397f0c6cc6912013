/*
 * Immutable four-column report row: the constructor stores the four strings as given, and the
 * properties return them unchanged, so a row's content is fixed once built.
 */
namespace RENRILIA.EDIDEditor.Main.ViewModels
{
    internal class RowWith4ColumnsVM : IRowWith4ColumnsVM
    {
        private readonly string _column1Data;
        private readonly string _column2Data;
        private readonly string _column3Data;
        private readonly string _column4Data;

        /// <summary>
        /// The arguments map one to one, in order, onto Column1Data through Column4Data; null
        /// values are stored as well.
        /// </summary>
        public RowWith4ColumnsVM(string column1Data, string column2Data, string column3Data, string column4Data)
        {
            _column1Data = column1Data;
            _column2Data = column2Data;
            _column3Data = column3Data;
            _column4Data = column4Data;
        }

        #region IRowWith4ColumnsVM Members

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

        public string Column4Data
        {
            get { return _column4Data; }
        }

        #endregion
    }
}
