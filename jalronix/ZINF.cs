/*
 * Three settable properties: two ints and an untyped object reference.
 */
using CG;


namespace jalronix
{
    // ソート用に参照される
    public class ZINF
    {
        public int iAddRep { get; set; }
        public int iLay { get; set; }
        public object ptr { get; set; }

    }
}
