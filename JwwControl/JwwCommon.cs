/*
 * Declares float-based line and point records, plus shared constants for jww files: extension,
 * folder path, dialog filter, encoding name and element type codes.
 */
namespace JwwControl;

public struct ElemJwwLine
{
    public float Typ;
    public float x0;
    public float y0;
    public float x1;
    public float y1;
}

public struct ElemJwwPoint
{
    public float x;
    public float y;
}

internal static class JwwCommon
{
    public const string jwwFileExtn = ".jww";
    public const string jwwPath = @"c:\jww";
    /// <summary>
    /// Pipe-separated label and pattern pairs, the format file dialog filters expect.
    /// </summary>
    public const string jwwFileDialogFilter = "jww File(*.jww)|*.jww|All Files(*.*)|*.*";
    public const string jwwFileEncoding = "shift_jis";

    public enum DataType : ushort
    {
        jwdSen = 1,
        jwdEnko = 2,
        jwdTen = 3,
        jwdMoji = 4,
        jwdSolid = 5,
        jwdSunpou = 6,
        jwdBlock = 7,
    }
}
