/*
 * Integer placement codes for ads. ABSOLUTE is 0, and the nine anchors run 1–9 row by row from
 * top-left to bottom-right. AdManager places its banner with TOP_CENTER, code 2. They are static
 * readonly fields, not const.
 */
namespace admob
{
    public class AdPosition
    {
        public static readonly int ABSOLUTE = 0;
        public static readonly int TOP_LEFT = 1;
        public static readonly int TOP_CENTER = 2;
        public static readonly int TOP_RIGHT = 3;
        public static readonly int MIDDLE_LEFT = 4;
        public static readonly int MIDDLE_CENTER = 5;
        public static readonly int MIDDLE_RIGHT = 6;
        public static readonly int BOTTOM_LEFT = 7;
        public static readonly int BOTTOM_CENTER = 8;
        public static readonly int BOTTOM_RIGHT = 9;
    }
}
