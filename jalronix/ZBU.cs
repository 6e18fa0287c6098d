/*
 * A record that pairs an index with element and part numbers, an untyped ptr and an XMeji
 * reference.
 */
using CG;


namespace jalronix
{
    public class ZBU
    {
        public int ixSym;   // 全体配列添数
        public int iElem;   // 要素番号 0=natural 
        public int iPart;   // 部位番号 0=natural
        public object  ptr;

        public XMeji meji;

        public ZBU()
        {
            // ixSym starts at -1, unlike the two int numbers, which start at 0.
            ixSym = -1;
            iElem = 0;
            iPart = 0;
            ptr   = null;
            meji = null;
        }
    }
}
