/*
 * Builds the fixed HEADER section of a DXF file as group-code/value pairs, with extents and limits
 * centred on the origin.
 */
namespace PictureWriter.DxfWriter
{
    internal class DxfHeader
    {
        /// <summary>
        /// A3 sheet in millimetres, 420 by 297.
        /// </summary>
        static (double, double) PointSheetSize { get; } = (420, 297);//a3

        /// <summary>
        /// Half the sheet scaled by 100, so X runs from −21000 to 21000 and Y from −14850 to 14850.
        /// </summary>
        static (double, double) SheetSize { get; } = (PointSheetSize.Item1 * 100 * 0.5, PointSheetSize.Item2 * 100 * 0.5);

        /// <summary>
        /// Group code 0 opens and closes the section, 9 names a header variable, 10/20/30 give its
        /// X/Y/Z and 40 a real value, so each variable's pairs must directly follow its 9 entry.
        /// </summary>
        internal static (int, string)[] Items { get; } =
        {
            (0,     "SECTION"),
            (2,     "HEADER"),
            (9,     "$EXTMIN"),
            (10,    $"{-SheetSize.Item1}"),
            (20,    $"{-SheetSize.Item2}"),
            (30,    $"{0}"),
            (9,     "$EXTMAX"),
            (10,    $"{SheetSize.Item1}"),
            (20,    $"{SheetSize.Item2}"),
            (30,    $"{0}"),
            (9,     "$LIMMIN"),
            (10,    $"{-SheetSize.Item1}"),
            (20,    $"{-SheetSize.Item2}"),
            (9,     "$LIMMAX"),
            (10,    $"{SheetSize.Item1}"),
            (20,    $"{SheetSize.Item2}"),
            (9,     "$INSBASE"),
            (10,    $"{0}"),
            (20,    $"{0}"),
            (30,    $"{0}"),
            (9,     "$LTSCALE"),
            (40,    $"{100}"),

            (0,     "ENDSEC"),
        };
    }
}
