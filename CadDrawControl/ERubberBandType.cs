namespace CadDrawControl
{
    /// <summary>
    /// ゴム紐の種類 ｜ 形状
    /// </summary>
    public enum ERubberBandType
    {
        /// <summary>
        /// ゴムひもの種類：なし
        /// </summary>
        NONE = 0,

        /// <summary>
        /// ゴムひもの種類：線
        /// </summary>
        LINE = 1,

        /// <summary>
        /// ゴムひもの種類：矩形
        /// </summary>
        RECTANGLE = 2,

        /// <summary>
        /// ゴムひもの種類：円
        /// </summary>
        CIRCLE = 3,

        /// <summary>
        /// ゴムひもの種類：直交多角形
        /// </summary>
        POLYLINE = 4,

        /// <summary>
        /// ゴムひもの種類：多角形
        /// </summary>
        POLYGON = 5,

        /// <summary>
        /// ゴムひもの種類：シンボル
        /// </summary>
        SYMBOL1 = 6
    }
}
