/*
 * Pairs a settable integer index with an untyped object reference.
 */
namespace jalronix
{
    public class ZPTR
    {
        public int index { get; set; }
        public object ptr { get; set; }
    }
}
