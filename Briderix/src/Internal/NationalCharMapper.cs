/*
 * Replaces characters according to a national character set, using a fixed table of set, original
 * and replacement entries built once per instance. The constructor fills the list and sorts it
 * with a comparer that orders by set and then by original character; MapChar builds a probe entry
 * for the requested pair and binary-searches the sorted list with that same comparer. A character
 * with no entry for the set, and every character when the set is Ascii, comes back unchanged.
 */
namespace Briderix.Internal
{
	using System;
	using System.Collections;
	using System.Collections.Generic;
	using System.IO.Compression;
	using System.Drawing.Imaging;
	using System.Net.Sockets;
	using System.Resources;
	using System.Windows.Forms;
	using System.Runtime.CompilerServices;
	using Microsoft.Win32.SafeHandles;

	/// <summary>
	/// Every table entry has an original of 35, 64, 91 to 96 or 123 to 126, so any other character
	/// is never remapped, whatever the set.
	/// </summary>
	internal class NationalCharMapper
	{
		/// <summary>
		/// Holds 99 entries, and each set and original pair appears only once, so a successful
		/// search finds exactly one replacement.
		/// </summary>
		private List<CharMapping> mappings = new List<CharMapping>();

		/// <summary>
		/// The same comparer instance is used for Sort and BinarySearch; searching with a different
		/// order would give wrong results.
		/// </summary>
		private CharMapComparer<CharMapping> comparer = new CharMapComparer<CharMapping>();

		/// <summary>
		/// The order in which entries are added does not matter, because the list is sorted at the
		/// end.
		/// </summary>
		public NationalCharMapper()
		{
			// Sets can share a replacement: British, Dutch, French, Italian and Spanish all map 35
			// to 163, while Swiss maps it to 249.
			this.mappings.Add(new CharMapping(Briderix.Emulation.NationalCharSet.British, 35, 163));
			this.mappings.Add(new CharMapping(Briderix.Emulation.NationalCharSet.Dutch, 35, 163));
			this.mappings.Add(new CharMapping(Briderix.Emulation.NationalCharSet.Dutch, 64, 190));
			this.mappings.Add(new CharMapping(Briderix.Emulation.NationalCharSet.Dutch, 91, 253));
			this.mappings.Add(new CharMapping(Briderix.Emulation.NationalCharSet.Dutch, 92, 189));
			this.mappings.Add(new CharMapping(Briderix.Emulation.NationalCharSet.Dutch, 93, 124));
			this.mappings.Add(new CharMapping(Briderix.Emulation.NationalCharSet.Dutch, 123, 34));
			this.mappings.Add(new CharMapping(Briderix.Emulation.NationalCharSet.Dutch, 124, 102));
			this.mappings.Add(new CharMapping(Briderix.Emulation.NationalCharSet.Dutch, 125, 188));
			this.mappings.Add(new CharMapping(Briderix.Emulation.NationalCharSet.Dutch, 126, 39));
			this.mappings.Add(new CharMapping(Briderix.Emulation.NationalCharSet.Finnish, 91, 196));
			this.mappings.Add(new CharMapping(Briderix.Emulation.NationalCharSet.Finnish, 92, 214));
			this.mappings.Add(new CharMapping(Briderix.Emulation.NationalCharSet.Finnish, 93, 197));
			this.mappings.Add(new CharMapping(Briderix.Emulation.NationalCharSet.Finnish, 94, 220));
			this.mappings.Add(new CharMapping(Briderix.Emulation.NationalCharSet.Finnish, 96, 233));
			this.mappings.Add(new CharMapping(Briderix.Emulation.NationalCharSet.Finnish, 123, 228));
			this.mappings.Add(new CharMapping(Briderix.Emulation.NationalCharSet.Finnish, 124, 249));
			this.mappings.Add(new CharMapping(Briderix.Emulation.NationalCharSet.Finnish, 125, 232));
			this.mappings.Add(new CharMapping(Briderix.Emulation.NationalCharSet.Finnish, 126, 252));
			this.mappings.Add(new CharMapping(Briderix.Emulation.NationalCharSet.French, 35, 163));
			this.mappings.Add(new CharMapping(Briderix.Emulation.NationalCharSet.French, 64, 224));
			this.mappings.Add(new CharMapping(Briderix.Emulation.NationalCharSet.French, 91, 176));
			this.mappings.Add(new CharMapping(Briderix.Emulation.NationalCharSet.French, 92, 231));
			this.mappings.Add(new CharMapping(Briderix.Emulation.NationalCharSet.French, 93, 167));
			this.mappings.Add(new CharMapping(Briderix.Emulation.NationalCharSet.French, 123, 233));
			this.mappings.Add(new CharMapping(Briderix.Emulation.NationalCharSet.French, 124, 249));
			this.mappings.Add(new CharMapping(Briderix.Emulation.NationalCharSet.French, 125, 232));
			this.mappings.Add(new CharMapping(Briderix.Emulation.NationalCharSet.French, 126, 34));
			this.mappings.Add(new CharMapping(Briderix.Emulation.NationalCharSet.FrenchCanadian, 64, 224));
			this.mappings.Add(new CharMapping(Briderix.Emulation.NationalCharSet.FrenchCanadian, 91, 226));
			this.mappings.Add(new CharMapping(Briderix.Emulation.NationalCharSet.FrenchCanadian, 92, 231));
			this.mappings.Add(new CharMapping(Briderix.Emulation.NationalCharSet.FrenchCanadian, 93, 234));
			this.mappings.Add(new CharMapping(Briderix.Emulation.NationalCharSet.FrenchCanadian, 94, 238));
			this.mappings.Add(new CharMapping(Briderix.Emulation.NationalCharSet.FrenchCanadian, 96, 244));
			this.mappings.Add(new CharMapping(Briderix.Emulation.NationalCharSet.FrenchCanadian, 123, 233));
			this.mappings.Add(new CharMapping(Briderix.Emulation.NationalCharSet.FrenchCanadian, 124, 249));
			this.mappings.Add(new CharMapping(Briderix.Emulation.NationalCharSet.FrenchCanadian, 125, 232));
			this.mappings.Add(new CharMapping(Briderix.Emulation.NationalCharSet.FrenchCanadian, 126, 251));
			this.mappings.Add(new CharMapping(Briderix.Emulation.NationalCharSet.German, 64, 167));
			this.mappings.Add(new CharMapping(Briderix.Emulation.NationalCharSet.German, 91, 196));
			this.mappings.Add(new CharMapping(Briderix.Emulation.NationalCharSet.German, 92, 214));
			this.mappings.Add(new CharMapping(Briderix.Emulation.NationalCharSet.German, 93, 220));
			this.mappings.Add(new CharMapping(Briderix.Emulation.NationalCharSet.German, 123, 228));
			this.mappings.Add(new CharMapping(Briderix.Emulation.NationalCharSet.German, 124, 246));
			this.mappings.Add(new CharMapping(Briderix.Emulation.NationalCharSet.German, 125, 252));
			this.mappings.Add(new CharMapping(Briderix.Emulation.NationalCharSet.German, 126, 223));
			this.mappings.Add(new CharMapping(Briderix.Emulation.NationalCharSet.Italian, 35, 163));
			this.mappings.Add(new CharMapping(Briderix.Emulation.NationalCharSet.Italian, 64, 167));
			this.mappings.Add(new CharMapping(Briderix.Emulation.NationalCharSet.Italian, 91, 176));
			this.mappings.Add(new CharMapping(Briderix.Emulation.NationalCharSet.Italian, 92, 231));
			this.mappings.Add(new CharMapping(Briderix.Emulation.NationalCharSet.Italian, 93, 233));
			this.mappings.Add(new CharMapping(Briderix.Emulation.NationalCharSet.Italian, 96, 249));
			this.mappings.Add(new CharMapping(Briderix.Emulation.NationalCharSet.Italian, 123, 224));
			this.mappings.Add(new CharMapping(Briderix.Emulation.NationalCharSet.Italian, 124, 242));
			this.mappings.Add(new CharMapping(Briderix.Emulation.NationalCharSet.Italian, 125, 232));
			this.mappings.Add(new CharMapping(Briderix.Emulation.NationalCharSet.Italian, 126, 236));
			this.mappings.Add(new CharMapping(Briderix.Emulation.NationalCharSet.NorwegianDanish, 91, 198));
			this.mappings.Add(new CharMapping(Briderix.Emulation.NationalCharSet.NorwegianDanish, 92, 216));
			this.mappings.Add(new CharMapping(Briderix.Emulation.NationalCharSet.NorwegianDanish, 93, 197));
			this.mappings.Add(new CharMapping(Briderix.Emulation.NationalCharSet.NorwegianDanish, 123, 230));
			this.mappings.Add(new CharMapping(Briderix.Emulation.NationalCharSet.NorwegianDanish, 124, 248));
			this.mappings.Add(new CharMapping(Briderix.Emulation.NationalCharSet.NorwegianDanish, 125, 229));
			this.mappings.Add(new CharMapping(Briderix.Emulation.NationalCharSet.Portuguese, 91, 195));
			this.mappings.Add(new CharMapping(Briderix.Emulation.NationalCharSet.Portuguese, 92, 199));
			this.mappings.Add(new CharMapping(Briderix.Emulation.NationalCharSet.Portuguese, 93, 213));
			this.mappings.Add(new CharMapping(Briderix.Emulation.NationalCharSet.Portuguese, 123, 227));
			this.mappings.Add(new CharMapping(Briderix.Emulation.NationalCharSet.Portuguese, 124, 231));
			this.mappings.Add(new CharMapping(Briderix.Emulation.NationalCharSet.Portuguese, 125, 245));
			this.mappings.Add(new CharMapping(Briderix.Emulation.NationalCharSet.Spanish, 35, 163));
			this.mappings.Add(new CharMapping(Briderix.Emulation.NationalCharSet.Spanish, 64, 167));
			this.mappings.Add(new CharMapping(Briderix.Emulation.NationalCharSet.Spanish, 91, 161));
			this.mappings.Add(new CharMapping(Briderix.Emulation.NationalCharSet.Spanish, 92, 209));
			this.mappings.Add(new CharMapping(Briderix.Emulation.NationalCharSet.Spanish, 93, 191));
			this.mappings.Add(new CharMapping(Briderix.Emulation.NationalCharSet.Spanish, 123, 96));
			this.mappings.Add(new CharMapping(Briderix.Emulation.NationalCharSet.Spanish, 124, 176));
			this.mappings.Add(new CharMapping(Briderix.Emulation.NationalCharSet.Spanish, 125, 241));
			this.mappings.Add(new CharMapping(Briderix.Emulation.NationalCharSet.Spanish, 126, 231));
			this.mappings.Add(new CharMapping(Briderix.Emulation.NationalCharSet.Swedish, 64, 201));
			this.mappings.Add(new CharMapping(Briderix.Emulation.NationalCharSet.Swedish, 91, 196));
			this.mappings.Add(new CharMapping(Briderix.Emulation.NationalCharSet.Swedish, 92, 214));
			this.mappings.Add(new CharMapping(Briderix.Emulation.NationalCharSet.Swedish, 93, 197));
			this.mappings.Add(new CharMapping(Briderix.Emulation.NationalCharSet.Swedish, 94, 220));
			this.mappings.Add(new CharMapping(Briderix.Emulation.NationalCharSet.Swedish, 96, 233));
			this.mappings.Add(new CharMapping(Briderix.Emulation.NationalCharSet.Swedish, 123, 228));
			this.mappings.Add(new CharMapping(Briderix.Emulation.NationalCharSet.Swedish, 124, 246));
			this.mappings.Add(new CharMapping(Briderix.Emulation.NationalCharSet.Swedish, 125, 229));
			this.mappings.Add(new CharMapping(Briderix.Emulation.NationalCharSet.Swedish, 126, 252));
			// Swiss has the most entries, twelve, and is the only set that remaps 95.
			this.mappings.Add(new CharMapping(Briderix.Emulation.NationalCharSet.Swiss, 35, 249));
			this.mappings.Add(new CharMapping(Briderix.Emulation.NationalCharSet.Swiss, 64, 224));
			this.mappings.Add(new CharMapping(Briderix.Emulation.NationalCharSet.Swiss, 91, 233));
			this.mappings.Add(new CharMapping(Briderix.Emulation.NationalCharSet.Swiss, 92, 231));
			this.mappings.Add(new CharMapping(Briderix.Emulation.NationalCharSet.Swiss, 93, 234));
			this.mappings.Add(new CharMapping(Briderix.Emulation.NationalCharSet.Swiss, 94, 238));
			this.mappings.Add(new CharMapping(Briderix.Emulation.NationalCharSet.Swiss, 95, 232));
			this.mappings.Add(new CharMapping(Briderix.Emulation.NationalCharSet.Swiss, 96, 244));
			this.mappings.Add(new CharMapping(Briderix.Emulation.NationalCharSet.Swiss, 123, 228));
			this.mappings.Add(new CharMapping(Briderix.Emulation.NationalCharSet.Swiss, 124, 246));
			this.mappings.Add(new CharMapping(Briderix.Emulation.NationalCharSet.Swiss, 125, 252));
			this.mappings.Add(new CharMapping(Briderix.Emulation.NationalCharSet.Swiss, 126, 251));
			// Sorting is required, because List.BinarySearch only gives correct results on a list
			// ordered by the same comparer; an entry added after this point would need another
			// sort.
			this.mappings.Sort(this.comparer);
		}

		/// <summary>
		/// Returns the character unchanged for Ascii, and for any character that has no entry in the
		/// given set.
		/// </summary>
		public char MapChar(Briderix.Emulation.NationalCharSet charSet, char original)
		{
			// Ascii is checked first, so it needs no table entries and never costs a search.
			if (charSet == Briderix.Emulation.NationalCharSet.Ascii)
			{
				return original;
			}
			// The probe's replacement of 0 has no effect on the search, because the comparer
			// ignores ReplacementChar.
			CharMapping item = new CharMapping(charSet, original, 0);
			// For German and 91 the search finds the entry added for that pair and the result is
			// (char)196; for German and 35 there is no entry, the result is negative and 35 is
			// returned unchanged.
			int index = this.mappings.BinarySearch(item, this.comparer);
			// BinarySearch returns the bitwise complement of the insertion point when nothing
			// matches, which is always negative; a set with no entries at all also ends up here.
			if (index < 0)
			{
				return original;
			}
			// The index is a position in the sorted list, not in the order the entries were added.
			CharMapping mapping = this.mappings[index];
			return mapping.ReplacementChar;
		}

		/// <summary>
		/// Orders by NationalCharSet and then by OriginalChar, leaving ReplacementChar out, so two
		/// entries compare equal whenever their set and original match.
		/// </summary>
		private class CharMapComparer<T> : IComparer<T> where T : CharMapping
		{
			public int Compare(T x, T y)
			{
				// Comparing enums with greater-than and less-than uses their underlying numeric
				// values, so the table follows the enum's declared values, not the order of the
				// constructor's calls.
				if (x.NationalCharSet > y.NationalCharSet)
				{
					return 1;
				}
				if (x.NationalCharSet < y.NationalCharSet)
				{
					return -1;
				}
				// Chars compare by UTF-16 code unit, so within a set 35 sorts before 64 and 64
				// before 91.
				if (x.OriginalChar > y.OriginalChar)
				{
					return 1;
				}
				if (x.OriginalChar < y.OriginalChar)
				{
					return -1;
				}
				// Zero means same set and same original character, which is what lets MapChar's
				// probe match a stored entry.
				return 0;
			}
		}
	}
}
