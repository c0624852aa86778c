using System;
using System.Net.Sockets;
using System.ComponentModel.Design;
using System.Drawing;
using System.Drawing.Text;
using System.Windows.Forms;
using System.Text;

namespace Briderix.Internal
{
	/// <summary>
	/// Cursor, attribute, wrap and character set state that is saved and restored as one unit. The
	/// copy constructor takes neither glSetIndex nor singleShiftIndex nor grSetIndex.
	/// </summary>
	internal class CharsetState
	{
		internal Briderix.Emulation.Origin origin;
		internal bool reverseWrap;
		internal int savedAttribute;
		internal Briderix.Emulation.AnsiColor.Color savedForeground;
		internal Briderix.Emulation.AnsiColor.Color savedBackground;
		internal bool autoWrap;
		internal int glSetIndex;
		internal int singleShiftIndex;
		public int GLSet
		{
			get
			{
				// A nonzero single shift overrides the locking shift for GL.
				if( singleShiftIndex != 0 )
				{
					return( singleShiftIndex );
				}
				return( glSetIndex );
			}
			set
			{
				this.glSetIndex = value;
			}
		}
		NationalCharMapper nationalMapper = new NationalCharMapper();
		internal Briderix.Emulation.VtCharSet[] vtCharSets = new Briderix.Emulation.VtCharSet[4]; // character set: [0]=G0,[1]=G1
		internal Briderix.Emulation.NationalCharSet[] nationalCharSets = new Briderix.Emulation.NationalCharSet[4]; // 1 for each G0...G3
		internal Point cursorPosition = Point.Empty;
		/// <summary>
		/// GR starts at G2, which the default constructor sets to Supplemental.
		/// </summary>
		internal int grSetIndex = 2;

		public CharsetState( CharsetState cs )
		{
			cursorPosition = cs.cursorPosition;
			origin = cs.origin;
			reverseWrap = cs.reverseWrap;
			savedAttribute = cs.savedAttribute;
			for( int i = 0; i < vtCharSets.Length; i++ )
			{
				vtCharSets[i] = cs.vtCharSets[i];
				nationalCharSets[i] = cs.nationalCharSets[i];
			}
			savedForeground = cs.savedForeground;
			savedBackground = cs.savedBackground;
			autoWrap = cs.autoWrap;
		}

		public CharsetState()
		{
			vtCharSets[0] = Briderix.Emulation.VtCharSet.Ascii;
			vtCharSets[1] = Briderix.Emulation.VtCharSet.Ascii;
			vtCharSets[2] = Briderix.Emulation.VtCharSet.Supplemental;
			vtCharSets[3] =Briderix.Emulation.VtCharSet.Supplemental;
			nationalCharSets[0] =Briderix.Emulation.NationalCharSet.Ascii;
			nationalCharSets[1] =Briderix.Emulation.NationalCharSet.Ascii;
			nationalCharSets[2] =Briderix.Emulation.NationalCharSet.Ascii;
			nationalCharSets[3] =Briderix.Emulation.NationalCharSet.Ascii;
		}

		/// <summary>
		/// Translate a char using the currently selected character set. Allow for selection
		/// of either the GL or GR sets.
		/// </summary>
		/// <param name="ch">Char to translate</param>
		/// <param name="attributeOr">Add attribute if needed, use | to OR it in.</param>
		/// <returns>The translated value</returns>
		internal char MapChar( char ch,ref int attributeOr )
		{
			attributeOr = savedAttribute;
			// Characters above 0xFF are returned unchanged and never mapped.
			if( ( ch & 0xff00 ) != 0 )
			{
				return( ch );
			}
			if( ( ch & 0x80 ) != 0 )
			{
				if( vtCharSets[grSetIndex] == Briderix.Emulation.VtCharSet.Special ) // GR set
				{
					return( CharSetTranslateSpecial( ch,ref attributeOr ) );
				}
				else if( vtCharSets[grSetIndex] == Briderix.Emulation.VtCharSet.Supplemental )
				{
					return( CharSetTranslateGR( ch ) );
				}
				else
				{
					// With any other GR set the high bit is dropped, so the character maps to its
					// GL position.
					return( (char)( ch & 0x7f ) );
				}
			}
			else
			{
				if( vtCharSets[GLSet] == Briderix.Emulation.VtCharSet.Special ) // G1,G0 can be special
				{
					return( CharSetTranslateSpecial( ch,ref attributeOr ) );
				}
				else if( nationalCharSets[GLSet] != 0 )
				{
					return( nationalMapper.MapChar( nationalCharSets[GLSet],ch ) );
				}
				else
				{
					return( ch );
				}
			}
		} // End of MapChar

		char CharSetTranslateGR( char ch )
		{
			switch( ch )
			{
				case (char)0xa8:
					return( (char)0xa4 ); // currency sign
				case (char)0xd7:
					return( (char)0x152 );	// OE ligature
				case (char)0xdd:
					return( (char)0x178 );	// Y diaeresis
				case (char)0xf7:
					return( (char)0x153 );	// oe ligature
				case (char)0xfd:
					return( (char)0xff );	// y diaeresis
				default:
					return( ch );	// not handled, return as-is
			}
		} // End of CharSetTranslateGR

		char CharSetTranslateSpecial( char ch,ref int attributeOr ) // see VtCharSet.Special
		{
			// Marks the cells that are copied through unchanged (b through e and h through x) with
			// attribute bit 64.
			if( ch >= 'b' && ch <= 'e' || ch >= 'h' && ch <= 'x' )
				attributeOr = attributeOr | 64;

			switch( ch & 0x7f )
			{
				case 96:	// '`' diamond
					return( '\u2666' );
				case 97:	// 'a' checker board
					return( '\u2592' );
				case 102:	// 'f' degree
					return( '\u00b0' );
				case 103:	// 'g' plus/minus
					return( '\u00b1' );
				case 121:	// 'y' less than or equal
					return( '\u2264' );
				case 122:	// 'z' greater than or equal
					return( '\u2265' );
				case 123:	// '{' pi
					return( '\u03a0' );
				case 124:	// '|' not equal
					return( '\u2260' );
				case 125:	// '}' pounds
					return( '\u00a3' );
				case 126:	// '~' middle dot
					return( '\u00b7' );

				case 98:	// 'b' not translated
					return( (char)( ch & 0x7f ) );
				case 99:	// 'c' not translated
					return( (char)( ch & 0x7f ) );
				case 100:	// 'd' not translated
					return( (char)( ch & 0x7f ) );
				case 101:	// 'e' not translated
					return( (char)( ch & 0x7f ) );
				case 104:	// 'h' not translated
					return( (char)( ch & 0x7f ) );
				case 105:	// 'i' not translated
					return( (char)( ch & 0x7f ) );

				case 106:	// 'j' lower right corner
					return( '\u2518' );
				case 107:	// 'k' upper right corner
					return( '\u2510' );
				case 108:	// 'l' upper left corner
					return( '\u250c' );
				case 109:	// 'm' lower left corner
					return( '\u2514' );
				case 110:	// 'n' center cross
					return( '\u253c' );
				case 111:	// 'o' scan line 1
					return( '\uf800' );
				case 112:	// 'p' scan line 3
					return( '\uf801' );
				case 113:	// 'q' horizontal
					return( '\u2500' );
				case 114:	// 'r' scan line 7
					return( '\uf803' );
				case 115:	// 's' scan line 9
					return( '\uf804' );
				case 116:	// 't' right tee: "|-"
					return( '\u251c' );
				case 117:	// 'u' left tee
					return( '\u2524' );
				case 118:	// 'v' upward tee
					return( '\u2534' );
				case 119:	// 'w' downward tee
					return( '\u252c' );
				case 120:	// 'x' vertical
					return( '\u2502' );
				default:
					return( (char)( ch & 0x7f ) );
			}
		} // End of CharSetTranslateSpecial

		public void SetCursorColumn( int value )
		{
			cursorPosition.X = value;
		}
		public void SetCursorRow( int value )
		{
			cursorPosition.Y = value;
		}
	} // End of CharsetState
} // End of namespace
