/*
 * Print data contract: wall amount results typed by T, plus X and Y grid positions with labels.
 */
using System.Collections.Generic;

namespace WallamountCalc.Printing
{
    public interface PrintingInterface<T>
    {
        // 壁量情報を取得
        Wallamount<T> Wallamount { get; }

        // 図郭情報グリッド
        List<(float value, string text)> GridPosX { get; }
        List<(float value, string text)> GridPosY { get; }

    }
}
