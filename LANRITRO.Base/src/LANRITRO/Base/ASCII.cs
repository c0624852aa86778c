/*
 * Names single-byte character codes as static fields, so byte streams can be built and compared
 * without literal numbers, and turns one byte into a display string. Each of the control codes 0
 * to 31, the space, the digits, the upper-case letters, the lower-case letters a to f and DEL gets
 * one field, and EOF is a second name for SUB. The fields are static readonly rather than const,
 * so they can't be switch case labels or attribute arguments; compare them with == or if instead.
 */
using System;

namespace LANRITRO.Base
{
	/// <summary>
	///   https://en.wikipedia.org/wiki/ASCII
	/// </summary>
	public static class ASCII
	{
		/// <summary>
		/// Convert.ToByte of a char gives its code, here 0; the same pattern gives TAB 9, LF 10, CR
		/// 13 and SP 32.
		/// </summary>
		public static readonly byte NUL = Convert.ToByte('\0');
		public static readonly byte SOH = 1;
		public static readonly byte STX = 2;
		public static readonly byte ETX = 3;
		public static readonly byte EOT = 4;
		public static readonly byte ENQ = 5;
		public static readonly byte ACK = 6;
		public static readonly byte BEL = 7;
		public static readonly byte BS = 8;
		public static readonly byte TAB = Convert.ToByte('\t');
		public static readonly byte LF = Convert.ToByte('\n');
		public static readonly byte VT = 11;
		public static readonly byte FF = 12;
		public static readonly byte CR = Convert.ToByte('\r');
		public static readonly byte SO = 14;
		public static readonly byte SI = 15;
		public static readonly byte DLE = 16;
		public static readonly byte DC1 = 17;
		public static readonly byte DC2 = 18;
		public static readonly byte DC3 = 19;
		public static readonly byte DC4 = 20;
		public static readonly byte NAK = 21;
		public static readonly byte SYN = 22;
		public static readonly byte ETB = 23;
		public static readonly byte CAN = 24;
		public static readonly byte EM = 25;
		public static readonly byte SUB = 26;
		/// <summary>
		/// Same value as SUB, 26, so a test against either matches the same byte.
		/// </summary>
		public static readonly byte EOF = SUB;
		public static readonly byte ESC = 27;
		public static readonly byte FS = 28;
		public static readonly byte GS = 29;
		public static readonly byte RS = 30;
		public static readonly byte US = 31;
		public static readonly byte SP = Convert.ToByte(' ');

		/// <summary>
		/// Digits are consecutive, 48 to 57, so subtracting Number0 from a digit byte gives its
		/// value: '7' is 55, and 55 minus 48 is 7.
		/// </summary>
		public static readonly byte Number0 = Convert.ToByte('0');
		public static readonly byte Number1 = Convert.ToByte('1');
		public static readonly byte Number2 = Convert.ToByte('2');
		public static readonly byte Number3 = Convert.ToByte('3');
		public static readonly byte Number4 = Convert.ToByte('4');
		public static readonly byte Number5 = Convert.ToByte('5');
		public static readonly byte Number6 = Convert.ToByte('6');
		public static readonly byte Number7 = Convert.ToByte('7');
		public static readonly byte Number8 = Convert.ToByte('8');
		public static readonly byte Number9 = Convert.ToByte('9');

		/// <summary>
		/// Upper-case letters run from 65 to 90; GetReadableString uses A and Z as the bounds of
		/// its range test.
		/// </summary>
		public static readonly byte A = Convert.ToByte('A');
		public static readonly byte B = Convert.ToByte('B');
		public static readonly byte C = Convert.ToByte('C');
		public static readonly byte D = Convert.ToByte('D');
		public static readonly byte E = Convert.ToByte('E');
		public static readonly byte F = Convert.ToByte('F');
		public static readonly byte G = Convert.ToByte('G');
		public static readonly byte H = Convert.ToByte('H');
		public static readonly byte I = Convert.ToByte('I');
		public static readonly byte J = Convert.ToByte('J');
		public static readonly byte K = Convert.ToByte('K');
		public static readonly byte L = Convert.ToByte('L');
		public static readonly byte M = Convert.ToByte('M');
		public static readonly byte N = Convert.ToByte('N');
		public static readonly byte O = Convert.ToByte('O');
		public static readonly byte P = Convert.ToByte('P');
		public static readonly byte Q = Convert.ToByte('Q');
		public static readonly byte R = Convert.ToByte('R');
		public static readonly byte S = Convert.ToByte('S');
		public static readonly byte T = Convert.ToByte('T');
		public static readonly byte U = Convert.ToByte('U');
		public static readonly byte V = Convert.ToByte('V');
		public static readonly byte W = Convert.ToByte('W');
		public static readonly byte X = Convert.ToByte('X');
		public static readonly byte Y = Convert.ToByte('Y');
		public static readonly byte Z = Convert.ToByte('Z');

		/// <summary>
		/// Only a to f exist in lower case, the letters used in hexadecimal digits.
		/// </summary>
		public static readonly byte LowerA = Convert.ToByte('a');
		public static readonly byte LowerB = Convert.ToByte('b');
		public static readonly byte LowerC = Convert.ToByte('c');
		public static readonly byte LowerD = Convert.ToByte('d');
		public static readonly byte LowerE = Convert.ToByte('e');
		public static readonly byte LowerF = Convert.ToByte('f');

		public static readonly byte DEL = 127;

		/// <summary>
		/// A byte outside A to Z comes back as its single character, so control codes stay
		/// unprintable: 10 yields a line-feed string. A letter yields its code in upper-case hex,
		/// an h, a line break and the letter, so 65 gives "41h", NewLine, "A".
		/// </summary>
		public static string GetReadableString(byte value)
		{
			if (value < A || value > Z)
				return (((char)value).ToString());
			else return $"{value:X}h{System.Environment.NewLine}{((char)value).ToString()}";
		}
	}
}
