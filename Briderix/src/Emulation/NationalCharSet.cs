/*
 * Lists the national character sets a terminal can select, with Ascii as value zero.
 */
namespace Briderix.Emulation
{
    public enum NationalCharSet
	{
		Ascii = 0,
		British = 1,
		Dutch = 2,
		Finnish = 3,
		French = 4,
		FrenchCanadian = 5,
		German = 6,
		Italian = 7,
		NorwegianDanish = 8,
		Portuguese = 9,
		Spanish = 10,
		Swedish = 11,
		Swiss = 12
    }
}
