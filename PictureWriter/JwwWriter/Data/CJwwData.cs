/*
 * Turns the shared Elements and Grid descriptions into JWW record objects, grouped by kind into
 * lists of lists. Every record first gets the same base attributes from SetDefaultBaseData and
 * then its own geometry. MakeWriteData maps each shape to one record, writing circles as
 * full-sweep arcs in the arc group; MakeTableData walks the grid rows top to bottom, emitting
 * border segments and cell text. Both return only groups that received a record, so an inner
 * list's index depends on which groups exist.
 */
using PictureWriter.Interface;
using PictureWriter.JwwWriter.JwwClasses;
using PictureWriter.Interface.Grid;
using System;
using System.Collections.Generic;
using System.Linq;

namespace PictureWriter.JwwWriter.Data
{
    internal class CJwwData
    {
        /// <summary>
        /// Group order is lines, arcs with circles, texts, points; with no lines, the arc group
        /// becomes element 0.
        /// </summary>
        internal List<List<object>> MakeWriteData(Elements elements)
        {
            var lineData = new List<object>();
            var arcData = new List<object>();
            var textData = new List<object>();
            var pointData = new List<object>();

            foreach (var e in elements.Lines)
            {
                var item = new CDataSen();

                // Defaults must be applied before the pen style copy, or it would be reset to 1.
                SetDefaultBaseData(item.baseData);
                item.baseData.m_nPenStyle = e.penStyle;

                item.m_startX = e.p1.X;
                item.m_startY = e.p1.Y;
                item.m_endX = e.p2.X;
                item.m_endY = e.p2.Y;
                lineData.Add(item);
            }

            foreach (var e in elements.Arcs)
            {
                var item = new CDataEnko();

                SetDefaultBaseData(item.baseData);

                item.m_startX = e.pc.X;
                item.m_startY = e.pc.Y;
                item.m_dHankei = e.r;
                // Degrees become radians because 2π/(360/sdo) equals sdo·π/180; for sdo = 90 it is
                // 2π/4 = π/2. A zero angle is set to 0 directly.
                item.m_radKaishiKaku = e.sdo == 0 ? 0 : Math.PI * 2 / (360 / e.sdo);
                // The sweep is end minus start. For example, sdo = 90 and edo = 180 give π − π/2 =
                // π/2; if edo is below sdo a full turn is added to the sweep.
                item.m_radEnkoKaku = (e.edo == 0 ? 0 : Math.PI * 2 / (360 / e.edo)) - item.m_radKaishiKaku;
                // Example: sdo = 270 and edo = 90 give π/2 − 3π/2 = −π, which this step raises to
                // π.
                if (item.m_radEnkoKaku < 0) item.m_radEnkoKaku += Math.PI * 2;
                // These three values are fixed for every arc; the circle loop sets the same first
                // two but a flag of 1.
                item.m_radKatamukiKaku = 0;
                item.m_dHenpeiRitsu = 1;
                item.m_bZenEnFlg = 0;

                arcData.Add(item);
            }

            // Circles are appended to arcData, so they appear in the arc group after all arcs
            // rather than as a group of their own.
            foreach (var e in elements.Circles)
            {
                var item = new CDataEnko();

                SetDefaultBaseData(item.baseData);

                item.m_startX = e.pc.X;
                item.m_startY = e.pc.Y;
                item.m_dHankei = e.r;
                item.m_radKaishiKaku = 0;
                item.m_radEnkoKaku = Math.PI * 2;
                item.m_radKatamukiKaku = 0;
                item.m_dHenpeiRitsu = 1;
                item.m_bZenEnFlg = 1;

                arcData.Add(item);
            }

            foreach (var e in elements.Texts)
            {
                var item = new CDataMoji();

                SetDefaultBaseData(item.baseData);

                // Unit vector (1, 0) rotated by the text angle, giving the direction that is used
                // for the end point.
                var v1 = jalronix.G2.rot(jalronix.G2.xy(1, 0), jalronix.G2.deg2rad(e.deg));
                // The end point is the text width along that direction from pc, so with deg = 0 it
                // lies directly right of pc at distance w.
                var v2 = jalronix.G2.pvt(e.pc, v1, e.w);
                item.m_startX = e.pc.X;
                item.m_startY = e.pc.Y;
                item.m_endX = v2.X;
                item.m_endY = v2.Y;
                item.m_nMojiShu = 0;
                item.m_dSizeX = e.w;
                item.m_dSizeY = e.h;
                item.m_dKankaku = 0;
                // The angle is kept in degrees as given, while the end-point calculation above
                // used its radian form.
                item.m_degKakudo = e.deg;
                item.m_strFontName = "ＭＳ ゴシック";
                item.m_string = e.str;

                textData.Add(item);
            }

            foreach (var e in elements.Points)
            {
                var item = new CDataTen();

                SetDefaultBaseData(item.baseData);

                item.m_startX = e.pc.X;
                item.m_startY = e.pc.Y;
                item.m_bKariten = 0;
                item.m_nCode = 0;
                item.m_radKaitenKaku = 0;
                // The point's w becomes m_dBairitsu; the other point fields are fixed at 0.
                item.m_dBairitsu = e.w;

                pointData.Add(item);
            }

            var objdata = new List<List<object>>();

            if (lineData.Count > 0) objdata.Add(lineData);
            if (arcData.Count > 0) objdata.Add(arcData);
            if (textData.Count > 0) objdata.Add(textData);
            if (pointData.Count > 0) objdata.Add(pointData);

            return objdata;
        }

        /// <summary>
        /// Starts at y = 0 and lowers each row's top by the tallest visible cell of the row before
        /// it, placing cells left to right from x = 0. Returns border lines, then texts, omitting
        /// an empty group.
        /// </summary>
        internal List<List<object>> MakeTableData(Grid grid)
        {
            var borderData = new List<object>();
            var contentData = new List<object>();

            var drowY = 0.0;
            var drowX = 0.0;
            var rowHeight = 0.0;

            // The title is wrapped as a one-cell row so it is laid out like any other row, ahead
            // of header, data and footer rows.
            foreach (var columns in new Column[][] { new Column[] { grid.Title } }.Concat(grid.Header.Rows.Concat(grid.Data.Rows.Concat(grid.Footer.Rows))))
            {
                drowX = 0;
                // Example: a title of height 5, then a header row with heights 4 and 6, puts the
                // header top at −5 and the next row top at −11.
                drowY -= rowHeight;
                rowHeight = 0;

                foreach (var cell in columns)
                {
                    // A null cell ends the row, so later cells in that array are ignored; a hidden
                    // cell is skipped before the x advance below.
                    if (cell == null) break;
                    if (cell.Visible == false) continue;

                    // Only visible cells count toward row height; a row with none keeps height 0,
                    // so the next row starts at the same y.
                    if (rowHeight < cell.Height) rowHeight = cell.Height;
                    // 罫線
                    {
                        // Each edge uses the cell's own height, not the row height, and adjoining
                        // cells that both set a shared edge draw it twice.
                        if (cell.BorderTop)
                        {
                            var lineData = new CDataSen();

                            SetDefaultBaseData(lineData.baseData);

                            lineData.baseData.m_nPenColor = cell.BorderColorIdx;

                            lineData.m_startX = drowX;
                            lineData.m_startY = drowY;
                            lineData.m_endX = drowX + cell.Width;
                            lineData.m_endY = drowY;

                            borderData.Add(lineData);
                        }
                        if (cell.BorderButtom)
                        {
                            var lineData = new CDataSen();

                            SetDefaultBaseData(lineData.baseData);

                            lineData.baseData.m_nPenColor = cell.BorderColorIdx;

                            lineData.m_startX = drowX;
                            lineData.m_startY = drowY + -cell.Height;
                            lineData.m_endX = drowX + cell.Width;
                            lineData.m_endY = drowY + -cell.Height;

                            borderData.Add(lineData);
                        }
                        if (cell.BorderLeft)
                        {
                            var lineData = new CDataSen();

                            SetDefaultBaseData(lineData.baseData);

                            lineData.baseData.m_nPenColor = cell.BorderColorIdx;

                            lineData.m_startX = drowX;
                            lineData.m_startY = drowY;
                            lineData.m_endX = drowX;
                            lineData.m_endY = drowY + -cell.Height;

                            borderData.Add(lineData);
                        }
                        if (cell.BorderRight)
                        {
                            var lineData = new CDataSen();

                            SetDefaultBaseData(lineData.baseData);

                            lineData.baseData.m_nPenColor = cell.BorderColorIdx;

                            lineData.m_startX = drowX + cell.Width;
                            lineData.m_startY = drowY;
                            lineData.m_endX = drowX + cell.Width;
                            lineData.m_endY = drowY + -cell.Height;

                            borderData.Add(lineData);
                        }
                    }
                    // 文字
                    if (string.IsNullOrEmpty(cell.Text) == false)
                    {
                        var textData = new CDataMoji();

                        SetDefaultBaseData(textData.baseData);

                        textData.m_startX = drowX + cell.MargenLeft;
                        // Example: drowY = −5, Height = 4 and MargenTop = 1 give a start y of −10,
                        // one unit below the cell's bottom edge.
                        textData.m_startY = drowY - cell.Height + -cell.MargenTop;
                        textData.m_endX = drowX + cell.Width - cell.MargenRight;
                        // Start and end share y, so the text runs horizontally, matching the angle
                        // of 0 set below.
                        textData.m_endY = textData.m_startY;
                        textData.m_nMojiShu = 0;
                        textData.m_dSizeX = cell.Height;
                        textData.m_dSizeY = cell.Height;
                        textData.m_dKankaku = cell.Spacing;
                        textData.m_degKakudo = 0;
                        textData.m_strFontName = "ＭＳ ゴシック";
                        textData.m_string = cell.Text;

                        if (cell.Centering)
                        {
                            // The Shift_JIS byte count is taken as the text width, so a
                            // double-byte character counts 2 units and a single-byte one 1.
                            var b = System.Text.Encoding.GetEncoding("Shift_JIS").GetBytes(textData.m_string);
                            // Half the byte count is taken off the midpoint: start 1, end 21 and
                            // "ABC" (3 bytes) give 1 + 10 − 1 − 0.5 = 9.5, where the integer
                            // division and the 0.5 together make 3/2.
                            textData.m_startX = textData.m_startX + (textData.m_endX - textData.m_startX) / 2.0 - (b.Length / 2) - (b.Length % 2 == 1 ? 0.5 : 0);
                        }

                        contentData.Add(textData);
                    }
                    drowX += cell.Width;
                }
            }

            var objdata = new List<List<object>>();

            if (borderData.Count > 0) objdata.Add(borderData);
            if (contentData.Count > 0) objdata.Add(contentData);

            return objdata;
        }

        /// <summary>
        /// Shared starting attributes for every record; callers override pen style or pen color
        /// afterward, so this must run first on each new record.
        /// </summary>
        private void SetDefaultBaseData(CData baseData)
        {
            baseData.m_lGroup = 1;
            baseData.m_nPenStyle = 1;
            baseData.m_nPenColor = 2;
            baseData.m_nPenWidth = 0;
            baseData.m_nLayer = 0;
            baseData.m_nGLayer = 0;
            baseData.m_sFlg = 0;
        }
    }
}
