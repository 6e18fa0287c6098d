namespace PictureWriter.Interface
{
    /// <summary>
    /// Codes of a bearing wall's check arrows (alpNZX items); 0 means the wall has no arrow.
    /// </summary>
    public static class CheckArrowType
    {
        public const int None = 0;
    }
}
