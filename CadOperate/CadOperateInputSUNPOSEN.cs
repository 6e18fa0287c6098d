/*
 * Runs the input operation that places CadYousoSUNPOSEN elements through the three-point input
 * base, reusing a single prototype element that is kept in a static field on CadYousoSUNPOSEN. The
 * YousoForInputMode getter creates that prototype once, and CreateNewYouso copies it onto the
 * current floor and fills in positions taken from the check result. A double-click finds the
 * SUNPOSEN elements under the cursor and sorts them by where a reference position lies on them.
 * AdjustPoint keeps the swap flag that the base returns, while point validation and the add check
 * defer entirely to the base.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

using CadDrawControl;
using GARROLIN;
using GARROLIN.CadYouso.ValidCheck;
using static GARROLIN.CadYouso.ValidCheck.Common;
using static GARROLIN.JDT.JDTFile.ItemBase;
using GARROLIN.YousoUI;

namespace CadOperate
{
    class CadOperateInputSUNPOSEN : CadOperateInputBase3P
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="cadEnv"></param>
        /// <param name="cadYousoDB"></param>
        /// <param name="eventSvr"></param>
        public CadOperateInputSUNPOSEN(CadEnv cadEnv, CadYousoDB cadYousoDB, CadEventServer eventSvr)
            : base(cadEnv, cadYousoDB, eventSvr)
        {

        }

        /// <summary>
        /// マウスの左ボタンをクリックフェイズ毎のツールチップ
        /// </summary>
        public override string MouseTooltipInfo { get { return "寸法線 {0} 点目"; } }
        /// <summary>
        /// 部材名
        /// </summary>
        public override string ElementName { get { return "距離計測"; } }

        /// <summary>
        /// 入力モードの要素群
        /// </summary>
        public override DrawItemBase YousoForInputMode
        {
            get
            {
                // NewweView表示要素をクラス変数にするとうまく動作しなかったので、ここで生成する
                if (CadYousoSUNPOSEN.newItemBase == null)
                {
                    // The prototype is created once and then shared by every later call, and
                    // CreateNewYouso dereferences this same static field, so that field must
                    // already be set before elements are created.
                    CadYousoSUNPOSEN.newItemBase = new CadYousoSUNPOSEN(cadYousoDB, null);
                }
                return CadYousoSUNPOSEN.newItemBase;
            }
        }

        /// <summary>
        /// この操作で選択する要素
        /// </summary>
        public override ulong YousoMask { get { return 2097152ul; } }

        /// <summary>
        /// 要素として有効なポイントであるか
        /// </summary>
        /// <param name="Pos"></param>
        /// <param name="newPos"></param>
        /// <returns></returns>
        public override bool IsValidPoint(IList<Position> Pos, Position newPos)
        {
            // Every point is accepted, and the orthogonal flag is cleared on each check, so input
            // is never constrained to orthogonal directions here.
            IsOrthogonal = false;
            return true;
        }

        /// <summary>
        /// Holds Item2 of the most recent base AdjustPoint result and is overwritten on every call.
        /// </summary>
        private bool isSwapP1P2 = false;
        /// <summary>
        /// 描画・入力の内部位置情報を入力値にあわせる
        /// </summary>
        /// <param name="aPos"></param>
        /// <returns></returns>
        public override (bool, bool, IList<Position>) AdjustPoint(IList<Position> aPos)
        {
            var rtn = base.AdjustPoint(aPos);
            isSwapP1P2 = rtn.Item2;
            return rtn;
        }

        /// <summary>
        /// ダブルクリック
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public override void OnCadMouseLeftDoubleClick(object sender, CadMouseButtonEventArgs e)
        {
            string strErrMsg = string.Empty;

            // 入力ポイントからグリッド座標を取得
            Position wallPos = cadYousoDB.GridIndex(e.WorldPosition);
            if (Pos.Count > 0)
            {
                wallPos = Pos[0];
            }

            // The reference position is read before the base double-click handler runs.
            base.OnCadMouseLeftDoubleClick(sender, e);

            // クリックした座標にある要素一覧を取得
            var items = eventSvr.cadDrawControl1.SelectedByPoint(cadEnv.uiSelectMask, cadEnv.DisplayMask, cadEnv.dTolPick, e.WorldPosition)
                .Where(a => a.Item1.UserObject is CadYousoSUNPOSEN)
                .Select(a => a.Item1.UserObject)
                .OfType<CadYousoSUNPOSEN>().ToList();

            // 壁芯を推定
            if (items != null && wallPos != null)
            {
                // These two positions are not filled in by the loop below.
                Position posP1 = new Position();
                Position posP2 = new Position();
                // 壁芯と要素の位置関係を判定
                int iCnt = 0;
                var listEP = new List<CadYousoSUNPOSEN>();
                var listMP = new List<CadYousoSUNPOSEN>();
                // Each element's first two points are compared with the reference position. A
                // match on the start point gives SP and a match on the end point gives EP, and
                // both go to listEP. If neither matches but one of the positions between the two
                // points (from Common.Positions) does, the element goes to listMP. For example,
                // with points (0,0) and (4,0) and a reference of (4,0), the element is classed EP.
                // Elements that match nothing are not added to either list.
                foreach (var p in items)
                {
                    Position posP1Check = new Position(p.item.Pos[0]);
                    Position posP2Check = new Position(p.item.Pos[1]);
                    EInterferenceType rtn = EInterferenceType.NONE;

                    if (posP1Check == wallPos)
                    {
                        _ = p.item.Pos[1];
                        rtn = EInterferenceType.SP;
                    }
                    else if (posP2Check == wallPos)
                    {
                        _ = p.item.Pos[0];
                        rtn = EInterferenceType.EP;
                    }
                    else if (GARROLIN.CadYouso.ValidCheck.Common.Positions(cadYousoDB, posP1Check, posP2Check).Any(a => a == wallPos))
                    {
                        rtn = EInterferenceType.MP;
                    }

                    switch (rtn)
                    {
                        case EInterferenceType.EP:
                        case EInterferenceType.SP:
                            listEP.Add(p);
                            break;
                        case EInterferenceType.MP:
                            listMP.Add(p);
                            break;
                        default:
                            break;
                    }

                    ++iCnt;
                }
            }

            // An empty message marks the event as handled. Otherwise the event is left unhandled
            // and the message is reported through Common.ErrorInfo.
            if (strErrMsg == string.Empty)
            {
                e.Handled = true;
                return;
            }
            else
            {
                e.Handled = false;
                Common.ErrorInfo(cadEnv, strErrMsg);
            }
        }

        /// <summary>
        /// 入力情報から新たな要素を作図する
        /// </summary>
        /// <param name="checkResult"></param>
        public override IEnumerable<DrawItemBase> CreateNewYouso(ValidCheckResult checkResult)
        {
            // Points are consumed in pairs, and each element also takes the first point of the
            // next pair as its third point. For example, 5 points give N = 2, so the first element
            // uses points 0, 1 and 2 and the second uses points 2, 3 and 4.
            int N = checkResult.Pos.Count / 2;
            for (int i = 0; i < N; ++i)
            {
                // Each new element is a copy of the shared prototype made on cadEnv.CurFloor.
                CadYousoSUNPOSEN newYouso = (CadYousoSUNPOSEN)CadYousoSUNPOSEN.newItemBase.CreateCopy(cadEnv.CurFloor, false);
                newYouso.jdtItem.Pos[0] = checkResult.Pos[i * 2];
                newYouso.jdtItem.Pos[1] = checkResult.Pos[(i * 2) + 1];
                newYouso.jdtItem.Pos[2] = checkResult.Pos[(i * 2) + 2];
                // Validation runs only after all three positions have been assigned.
                newYouso.Validation();
                DonePointSetup = true;

                DonePointSetup = true;

                // Elements are yielded lazily, so each one is built only as the caller enumerates
                // the sequence.
                yield return newYouso;
            }
        }

        /// <summary>
        /// 追加アイテムの重なり状況を判定をする。
        /// </summary>
        /// <returns></returns>
        public override ValidCheckResult CheckAdd(IList<Position> Pos)
        {
            // The base result is returned unchanged whether it is valid or not.
            ValidCheckResult checkResult = base.CheckAdd(Pos);
            if (checkResult.IsValid == false)
            {
                return checkResult;
            }

            return checkResult;
        }

        /// <summary>
        /// 右メニュー 
        /// </summary>
        public override IEnumerable<Control> CadContextMenuOpening()
        {
            // 個別の右メニューが無い場合は、基底クラスの右メニュー
            foreach (var cc in base.CadContextMenuOpening())
            {
                // No menu items of its own are added; the base items are passed through in their
                // original order.
                yield return cc;
            }

        }

    }
}
