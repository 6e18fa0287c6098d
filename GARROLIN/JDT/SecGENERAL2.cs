using System;
using System.Collections.Generic;
using System.Linq;

using GARROLIN;
using GARROLIN.JDT;

namespace GARROLIN.JDT {
    public class SecGENERAL2 : JDTFile._SecBase {

        public int 建物規模 {
            get { return Common.GetFieldInt(lines, 0, 0); }
            set { SetField(lines, 0, 0, value, "建物規模"); }
        }

        public int 構造形態 {
            get { return Common.GetFieldInt(lines, 0, 1); }
            set { SetField(lines, 0, 1, value, "構造形態"); }
        }
        public double _１階重量 {
            get { return Common.GetFieldReal(lines, 0, 2); }
            set { SetField(lines, 0, 2, value, "_１階重量"); }
        }
        public int _屋根建物用途 {
            get { return Common.GetFieldInt(lines, 0, 3); }
            set { SetField(lines, 0, 3, value, "_屋根建物用途"); }
        }
        public int _１階建物用途 {
            get { return Common.GetFieldInt(lines, 0, 4); }
            set { SetField(lines, 0, 4, value, "_１階建物用途"); }
        }
        public int _２階建物用途 {
            get { return Common.GetFieldInt(lines, 0, 5); }
            set { SetField(lines, 0, 5, value, "_２階建物用途"); }
        }
        public int _３階建物用途 {
            get { return Common.GetFieldInt(lines, 0, 6); }
            set { SetField(lines, 0, 6, value, "_３階建物用途"); }
        }


        public int その他１建物用途 {
            get { return Common.GetFieldInt(lines, 1, 0); }
            set { SetField(lines, 1, 0, value, "その他１建物用途"); }
        }
        public int その他２建物用途 {
            get { return Common.GetFieldInt(lines, 1, 1); }
            set { SetField(lines, 1, 1, value, "その他２建物用途"); }
        }
        public int その他３建物用途 {
            get { return Common.GetFieldInt(lines, 1, 2); }
            set { SetField(lines, 1, 2, value, "その他３建物用途"); }
        }
        public int その他４建物用途 {
            get { return Common.GetFieldInt(lines, 1, 3); }
            set { SetField(lines, 1, 3, value, "その他４建物用途"); }
        }
        public int その他５建物用途 {
            get { return Common.GetFieldInt(lines, 1, 4); }
            set { SetField(lines, 1, 4, value, "その他５建物用途"); }
        }
        public int その他６建物用途 {
            get { return Common.GetFieldInt(lines, 1, 5); }
            set { SetField(lines, 1, 5, value, "その他６建物用途"); }
        }
        public int その他７建物用途 {
            get { return Common.GetFieldInt(lines, 1, 6); }
            set { SetField(lines, 1, 6, value, "その他７建物用途"); }
        }
        public int その他８建物用途 {
            get { return Common.GetFieldInt(lines, 1, 7); }
            set { SetField(lines, 1, 7, value, "その他８建物用途"); }
        }
        public int その他９建物用途 {
            get { return Common.GetFieldInt(lines, 1, 8); }
            set { SetField(lines, 1, 8, value, "その他９建物用途"); }
        }
        public int その他１０建物用途 {
            get { return Common.GetFieldInt(lines, 1, 9); }
            set { SetField(lines, 1, 9, value, "その他１０建物用途"); }
        }
        public int その他１１建物用途 {
            get { return Common.GetFieldInt(lines, 1, 10); }
            set { SetField(lines, 1, 10, value, "その他１１建物用途"); }
        }
        public int その他１２建物用途 {
            get { return Common.GetFieldInt(lines, 1, 11); }
            set { SetField(lines, 1, 11, value, "その他１２建物用途"); }
        }
        public int その他１３建物用途 {
            get { return Common.GetFieldInt(lines, 1, 12); }
            set { SetField(lines, 1, 12, value, "その他１３建物用途"); }
        }
        public int その他１４建物用途 {
            get { return Common.GetFieldInt(lines, 1, 13); }
            set { SetField(lines, 1, 13, value, "その他１４建物用途"); }
        }


        public int その他１屋内外 {
            get { return Common.GetFieldInt(lines, 1, 14); }
            set { SetField(lines, 1, 14, value, "その他１屋内外"); }
        }
        public int その他２屋内外 {
            get { return Common.GetFieldInt(lines, 1, 15); }
            set { SetField(lines, 1, 15, value, "その他２屋内外"); }
        }
        public int その他３屋内外 {
            get { return Common.GetFieldInt(lines, 1, 16); }
            set { SetField(lines, 1, 16, value, "その他３屋内外"); }
        }
        public int その他４屋内外 {
            get { return Common.GetFieldInt(lines, 1, 17); }
            set { SetField(lines, 1, 17, value, "その他４屋内外"); }
        }
        public int その他５屋内外 {
            get { return Common.GetFieldInt(lines, 1, 18); }
            set { SetField(lines, 1, 18, value, "その他５屋内外"); }
        }
        public int その他６屋内外 {
            get { return Common.GetFieldInt(lines, 1, 19); }
            set { SetField(lines, 1, 19, value, "その他６屋内外"); }
        }
        public int その他７屋内外 {
            get { return Common.GetFieldInt(lines, 1, 20); }
            set { SetField(lines, 1, 20, value, "その他７屋内外"); }
        }
        public int その他８屋内外 {
            get { return Common.GetFieldInt(lines, 1, 21); }
            set { SetField(lines, 1, 21, value, "その他８屋内外"); }
        }
        public int その他９屋内外 {
            get { return Common.GetFieldInt(lines, 1, 22); }
            set { SetField(lines, 1, 22, value, "その他９屋内外"); }
        }
        public int その他１０屋内外 {
            get { return Common.GetFieldInt(lines, 1, 23); }
            set { SetField(lines, 1, 23, value, "その他１０屋内外"); }
        }
        public int その他１１屋内外 {
            get { return Common.GetFieldInt(lines, 1, 24); }
            set { SetField(lines, 1, 24, value, "その他１１屋内外"); }
        }
        public int その他１２屋内外 {
            get { return Common.GetFieldInt(lines, 1, 25); }
            set { SetField(lines, 1, 25, value, "その他１２屋内外"); }
        }
        public int その他１３屋内外 {
            get { return Common.GetFieldInt(lines, 1, 26); }
            set { SetField(lines, 1, 26, value, "その他１３屋内外"); }
        }
        public int その他１４屋内外 {
            get { return Common.GetFieldInt(lines, 1, 27); }
            set { SetField(lines, 1, 27, value, "その他１４屋内外"); }
        }


        public double 基本グリッド間隔 {
            get { return Common.GetFieldReal(lines, 2, 0); }
            set { SetField(lines, 2, 0, value, "基本グリッド間隔"); }
        }
        public double 柱の周囲の床を切り取る範囲 {
            get { return Common.GetFieldReal(lines, 3, 0); }
            set { SetField(lines, 3, 0, value, "柱の周囲の床を切り取る範囲"); }
        }

        /// <summary>
        /// The lists are exposed as-is. Deserialize clears and refills the same instances, so
        /// references that callers hold stay attached.
        /// </summary>
        public List<GRID> gridX { get { return gridX_; } }
        public List<GRID> gridY { get { return gridY_; } }

        /// <summary>
        /// Each list starts with one default GRID until Deserialize replaces the contents.
        /// </summary>
        private List<GRID> gridX_ = new List<GRID>(){ new GRID() };
        private List<GRID> gridY_ = new List<GRID>(){ new GRID() };

        
        public SecGENERAL2(JDTFile jdtFile) 
            : 
            base(jdtFile, "GENERAL2") {
        }

        /// <summary>
        /// The getter is true if the own flag or any grid's flag is set. The setter touches only
        /// the own flag, so setting false can still leave IsModified true.
        /// </summary>
        public override bool IsModified {
            get {
                return IsModified_
                    ||
                    gridX.Any(a => a.IsModified)
                    ||
                    gridY.Any(a => a.IsModified)
                    ;
            }
            set {
                IsModified_ = value;
            }
        }

        /// <summary>
        /// The row cursor ci starts after the four fixed lines. X takes グリッド数 rows, and Y takes the
        /// next グリッド数 rows; any row past the end of lines becomes a default GRID. For example, with
        /// グリッド数 = 3 and 8 lines, X reads rows 4 to 6, Y reads row 7, and Y gets two defaults.
        /// </summary>
        public override bool Deserialize(List<string> lines) {

            base.Deserialize(lines);
            int i = 0;
            int ci = 4;
            
            gridX.Clear();
            gridY.Clear();
            for (i = 0; i < jdtFile.グリッド数; i++) {
                var item = new GRID();
                if (ci < lines.Count) {
                    item = new GRID( Common.FieldsStringValue(lines, ci));
                }
                gridX.Add(item);
                ci++;
            }

            for (i = 0; i < jdtFile.グリッド数; i++) {
                var item = new GRID();
                if (ci < lines.Count) {
                    item = new GRID(Common.FieldsStringValue(lines, ci));
                }
                gridY.Add(item);
                ci++;
            }
            // Positions depend on each grid's Pitch and the 基本グリッド間隔 just loaded, so they are
            // recomputed after parsing.
            GridPositionReset();

            return true;
        }

        /// <summary>
        /// lines[0] to lines[3] are indexed directly, so at least four stored lines are required.
        /// Each list is written for exactly グリッド数 rows: extra GRIDs are dropped, and missing ones
        /// are padded with a row built from jdtFile.基本グリッド間隔, not this section's property.
        /// </summary>
        public override IEnumerable<string> Serialize() {

            yield return $":{Name}";
            yield return lines[0];
            yield return lines[1];
            yield return lines[2];
            yield return lines[3];
            for (int i = 0; i < jdtFile.グリッド数; i++) {
                if ( i < gridX.Count()) {
                    yield return gridX[i].Serialize().First();
                } else {
                    yield return $", {jdtFile.基本グリッド間隔}";
                }
            }
            for (int i = 0; i < jdtFile.グリッド数; i++) {
                if ( i < gridY.Count()) {
                    yield return gridY[i].Serialize().First();
                } else {
                    yield return $", {jdtFile.基本グリッド間隔}";
                }
            }
        }


        /// <summary>
        /// Acts only when the first incoming line begins with :GENERAL2. The incoming rows after
        /// the header and four fixed lines go to Util.Replace at position 4 of the file's raw
        /// GENERAL2 lines. The result is then reparsed, and Name and Pitch are copied onto grids of
        /// this instance with the same idx. Grids with no matching idx are left unchanged. The
        /// jdtFile parameter shadows the field.
        /// </summary>
        public bool Updateグリッド(JDTFile jdtFile, IList<string> strSectionLines) {

            if (strSectionLines.Any() && strSectionLines[0].IndexOf(":GENERAL2") == 0) {
                var r = jdtFile.FindSection(":GENERAL2");
                if (r != null) {
                    r.strLines =
                        Util.Replace(r.strLines, 4, 0, strSectionLines.Skip(5)).ToList();
                    // Read runs Deserialize, and therefore GridPositionReset, so the temporary
                    // grids carry 1-based idx values per list that match the numbering here.
                    var se = SecGENERAL2.Read(jdtFile, r);
                    foreach (var item in se.gridX) {
                        var tar = gridX.FirstOrDefault(a => a.idx == item.idx);
                        if (tar != null) {
                            tar.Name = item.Name;
                            tar.Pitch = item.Pitch;
                        }
                    }
                    foreach (var item in se.gridY) {
                        var tar = gridY.FirstOrDefault(a => a.idx == item.idx);
                        if (tar != null) {
                            tar.Name = item.Name;
                            tar.Pitch = item.Pitch;
                        }
                    }
                    // GridPositionReset is not called afterward, so this instance's posDisp and
                    // posWorld stay as they were after the pitch and interval change.
                    this.基本グリッド間隔 = se.基本グリッド間隔;

                    return true;
                }
            }
            // Reached for empty input, a header mismatch, or when the file has no GENERAL2
            // section.
            return false;
        }


        /// <summary>
        /// With a null section, the instance keeps its single default X and Y grid.
        /// </summary>
        public static SecGENERAL2 Read (JDTFile jdtFile, JDTFile.SectionRaw section) {

            var r = new SecGENERAL2(jdtFile);
            if (section != null)
                r.Deserialize(section.strLines);

            return r;
        }
        /// <summary>
        /// Returns false only for a null section; otherwise it enumerates Serialize twice, once for
        /// the header and once for the body.
        /// </summary>
        public bool Write(JDTFile.SectionRaw section) {

            if (section == null) return false;

            section.SectionName = Serialize().First();
            section.strLines = Serialize().Skip(1).ToList();
            return true;
        }

        /// <summary>
        /// For each list, idx is 1-based. posDisp spaces grids evenly by this section's 基本グリッド間隔,
        /// and posWorld is the sum of the pitches of all earlier grids. For example, pitches 910,
        /// 1820, 910 with an interval of 1000 give posWorld 0, 910, 2730 and posDisp 0, 1000, 2000.
        /// </summary>
        public void GridPositionReset() {

            {
                double sum = 0.0;
                int i = 0;
                i = 0;
                sum = 0.0;
                foreach (var item in gridX) {
                    item.idx = i + 1;
                    item.posDisp = (float)基本グリッド間隔 * i;
                    item.posWorld = (float)sum;
                    i++;
                    // sum grows after the assignment, so the first grid sits at 0 and the last
                    // grid's pitch affects no position.
                    sum += item.Pitch;
                }
                i = 0;
                sum = 0.0;
                foreach (var item in gridY) {
                    item.idx = i + 1;
                    item.posDisp = (float)基本グリッド間隔 * i;
                    item.posWorld = (float)sum;
                    i++;
                    sum += item.Pitch;
                }
            }


        }

    }

}
