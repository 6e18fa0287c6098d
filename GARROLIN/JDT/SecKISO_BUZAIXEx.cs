using System;
using System.Collections.Generic;
using System.Linq;

namespace GARROLIN.JDT
{
    public partial class SecKISO_BUZAIX
    {
        public partial class BUZAIXべた基礎
        {
            /// <summary>
            /// 配置座標の X 方向の幅（mm）：実座標 posWorld（m）の最大 − 最小の 1000 倍。例：X 0 から 3.64 なら 3640
            /// </summary>
            public double LengthXReal => Pos.Any() ? ((double)Pos.Max(a => a.x.posWorld) - Pos.Min(a => a.x.posWorld)) * 1000 : 0;

            /// <summary>
            /// 配置座標の Y 方向の幅（mm）：実座標 posWorld（m）の最大 − 最小の 1000 倍
            /// </summary>
            public double LengthYReal => Pos.Any() ? ((double)Pos.Max(a => a.y.posWorld) - Pos.Min(a => a.y.posWorld)) * 1000 : 0;
        }

        public partial class BUZAIX地中梁短期
        {
            /// <summary>
            /// 入力の向き（入力順の値）：2 点入力で始点・終点を入れ替えたとき -1
            /// （CadOperateInputBase2P が書く）。スパン L1, L2 は入力した始点から測る
            /// </summary>
            public enum EDirection
            {
                逆方向 = -1,
            }

            /// <summary>
            /// 種別の値（0 連続梁、1 単純梁、2 片持ち梁）のうち片持ち部のあるもの。
            /// 1: 始点から L1 が片持ち部、支点は L1 と L1 + L2（入力で L2 = 長さ − L1）。
            /// 2: 片持ち梁、支点は L1（入力で L1 = 長さ、L2 = 0）
            /// </summary>
            public enum Ekind
            {
                _片持梁1 = 1,
                _片持梁2 = 2,
            }
        }
    }
}
