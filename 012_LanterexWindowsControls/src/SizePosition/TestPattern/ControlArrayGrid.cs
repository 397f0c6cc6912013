/*
 * Lays out a rectangular array of Canvas panels in a WPF Grid with fixed-pixel rows and columns.
 * The grid's background shows through gaps of GridLineSize pixels and forms the grid lines. The
 * row and column counts come from the array bounds and the cell size from panel [0,0], so that
 * panel's size is used for every cell. The constructor builds the grid once in InitializeGrid, and
 * then ResizeGrid sets the margins, track sizes and total size. Changing GridLineSize runs
 * ResizeGrid again, while GridLineColor only repaints the background.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Lanterex.Windows.Controls.SizePosition.TestPattern
{
	public class ControlArrayGrid
	{
		#region Protected Members

		/// <summary>
		/// Grid that is to be controlled.
		/// </summary>
		private Canvas[,] m_Panels;
		private int m_GridRows;
		private int m_GridCols;
		private int m_CellWidth;
		private int m_CellHeight;
		private int m_GridLineSize;
		private Brush m_GridLineColor;
		private Grid m_Grid;
		// The Row definition(s) of the grid.
		private RowDefinition[] oRowDef;
		// The Col definition(s) of the grid.
		private ColumnDefinition[] oColDef;

		#endregion Protected Members

		#region Constructor
		/// <summary>
		/// Re-Instantiates the Grid Object. 
		/// </summary>
		/// <param name="oPanels">Panels to be arranged in the grid cells.</param>
		public ControlArrayGrid( Canvas[,] oPanels )
		{
			// The array is kept by reference. An empty array makes the [0,0] reads below throw
			// IndexOutOfRangeException.
			m_Panels = oPanels;
			m_GridLineSize = 1;
			m_GridLineColor = Brushes.DarkGray;
			m_GridRows = m_Panels.GetLength( 0 );
			m_GridCols = m_Panels.GetLength( 1 );
			// Each track is a panel plus one line: a 30-pixel panel with 1-pixel lines gives
			// 31-pixel columns.
			m_CellWidth = ( (int) m_Panels[ 0, 0 ].Width + m_GridLineSize);
			m_CellHeight = ( (int) m_Panels[ 0, 0 ].Height + m_GridLineSize );
			// InitializeGrid must run first, because ResizeGrid writes into oRowDef, oColDef and
			// m_Grid, which it creates.
			InitializeGrid();
			ResizeGrid();
		}
		private void InitializeGrid()
		{
			// Any exception is only shown in a message box, and construction continues with
			// whatever was built.
			try
			{
				// Row and Col Definitions
				m_Grid = new Grid();

				// Set the row definitions.
				oRowDef = new RowDefinition[ m_GridRows ];
				//generate row objects
				for( int i = 0; i < m_GridRows; i++ )
				{
					oRowDef[ i ] = new RowDefinition();
				}

				//generate column objects
				oColDef = new ColumnDefinition[ m_GridCols ];
				for( int i = 0; i < m_GridCols; i++ )
				{
					oColDef[ i ] = new ColumnDefinition();
				}

				// Initialize
				for( int i = 0; i < m_GridRows; i++ )
				{
					oRowDef[ i ].Height = new GridLength( m_CellHeight, GridUnitType.Pixel );
				}
				for( int i = 0; i < m_GridCols; i++ )
				{
					oColDef[ i ].Width = new GridLength( m_CellWidth, GridUnitType.Pixel );
				}

				// Set Grid Container attributes.
				m_Grid.Background = m_GridLineColor;
				m_Grid.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
				m_Grid.VerticalAlignment = System.Windows.VerticalAlignment.Top;
				m_Grid.ShowGridLines = false;
				m_Grid.SnapsToDevicePixels = true;

				// Add Row and Col Definitions to Grid.
				for( int i = 0; i < m_GridRows; i++ )
				{
					m_Grid.RowDefinitions.Add( oRowDef[ i ] );
				}
				for( int i = 0; i < m_GridCols; i++ )
				{
					m_Grid.ColumnDefinitions.Add( oColDef[ i ] );
				}

				// Add Canvas Components to Grid.
				for( int i = 0; i < m_GridRows; i++ )
				{
					for( int j = 0; j < m_GridCols; j++ )
					{
						Grid.SetRow( m_Panels[ i, j ], i );
						Grid.SetColumn( m_Panels[ i, j ], j );
						// WPF throws if a panel already has a parent, and the catch below reports
						// that.
						m_Grid.Children.Add( m_Panels[ i, j ] );
					}
				}
			}
			catch( Exception e )
			{
				System.Windows.MessageBox.Show( e.Message );
			}
		}

		private void ResizeGrid()
		{
			// Recomputes from the current array and line size, so a changed GridLineSize widens
			// every track.
			m_GridRows = m_Panels.GetLength( 0 );
			m_GridCols = m_Panels.GetLength( 1 );
			m_CellWidth = ((int) m_Panels[ 0, 0 ].Width + m_GridLineSize);
			m_CellHeight = ( (int) m_Panels[ 0, 0 ].Height + m_GridLineSize );
			// Set component colors, iOpacities, sizes, and positions.
			for( int i = 0; i < m_GridRows; i++ )
			{
				for( int j = 0; j < m_GridCols; j++ )
				{
					// Only the left and top margins are set. The right and bottom lines come from
					// the next cell's margin, and the outermost ones from the extra line added to
					// the total size below.
					m_Panels[ i, j ].Margin = new Thickness( m_GridLineSize, m_GridLineSize, 0, 0 );
				}
			}
			// Initialize
			for( int i = 0; i < m_GridRows; i++ )
			{
				oRowDef[ i ].Height = new GridLength( m_CellHeight, GridUnitType.Pixel );
			}
			for( int i = 0; i < m_GridCols; i++ )
			{
				oColDef[ i ].Width = new GridLength( m_CellWidth, GridUnitType.Pixel );
			}
			// With 11 columns of 30-pixel panels and 1-pixel lines, the width is 11*31 + 1 = 342.
			m_Grid.Width = m_CellWidth * m_GridCols + m_GridLineSize;
			m_Grid.Height = m_CellHeight * m_GridRows + m_GridLineSize;
		}

		public Grid ControlArray
		{
			get
			{
				return m_Grid;
			}
		}
		public double Width
		{
			get
			{
				return m_Grid.Width;
			}
		}
		public double Height
		{
			get
			{
				return m_Grid.Height;
			}
		}
		public Brush GridLineColor
		{
			get
			{
				return m_GridLineColor;
			}
			set
			{
				m_GridLineColor = value;
				// Only the background changes, so no layout pass is needed.
				m_Grid.Background = m_GridLineColor;
			}
		}
		public int GridLineSize
		{
			get
			{
				return m_GridLineSize;
			}
			set
			{
				m_GridLineSize = value;
				// With a size of 2, each 30-pixel panel gets a 32-pixel track, and 11 columns give
				// 11*32 + 2 = 354.
				ResizeGrid();
			}
		}
		#endregion Constructor
	}

}
