namespace RENRILIA.EDIDEditor.Main.ViewModels
{
	/// <summary>
	/// Represents Row with 1 column data.
	/// </summary>
	internal class RowWith1ColumnNoIndentVM : IRowWith1ColumnNoIndentVM
	{
		private readonly string _column1Data;

		public RowWith1ColumnNoIndentVM(string column1Data)
		{
			_column1Data = column1Data;
		}

		/// <summary>
		/// Gets Column1 Data
		/// </summary>
		public string Column1Data
		{
			get { return _column1Data; }
		}
	}
}
