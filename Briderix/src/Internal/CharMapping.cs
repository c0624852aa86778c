/*
 * Stores one immutable entry of the national character table: its set, the character to replace
 * and its replacement, converted from integers with Convert.ToChar, which throws OverflowException
 * outside the char range. NationalCharMapper sorts and searches these entries by set and original
 * character.
 */
namespace Briderix.Internal
{
	using Briderix.Emulation;
	using System;

	internal class CharMapping
	{
		private Briderix.Emulation.NationalCharSet nationalCharSet;

		private char originalChar;

		private char replacementChar;

		public CharMapping(Briderix.Emulation.NationalCharSet ncs, int orig, int newchar)
		{
			this.nationalCharSet = ncs;
			this.originalChar = Convert.ToChar(orig);
			this.replacementChar = Convert.ToChar(newchar);
		}

		public Briderix.Emulation.NationalCharSet NationalCharSet
		{
			get
			{
				return this.nationalCharSet;
			}
		}

		public char OriginalChar
		{
			get
			{
				return this.originalChar;
			}
		}

		public char ReplacementChar
		{
			get
			{
				return this.replacementChar;
			}
		}
	}
}
