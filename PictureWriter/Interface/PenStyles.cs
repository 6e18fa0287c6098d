namespace PictureWriter.Interface
{
    /// <summary>
    /// Line.penStyle values for broken lines, in the Jw_cad line-type numbering that the JWW and
    /// bitmap writers read (1 solid, 2-4 dotted/dashed, 5-6 dash-dot, 7-8 dash-dot-dot).
    /// </summary>
    public static class PenStyles
    {
        /// <summary>破線</summary>
        public const byte Dash = 3;
        /// <summary>一点鎖線</summary>
        public const byte DashDot = 5;
        /// <summary>点線</summary>
        public const byte DotDot = 2;
    }
}
