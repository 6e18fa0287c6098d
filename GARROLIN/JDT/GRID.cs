/*
 * Represents one grid line. A GRID is read from a CSV line holding a name and a pitch, and
 * Serialize writes it back in the same order. Its property setters set IsModified only when
 * SetProperty reports a change. Each grid carries a 1-based idx within its sheet, and the ==
 * operator compares grids by that idx alone. A position is kept in two forms, posDisp in pitch
 * units and posWorld as a real value, and the fFixPitch flag picks between them throughout. The
 * static helpers map 1-based indexes to grids and map positions back to zero-based list positions.
 */
namespace GARROLIN.JDT
{
    using global::System;
    using global::System.Collections.Generic;
    using global::System.ComponentModel;
    using global::System.Linq;
    using global::System.Runtime.CompilerServices;
    using global::System.Text.RegularExpressions;
    using f = GARROLIN.JDT.Common;

    /// <summary>
    /// 座標情報(GRIDオブジェクト)を表すクラス。
    /// </summary>
    public class GRID : JDTFile.ItemBase
    {
        private int idx_;
        private string Name_;
        private double Pitch_;

        public GRID() : base(null)
        {
        }

        /// <summary>
        /// CSVファイルの行から初期化
        /// </summary>
        /// <param name="strLine"></param>
        public GRID(string strLine) : base(default(JDTFile))
        {
            var key = strLine[0];
            // The line is trimmed before splitting, so the pitch field never carries a trailing
            // newline or spaces; field 0 becomes Name and field 1 becomes Pitch.
            var fields = strLine.Trim().Split(',').ToList();
            Name = f.FieldsStringValue(fields, 0);
            Pitch = f.FieldsRealValue(fields, 1);
        }


        public static bool operator ==(GRID a, GRID b)
        {
            // This also returns true when both sides are null, before the null checks below.
            if (object.ReferenceEquals(a, b))
            {
                return true;
            }
            else if ((object)a == null || (object)b == null)
            {
                return false;
            }
            else
            {
                // Only idx is compared, so two distinct objects with the same idx are equal even
                // if their Name or Pitch differ.
                return a.idx == b.idx;
            }
        }

        public static bool operator !=(GRID a, GRID b)
        {
            return !(a == b);
        }

        /// <summary>
        /// コードシートごとでのインデックス
        /// 1から始まる。
        /// </summary>
        public int idx
        {
            get { return idx_; }
            set
            {
                // IsModified is raised only on an actual change; assigning the same value leaves
                // the flag as it was.
                if (SetProperty(ref idx_, value))
                {
                    IsModified = true;
                }
            }
        }

        /// <summary>
        /// 座標名。
        /// </summary>
        public string Name
        {
            get { return Name_; }
            set
            {
                if (SetProperty(ref Name_, value))
                {
                    IsModified = true;
                }
            }
        }

        public string DisplayLabel
        {
            get
            {
                if(!string.IsNullOrEmpty(Name))
                {
                    // The pattern is greedy and anchored at the start, so "(A)3" gives "3", but
                    // "(A)3(B)" gives "" because the match runs to the last ")".
                    return Regex.Replace(Name, @"^\(.*\)", "");
                }
                else
                {
                    return "";
                }
            }
        }

        public string ProxyName(bool isAxisX)
        {
            // The first "$" marks an interpolated string, and the inner "$" characters are
            // literal, so idx 3 on the X axis gives "$X3$".
            return $"${(isAxisX ? "X" : "Y")}{idx}$";
        }

        /// <summary>
        /// ピッチ数
        /// </summary>
        public double Pitch
        {
            get { return Pitch_; }
            set
            {
                if (SetProperty(ref Pitch_, value))
                {
                    IsModified = true;
                }
            }
        }


        /// <summary>
        /// 座標値（表示用） ピッチ単位での座標値
        /// </summary>
        public float posDisp { get; set; }

        /// <summary>
        /// 座標値（実数）
        /// </summary>
        public float posWorld { get; set; }

        /// <summary>
        /// 座標値取得
        /// </summary>
        public float GetReal(bool fFixPitch)
        {
            // When fFixPitch is true the pitch-unit position is returned; otherwise the real-world
            // position is returned.
            return fFixPitch ? posDisp : posWorld;
        }

        public static (float X, float Y) GetReal(GRID x, GRID y, bool fFixPitch)
        {
            return (x.GetReal(fFixPitch), y.GetReal(fFixPitch));
        }

        public static (float X, float Y) GetReal((GRID X, GRID Y) p, bool fFixPitch)
        {
            return (p.X.GetReal(fFixPitch), p.Y.GetReal(fFixPitch));
        }

        public static IEnumerable<(float X, float Y)> GetReal(IEnumerable<(GRID X, GRID Y)> p, bool fFixPitch)
        {
            foreach (var item in p)
            {
                // Evaluation is lazy, so positions are read each time the sequence is enumerated,
                // not when this method is called.
                yield return GetReal(item, fFixPitch);
            }
        }

        public override IEnumerable<string> Serialize()
        {
            // Produces exactly one line, in the same name-then-pitch order that the string
            // constructor reads.
            yield return string.Join(",", new string[]
            {
                Name,
                Common.ValueToString(Pitch, null)
            });
        }

        /// <summary>
        /// インデックス番号から座標オブジェクト値を取る。
        /// </summary>
        /// <param name="grids"></param>
        /// <param name="idx"></param>
        /// <returns></returns>
        public static GRID IndexToReal(IReadOnlyList<GRID> grids, int idx)
        {
            // idx is 1-based, so idx 1 maps to grids[0]; there is no range check here, so 0 or a
            // value above Count reaches the indexer as is.
            return grids[idx - 1];
        }


        /// <summary>
        /// インデックス番号からXY座標オブジェクト値を取る。
        /// </summary>
        /// <param name="gridsX"></param>
        /// <param name="gridsY"></param>
        /// <param name="idxX"></param>
        /// <param name="idxY"></param>
        /// <returns></returns>
        public static (GRID X, GRID Y) IndexToReal(IReadOnlyList<GRID> gridsX, IReadOnlyList<GRID> gridsY, int idxX, int idxY)
        {
            var X = IndexToReal(gridsX, idxX);
            var Y = IndexToReal(gridsY, idxY);
            return (X, Y);
        }


        /// <summary>
        /// 座標値からインデックス番号を逆引きする
        /// </summary>
        /// <param name="grids"></param>
        /// <param name="pos"></param>
        /// <returns></returns>
        public static int RealToIndex(IReadOnlyList<GRID> grids, float pos, bool fFixPitch, double rPitch)
        {
            // ピッチ単位での座標値から逆引きする
            if (fFixPitch)
            {
                if (rPitch == 0)
                {
                    // A zero pitch returns 0 rather than dividing by zero.
                    return 0;
                }
                // Adding 0.5 and casting rounds to the nearest step for non-negative positions;
                // for example, pos 7.4 with pitch 2 gives 3.7 + 0.5 = 4.2, which becomes 4.
                var idxX = (int)(pos / rPitch + 0.5);

                if (idxX < 0)
                {
                    idxX = 0;
                }
                if (idxX >= grids.Count())
                {
                    // The result is clamped to a zero-based list position, unlike the 1-based idx;
                    // with an empty list this yields -1.
                    idxX = grids.Count() - 1;
                }

                return idxX;
            }

            // 実数値単位での座標値から逆引きする
            var t = grids.Select((item, index) => new { Index = index, Value = item }).FirstOrDefault(a => Math.Abs(a.Value.posWorld - pos) < 0.1);
            if (t != null)
            {
                return t.Index;
            }

            // -1 means no grid was close enough.
            return -1;
        }

        /// <summary>
        /// 座標値からインデックス番号を逆引きする
        /// </summary>
        /// <param name="gridsX"></param>
        /// <param name="gridsY"></param>
        /// <param name="posX"></param>
        /// <param name="posY"></param>
        /// <returns></returns>
        public static (int X, int Y) RealToIndex(IReadOnlyList<GRID> gridsX, IReadOnlyList<GRID> gridsY, float posX, float posY, bool fFixPitch, double rPitch)
        {
            // Both axes are resolved with the same fFixPitch flag and the same rPitch value.
            return (RealToIndex(gridsX, posX, fFixPitch, rPitch), RealToIndex(gridsY, posY, fFixPitch, rPitch));
        }
    }
}
