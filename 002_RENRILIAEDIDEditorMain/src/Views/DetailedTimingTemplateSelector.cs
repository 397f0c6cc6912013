/*
 * Returns no template for null, the blank template for blank detailed-timing entries, and the
 * editable template for every other item.
 */
using System.Windows;
using System.Windows.Controls;
using RENRILIA.EDIDEditor.Main.ViewModels;

namespace RENRILIA.EDIDEditor.Main.Views
{
	public class DetailedTimingTemplateSelector : DataTemplateSelector
	{
		/// <summary>
		/// Both template keys are looked up starting from this control, so it or its ancestors must
		/// define them.
		/// </summary>
		private UserControl _parent;

		public DetailedTimingTemplateSelector(UserControl parent)
		{
			this._parent = parent;
		}

		public override DataTemplate SelectTemplate(object item, DependencyObject container)
		{
			if (item == null)
			{
				return null;
			}
			if (item is BlankDetailedTimingEntryVM)
			{
				return (this._parent.FindResource("BlankDetailedTimingTemplate") as DataTemplate);
			}
			return (this._parent.FindResource("EditableDetailedTimingTemplate") as DataTemplate);
		}
	}
}
