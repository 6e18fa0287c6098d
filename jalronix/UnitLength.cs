using CG;

namespace jalronix
{
    // 長さ：単位系
    public enum UnitLength { mm=0, cm, m, km , inch, feet , shaku, ken };
}
