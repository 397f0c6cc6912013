/*
 * Shows a SizeChrome over a ContentControl as a WPF adorner, with the chrome bound to the adorned
 * item through its DataContext and scaled by that item's layer transform. The adorner's
 * one-element VisualCollection is what WPF's child count, child lookup and arrange pass all use.
 * DoubleFormatConverter rounds bound doubles for display.
 */
using System;
using System.Windows;
using System.Windows.Media;
using System.Windows.Documents;
using System.Windows.Controls;
using System.Windows.Data;

namespace Lanterex.Windows.Controls.SizePosition.Adorners
{
	public class SizeAdorner: Adorner
	{
		SizeChrome chrome;
		VisualCollection visuals;
		ContentControl designerItem;
		protected override int VisualChildrenCount
		{
			get
			{
				return visuals.Count;
			}
		}

		public SizeAdorner( ContentControl designerItem ) : base( designerItem )
		{
			this.SnapsToDevicePixels = true;
			this.designerItem = designerItem;
			chrome = new SizeChrome();
			// The adorned item must also be a SizePositionLayer, or this cast throws
			// InvalidCastException.
			chrome.LayoutTransform = ( (SizePositionLayer) designerItem ).NewScaleTransform;
			chrome.DataContext = designerItem;
			visuals = new VisualCollection( this );
			visuals.Add( chrome );
		}
		protected override Visual GetVisualChild( int index )
		{
			return visuals[ index ];
		}
		protected override Size ArrangeOverride( Size arrangeBounds )
		{
			chrome.Arrange( new Rect( new Point( 0, 0 ), arrangeBounds ) );
			return arrangeBounds;
		}
	}
	public class DoubleFormatConverter : IValueConverter
	{
		#region IValueConverter Members

		public object Convert( object value, Type targetType, object parameter, System.Globalization.CultureInfo culture )
		{
			// Math.Round rounds midpoints to even, so 2.5 shows as 2 and 3.5 as 4.
			return Math.Round( (double) value );
		}

		public object ConvertBack( object value, Type targetType, object parameter, System.Globalization.CultureInfo culture )
		{
			return null;
		}

		#endregion IValueConverter Members
	}
}
