using System;
using System.Net.Sockets;
using System.Drawing;
using System.Windows.Forms;

namespace Briderix.Emulation
{
	/// <summary>
	/// Selection describes different selected cell ranges within the visible or back
	///	buffer.
	/// </summary>
	public class Selection
	{
		/// <summary>Logical start of selection</summary>
		Point	startSelect		= new Point();
		/// <summary>Logical end of selection</summary>
		Point	endSelect		= new Point( -1,-1 );

		/// <summary>
		/// Attribute bit marking a cell as selected; it is set and cleared through
		/// LineBuffer.SetAttributeFlags.
		/// </summary>
		internal const int SelectionFlag	= 128;
		/// <summary>Starting mouse down point</summary>
		Point	SelectMouseDown = new Point();
		/// <summary>Start point of selection, mouse down adjusted</summary>
		Point	SelectSelectDown = new Point();
		/// <summary>Anchor point of selection, half-cell adjusted</summary>
		Point	SelectSelectMove  = new Point();
		/// <summary>Parent control</summary>
		readonly Vt Vt;
		/// <summary>True while MouseDown active, false otherwise</summary>
		bool		mouseIsDown;
		SelectionMode mode;
		bool		enabled;

		/// <summary>
		/// Selection constructor
		/// </summary>
		/// <param name="vt">Parent control</param>
		internal Selection( Vt vt )
		{
			Vt = vt;
		}

		/// <summary>
		/// Set or get the selection mode. Row = continuous stream.
		/// </summary>
		public SelectionMode Mode
		{
			get
			{
				return( mode );
			}
			set
			{
				// While the selection is shown, the old marks are cleared before the mode changes,
				// because the two modes mark different cells.
				if( value != mode && Enabled )
				{
					SetBits( false );
					mode = value;
					SetBits( true );
				}
				else
				{
					mode = value;
				}
			}
		}

		/// <summary>
		/// Set or get the enabled status of the text selection.
		/// </summary>
		public bool Enabled
		{
			get
			{
				return( enabled );
			}
			set
			{
				if( value != enabled )
				{
					enabled = value;
					SetBits( enabled );
				}
			}
		}

		/// <summary>
		/// Get the normalized rectangle for the selection.
		/// </summary>
		/// <returns>The normalized rectangle</returns>
		Rectangle GetNormalizedRectangle()
		{
			// Width and height are plain differences, so a selection on one row has height 0.
			Rectangle r = new Rectangle( Math.Min( startSelect.X,endSelect.X ),
				Math.Min( startSelect.Y,endSelect.Y ),
				Math.Abs( startSelect.X - endSelect.X ),
				Math.Abs( startSelect.Y - endSelect.Y ) );

			// Top line of rectangle = double width
			int lineAttribute = Vt.GetLine( r.Top ).LineAttribute;
			// Attribute 4 on the top row is handled by moving X left one cell and adding one row
			// of height.
			if( lineAttribute == 4 )
			{
				r.X--;
				r.Height++;
			}

			// Bottom line of rectangle = double height
			lineAttribute = Vt.GetLine( r.Bottom ).LineAttribute;
			// Attribute 2 on the bottom row extends the height by one to take in the row below,
			// unless that row would be past the end of the buffer.
			if( lineAttribute == 2 && r.Bottom + 1< Vt.BufferRows + Vt.Rows)
			{
				r.Height++;
			}

			// Left/right lines of rectangle = double width
			if( !r.IsEmpty )
			{
				// If any row is double width, the edges are widened to even column pairs so half a
				// character is never selected.
				for( int row = r.Top; row <= r.Bottom; row++ )
				{
					if( Vt.GetLine( row ).LineAttribute != 0 )
					{
						if( r.Right % 2 == 0 )
						{
							r.Width++;
						}
						if( r.Left % 2 != 0 )
						{
							r.X--;
							r.Width++;
						}
						break;
					}
				}
			}
			return( r );
		}

		/// <summary>
		/// Set the start and end logical cells referred to by the current selection
		/// </summary>
		void SetStartEnd( Point down,Point move )
		{
			// Uses the unadjusted cell under the pointer, without the half-cell shift, to decide
			// which way the drag runs.
			Point actualMove = ScrollPositionToCellActual( down );
			if( Vt.GetLine( actualMove.Y ).LineAttribute == 4 )
			{
				actualMove.Offset( 0,-1 );
			}
			Point newStart,newStartActual,newEndActual,newEnd;

			// Put the mouse down point, cell position, and scroll position together
			// to determine an adjustment to get better selection results
			// when dragging reverse.

			if( SelectSelectDown.Y < actualMove.Y || ( SelectSelectDown.Y == actualMove.Y && SelectSelectDown.X < actualMove.X )
				|| ( SelectSelectDown.Y == actualMove.Y && SelectSelectDown.X == actualMove.X && actualMove.X != move.X ) )
			{
				newStart = SelectSelectDown;
				newStartActual = SelectSelectMove;
				newEndActual = move;
				newEnd = actualMove;
			}
			else
			{
				newStart = actualMove;
				newStartActual = move;
				newEndActual = SelectSelectMove;
				newEnd = SelectSelectDown;
			}

			// Deal with inclusive start and end bounds
			// not crossing line boundaries

			if( Mode == SelectionMode.Stream && newStart != newStartActual )
			{
				if( newStart.X < Vt.Columns - 1 )
				{
					newStart.X += 1;
				}
				else if( newStart.X == Vt.Columns - 1 &&
					newStart.Y != Vt.Rows + Vt.BufferRows - 1 )
				{
					newStart = new Point( 0,newStart.Y + 1 );
				}
			}

			// The end is inclusive, so it steps back one cell, wrapping to the last column of the
			// previous row except on row 0.
			if( Mode == SelectionMode.Stream && newEndActual == newEnd )
			{
				if( newEnd.X > 0 )
				{
					newEnd.X -= 1;
				}
				else if( newEnd.X == 0 && newEnd.Y != 0 )
				{
					newEnd = new Point( Vt.Columns - 1,newEnd.Y - 1 );
				}
			}

			// This brings the buffer area into bounds too
			startSelect = Vt.ScrollPositionToCell( newStart,true );
			// Assigned through the End property so the selection marks are cleared and set again
			// if selection is enabled.
			End = Vt.ScrollPositionToCell( newEnd,false );
		}

		/// <summary>
		/// Get/set the beginning normalized point of the selection
		/// </summary>
		public Point Start
		{
			get
			{
				return( startSelect );
			}
			set
			{
				// Old marks are cleared before the point changes; otherwise cells from the old
				// range would stay marked.
				if( enabled )
				{
					SetBits( false );
				}
				startSelect = value;
				if( enabled )
				{
					SetBits( true );
				}
			}
		}
		/// <summary>
		/// Get/set the ending normalized point of the selection
		/// </summary>
		public Point End
		{
			get
			{
				return( endSelect );
			}
			set
			{
				if( enabled )
				{
					SetBits( false );
				}
				endSelect = value;
				if( enabled )
				{
					SetBits( true );
				}
			}
		}
		/// <summary>
		/// Get the selected text (including trim and line join as selected) in string form.
		/// "" when selection is not enabled
		/// </summary>
		public string Text
		{
			get
			{
				if( Enabled )
				{
					return( Vt.ScrapeText( Start,End,mode ) );
				}
				else
				{
					return( String.Empty );
				}
			}
		}

		/// <summary>
		/// Print the selected area of the current screen. Does nothing
		/// if Selection has not been enabled.
		/// </summary>
		public void Print()
		{
			if( Enabled )
			{
				Vt.PrintText( Start,End,"VT Selected Text" );
			}
		} 

		/// <summary>
		/// Handle a MouseDown event
		/// </summary>
		/// <param name="e"></param>
		internal void OnMouseDown( MouseEventArgs e )
		{
			// Only a single left click starts a new selection; a double click leaves the current
			// one alone.
			if( e.Button == MouseButtons.Left && e.Clicks < 2 )
			{
				Reset();
				mouseIsDown = true;
			}
		}

		/// <summary>
		/// Handle a MouseMove event
		/// </summary>
		/// <param name="e"></param>
		internal void OnMouseMove( MouseEventArgs e )
		{
			if( e.Button == MouseButtons.Left )
			{
				// The first move after a press hides the cursor once before dragging starts.
				if( mouseIsDown )
				{
					if( Vt.CheckCursorStyle != CursorStyle.Invisible )
					{
						Vt.EraseCursor( Vt.Handle );
					}
					Vt.RestorePenAndBrush();
					mouseIsDown = false;
				}

				SelectionChange( new Point( e.X,e.Y ) );

				// Move the scroll bars when the selection is dragged beyond
				// the live edge of the screen

				if( e.Y < 0 )
				{
					Vt.AutoScrollPosition = new Point(
						-Vt.AutoScrollPosition.X,
						-( Vt.AutoScrollPosition.Y + Vt.CellSize.Height ) );
				}
				else if( e.Y > Vt.ClientRectangle.Bottom )
				{
					Vt.AutoScrollPosition = new Point(
						-Vt.AutoScrollPosition.X,
						-( Vt.AutoScrollPosition.Y - Vt.CellSize.Height ) );
				}

				if( e.X < 0 )
				{
					Vt.AutoScrollPosition = new Point(
						-( Vt.AutoScrollPosition.X + Vt.CellSize.Width ),
						-Vt.AutoScrollPosition.Y );
				}
				else if( e.X > Vt.ClientRectangle.Right )
				{
					Vt.AutoScrollPosition = new Point(
						-( Vt.AutoScrollPosition.X - Vt.CellSize.Width ),
						-Vt.AutoScrollPosition.Y );
				}
			}
		}

		/// <summary>
		/// Handle a mouse up event
		/// </summary>
		/// <param name="e"></param>
		internal void OnMouseUp( MouseEventArgs e )
		{
			if( e.Button == MouseButtons.Left )
			{
				Vt.EstablishCursor();
			}
		}

		/// <summary>
		/// Clear the current selection, if any. No-op when no selection active.
		/// </summary>
		internal void Reset()
		{
			Enabled = false;
		}

		/// <summary>
		/// Set bits on or off in the buffer to delineate the selection
		/// For stream selection, set or clear the bits
		/// For rectangle selection, use GetNormalizedRectangle and set
		/// </summary>
		void SetBits( bool setTheBits )
		{
			if( mode == SelectionMode.Stream )
			{
				int left = Start.X;
				int right = Vt.Columns - 1;
				int row = Start.Y;
				while( row <= End.Y )
				{
					// In stream mode, the first row is marked from Start.X, the middle rows across
					// the full width, and the last row up to End.X inclusive.
					if( row == End.Y )
						right = End.X;
					Briderix.Internal.LineBuffer vtLine = Vt.GetLine( row );
					vtLine.SetAttributeFlags( left,right,SelectionFlag,setTheBits );
					left = 0;
					Vt.Invalidate( row );
					row++;
				}
				// The lower row of double-height text is drawn from this row, so it is invalidated
				// too.
				if( Vt.GetLine( End.Y ).LineAttribute == 2 )
				{
					Vt.Invalidate( End.Y + 1 );
				}
			}
			else
			{
				Rectangle normalized = GetNormalizedRectangle();
				if( !normalized.IsEmpty )
				{
					for( int row = normalized.Top; row <= normalized.Bottom; row++ )
					{
						Briderix.Internal.LineBuffer vtLine = Vt.GetLine( row );
						vtLine.SetAttributeFlags( normalized.Left,normalized.Right,SelectionFlag,setTheBits );
						Vt.Invalidate( row );
					}
				}
			}
		}

		/// <summary>
		/// Convert the mouse client position to a Vt row and column, adjusting
		/// for half a cell width and scroll position.
		/// </summary>
		Point ScrollPositionToCell( Point p )
		{
			// Adds half a cell so a click on a cell's right half rounds to the next boundary; the
			// result may equal Columns, one past the last column.
			p.X = p.X + Vt.CellSize.Width / 2;
			p.Offset( -Vt.AutoScrollPosition.X,-Vt.AutoScrollPosition.Y );
			p.Offset( -Vt.Padding.Left,-Vt.Padding.Top );
			Point ret = new Point( p.X / Vt.CellSize.Width,p.Y / Vt.CellSize.Height );
			if( p.Y < 0 )
			{
				return( new Point( 0,0 ) );
			}
			else if( ret.Y > Vt.Rows + Vt.BufferRows - 1 )
			{
				return( new Point( Vt.Columns,Vt.Rows + Vt.BufferRows - 1 ) );
			}
			else
			{
				return( new Point( Math.Max( 0,Math.Min( Vt.Columns,ret.X ) ),ret.Y ) );
			}
		}

		/// <summary>
		/// Same as ScrollPositionToCell without the half-cell rounding, and the column is clamped
		/// to Columns - 1.
		/// </summary>
		Point ScrollPositionToCellActual( Point p )
		{
			p.Offset( -Vt.AutoScrollPosition.X,-Vt.AutoScrollPosition.Y );
			p.Offset( -Vt.Padding.Left,-Vt.Padding.Top );
			Point ret = new Point( p.X / Vt.CellSize.Width,p.Y / Vt.CellSize.Height );
			if( p.Y < 0 )
			{
				return( new Point( 0,0 ) );
			}
			else if( ret.Y > Vt.Rows + Vt.BufferRows - 1 )
			{
				return( new Point( Vt.Columns - 1,Vt.Rows + Vt.BufferRows - 1 ) );
			}
			else
			{
				return( new Point( Math.Max( 0,Math.Min( Vt.Columns - 1,ret.X ) ),ret.Y ) );
			}
		}

		/// <summary>
		/// Handle a mouse's moving while the mouse button is down.
		/// </summary>
		/// <param name="p">New mouse position (e.X,e.Y of the Mouse event)</param>
		void SelectionChange( Point p )
		{
			if( !Enabled )
			{
				SelectMouseDown = p;
				SelectSelectDown = ScrollPositionToCellActual( SelectMouseDown );
				SelectSelectMove = ScrollPositionToCell( SelectMouseDown );
				// Attribute 4 on a row other than 0 moves the anchor up one row.
				if( Vt.GetLine( SelectSelectDown.Y ).LineAttribute == 4 && SelectSelectDown.Y != 0 )
				{
					SelectSelectDown.Offset( 0,-1 );
					SelectSelectMove.Offset( 0,-1 );
				}
				SetStartEnd( p,SelectSelectMove );
				enabled = true;
			}
			else
			{
				Point newSelectMove = ScrollPositionToCell( p );
				if( Vt.GetLine( newSelectMove.Y ).LineAttribute == 4 && newSelectMove.Y != 0 )
				{
					newSelectMove.Offset( 0,-1 );
				}
				// The old marks are cleared on every move and set again, over the new range when
				// the cell changed, else over the range kept.
				SetBits( false );
				if( newSelectMove != SelectSelectMove )
				{
					SetStartEnd( p,newSelectMove ); // move valid: reset start&end
				}
				SetBits( true );
			}
		}
	} // End of Selection
} // End of namespace
