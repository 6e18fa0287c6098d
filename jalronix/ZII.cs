/*
 * A value type that holds two integers.
 */
using CG;


namespace jalronix
{
    // ２個の整数のペア
    public struct ZII
    {
        public int i1;
        public int i2;
        public ZII(int i1,int i2) {
            this.i1 = i1;
            this.i2 = i2;
        }
        public override string ToString() {
            // Both integers are printed separated by one space; for example, ZII(3,7) prints as "3
            // 7".
            return string.Format("{0} {1}",i1,i2);
        }
    }
}
