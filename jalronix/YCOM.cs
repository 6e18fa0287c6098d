/*
 * Holds roof member section sizes and gable board settings as settable properties. Each
 * Japanese-named property reads and writes the same backing property as its English twin, so
 * setting either one changes both. YCOM nests one HafuBase instance, which is created on
 * construction.
 */
using CG;


namespace jalronix
{
    // 破風形状
    public class HafuBase {
        public int KeijouOnOff { get; set; } = 0;
        /// <summary>
        /// iHafu and 形状指定 are both aliases of KeijouOnOff, so all three always hold the same value.
        /// </summary>
        public int iHafu { get { return KeijouOnOff; } set { KeijouOnOff = value; } }
        public int 形状指定 { get { return KeijouOnOff; } set { KeijouOnOff = value; } }
        public string Name { get; set; } = "";
        public string 名称 { get { return Name; } set { Name = value; } }
        public double Ex { get; set; } = 0;
        public double 破風伸量 { get { return Ex; } set { Ex = value; } }

        public int Cut { get; set; } = 0;
        public int 破風水平カットするか { get { return Cut;} set { Cut = value; } }

        /// <summary>
        /// TH has no alias; its default of 180 matches rHafuTH's default in YZAI.
        /// </summary>
        public double TH { get; set; } = 180;

    }

    public class YCOM
    {
        /// <summary>
        /// Defaults to 60, while the Mune, Moya and Sumi sections each default to 120 by 120.
        /// </summary>
        public double TaruW { get; set; } = 60; // 垂木断面
        public double 垂木材幅 { get { return TaruW;} set { TaruW = value; } }

        // 主構造要素断面情報
        public CG.V2D Mune { get; set; } = new CG.V2D(120,120);
        public CG.V2D 棟木材幅 { get { return Mune;} set { Mune = value; } }

        public CG.V2D Moya { get; set; } = new CG.V2D(120,120);
        public CG.V2D 母屋材幅 { get { return Moya; } set { Moya = value; } }

        public CG.V2D Sumi { get; set; } = new CG.V2D(120,120);
        public CG.V2D 隅木材幅 { get { return Sumi ;} set { Sumi = value;} }

        /// <summary>
        /// Per its alias name, this pair is width then thickness, defaulting to 200 and 30.
        /// </summary>
        public CG.V2D HafuSize { get; set; } = new CG.V2D(200,30);
        public CG.V2D 破風材幅厚み { get { return HafuSize;} set { HafuSize = value; } }

        // 破風情報
        public HafuBase Hahu { get; set; } = new HafuBase();

        // 鼻隠し形状情報
        public int Hana { get; set; } // 形状指定0:none
        public int 鼻隠し形状指定 { get { return Hana; } set { Hana = value; } }

        public string HanaType { get; set; } = "";
        public string 鼻隠形状名称 { get { return HanaType; } set { HanaType = value;}}

    }
}
