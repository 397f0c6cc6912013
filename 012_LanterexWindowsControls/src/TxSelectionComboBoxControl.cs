/*
 * Drop-down selection box that adds no behavior to ComboBox, but has its own default style key so
 * it can be restyled separately.
 */
using System.Windows.Controls;
using System.Windows;

namespace Lanterex.Windows.Controls
{
	public class TxSelectionComboBoxControl : ComboBox
	{
		#region Construtors

		static TxSelectionComboBoxControl()
		{
			//To make sure that the default style of the control is not overriden
			FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(TxSelectionComboBoxControl), new FrameworkPropertyMetadata(typeof(TxSelectionComboBoxControl)));
		}

		#endregion
	}
}
