/*
 * Extension methods on char that map a letter to its place in the alphabet, turn control
 * characters into a bracketed short name for display, and test for decimal or hexadecimal digits.
 * GetAlphabetPos and IsHex rely on the IsBetween range check, and GetReadable passes its names to
 * AddBrackets from StringExtensions. The methods share no state and can be called in any order.
 */
namespace LANRITRO.Extensions
{
    /// <summary>
    /// provides Extensions for Char
    /// </summary>
    public static class CharExtensions
    {
        
        /// <summary>
        /// get Position of an alphabetical char
        /// </summary>
        /// <param name="Character">alphabetical Char ([a-z][A-Z] only!)</param>
        /// <exception cref="ArgumentException">if the char is not alphabetical</exception>
        public static int GetAlphabetPos(this char Character, bool ZeroBased = true)
        {
            // -1 marks that no letter range matched; a matched letter never yields a negative
            // value, because each branch subtracts the code of its own first letter.
            int pos = -1;
            // 65 is the code of 'A', so an uppercase letter gives its offset from 'A': 'C' (67)
            // gives 2.
            if (Character.IsBetween('A', 'Z'))
                pos = Character - 65;
            // 97 is the code of 'a', so lowercase letters use the same numbering as uppercase: 'c'
            // (99) also gives 2, which makes the result independent of case.
            if (Character.IsBetween('a', 'z'))
                pos = Character - 97;
            // Digits, punctuation and letters outside the Latin ranges leave pos at -1 and end
            // here with an ArgumentException that names the char.
            if (pos == -1)
                throw new ArgumentException("Char can only be one of [a-z][A-Z] not: " + Character);
            // The one-based shift comes after the check, so 'A' yields 1 instead of 0 and 'z'
            // yields 26.
            if (!ZeroBased)
                pos++;
            return pos;
        }

        /// <summary>
        /// get an readable representation of a Char
        /// </summary>
        /// <param name="value">value</param>
        /// <returns></returns>
        public static string GetReadable(this char value)
        {
            // Only code points up to 255 are candidates for a name; anything above falls through
            // to the plain one-character string at the end.
            if ((int)value <= 255)
            {
                // The condition selects 0 to 32, 127 and 160; all other chars up to 255 skip the
                // naming and are returned as they are.
                if (((int)value <= 32) || ((int)value == 127) || ((int)value == 160))
                {
                    string name = string.Empty;
                    // The cast to byte loses nothing here, because the outer check limits value to
                    // 0..255, which lets case 160 match.
                    switch ((byte)value)
                    {
                        case 0:
                            name = "NUL";
                            break;

                        case 1:
                            name = "SOH";
                            break;

                        case 2:
                            name = "STX";
                            break;

                        case 3:
                            name = "ETX";
                            break;

                        case 4:
                            name = "EOT";
                            break;

                        case 5:
                            name = "ENQ";
                            break;

                        case 6:
                            name = "ACK";
                            break;

                        case 7:
                            name = "BEL";
                            break;

                        case 8:
                            name = "BS";
                            break;

                        case 9:
                            name = "TAB";
                            break;

                        case 10:
                            name = "LF";
                            break;

                        case 11:
                            name = "VT";
                            break;

                        case 12:
                            name = "FF";
                            break;

                        case 13:
                            name = "CR";
                            break;

                        case 14:
                            name = "SO";
                            break;

                        case 15:
                            name = "SI";
                            break;

                        case 16:
                            name = "DLE";
                            break;

                        case 17:
                            name = "DC1";
                            break;

                        case 18:
                            name = "DC2";
                            break;

                        case 19:
                            name = "DC3";
                            break;

                        case 20:
                            name = "DC4";
                            break;

                        case 21:
                            name = "NAK";
                            break;

                        case 22:
                            name = "SYN";
                            break;

                        case 23:
                            name = "ETB";
                            break;

                        case 24:
                            name = "CAN";
                            break;

                        case 25:
                            name = "EM";
                            break;

                        case 26:
                            name = "SUB";
                            break;

                        case 27:
                            name = "ESC";
                            break;

                        case 28:
                            name = "FS";
                            break;

                        case 29:
                            name = "GS";
                            break;

                        case 30:
                            name = "RS";
                            break;

                        case 31:
                            name = "US";
                            break;

                        case 127:
                            name = "DEL";
                            break;

                        case 160:
                            name = "NBS";
                            break;
                    }
                    // The chosen name is wrapped with the Normal bracket type before it is
                    // returned.
                    return name.AddBrackets(StringExtensions.BracketTypes.Normal);
                }
            }
            // Printable chars and every char above 255 come back as their one-character string, so
            // 'A' gives "A".
            return value.ToString();
        }

        /// <summary>
        /// checks, wheater the input is a numeric digit
        /// </summary>
        /// <param name="value">value</param>
        /// <returns></returns>
        public static bool IsDigit(this char value) => char.IsDigit(value);


        /// <summary>
        /// checks, wheater the value is a Hexadecimal value
        /// </summary>
        /// <param name="value">value</param>
        /// <returns></returns>
        public static bool IsHex(this char value) 
            => char.IsDigit(value) || value.IsBetween('A', 'F') || value.IsBetween('a', 'f');

    }
}
