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
            // -1 marks "not a letter"; it survives both range checks only when the char is outside
            // A-Z and a-z.
            int pos = -1;
            // 65 is the code of 'A', so 'A' maps to 0 and 'Z' to 25; e.g. 'C' gives 2, or 3 when
            // ZeroBased is false.
            if (Character.IsBetween('A', 'Z'))
                pos = Character - 65;
            // 97 is the code of 'a', so upper and lower case of the same letter give the same
            // position.
            if (Character.IsBetween('a', 'z'))
                pos = Character - 97;
            if (pos == -1)
                throw new ArgumentException("Char can only be one of [a-z][A-Z] not: " + Character);
            // The one-based shift comes after validation, so 'A' yields 1 and 'z' yields 26.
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
            // Only chars in the single-byte range can get a name, which also keeps the byte cast
            // below lossless.
            if ((int)value <= 255)
            {
                // Selects the control codes 0-31, space (32), DEL (127) and non-breaking space
                // (160); every other char is returned as itself.
                if (((int)value <= 32) || ((int)value == 127) || ((int)value == 160))
                {
                    // Space (32) matches no case below, so for it the empty string is what gets
                    // bracketed.
                    string str = string.Empty;
                    switch ((byte)value)
                    {
                        case 0:
                            str = "NUL";
                            break;

                        case 1:
                            str = "SOH";
                            break;

                        case 2:
                            str = "STX";
                            break;

                        case 3:
                            str = "ETX";
                            break;

                        case 4:
                            str = "EOT";
                            break;

                        case 5:
                            str = "ENQ";
                            break;

                        case 6:
                            str = "ACK";
                            break;

                        case 7:
                            str = "BEL";
                            break;

                        case 8:
                            str = "BS";
                            break;

                        case 9:
                            str = "TAB";
                            break;

                        case 10:
                            str = "LF";
                            break;

                        case 11:
                            str = "VT";
                            break;

                        case 12:
                            str = "FF";
                            break;

                        case 13:
                            str = "CR";
                            break;

                        case 14:
                            str = "SO";
                            break;

                        case 15:
                            str = "SI";
                            break;

                        case 16:
                            str = "DLE";
                            break;

                        case 17:
                            str = "DC1";
                            break;

                        case 18:
                            str = "DC2";
                            break;

                        case 19:
                            str = "DC3";
                            break;

                        case 20:
                            str = "DC4";
                            break;

                        case 21:
                            str = "NAK";
                            break;

                        case 22:
                            str = "SYN";
                            break;

                        case 23:
                            str = "ETB";
                            break;

                        case 24:
                            str = "CAN";
                            break;

                        case 25:
                            str = "EM";
                            break;

                        case 26:
                            str = "SUB";
                            break;

                        case 27:
                            str = "ESC";
                            break;

                        case 28:
                            str = "FS";
                            break;

                        case 29:
                            str = "GS";
                            break;

                        case 30:
                            str = "RS";
                            break;

                        case 31:
                            str = "US";
                            break;

                        case 127:
                            str = "DEL";
                            break;

                        case 160:
                            str = "NBS";
                            break;
                    }
                    // Only named chars are bracketed; e.g. a line feed comes back as "LF" wrapped
                    // in Normal brackets.
                    return str.AddBrackets(StringExtensions.BracketTypes.Normal);
                }
            }
            // Printable chars and everything above 255 come back unchanged.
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
