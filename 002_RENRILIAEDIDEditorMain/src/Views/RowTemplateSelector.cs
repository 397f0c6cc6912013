/*
 * Maps each report row view model to a data template looked up in the parent control's resources.
 * Null yields no template. Otherwise the item is tested against a fixed sequence of row-kind
 * interfaces, and the first match gives the resource key to look up. Items that are not report
 * rows, or match none of the kinds, get no template.
 */
using System.Windows;
using System.Windows.Controls;
using RENRILIA.EDIDEditor.Main.ViewModels;

namespace RENRILIA.EDIDEditor.Main.Views
{
	public class RowTemplateSelector : DataTemplateSelector
	{
		/// <summary>
		/// Templates are resolved by key from this control upward, so every key below must be
		/// defined there or in an ancestor's resources.
		/// </summary>
		private UserControl _parent;

		public RowTemplateSelector(UserControl parent)
		{
			this._parent = parent;
		}

		public override DataTemplate SelectTemplate(object item, DependencyObject container)
		{
			if (item == null)
			{
				return null;
			}
			// The cast with as leaves null for items that are not report rows, which then skip
			// every check.
			IReportRowVM reportRowVM = item as IReportRowVM;
			if (reportRowVM != null)
			{
				// If one view model implements more than one of these interfaces, the earliest
				// check wins, so reordering these tests can change which template a row receives.
				if(reportRowVM is IMainHeaderRowVM)
				{
					// A resource of another type under this key makes the as cast return null
					// instead of a template.
					return (this._parent.FindResource("MainHeaderTemplate") as DataTemplate);
				}
				if (reportRowVM is IRowWith2ColumnsLevel3IndentVM)
				{
					return (this._parent.FindResource("RowWith2ColumnsLevel3IndentedTemplate") as DataTemplate);
				}
				if (reportRowVM is IRowWith2ColumnsLevel2IndentVM)
				{
					return (this._parent.FindResource("RowWith2ColumnsLevel2IndentedTemplate") as DataTemplate);
				}
				if (reportRowVM is IRowWith2ColumnsIndentedVM)
				{
					return (this._parent.FindResource("RowWith2ColumnsIndentedTemplate") as DataTemplate);
				}
				if (reportRowVM is IRowWith2ColumnsVM)
				{
					return (this._parent.FindResource("RowWith2ColumnsTemplate") as DataTemplate);
				}
				if (reportRowVM is IRowWith1ColumnLevel2IndentVM)
				{
					return (this._parent.FindResource("RowWith1ColumnLevel2IndentedTemplate") as DataTemplate);
				}
				if (reportRowVM is IRowWith1ColumnVM)
				{
					return (this._parent.FindResource("RowWith1ColumnTemplate") as DataTemplate);
				}
				if (reportRowVM is IRowWith1ColumnNoIndentVM)
				{
					return (this._parent.FindResource("RowWith1ColumnNoIndentTemplate") as DataTemplate);
				}
				if (reportRowVM is ITitleRowVM)
				{
					return (this._parent.FindResource("TitleTemplate") as DataTemplate);
				}
				if (reportRowVM is ITitleIndentedVM)
				{
					return (this._parent.FindResource("TitleIndentedTemplate") as DataTemplate);
				}
				if (reportRowVM is IRowWith3ColumnsLevel2IndentVM)
				{
					return (this._parent.FindResource("RowWith3ColumnsLevel2IndentedTemplate") as DataTemplate);
				}
				if (reportRowVM is IRowWith3ColumnsVM)
				{
					return (this._parent.FindResource("RowWith3ColumnsTemplate") as DataTemplate);
				}
				if (reportRowVM is IRowWith4ColumnsLevel2IndentVM)
				{
					return (this._parent.FindResource("RowWith4ColumnsLevel2IndentedTemplate") as DataTemplate);
				}
				if (reportRowVM is IRowWith4ColumnsLevel1IndentVM)
				{
					return (this._parent.FindResource("RowWith4ColumnsLevel1IndentedTemplate") as DataTemplate);
				}
				if (reportRowVM is IRowWith4ColumnsVM)
				{
					return (this._parent.FindResource("RowWith4ColumnsTemplate") as DataTemplate);
				}
			}
			// Reached for non-row items and for rows matching none of the listed interfaces.
			return null;
		}
	}
}
