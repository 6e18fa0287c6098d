namespace WallamountCalc.Printing.WallamountNValTable
{
    /// <summary>
    /// 柱耐力算定Ｎ値計算表印刷情報
    /// </summary>
    public class PrintingData
    {
        /// <summary>
        /// 階
        /// </summary>
        public int FloorNumber { get; internal set; }

        /// <summary>
        /// №
        /// </summary>
        public int PillarNumber { get; internal set; }

        /// <summary>
        /// 柱芯位置１
        /// </summary>
        public string PillarPositionX { get; internal set; }
        /// <summary>
        /// 柱芯位置２
        /// </summary>
        public string PillarPositionY { get; internal set; }

        /// <summary>
        /// 隅角部
        /// </summary>
        public string CornerPillar1 { get; internal set; }
        /// <summary>
        /// 出隅
        /// </summary>
        public string CornerPillar2 { get; internal set; }

        /// <summary>
        /// 階高（１Ｆ）
        /// </summary>
        public string FloorHeigth_1F { get; internal set; }

        /// <summary>
        /// 階高（２Ｆ）
        /// </summary>
        public string FloorHeigth_2F { get; internal set; }

        // サマリー情報
        public PillarSummaryInfo PillarSummaryInfo { get; internal set; }

        /// <summary>
        /// Text fields stay null until MakePrintingData fills them; the table uses "－" for items
        /// that do not apply.
        /// </summary>
        public PrintingData(){}
    }
}
