namespace GARROLIN.YousoUI
{
    public partial class CadYousoHASHIRA
    {
        /// <summary>
        /// IDs of the column's figures; they equal the IDs of the figure segment (1) and the text
        /// segment (2), so removing by these IDs clears the previous drawing.
        /// </summary>
        public enum EItemId
        {
            CIRCLE = 1,
            KIDE = 2,
        }

        /// <summary>
        /// IDs of the column's labels inside the text segment.
        /// </summary>
        public enum EItemIdText
        {
            記号と番号 = 1,
            寸法 = 2,
            荷重G = 3,
            金物1 = 4,
            金物2 = 5,
            金物3 = 6,
            N = 7,
        }

        /// <summary>
        /// 継ぎ手位置 values (as the property panel lists them: なし 0, 右 1, 上 2, 左 4, 下 8).
        /// </summary>
        public enum EContPosition
        {
            なし = 0,
            右 = 1,
            上 = 2,
            左 = 4,
            下 = 8,
        }

        /// <summary>
        /// 継ぎ手位置 value of a joint at the centre, which takes no joint hardware.
        /// </summary>
        public enum EContZone
        {
            中央 = 16,
        }

        /// <summary>
        /// 通し柱 value of an ordinary (not through) column; the panel stores 0/1.
        /// </summary>
        public enum EPill
        {
            MACHI = 0,
        }

        /// <summary>
        /// 出隅 value that draws no corner mark (Auto 0; ON 1 and OFF 2 are marked).
        /// </summary>
        public enum ECorner
        {
            なし = 0,
        }
    }
}
