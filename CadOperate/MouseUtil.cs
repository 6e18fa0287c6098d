/*
 * Computes differences between two screen-space points given as float tuples: a squared distance,
 * and per-axis offsets with the Y sign flipped so that upward movement counts as positive.
 * IsDeltaMousePosXY is the core threshold test. The three bool wrappers call it and combine its X
 * and Y results with AND or OR; the Or and And variants apply one threshold to both axes. No state
 * is kept, so calls can come in any order.
 */
using System.Windows;

namespace CadOperate
{
    /// <summary>
    /// マウス位置の差を扱うユーティリティクラス
    /// </summary>
    internal static class MouseUtil
    {
        /// <summary>
        /// 2点間の距離の2乗計算
        /// </summary>
        /// <param name="a">座標点A</param>
        /// <param name="b">座標点B</param>
        /// <returns>2点間の距離の2乗</returns>
        public static double DeltaPos((float x, float y) a, (float x, float y) b)
        {
            // Returns the squared distance with no square root, so callers must compare it against
            // a squared threshold; a=(3,4), b=(0,0) gives 9+16=25.
            var x = (a.x - b.x);
            var y = (a.y - b.y);
            return x * x + y * y;
        }

        /// <summary>
        /// 第二軸でｙ軸反転及びスクリーン座標調整付き２点のX軸,Y差分距離取得
        /// </summary>
        /// <param name="mousePos">スクリーン座標系基準の対象座標</param>
        /// <param name="b">スクリーン座標系基準の比較座標</param>
        /// <returns>２点間のスクリーン座標系基準の座標差分X,Y</returns>
        public static (double X, double Y) DeltaMousePosXY((float x, float y) mousePos, (float x, float y) b)
        {
            var deltaX = (mousePos.x - b.x);
            var deltaY = (mousePos.y - b.y);
            // Y is negated because screen Y grows downward; mousePos=(10,5), b=(4,8) gives (6,3).
            return (deltaX, -deltaY);
        }

        /// <summary>
        /// 第二座標系を差し引いた差分距離の方が指定範囲より大きいか判定
        /// </summary>
        /// <param name="mousePos">スクリーン座標系基準の対象座標</param>
        /// <param name="b">スクリーン座標系基準の比較座標</param>
        /// <param name="delta">閾値となる基準数値</param>
        /// <returns>対象座標の差分距離(X,Y)がdelta座標(X,Y)を上回っているかいないか</returns>
        public static (bool X, bool Y) IsDeltaMousePosXY((float x, float y) mousePos,
                                                              (float x, float y) b, (float x, float y) delta)
        {
            var deltaX = (mousePos.x - b.x);
            // Y is flipped the same way as in DeltaMousePosXY, so a positive delta.y means upward
            // movement.
            var deltaY = -(mousePos.y - b.y);
            // The sign of the threshold picks the direction: a positive value tests for going past
            // it, while zero or a negative value tests for going below it; delta.x=-5 with
            // deltaX=-7 gives true.
            var resultX = delta.x > 0 ? (deltaX > delta.x) : (deltaX < delta.x);
            var resultY = delta.y > 0 ? (deltaY > delta.y) : (deltaY < delta.y);
            return (X: resultX, Y: resultY);
        }

        /// <summary>
        /// マウス移動位置と指定座標の差分が指定の差分距離より大きいかの判定。
        /// </summary>
        /// <param name="mousePos">スクリーン座標系基準のマウス座標</param>
        /// <param name="b">スクリーン座標系基準のマウス座標</param>
        /// <param name="delta">スクリーン座標系基準の閾値となるマウス座標</param>
        /// <returns>スクリーン座標系基準のmousePosとｂ座標の差分距離と
        /// delta座標の大きさを対象の差分座標で比較結果判定</returns>
        public static bool IsDeltaMousePos((float x, float y) mousePos,
                                           (float x, float y) b, (float x, float y) delta)
        {
            // True only when both axes pass their own signed thresholds.
            var (X, Y) = IsDeltaMousePosXY(mousePos, b, delta);
            return X && Y;
        }

        /// <summary>
        /// マウス移動位置と指定座標の差分がX,Y独立して基準座標より大きいか
        /// Or判定でチェック。
        /// </summary>
        /// <param name="mousePos">スクリーン座標系のマウス位置</param>
        /// <param name="b">スクリーン座標系の比較対象</param>
        /// <param name="delta">スクリーン座標系の閾値となる比較対象</param>
        /// <returns>mousePos座標がbとdelta座標より差分しているかどうかチェック</returns>
        public static bool IsDeltaMousePosOr((float x, float y) mousePos,
                                           (float x, float y) b, float delta)
        {
            // With delta=5, a move of (6,0) passes on X alone, so the result is true.
            var (X, Y) = IsDeltaMousePosXY(mousePos, b, (delta, delta));
            return X || Y;
        }

        /// <summary>
        /// マウス移動位置と指定座標の差分がX,Y独立して基準座標より大きいか
        /// And判定でチェック。
        /// </summary>
        /// <param name="mousePos">スクリーン座標系のマウス位置</param>
        /// <param name="b">スクリーン座標系の比較対象</param>
        /// <param name="delta">スクリーン座標系の閾値となる比較対象</param>
        /// <returns>mousePos座標がbとdelta座標より差分しているかどうかチェック</returns>
        public static bool IsDeltaMousePosAnd((float x, float y) mousePos,
                                           (float x, float y) b, float delta)
        {
            // Both axes must pass; with delta=5, a move of (6,0) gives false because a Y of 0 is
            // not above 5.
            var (X, Y) = IsDeltaMousePosXY(mousePos, b, (delta, delta));
            return X && Y;
        }
    }
}
