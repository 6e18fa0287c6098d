namespace GARROLIN.YousoUI
{
    public partial class Common
    {
        /// <summary>
        /// ID of an element's figure segment (the first child made by CreateFigSegment).
        /// </summary>
        public const int ID_MAIN = 1;

        /// <summary>
        /// ID of an element's attribute (label) segment, the second child.
        /// </summary>
        public const int ID_ATTRIBUTE = 2;

        /// <summary>
        /// A label's text-mask bit (DrawBitMaskText); the tag bits share the EBitAttr field.
        /// </summary>
        public static ulong BitMaskSet(ulong org, EBitTagFig val)
        {
            return (org & ~(ulong)EBitAttr._MASK) | ((ulong)val & (ulong)EBitAttr._MASK);
        }
    }
}
