/*
 * Declares an empty internal class with no members or behavior.
 */
namespace PictureWriter.DxfWriter
{
    internal class Classes
    {
    }
}
