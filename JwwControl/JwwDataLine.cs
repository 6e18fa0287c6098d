/*
 * Turns a JWW drawing into a flat list of line segments. JwwReadA resets the line store, has
 * JwwRead parse the file into JData, and walks the draw order collecting lines, dimension lines
 * and expanded block contents scaled by layer group. It then picks an origin, shifts every segment
 * by it, and clears the parsed data. JLine and JPoint grow in steps of 1000 and are used only up
 * to jLineNum and jPointNum; each added line widens the JwMin and JwMax bounds.
 * FindJwPointMakePoint fills JPoint with segment ends and crossings.
 */
using System;
using System.Windows;
using CG;

namespace JwwControl {
    /// <summary>
    /// Jww読み込みクラス
    /// </summary>
    internal class JwwDataLine {
        /// <summary>
        /// 線数保管エリアの数
        /// </summary>
        public int jLineNum;
        /// <summary>
        /// 全領域線数
        /// </summary>
        private const int jLinePP = 1000;
        /// <summary>
        /// 線数保管エリアの最大数
        /// </summary>
        private int jLineMax;
        /// <summary>
        /// 点数保管エリアの数
        /// </summary>
        public int jPointNum;
        /// <summary>
        /// 全領域点数
        /// </summary>
        private const int jPointPP = 1000;
        /// <summary>
        /// 点数保管エリアの最大数
        /// </summary>
        public int jPointMax;
        /// <summary>最小のX座標</summary>
        public double JwMinX { get; set; }
        /// <summary>最小のY座標</summary>
        public double JwMinY { get; set; }
        /// <summary>最大のX座標</summary>
        public double JwMaxX { get; set; }
        /// <summary>最大のY座標</summary>
        public double JwMaxY { get; set; }
        /// <summary>設定中の全領域サイズ</summary>
        public double JwEnkoSize { get; set; }
        /// <summary>線データ有無 TRUE=あり/FALSE=なし</summary>
        public bool JwIsData { get; set; } = false;
        /// <summary>
        /// ロードして得られた線データの配列
        /// </summary>
        public ElemJwwLine[] JLine { get; set; }
        /// <summary>
        /// ロードして得られた点データの配列
        /// </summary>
        public ElemJwwPoint[] JPoint { get; set; }
        /// <summary>
        /// 交点データの作成
        /// </summary>
        public void FindJwPointMakePoint() {
            // 始点と終点を点情報に登録する
            for (int i = 0; i < jLineNum; i++) {
                // Both ends of every segment are added, so an end shared by two segments appears
                // twice; duplicates are kept.
                FindJwPointMakePointAddPoint(JLine[i].x0, JLine[i].y0);
                FindJwPointMakePointAddPoint(JLine[i].x1, JLine[i].y1);
            }

            // 線の交点を求める
            // 注意：DXFへ出力する線は、DXF上で交点ができてしまうので、交点の算出は必要最低限の交点計算にする必要がある
            //       しかし、jws2dxfは交点不要なら点挿入しなければ良いだけなので、201107時点では実装しない
            jalronix.ZPV line1, line2;
            V2D a;

            // line1 and line2 are created once and refilled for each pair.
            line1 = new jalronix.ZPV {
                p1 = new V2D(0, 0),
                v = new V2D(0, 0)
            };
            line2 = new jalronix.ZPV {
                p1 = new V2D(0, 0),
                v = new V2D(0, 0)
            };
            // Every unordered pair of lines is tested once, so the cost grows with the square of
            // the line count. Each line's direction field v is loaded with its end point minus
            // its start point.
            for (int i = 0; i < jLineNum - 1; i++) {
                // Example: 4 lines give the pairs (0,1), (0,2), (0,3), (1,2), (1,3) and (2,3), six
                // tests.
                for (int j = i + 1; j <= jLineNum - 1; j++) {
                    line1.p1.x = JLine[i].x0;
                    line1.p1.y = JLine[i].y0;
                    line1.v.x = JLine[i].x1 - JLine[i].x0;
                    line1.v.y = JLine[i].y1 - JLine[i].y0;
                    line2.p1.x = JLine[j].x0;
                    line2.p1.y = JLine[j].y0;
                    line2.v.x = JLine[j].x1 - JLine[j].x0;
                    line2.v.y = JLine[j].y1 - JLine[j].y0;
                    // intLL returns 0 only where the two segments cross, so this branch adds
                    // only such points.
                    if (intLL(ref line1, ref line2, out a) == 0) {
                        // 線が交差しているので、情報に登録する
                        FindJwPointMakePointAddPoint((float)a.X, (float)a.Y);
                    }
                }
            }
        }

        /// <summary>
        /// 線 x 線 線が交差するか
        /// </summary>
        /// <param name="line1">線情報１</param>
        /// <param name="line2">線情報２</param>
        /// <param name="pos">交差する点</param>
        /// <returns>0.交差する場合 -1.交差しない場合</returns>
        private static int intLL(ref jalronix.ZPV line1, ref jalronix.ZPV line2, out V2D pos) {
            V2D jigu;
            V2D w;
            double dvb;
            double var_a;

            // jigu is line2's direction turned a quarter turn, (-v.Y, v.X), built in the shared
            // static calcV2D.
            calcV2D.x = -line2.v.Y;
            calcV2D.y = line2.v.X;
            jigu = calcV2D;

            // dvb is zero when the directions are parallel or either has zero length; such pairs
            // return -1 with pos at (0, 0).
            dvb = V2D.Dot(line1.v, jigu);

            if (Math.Abs(dvb) < 0.0000000001) {
                pos = initV2D;
                return -1;
            }

            w = line2.p1 - line1.p1;
            // Parameters along line1 and line2 where the two lines meet; a point beyond either
            // segment's ends is no crossing.
            var_a = V2D.Dot(w, jigu) / dvb;
            // Example: line1 from (0,0) along (2,0) and line2 from (1,-1) along (0,2) give jigu
            // (-2,0), dvb -4, w (1,-1), var_a 0.5 and var_b 0.5, so they cross half way along
            // each.
            double var_b = (line1.v.X * w.Y - line1.v.Y * w.X) / dvb;
            // The bounds are inclusive, so segments that only touch at an end, including two
            // segments that share an end point, count as crossing at that point.
            if (var_a < 0 || 1 < var_a || var_b < 0 || 1 < var_b) {
                pos = initV2D;
                return -1;
            }

            pos = line1.PVT(var_a);
            return 0;
        }
        /// <summary>
        /// 座標データを一時保管するデータエリアに登録
        /// </summary>
        /// <param name="x">Ｘ座標</param>
        /// <param name="y">Ｙ座標</param>
        private void FindJwPointMakePointAddPoint(float x, float y) {
            // Growth happens only when the store is full, and one step of 1000 is enough because
            // the count rises by one per call. Example: jPointNum and jPointMax both at 1000 make
            // jPointMax 2000 and the array 2001 long.
            if (this.jPointNum >= this.jPointMax) {
                do {
                    this.jPointMax += jPointPP;
                } while (this.jPointMax < this.jPointNum);

                ElemJwwPoint[] tmp = JPoint;
                // Array.Resize on a null array creates a new one, so after JwPointClear, or before
                // any JwPointInit, jPointMax is 0 and the first call allocates 1001 slots.
                Array.Resize(ref tmp, this.jPointMax + 1);
                JPoint = tmp;
            }

            this.JPoint[this.jPointNum].x = x;
            this.JPoint[this.jPointNum].y = y;
            this.jPointNum++;
        }

        /// <summary>
        /// 格納していた点を消去
        /// データのサイズの膨れた事態を解消
        /// </summary>
        public void JwPointClear() {
            // With JPoint dropped and jPointMax at 0, the next added point reallocates from
            // scratch.
            this.jPointNum = 0;
            this.jPointMax = 0;
            this.JPoint = null;
        }

        /// <summary>
        /// Ｊｗｗファイルの線データー読込み
        /// jwfLIB_v3.bas読込み処理Form_Loadの移植
        /// </summary>
        /// <param name="fname">ファイル名</param>
        /// <param name="orgx">原点</param>
        /// <param name="orgy">原点</param>
        public void JwwReadA(string fname, ref double orgx, ref double orgy) {
            // Resets the line store and bounds before reading, so lines from an earlier read do
            // not remain.
            JwLineInit();            // 線データーの配列初期化
            JwwData jwdData = JData;      // jww読込みデーター

            // A result of 0 is taken as a successful parse; on any other result JwIsData stays
            // false and JLine stays empty, but ClearAllData still runs below.
            if (jwRead.JwwRead0(fname, ref jwdData) == 0) { // jww読込み処理
                JwwReadDraw(jwdData, jwdData.jwdDrawData.jwdDataSet);
                // JwwReadCnt replaces orgx and orgy with the chosen origin and ignores the values
                // passed in.
                if (!JwwReadCnt(jwdData, ref orgx, ref orgy)) {
                    return;
                }
                JwIsData = true; // 図形データー有り
                // Shifts every stored line and point so the chosen origin becomes (0, 0).
                this.ChangeOrgPoint(orgx, orgy);
            }
            // ClearAllData runs after the lines are copied out, and JData is set to the object it
            // leaves.
            jwRead.ClearAllData(ref jwdData);
            JData = jwdData;

            return;
        }
        /// <summary>
        /// Ｊｗｗ構造体内の線を配列に格納
        /// jwfLIB_v3.basのJwwReadDraw移植
        /// </summary>
        /// <param name="udtJwwData">Ｊｗｗ構造体データ</param>
        /// <param name="jwdDataSet">Ｊｗｗ構造体内の図形データ</param>
        private void JwwReadDraw(JwwData udtJwwData, DataSet jwdDataSet) {
            // Starts at index 1, so jwdDrawOrder[0] is skipped; each other entry's iDataTypeOrder
            // indexes the list chosen by intDataType.
            for (int i = 1; i <= jwdDataSet.jwdDrawOrder.Count - 1; i++) {
                float scale;
                int iDataTypeOrder = jwdDataSet.jwdDrawOrder[i].iDataTypeOrder;
                switch (jwdDataSet.jwdDrawOrder[i].intDataType) {
                    case 1: //*** 線データー
                        // The scale is JwwadScale for the shape's layer group divided by 1000, so
                        // a value of 1000 keeps coordinates and 500 halves them; coordinates are
                        // cast to float before multiplying.
                        scale = (float)(jwRead.JwwadScale(jwdDataSet.jwdDataSen[iDataTypeOrder].baseData.m_nGLayer) / 1000d);
                        JwLineAddLine((float)jwdDataSet.jwdDataSen[iDataTypeOrder].m_startX * scale,
                            (float)jwdDataSet.jwdDataSen[iDataTypeOrder].m_startY * scale,
                            (float)jwdDataSet.jwdDataSen[iDataTypeOrder].m_endX * scale,
                            (float)jwdDataSet.jwdDataSen[iDataTypeOrder].m_endY * scale,
                            1);
                        break;
                    case 6: //*** 寸法データー
                        if (!JwwIsReadSunpou)
                            break;
                        scale = (float)(jwRead.JwwadScale(jwdDataSet.jwdDataSunpou[iDataTypeOrder].baseData.m_nGLayer) / 1000d);
                        // Only the dimension's line part is taken, scaled by the dimension's own
                        // layer group.
                        JwLineAddLine((float)jwdDataSet.jwdDataSunpou[iDataTypeOrder].SenData.m_startX * scale,
                            (float)jwdDataSet.jwdDataSunpou[iDataTypeOrder].SenData.m_startY * scale,
                            (float)jwdDataSet.jwdDataSunpou[iDataTypeOrder].SenData.m_endX * scale,
                            (float)jwdDataSet.jwdDataSunpou[iDataTypeOrder].SenData.m_endY * scale,
                            1);
                        break;
                    case 7: //*** ブロックデーター
                        if (!JwwIsReadBlock)
                            break;
                        // Recurses into the DataSet that BLK2data returns, so blocks inside blocks
                        // are expanded as well; each inner shape uses its own layer group's scale.
                        JwwReadDraw(udtJwwData, jwRead.BLK2data(udtJwwData, jwdDataSet.jwdDataBlock[iDataTypeOrder]));
                        break;
                }
            }
        }
        /// <summary>線データーを保管する配列に定義を追加</summary>
        public void JwLineAddLine(float x0, float y0, float x1, float y1, int Typ) {
            // Same growth rule as the point store: one step of 1000 when full, array length
            // jLineMax + 1.
            if (this.jLineNum >= this.jLineMax) {
                do {
                    this.jLineMax += jLinePP;
                }
                while (this.jLineMax < this.jLineNum);
                ElemJwwLine[] tmp = JLine;
                Array.Resize(ref tmp, this.jLineMax + 1);
                this.JLine = tmp;
            }

            this.JLine[this.jLineNum] = new ElemJwwLine() {
                x0 = x0, y0 = y0, x1 = x1, y1 = y1, Typ = Typ,
            };

            this.jLineNum++;

            // After JwLineInit the first line sets all four bounds; example: a first line
            // (2,3)-(5,1) gives JwMinX 2, JwMinY 1, JwMaxX 5 and JwMaxY 3.
            if (this.JwMinX > x0) this.JwMinX = x0;
            if (this.JwMinX > x1) this.JwMinX = x1;
            if (this.JwMinY > y0) this.JwMinY = y0;
            if (this.JwMinY > y1) this.JwMinY = y1;

            if (this.JwMaxX < x0) this.JwMaxX = x0;
            if (this.JwMaxX < x1) this.JwMaxX = x1;
            if (this.JwMaxY < y0) this.JwMaxY = y0;
            if (this.JwMaxY < y1) this.JwMaxY = y1;
        }
        /// <summary>データーを保管する配列を０件にする</summary>
        public void JwLineInit() {
            JwIsData = false;
            jLineNum = 0;
            jLineMax = jLinePP;
            // float.MinValue is the most negative float, so any real coordinate replaces these
            // start values.
            JwMinX = float.MaxValue;
            JwMinY = float.MaxValue;
            JwMaxX = float.MinValue;
            JwMaxY = float.MinValue;
            // One slot more than jLineMax, matching the growth code.
            JLine = new ElemJwwLine[this.jLineMax + 1];
        }
        /// <summary>点データを保管する配列を０件にする</summary>
        public void JwPointInit() {
            this.jPointNum = 0;
            this.jPointMax = jPointPP;
            JPoint = new ElemJwwPoint[this.jPointMax + 1];
        }
        /// <summary>図面の左下を原点にする</summary>
        /// <param name="udtJwwData"></param>
        /// <param name="orgx">原点X</param>
        /// <param name="orgy">原点Y</param>
        public bool JwwReadCnt(JwwData udtJwwData, ref double orgx, ref double orgy) {
            // 原点は全領域線の左下角_注釈用枠の左下角
            double[] aEnkoSize = { 0.105123, 0.120123, 0.150123, 0.170123 };
            // Start high so the first candidate circle's center replaces these values.
            orgx = float.MaxValue;
            orgy = float.MaxValue;
            bool seekOk = true;
            // The circle list is 0-based (unlike the draw order), so index 0 is included.
            for (int i = 0; i < udtJwwData.jwdDrawData.jwdDataSet.jwdDataEnko.Count; i++) {
                bool seekEnko;
                float scale, x, y;
                scale = (float)(jwRead.JwwadScale(udtJwwData.jwdDrawData.jwdDataSet.jwdDataEnko[i].baseData.m_nGLayer) / 1000d);
                // JwEnkoSize keeps the scaled radius of the last circle examined.
                JwEnkoSize = udtJwwData.jwdDrawData.jwdDataSet.jwdDataEnko[i].m_dHankei * scale;
                seekEnko = false;
                for (int j = 0; j < aEnkoSize.Length; j++) {
                    // A circle is a candidate when its scaled radius is within 0.000001 of one of
                    // the listed values; one match turns off the bounding-box fallback.
                    if (Math.Abs(JwEnkoSize - aEnkoSize[j]) < 0.000001) {
                        seekEnko = true;
                        seekOk = false;
                        break;
                    }
                }
                if (seekEnko) {
                    x = (float)udtJwwData.jwdDrawData.jwdDataSet.jwdDataEnko[i].m_startX * scale;
                    y = (float)udtJwwData.jwdDrawData.jwdDataSet.jwdDataEnko[i].m_startY * scale;
                    // X and Y minima are taken separately, so the origin can combine two circles:
                    // centers (10,5) and (3,8) give (3,5).
                    if (orgx > x) {
                        orgx = x;
                    }
                    if (orgy > y) {
                        orgy = y;
                    }
                }
            }
            // With no candidate circle, the origin is the bottom-left corner of the bounds of the
            // lines read.
            if (seekOk) {
                orgx = JwMinX;
                orgy = JwMinY;
            }
            // Every path returns true, so JwwReadA goes on to the shift.
            return true;
        }

        /// <summary>データーの原点をシフトする</summary>
        /// <param name="orgx">原点差分X</param>
        /// <param name="orgy">原点差分Y</param>
        public void ChangeOrgPoint(double orgx, double orgy) {
            // Only entries below jLineNum and jPointNum are shifted; JwMin and JwMax are not
            // changed, so they still describe the unshifted lines.
            for (int i = 0; i < jLineNum; i++) {
                JLine[i].x0 -= (float)orgx;
                JLine[i].x1 -= (float)orgx;
                JLine[i].y0 -= (float)orgy;
                JLine[i].y1 -= (float)orgy;
            }
            for (int i = 0; i < jPointNum; i++) {
                JPoint[i].x -= (float)orgx;
                JPoint[i].y -= (float)orgy;
            }
        }
        #region プロパティ
        /// <summary>寸法要素を取得するかのフラグ</summary>
        public bool JwwIsReadSunpou { get; set; } = true;
        /// <summary>ブロック要素を取得するかのフラグ</summary>
        public bool JwwIsReadBlock { get; set; } = true;
        /// <summary>Jwwデータ</summary>
        public JwwData JData { get; set; } = new JwwData();
        /// <summary>Jww読込み処理</summary>
        private readonly JwwRead jwRead = new JwwRead();

        #endregion

        #region 記憶域
        /// <summary>
        /// Returned as pos for each non-crossing result of intLL.
        /// </summary>
        private static readonly V2D initV2D = new V2D(0, 0);
        /// <summary>
        /// Scratch value for intLL's perpendicular; it is static, so all instances share it.
        /// </summary>
        private static V2D calcV2D = new V2D(0, 0);
        #endregion
    }
}
