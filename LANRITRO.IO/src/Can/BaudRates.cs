namespace LANRITRO.IO.Can
{
    /// <summary>
    /// The CAN baud rates the adapters take, in bit/s.
    /// </summary>
    public static class BaudRates
    {
        public const int Baud_1MBit_Dezimal = 1_000_000;
        public const int Baud_500KBit_Dezimal = 500_000;
        public const int Baud_250KBit_Dezimal = 250_000;
        public const int Baud_125KBit_Dezimal = 125_000;
        public const int Baud_50KBit_Dezimal = 50_000;
    }
}
