namespace MSO1800
{
    /// <summary>
    /// Analog channel numbers.
    /// </summary>
    public class DLPlatform
    {
        public const byte CH1 = 0;
        public const byte CH2 = 1;
    }

    /// <summary>
    /// Screen items the mouse can grab, as IsMouseOnCursor returns them (same values as
    /// frmDSO.SelectedItemTypes).
    /// </summary>
    public class DSO
    {
        public const byte CURA = 1;
        public const byte CURB = 2;
        public const byte TRIGGER = 3;
        public const byte CURAV = 4;
        public const byte CURBV = 5;
        public const byte CHTRIGGER = 6;
    }
}
