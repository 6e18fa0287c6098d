/*
 * Exposes the element bit for dimension lines as a ulong constant for testing segment display
 * masks.
 */
using GARROLIN.YousoUI;

namespace Main
{
    /// <summary>
    /// 要素の描画セグメントの表示マスク
    /// </summary>
    public static class CadYousoSegment
    {
        public static class DispMask
        {
            /// <summary>寸法線の表示ビット</summary>
            public const ulong Dimension = (ulong)EBitYouso.SUNPOSEN;
        }
    }
}
