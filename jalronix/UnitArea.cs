using CG;

namespace jalronix
{
    // 面積：単位系
    public enum   UnitArea { mm2=0 , cm2 , m2 , km2, tsubo  ,m3 };
}
