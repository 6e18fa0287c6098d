using CadDrawControl;
using CG;
using GARROLIN.JDT;
using static GARROLIN.JDT.JDTFile;
using System;
using System.Collections.Generic;

namespace GARROLIN
{
    /// <summary>
    /// 同一要素の算定。
    /// 判定用
    /// </summary>
    public interface IDrawItem
    {
        /// <summary>
        /// Identifies the item; the interface is used to decide whether two items are the same
        /// element.
        /// </summary>
        Guid guid { get; }
        ItemBase jdtItem { get; }
        Type jdtType { get; }
        IList<ItemBase.Position> Positions { get; }

        /// <summary>
        /// Each item may draw into up to four segments: its own floor, the floor below, the floor
        /// above and the roof layout.
        /// </summary>
        IDrawItemSegment drawSegment { get; } // 通常のセグメント
        IDrawItemSegment drawSegmentOneBelow { get; } // １つ下のフロアレベルのセグメント
        IDrawItemSegment drawSegmentOneAbove { get; } // １つ上のフロアレベルのセグメント
        IDrawItemSegment drawSegmentRoof { get; } // 小屋伏上りゆるやかな小屋の罫書き用

        /// <summary>
        /// Builds the segment for this item on the given control.
        /// </summary>
        IDrawItemSegment CreateFigure(DrawControl1 control);

        /// <summary>
        /// 再描画
        /// </summary>
        /// <param name="control"></param>
        void UpdateFigure(DrawControl1 control);

        /// <summary>
        /// 3d再描画
        /// </summary>
        /// <param name="control"></param>
        /// <returns>パースが有って居る場合 true 無い場合は false</returns>
        bool UpdateFigure3D(CadDrawControl3D1 control);

        /// <summary>
        /// 線の太さ、色を変える。
        /// </summary>
        /// <param name="control"></param>

        void UpdateFigureScale(DrawControl1 control);

        /// <summary>
        /// グリッドに合わせて位置とセグメントを変更。
        /// </summary>
        /// <param name="gridsX"></param>
        /// <param name="gridsY"></param>
        /// <param name="fFixPitch"></param>
        /// <param name="rPitch"></param>
        void ResetPositionReal(IReadOnlyList<GRID> gridsX, IReadOnlyList<GRID> gridsY, bool fFixPitch, double rPitch);

        /// <summary>
        /// 設計図において、DrawControl に Draw 関数で描画する範囲（よう壁配置図で計算する際に範囲として使用）
        /// </summary>
        /// <returns></returns>
        (V2D min, V2D max) GetDrawMinMax();

        /// <summary>
        /// よう壁配置図描画関数において、DrawControl に Draw 関数で描画せず自前で直接描画する範囲
        /// </summary>
        /// <returns></returns>
        (V2D min, V2D max) GetYousoMinMax();
    }
}
