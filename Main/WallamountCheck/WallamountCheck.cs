/*
 * Runs the wall-amount calculation over the main window's loaded JDT data with a fixed set of
 * calculation flags, and adds the legacy flag when the data's calculation mode is 0. Calculation
 * stops early and returns an error result when the needed floor areas are missing.
 */
using GARROLIN.JDT;
using WallamountCalc;

namespace Main.WallamountCheck
{
    /// <summary>
    ///壁量計算書/N値計算/平家の図、Ｎ値計算書/N値計算/2階建ての図の計算結果を保持するクラス
    /// </summary>
    class WallamountCheck
    {
        private const double Gtol = 0.1; // 誤差

        /// <summary>
        /// 保持クラス
        /// </summary>
        internal virtual global::WallamountCheck.JDTImplement Wallamount { get; set; }

        //計算モード
        WALLAMOUNT_CALCULATION_MODE mode = WALLAMOUNT_CALCULATION_MODE.WALLAMOUNT_GENERAL_METHOD | WALLAMOUNT_CALCULATION_MODE.FLOOR_AREA
            | WALLAMOUNT_CALCULATION_MODE.BUILDING_HEIGHT | WALLAMOUNT_CALCULATION_MODE.FOUNDATION_HEIGHT | WALLAMOUNT_CALCULATION_MODE.EVALUATE_NVALUE;

        /// <summary>
        /// 床面積計算書印刷クラスの保持
        /// </summary>
        public WallamountCheck()
        {
            if (MainWindow.jdtData.arTGAISYUU.計算モード == 0)
            {
                //2024 4.17 壁量計算書の計算モード 計算モードが０の時、２階床の出力を行う
                mode |= WALLAMOUNT_CALCULATION_MODE.LEGACY_MODE;
            }

            Wallamount = new global::WallamountCheck.JDTImplement(MainWindow.jdtData, mode);
        }

        public DtCalcWallamount Calculation()
        {
            // && binds tighter than ||. The check fails when the 1F area is under 0.1, or when
            // there are two floors and the 2F area is under 0.1. For example, FloorTotal 2 with a
            // 1F area of 50 and a 2F area of 0 returns the error.
            if (Wallamount.Floorarea.FloorArea_1F < Gtol || Wallamount.FloorTotal == 2 && Wallamount.Floorarea.FloorArea_2F < Gtol)
            {
                return new DtCalcWallamount() { CalcStats=false, Message= "壁量床外周が入力されていません。"};
            }

            // Passes the same mode that was used to build the calculation object.
            return Wallamount.Calculation(mode);
        }

    }
}
