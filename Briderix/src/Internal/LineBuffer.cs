using System;
using System.Net.Sockets;
using System.ComponentModel.Design;
using System.Drawing;
using System.Drawing.Text;
using System.Windows.Forms;
using Briderix.Emulation;

namespace Briderix.Internal
{
	/// <summary>
	/// Holds one screen line as parallel per-column arrays (character, attribute, foreground,
	/// background) that always share the same length.
	/// </summary>
	internal class LineBuffer
	{
		/// <summary>
		/// Attribute bit that protects a cell from a Selective erase; cells with this bit set keep
		/// their contents.
		/// </summary>
		const int Selective = 32;
		char[] Chr;
		int[] Attrib;
		Briderix.Emulation.AnsiColor.Color[] ForeColor;
		Briderix.Emulation.AnsiColor.Color[] BackColor;
		int LineType;
		/// <summary>
		/// Attribute written into erased cells; fixed at construction, so Clone passes it on to the
		/// copy.
		/// </summary>
		readonly int EraseAttribute;

		/// <summary>
		/// Construct a line buffer
		/// </summary>
		/// <param name="columns">Number of columns in this line</param>
		/// <param name="erase">true to use foreColor and backColor, otherwise use default colors</param>
		/// <param name="foreColor">Foreground color to use with erase</param>
		/// <param name="backColor">Background color to use with erase</param>
		/// <param name="attributeReset">Default attribute for cells</param>
		internal LineBuffer( int columns, bool erase, Briderix.Emulation.AnsiColor.Color foreColor, Briderix.Emulation.AnsiColor.Color backColor, int attributeReset )
		{
			this.Chr = new char[columns];
			this.Attrib = new int[columns];
			this.BackColor = new Briderix.Emulation.AnsiColor.Color[columns];
			this.ForeColor = new Briderix.Emulation.AnsiColor.Color[columns];
			this.EraseAttribute = attributeReset;
			// A Display erase over the whole width also resets LineType to 0, so a new line always
			// starts single width and height.
			this.EraseAll( Erase.Display, erase, foreColor, backColor );
		} // End LineBuffer

		/// <summary>
		/// Create a copy of this object
		/// </summary>
		/// <returns>A copy of this object</returns>
		internal LineBuffer Clone()
		{
			// The new line is erased with default colors first and then overwritten, so the erase
			// colors passed here never show.
			LineBuffer vtLine = new LineBuffer( Chr.Length, false, Briderix.Emulation.AnsiColor.Color.Empty, Briderix.Emulation.AnsiColor.Color.Empty, EraseAttribute );
			Array.Copy( Chr,vtLine.Chr,Chr.Length );
			Array.Copy( Attrib,vtLine.Attrib,Attrib.Length );
			Array.Copy( BackColor,vtLine.BackColor,vtLine.BackColor.Length );
			Array.Copy( ForeColor,vtLine.ForeColor,vtLine.ForeColor.Length );
			// The line attribute has to be copied too, or the clone would lose its double width or
			// height.
			vtLine.LineAttribute = LineAttribute;
			return( vtLine );
		} // End Clone

		/// <summary>
		/// Change the number of columns, preserving the existing cells
		/// </summary>
		/// <param name="columns">New number of columns</param>
		/// <param name="erase">true to use forecolor and backcolor when erasing</param>
		/// <param name="foreColor">The foreground color to use with erase</param>
		/// <param name="backColor">The background color to use with erase</param>
		internal void Resize( int columns, bool erase, Briderix.Emulation.AnsiColor.Color foreColor, Briderix.Emulation.AnsiColor.Color backColor )
		{
			// Saved before the arrays are replaced, so the code below can tell whether the line
			// grew.
			int originalLength = this.Chr.Length;
			char[] chr = new char[columns];
			Array.Copy( this.Chr,chr,Math.Min( this.Chr.Length,columns ) );
			this.Chr = chr;
			int[] attrib = new int[columns];
			Array.Copy( this.Attrib,attrib,Math.Min( this.Attrib.Length,columns ) );
			this.Attrib = attrib;
			Briderix.Emulation.AnsiColor.Color[] backColorLocal = new Briderix.Emulation.AnsiColor.Color[columns];
			Array.Copy( this.BackColor,backColorLocal,Math.Min( this.BackColor.Length,columns ) );
			this.BackColor = backColorLocal;
			// This local is reused for the foreground array once the background array has been
			// stored.
			backColorLocal = new Briderix.Emulation.AnsiColor.Color[columns];
			Array.Copy( this.ForeColor,backColorLocal,Math.Min( this.ForeColor.Length,columns ) );
			this.ForeColor = backColorLocal;
			// Only the new columns are blanked when the line grows, so existing cells keep their
			// contents. A shrinking line just drops the columns past the new width.
			if( originalLength < columns )
			{
				EraseRange( originalLength,columns - originalLength,Erase.Normal,erase,foreColor,backColor );
			}
		} // End Resize

		/// <summary>
		/// Get the foreground color for the given column
		/// </summary>
		/// <param name="column">Column color to get</param>
		/// <returns>The foreground color</returns>
		internal Briderix.Emulation.AnsiColor.Color GetForeground( int column )
		{
			return( this.ForeColor[column] );
		} // End GetForeground

		/// <summary>
		/// Set the foreground color for the given column
		/// </summary>
		/// <param name="column">Column to set</param>
		/// <param name="value">Color value to set the foreground color to</param>
		internal void SetForeground( int column,Briderix.Emulation.AnsiColor.Color value )
		{
			this.ForeColor[column] = value;
		} // End SetForeground

		/// <summary>
		/// Get the background color at the given column
		/// </summary>
		/// <param name="column">Column at which color is sought</param>
		/// <returns>The color at the given column</returns>
		internal Briderix.Emulation.AnsiColor.Color GetBackground( int column )
		{
			return( this.BackColor[column] );
		} // End GetBackground

		/// <summary>
		/// Set the background color at the given column
		/// </summary>
		/// <param name="column">Column at which to set</param>
		/// <param name="value">Color to set the background to</param>
		internal void SetBackground( int column,Briderix.Emulation.AnsiColor.Color value )
		{
			this.BackColor[column] = value;
		} // End SetBackground

		/// <summary>
		/// Get the character at the given column
		/// </summary>
		/// <param name="column">Column at which character is sought</param>
		/// <returns>The character at the given column</returns>
		internal char GetChar( int column )
		{
			return( this.Chr[column] );
		} // End GetChar

		/// <summary>
		/// Set the character at the given column
		/// </summary>
		/// <param name="column">Column to set</param>
		/// <param name="value">Character value</param>
		internal void SetChar( int column,char value )
		{
			this.Chr[column] = value;
		} // End SetChar

		/// <summary>
		/// Get the attribute at the given column
		/// </summary>
		/// <param name="column">Column at which to get attribute</param>
		/// <returns>The attribute at the given column</returns>
		internal int GetAttribute( int column )
		{
			return( this.Attrib[column] );
		} // End GetAttribute

		/// <summary>
		/// Set the attribute at the given column
		/// </summary>
		/// <param name="column">Column at which to set attribute</param>
		/// <param name="value">The attribute value</param>
		internal void SetAttribute( int column,int value )
		{
			this.Attrib[column] = value;
		} // End SetAttribute

		/// <summary>
		/// Set flags on parts of this line.
		/// </summary>
		/// <param name="start">Starting column to set the flags on</param>
		/// <param name="count">Last column (inclusive) to set</param>
		/// <param name="flags">The flags to set on this line</param>
		/// <param name="value">Sets flags if true, removes the flags if false</param>
		internal void SetAttributeFlags( int start,int count,int flags,bool value )
		{
			// Unlike EraseRange, count is an inclusive end column: start 2 and count 5 touches
			// columns 2 through 5.
			for( int col = start; col <= count; col++ )
				if( value )
				{
					this.Attrib[col] |= flags;
				}
				else
				{
					this.Attrib[col] &= ~flags;
				}
		} // End SetAttributeFlags

		/// <summary>
		/// Erase all or part of this line
		/// </summary>
		/// <param name="erase">The kind of erase</param>
		/// <param name="useColors">true to use foreColor and backColor to erase, otherwise defaults are used</param>
		/// <param name="foreColor">The foreground color to use in erase</param>
		/// <param name="backColor">The background color to use in erase</param>
		internal void EraseAll( Erase erase,bool useColors,Briderix.Emulation.AnsiColor.Color foreColor,Briderix.Emulation.AnsiColor.Color backColor )
		{
			EraseRange( 0,this.Chr.Length,erase,useColors,foreColor,backColor );
		}

		/// <summary>
		/// Erase all or part of this line
		/// </summary>
		/// <param name="start">Starting column to erase</param>
		/// <param name="count">Number of columns to erase starting at start</param>
		/// <param name="erase">The kind of erase</param>
		/// <param name="useColors">true to use foreColor and backColor to erase, otherwise defaults are used</param>
		/// <param name="foreColor">The foreground color to use in erase</param>
		/// <param name="backColor">The background color to use in erase</param>
		internal void EraseRange( int start,int count,Erase erase,bool useColors,Briderix.Emulation.AnsiColor.Color foreColor,Briderix.Emulation.AnsiColor.Color backColor )
		{
			// The line type is only reset when the whole line is erased in Display mode; partial
			// erases keep it.
			if( erase == Erase.Display && start == 0 && count == this.Chr.Length )
			{
				LineType = 0;
			}
			// When erase is Selective, cells whose attribute has the Selective bit are skipped
			// entirely.
			for( int col = start; col < start + count; col++ )
				if( erase != Erase.Selective || ( Attrib[col] & Selective ) == 0 )
				{
					Chr[col] = ' ';
					// A single-size line takes the erase attribute outright. Otherwise the cell
					// keeps only bit 0x100 and the bits shared with EraseAttribute, ANDed with
					// what it already had.
					if( LineType == 0 )
					{
						Attrib[col] = EraseAttribute;
					}
					else
					{
						Attrib[col] &= 0x100 | EraseAttribute;
					}
					if( useColors )
					{
						BackColor[col] = backColor;
						ForeColor[col] = foreColor;
					}
					else
					{
						BackColor[col] = Briderix.Emulation.AnsiColor.Color.Empty;
						ForeColor[col] = Briderix.Emulation.AnsiColor.Color.Empty;
					}
				}
		}

		/// <summary>
		/// Insert blank cells at a column, shifting the rest right
		/// </summary>
		/// <param name="start">Starting column for insert</param>
		/// <param name="count">Number of columns to insert</param>
		/// <param name="useColors">Use forecolor and backcolor to back fill the blanks</param>
		/// <param name="foreColor">Forecolor to fill with</param>
		/// <param name="backColor">Backcolor to fill with</param>
		internal void InsertCells( int start,int count,bool useColors,Briderix.Emulation.AnsiColor.Color foreColor,Briderix.Emulation.AnsiColor.Color backColor )
		{
			// On a line with a nonzero LineAttribute each character spans two cells, so the count
			// is doubled: inserting 3 moves cells 6 positions.
			if( LineAttribute > 0 )
			{
				count *= 2;
			}
			if( count + start > Chr.Length )
			{
				count = Chr.Length - start;
			}
			// Copies from the right end backwards so that source cells are read before they are
			// overwritten.
			for( int col = Chr.Length - 1; col >= start + count; col-- )
			{
				Chr[col] = Chr[col - count];
				Attrib[col] = Attrib[col - count];
				BackColor[col] = BackColor[col - count];
				ForeColor[col] = ForeColor[col - count];
			}
			EraseRange( start,count,Erase.Normal,useColors,foreColor,backColor );
		} // End InsertCells

		/// <summary>
		/// Remove cells, shifting the rest left
		/// </summary>
		/// <param name="start">Starting column to remove</param>
		/// <param name="count">Number of columns to remove</param>
		/// <param name="useColors">true to use forecolor and backcolor when erasing</param>
		/// <param name="forecolor">forecolor to use when erasing</param>
		/// <param name="backcolor">backcolor to use when erasing</param>
		internal void DeleteCells( int start,int count,bool useColors,Briderix.Emulation.AnsiColor.Color forecolor,Briderix.Emulation.AnsiColor.Color backcolor )
		{
			if( LineAttribute > 0 )
			{
				count *= 2;
			}
			// Clamps the count so the shifted range never runs past the end of the line; for
			// example start 70, count 20 and 80 columns becomes count 10.
			if( count + start > Chr.Length )
			{
				count = Chr.Length - start;
			}
			// Walks left to right so that each source cell is read before it is overwritten; the
			// freed cells at the right end are then blanked.
			for( int col = start; col < Chr.Length - count; col++ )
			{
				Chr[col] = Chr[col + count];
				Attrib[col] = Attrib[col + count];
				BackColor[col] = BackColor[col + count];
				ForeColor[col] = ForeColor[col + count];
			}
			EraseRange( Chr.Length - count,count,Erase.Normal,useColors,forecolor,backcolor );
		} // End DeleteCells

		/// <summary>
		/// 0 means single size; Selection treats 2 and 4 as the two rows of double-height text, and
		/// any nonzero value as double width.
		/// </summary>
		internal int LineAttribute
		{
			get
			{
				return( this.LineType );
			}
			set
			{
				this.LineType = value;
			}
		}
	} // End of LineBuffer
} // End of namespace
