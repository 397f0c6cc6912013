/*
 * Builds a 13-row by 17-column pattern canvas whose cell size comes from a requested width. It
 * paints the canvas with a blue gradient and draws a filled circle as tall as the canvas, centred
 * horizontally. Callers take the canvas through Pattern and can save any element as XAML, or
 * render it to PNG at a chosen dpi. The grid fields are set once in the constructor and read by
 * SetCircle, so they must be set before it runs. Setting WindowLayerBackground repaints the canvas
 * and adds another circle on top.
 */
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;
using System.Windows.Markup;

namespace Lanterex.Windows.Controls.SizePosition
{
	public class PhotoTestPattern
	{
		#region variables

		private Canvas	m_CanvasMain;

		private const int MIN_ROWS = 0;
		private const int MIN_COLS = 0;
		private const int NROWS = 5;
		private const int NCOLS = 11;

		private int	m_NGridRows;
		private int m_NGridCols;
		private int	m_CellSize;
		private int m_GridLineSize;

		private Brush _WindowLayerBackground;

		#endregion variables

		#region construction

		public PhotoTestPattern( int iWidth )
		{
			m_CanvasMain = new Canvas();

			//// Set number of grid (rows by cols)
			m_NGridRows = 13;
			if( m_NGridRows < MIN_ROWS )
			{ 
				m_NGridRows = MIN_ROWS;
			}
			m_NGridCols = 17;
			if( m_NGridCols < MIN_COLS )
			{
				m_NGridCols = MIN_COLS;
			}


			m_GridLineSize = 1;
			if( iWidth > 30 )
			{
				// The width left after the 18 one-pixel lines is split over 17 columns and
				// truncated: iWidth 500 gives (500 - 18) / 17 = 28.35, so 28.
				m_CellSize = (int) ( ( (double) iWidth - ( ( m_NGridCols + 1 ) * m_GridLineSize )) / m_NGridCols);
			}
			else
			{
				m_CellSize = 30;
			}
			// Truncating the cell size can make the canvas narrower than requested: cell 28 gives
			// 17*28 + 18 = 494 wide and 13*28 + 14 = 378 high.
			m_CanvasMain.Width	= (double) ( ( m_NGridCols * m_CellSize ) + ( (m_NGridCols + 1 ) * m_GridLineSize ));
			m_CanvasMain.Height	= (double) ( ( m_NGridRows * m_CellSize ) + ( (m_NGridRows + 1 ) * m_GridLineSize ));

			// Reading the property builds and caches the default gradient the first time.
			m_CanvasMain.Background = WindowLayerBackground;
			m_CanvasMain.SnapsToDevicePixels = true;

			SetCircle ( m_CanvasMain );
			}

		protected virtual void Initialize()
		{
		}
		#endregion construction
		public Canvas Pattern
		{
			get
			{
				return m_CanvasMain;
			}
		}
		public double Width
		{
			get
			{
				return m_CanvasMain.Width;
			}
		}
		public double Height
		{
			get
			{
				return m_CanvasMain.Height;
			}
		}
		/// <summary>
		/// Creates or overwrites the file. Any exception, whether from I/O or serialisation, is
		/// swallowed and the method returns false.
		/// </summary>
		public bool ObjectToXAML( object xamlObject, string sFileName_xaml )
		{
			bool bStatus = false;

			try
			{
				using( FileStream fs = new FileStream( sFileName_xaml, FileMode.Create ) )
				{
					System.Windows.Markup.XamlWriter.Save( xamlObject, fs );
					bStatus = true;
				}
			}
			catch
			{
			}

			return bStatus;
		}

		public RenderTargetBitmap ObjectToBitmap( FrameworkElement oElement, string sFileName_png, double dpi )
		{
			RenderTargetBitmap rtb = null;

			// A dpi below 96 is raised to 96, so the bitmap is never smaller than the element's
			// size in device-independent units.
			if( dpi < 96 )
			{
				dpi = 96;
			}
			try
			{
				// Layout runs on a XAML round-trip copy, which leaves the original element's
				// layout alone. If cloning fails, CloneXaml returns null and the next line throws,
				// which the catch turns into a null result.
				FrameworkElement oFe = (FrameworkElement) CloneXaml( oElement );
				oFe.Measure( new Size( (int) oFe.Width, (int) oFe.Height ) );
				oFe.Arrange( new System.Windows.Rect( new Size( (int) oFe.Width, (int) oFe.Height ) ) );
				// Pixel size grows with dpi: at 192 dpi a 494-unit-wide element becomes 988
				// pixels.
				int iWidth = (int) ( dpi / 96 * oFe.ActualWidth );
				int iHeight = (int) ( dpi / 96 * oFe.ActualHeight );
				rtb = new RenderTargetBitmap( iWidth, iHeight, dpi, dpi, PixelFormats.Pbgra32);
				rtb.Render( oFe );
				// Clears attributes such as read-only on an existing file so FileMode.Create can
				// overwrite it.
				if( File.Exists( sFileName_png ) )
				{
					File.SetAttributes( sFileName_png, FileAttributes.Normal );
				}
				// Any extension is replaced, so "out.bmp" is written as "out.png".
				sFileName_png = System.IO.Path.ChangeExtension( sFileName_png, ".png" );

				using( FileStream fs = new FileStream( sFileName_png, FileMode.Create ) )
				{
					BitmapFrame oBmpFr = BitmapFrame.Create( rtb );
					PngBitmapEncoder pngEnc = new PngBitmapEncoder();
					pngEnc.Frames.Add( oBmpFr );
					pngEnc.Save( fs );
				}
			}
			catch
			{
				// Any failure, including a write failure after a successful render, makes the
				// method return null.
				rtb = null;
			}
			return rtb;
		}
		private void SetTarget( Canvas oCanvas )
		{
			int iThick = (int) ( oCanvas.Width / 2 + 1 );
			for( int i = 0; i < iThick; i += 2 )
			{
				Ellipse oTarget = new Ellipse();
				oTarget.Stroke = System.Windows.Media.Brushes.Black;
				oTarget.StrokeThickness = 1;
				oTarget.Width = i * 2; 
				oTarget.Height = i * 2;
				oTarget.Fill = Brushes.Transparent;
				Canvas.SetLeft( oTarget, ( ( oCanvas.Width / 2 ) - i ) );
				Canvas.SetTop( oTarget, ( ( oCanvas.Height / 2 ) - i ) );
				oCanvas.Children.Add( oTarget );
			}
		}
		private void SetCircle( Canvas oCanvas )
		{
			LinearGradientBrush backgroundBrush = new LinearGradientBrush();
			backgroundBrush.StartPoint = new System.Windows.Point( 0d, 0.5d );
			backgroundBrush.EndPoint = new System.Windows.Point( 1d, 0.5d );
			// Both stops use the same colour, so the brush is a solid fill.
			backgroundBrush.GradientStops.Add( new GradientStop( (Color) ColorConverter.ConvertFromString( "#F6E5C3" ), 0.0 ) );
			backgroundBrush.GradientStops.Add( new GradientStop( (Color) ColorConverter.ConvertFromString( "#F6E5C3" ), 1.0 ) );

			// The diameter equals the canvas height. With cell 28 it is 378, the radius is 189 and
			// the left edge is 494/2 - 189 = 58 in integer arithmetic.
			int iCircleDiameter = ( m_NGridRows * m_CellSize ) + ( ( m_NGridRows + 1 ) * m_GridLineSize );
			int iCircleRadius = iCircleDiameter / 2;

			Ellipse oCircle = new Ellipse();
			oCircle.Stroke = backgroundBrush;
			oCircle.StrokeThickness = 3;
			oCircle.Width = iCircleDiameter; 
			oCircle.Height = iCircleDiameter;
			oCircle.Fill = backgroundBrush;
			oCircle.Opacity = 1.0;
			Canvas.SetLeft( oCircle, ( ( ( m_NGridCols * m_CellSize ) + ( ( m_NGridCols + 1 ) * m_GridLineSize ) ) / 2 ) - iCircleRadius );
			Canvas.SetTop( oCircle, 0 );
			oCanvas.Children.Add( oCircle );
		}
		private object CloneXaml( object xamlObject ) 
		{ 
			try
			{
				string strXaml = XamlWriter.Save( xamlObject ); 
				return XamlReader.Parse( strXaml ); 
			}
			catch
			{
			}
			return null;
		} 
		public Brush WindowLayerBackground
		{
			get
			{
				// Assigning null through the setter clears the cache, so the next read rebuilds
				// this default gradient.
				if( _WindowLayerBackground == null )
				{
					LinearGradientBrush gradientBrush = new LinearGradientBrush();
					gradientBrush.StartPoint = new Point( 0.0, 0.5 );
					gradientBrush.EndPoint = new Point( 1.0, 0.5 );
					gradientBrush.GradientStops.Add( new GradientStop( (Color) ColorConverter.ConvertFromString( "#2E8FFF" ), 0.0 ) );
					gradientBrush.GradientStops.Add( new GradientStop( (Color) ColorConverter.ConvertFromString( "#36D4FF" ), 1.0 ) );
					_WindowLayerBackground = gradientBrush;
				}
				return _WindowLayerBackground;
			}
			set
			{
				_WindowLayerBackground = value;
				m_CanvasMain.Background = WindowLayerBackground;
				SetCircle( m_CanvasMain );
			}
		}
	}
}
