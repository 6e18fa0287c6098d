/*
 * Extends the wall-amount calculation over a JDT file so that the same object can also serve the
 * printing interface. The base class receives the data and the mode, and then the constructor
 * builds the X and Y grid-line lists from the file. The interface members hand out the object
 * itself and those lists, and the printing code reads them.
 */
using GARROLIN.JDT;
using System;
using System.Collections.Generic;
using WallamountCalc;

namespace Main.WallamountCheck
{
    /// <summary>
    ///壁量計算書/N値計算/平家の図、Ｎ値計算書/N値計算/2階建ての図の計算結果を保持するクラス
    /// </summary>
    class JDTImplementPrinting : global::WallamountCheck.JDTImplement, WallamountCalc.Printing.PrintingInterface<GARROLIN.JDT.JDTFile>
    {
        /// <summary>
        /// Positions are stored as the file's world values multiplied by 1000, each paired with a
        /// display name.
        /// </summary>
        private List<(float Pos, string Name)> GridPosX = new List<(float Pos, string Name)>();
        private List<(float Pos, string Name)> GridPosY = new List<(float Pos, string Name)>();

        /// <summary>
        /// print printing
        /// </summary>
        public JDTImplementPrinting(GARROLIN.JDT.JDTFile dat, WALLAMOUNT_CALCULATION_MODE mode = WALLAMOUNT_CALCULATION_MODE.WALLAMOUNT_GENERAL_METHOD | WALLAMOUNT_CALCULATION_MODE.FLOOR_AREA| WALLAMOUNT_CALCULATION_MODE.BUILDING_HEIGHT| WALLAMOUNT_CALCULATION_MODE.FOUNDATION_HEIGHT| WALLAMOUNT_CALCULATION_MODE.WALLAMOUNT_SIMPLIFIED_METHOD| WALLAMOUNT_CALCULATION_MODE.EVALUATE_NVALUE) : base(dat, mode)
        {
            // Runs after the base constructor has finished, so both lists are filled before the
            // object is returned.
            SetPrintingData(dat);
        }

        /// <summary>
        /// Explicit interface implementation that returns this, because this class is itself the
        /// calculation object the printer needs.
        /// </summary>
        WallamountCalc.Wallamount<GARROLIN.JDT.JDTFile> WallamountCalc.Printing.PrintingInterface<GARROLIN.JDT.JDTFile>.Wallamount => this;
        
        /// <summary>
        /// Tuple element names do not affect the type, so the (Pos, Name) list is returned as
        /// (value, text). The getter reads the field on each call, so it returns whatever list
        /// SetPrintingData stored last.
        /// </summary>
        List<(float value, string text)> WallamountCalc.Printing.PrintingInterface<GARROLIN.JDT.JDTFile>.GridPosX => GridPosX;
        List<(float value, string text)> WallamountCalc.Printing.PrintingInterface<GARROLIN.JDT.JDTFile>.GridPosY => GridPosY;
        /// <summary>
        /// データのセット
        /// </summary>
        /// <param name="dat"></param>
        private void SetPrintingData(GARROLIN.JDT.JDTFile dat)
        {
            //通芯記号データ取得
            GridPosX = GetPosition(dat, 0);
            GridPosY = GetPosition(dat, 1);
        }

        /// <summary>
        /// 通芯データを取得
        /// </summary>
        /// <param name="dat"></param>
        /// <param name="direction">0:X 1:Y</param>
        /// <returns></returns>
        private List<(float Pos, string Name)> GetPosition(GARROLIN.JDT.JDTFile dat, int direction)
        {
            var ret = new List<(float Pos, string Name)>();
            foreach (var g in direction == 0 ? dat.GridX : dat.GridY)
            {
                // A grid line with no name gets a marker built from its index. For example, an X
                // line with idx 3 and an empty name gives "$X3$".
                string s = !String.IsNullOrEmpty(g.Name) ? g.Name : direction == 0 ? $"$X{g.idx}$" : $"$Y{g.idx}$";
                // For example, a posWorld of 0.91 is stored as 910.
                ret.Add((g.posWorld * 1000, s));
            }

            // An empty grid collection gives an empty list.
            return ret;
        }

    }
}
