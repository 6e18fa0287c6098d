/*
 * A value pair of ints; for example, iadr 4 with np 3 covers entries 4 through 6.
 */
using CG;


namespace jalronix
{
    public struct ZIX {

        public int iadr; // 配列先頭場所
        public int np;   // 配列個数
    }
}
