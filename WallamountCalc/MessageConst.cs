/*
 * Error message texts for inputs the calculation refuses: more than two storeys, excess floor
 * area, missing wall-floor perimeter, or height over 16 m.
 */
namespace WallamountCalc
{
    internal static class MessageConst
    {
        // エラー
        internal const string MSG_E_001 = "２階建てを越える建物は計算できません。";
        /// <summary>
        /// Carries the 500 ㎡ limit of the old criteria noted for METHOD_M.
        /// </summary>
        internal const string MSG_E_002Old = "延べ面積が500㎡を越える建物は計算できません。";
        internal const string MSG_E_002 = "延べ面積が300㎡を越える建物は計算できません。";
        internal const string MSG_E_003 = "壁量床外周が入力されていません。";
        internal const string MSG_E_004 = "最高高さが16mを越える建物は計算できません。";
    }
}
