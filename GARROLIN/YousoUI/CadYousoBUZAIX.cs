/*
 * Wraps a BUZAIX JDT record as a drawable CAD element and keeps a section parameter (DanmenParam)
 * on it, along with the name and number of the matching entry in cadEnv.danmenMaster. The static
 * passes move section data in both directions for three element kinds: CadYousoBUZAIX布基礎 with
 * CNUNO, CadYousoBUZAIXべた基礎 with CSLAB, and CadYousoBUZAIXべた基礎梁 with CBETA. AttachDanmenSection
 * reads section tables from the JDT data into the elements. SetupJDTDanmenSection deduplicates the
 * elements' sections, numbers them, writes them to KisoDANMEN and stores the numbers on the
 * records. The two Reattach passes resync elements with the master, by name or by equality. Shared
 * helpers draw text labels and triangle marks and turn stored rebar codes into display text.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

using xframe;
using CG;

using GARROLIN.JDT;

using CadDrawControl;

using BUZAIX = GARROLIN.JDT.SecKISO_BUZAIX.BUZAIX;
using Common = GARROLIN.JDT.Common;

namespace GARROLIN.YousoUI
{
    /// <summary>
    /// Base drawing element for the foundation member kinds. It adds section data on top of
    /// DrawItemBase's geometry and carries static routines that act on every element of the three
    /// kinds held in a CadYousoDB.
    /// </summary>
    public class CadYousoBUZAIX : DrawItemBase
    {
        /// <summary>
        /// Cast with `as`, so this is null when the underlying JDT item is not a BUZAIX.
        /// GetYousoMinMax checks for that case.
        /// </summary>
        public BUZAIX item => jdtItem as BUZAIX;

        //-----------
        public virtual CadYousoBUZAIXDanmen.ItemBase DanmenParam
        {
            get => DanmenParam_;
            set
            {
                // Change notification fires only when `!=` reports a difference, so assigning an
                // equal parameter again raises no PropertyChanged.
                if (DanmenParam_ != value)
                {
                    DanmenParam_ = value;
                    OnPropertyChanged(nameof(DanmenParam));
                }
            }
        }
        //---------------------
        /// <summary>
        /// 断面名称
        /// </summary>
        public string DanmenName { get; set; } = "";
        /// <summary>
        /// 断面番号
        /// </summary>
        public int DanmenNo { get; set; } = -1;
        /// <summary>
        /// Backing field; it stays null until a clone, Copy source or AttachDanmenSection assigns a
        /// parameter.
        /// </summary>
        private CadYousoBUZAIXDanmen.ItemBase DanmenParam_;

        /// <summary>
        /// Creates a new JDT record through SecKABE.Item.CreateNew in the database's JDT data and
        /// wraps it.
        /// </summary>
        public CadYousoBUZAIX(CadYousoDB cadYousoDB, FloorDef floorDef) : base(cadYousoDB, GARROLIN.JDT.SecKABE.Item.CreateNew(cadYousoDB.jdtData), floorDef) { }
        public CadYousoBUZAIX(CadYousoDB cadYousoDB, JDTFile.ItemBase jdtItem, FloorDef floorDef) : base(cadYousoDB, jdtItem, floorDef) { }
        /// <summary>
        /// Clone constructor; sour must be a CadYousoBUZAIX or the casts throw. The parameter is
        /// duplicated with CreateCopy, so the clone never shares the source's object, and a null
        /// parameter on the source stays null here.
        /// </summary>
        public CadYousoBUZAIX(DrawItemBase sour, FloorDef floorDef, bool fClone) : base(sour, floorDef, fClone)
        {
            DanmenNo = ((CadYousoBUZAIX)sour).DanmenNo;
            DanmenName = ((CadYousoBUZAIX)sour).DanmenName;
            if (((CadYousoBUZAIX)sour).DanmenParam != null)
                this.DanmenParam = ((CadYousoBUZAIX)sour).DanmenParam.CreateCopy();
        }
        /// <summary>
        /// Unlike the clone constructor, this copies into the existing DanmenParam in place instead
        /// of replacing it. This item must therefore already hold a parameter whenever the source
        /// has one.
        /// </summary>
        public override void Copy(XObject sour)
        {
            base.Copy(sour);
            DanmenNo = ((CadYousoBUZAIX)sour).DanmenNo;
            DanmenName = ((CadYousoBUZAIX)sour).DanmenName;
            if (((CadYousoBUZAIX)sour).DanmenParam != null)
                this.DanmenParam.Copy(((CadYousoBUZAIX)sour).DanmenParam);
            // Rebuilds the 2D figure after the values change so the drawing matches the copied
            // data.
            CreateFigure(cadYousoDB.cadEnv.drawControl2D);
        }

        //------------------------------------------
        public static void AttachDanmenSection(CadYousoDB cadYousoDB)
        {
            // Reads the three section tables from the JDT data and gives each element the section
            // whose No equals its type number on the record. The element's master number and name
            // come from the first master entry that ExactEquals the section, or failing that from
            // the first that Equals it. For example, a record with 布基礎タイプNo 1003 gets a CNUNO
            // built from the JDT section numbered 1003.
            var jdtNunos = CadYousoBUZAIXDanmen.CNUNO.LoadByJDT(cadYousoDB.jdtData);
            {
                var jdtYousos = cadYousoDB.EnumYousoAll(typeof(CadYousoBUZAIX布基礎)).Select(a => a.Item2).OfType<CadYousoBUZAIX布基礎>();

                foreach (var item in jdtYousos)
                {
                    // Resets first, so an element with no JDT section, or no master match, ends
                    // with name "" and number -1. When no section matches, DanmenParam is left as
                    // it was.
                    item.DanmenName = "";
                    item.DanmenNo = -1;
                    var danmen = jdtNunos.FirstOrDefault(a => a.No == item.item.布基礎タイプNo);
                    if (danmen != null)
                    {
                        item.DanmenParam = new CadYousoBUZAIXDanmen.CNUNO(danmen);
                        // Trying ExactEquals first means an exact master entry wins over an
                        // earlier entry that is only Equals to the section.
                        var danmenM = cadYousoDB.cadEnv.danmenMaster.NUNOs.FirstOrDefault(a => a.ExactEquals(danmen));
                        if (danmenM == null)
                        {
                            danmenM = cadYousoDB.cadEnv.danmenMaster.NUNOs.FirstOrDefault(a => a.Equals(danmen));
                        }
                        if (danmenM != null)
                        {
                            item.DanmenNo = danmenM.No;
                            item.DanmenName = danmenM.Name;
                        }
                    }
                }
            }
            {
                // Same pass for slab elements: CSLAB sections are matched by スラブタイプNo against the
                // SLABs master list.
                var jdtSlabs = CadYousoBUZAIXDanmen.CSLAB.LoadByJDT(cadYousoDB.jdtData);
                var jdtYousos = cadYousoDB.EnumYousoAll(typeof(CadYousoBUZAIXべた基礎)).Select(a => a.Item2).OfType<CadYousoBUZAIXべた基礎>();

                foreach (var item in jdtYousos)
                {
                    item.DanmenName = "";
                    item.DanmenNo = -1;
                    var danmen = jdtSlabs.FirstOrDefault(a => a.No == item.item.スラブタイプNo);
                    if (danmen != null)
                    {
                        item.DanmenParam = new CadYousoBUZAIXDanmen.CSLAB(danmen);
                        var danmenM = cadYousoDB.cadEnv.danmenMaster.SLABs.FirstOrDefault(a => a.ExactEquals(danmen));
                        if (danmenM == null)
                        {
                            danmenM = cadYousoDB.cadEnv.danmenMaster.SLABs.FirstOrDefault(a => a.Equals(danmen));
                        }
                        if (danmenM != null)
                        {
                            item.DanmenNo = danmenM.No;
                            item.DanmenName = danmenM.Name;
                        }
                    }
                }
            }
            {
                // Same pass for べた基礎梁 elements: CBETA sections are matched by べた基礎タイプNo against
                // the BETAs master list.
                var jdtBetas = CadYousoBUZAIXDanmen.CBETA.LoadByJDT(cadYousoDB.jdtData);
                var jdtYousos = cadYousoDB.EnumYousoAll(typeof(CadYousoBUZAIXべた基礎梁)).Select(a => a.Item2).OfType<CadYousoBUZAIXべた基礎梁>();

                foreach (var item in jdtYousos)
                {
                    item.DanmenName = "";
                    item.DanmenNo = -1;
                    var danmen = jdtBetas.FirstOrDefault(a => a.No == item.item.べた基礎タイプNo);
                    if (danmen != null)
                    {
                        item.DanmenParam = new CadYousoBUZAIXDanmen.CBETA(danmen);
                        var danmenM = cadYousoDB.cadEnv.danmenMaster.BETAs.FirstOrDefault(a => a.ExactEquals(danmen));
                        if (danmenM == null)
                        {
                            danmenM = cadYousoDB.cadEnv.danmenMaster.BETAs.FirstOrDefault(a => a.Equals(danmen));
                        }
                        if (danmenM != null)
                        {
                            item.DanmenNo = danmenM.No;
                            item.DanmenName = danmenM.Name;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Inverse of AttachDanmenSection: collects the distinct sections used by the elements,
        /// numbers and names them, writes them to KisoDANMEN, then stores each element's section
        /// number on its JDT record.
        /// </summary>
        public static void SetupJDTDanmenSection(CadYousoDB cadYousoDB)
        {
            //-----------------------
            int noCnt = 0;
            // Pre-increment makes the first CNUNO number 1001. Slabs start at 2001 and beams at
            // 3001, so the kinds keep separate ranges only while each has at most 999 distinct
            // sections.
            noCnt = 1000;
            //-----------------------
            var yousos = cadYousoDB.EnumYousoAll(typeof(CadYousoBUZAIX布基礎)).Select(a => a.Item2).OfType<CadYousoBUZAIX>();
            {
                // Distinct groups elements by the parameters' own equality. Each distinct
                // parameter is copied into a new CNUNO, so setting No and Name below never touches
                // the elements' objects. Every parameter of these elements must be a CNUNO for the
                // cast.
                var jdtDanmens = yousos.Select(a => a.DanmenParam).Distinct().Select(a => new CadYousoBUZAIXDanmen.CNUNO((CadYousoBUZAIXDanmen.CNUNO)a)).ToList();
                int Cnt = 0;
                foreach (var dan in jdtDanmens)
                {
                    // Numbers follow the order in which distinct sections first appear in the
                    // enumeration.
                    dan.No = ++noCnt;
                    // A section equal to a master entry takes that entry's name. Otherwise a name
                    // is generated from a counter that counts only unmatched sections. For
                    // example, with three sections where only the second matches master "X", the
                    // names are 布基礎タイプ-1, X and 布基礎タイプ-2.
                    var danmenM = cadYousoDB.cadEnv.danmenMaster.NUNOs.FirstOrDefault(a => (CadYousoBUZAIXDanmen.ItemBase)a == dan);
                    if (danmenM == null)
                    {
                        // This throwaway CNUNO only carries the generated name; it is never added
                        // to the master.
                        danmenM = new CadYousoBUZAIXDanmen.CNUNO();
                        danmenM.Name = string.Format("布基礎タイプ-{0}", ++Cnt);
                    }
                    dan.Name = danmenM.Name;
                }
                // The numbered list is written to the JDT data before the numbers are copied back
                // to the records.
                CadYousoBUZAIXDanmen.CNUNO.SaveToJDT(cadYousoDB.jdtData, cadYousoDB.jdtData.KisoDANMEN, jdtDanmens);
                foreach (var item in yousos.OfType<CadYousoBUZAIX布基礎>())
                {
                    // Each element finds its numbered copy with Equals, the same relation Distinct
                    // used to group them, and records that copy's No.
                    var dan = jdtDanmens.FirstOrDefault(a => a.Equals(item.DanmenParam));
                    item.item.布基礎タイプNo = dan.No;
                }
            }
            //-----------------------
            noCnt = 2000;
            {
                // Slab sections are numbered from 2001 with their own name counter, so their
                // generated names restart at 1.
                int Cnt = 0;
                {
                    var jdtSlabs = cadYousoDB.EnumYousoAll(typeof(CadYousoBUZAIXべた基礎)).Select(a => a.Item2).OfType<CadYousoBUZAIX>();
                    {
                        // Each distinct slab parameter is copied into a new CSLAB, and every slab
                        // element's parameter must be a CSLAB for the cast.
                        var dans1 = jdtSlabs.Select(a => a.DanmenParam).Distinct().Select(a => new CadYousoBUZAIXDanmen.CSLAB((CadYousoBUZAIXDanmen.CSLAB)a)).ToList();
                        foreach (var dan in dans1)
                        {
                            dan.No = ++noCnt;
                            // Master SLABs entries supply the name when equal; otherwise the name
                            // is べた基礎(スラブ)タイプ-n.
                            var danmenM = cadYousoDB.cadEnv.danmenMaster.SLABs.FirstOrDefault(a => (CadYousoBUZAIXDanmen.ItemBase)a == dan);
                            if (danmenM == null)
                            {
                                danmenM = new CadYousoBUZAIXDanmen.CSLAB();
                                danmenM.Name = string.Format("べた基礎(スラブ)タイプ-{0}", ++Cnt);
                            }
                            dan.Name = danmenM.Name;
                        }
                        // Slab sections go into the same KisoDANMEN section as the CNUNO list.
                        CadYousoBUZAIXDanmen.CSLAB.SaveToJDT(cadYousoDB.jdtData, cadYousoDB.jdtData.KisoDANMEN, dans1);
                        //-------------------
                        foreach (var item in jdtSlabs.OfType<CadYousoBUZAIXべた基礎>())
                        {
                            // Writes the matched copy's number into each slab record's スラブタイプNo.
                            var dan = dans1.FirstOrDefault(a => a.Equals(item.DanmenParam));
                            item.item.スラブタイプNo = dan.No;
                        }
                    }
                }
                //----------------
                noCnt = 3000;
                {
                    // Separate counter, so generated beam names start again at 1.
                    int Cnt2 = 0;
                    {
                        var jdtBetas = cadYousoDB.EnumYousoAll(typeof(CadYousoBUZAIXべた基礎梁)).Select(a => a.Item2).OfType<CadYousoBUZAIXべた基礎梁>();
                        {
                            // Each distinct beam parameter is copied into a new CBETA, and the
                            // casts require every parameter to be a CBETA.
                            var dans1 = jdtBetas.Select(a => a.DanmenParam).Distinct().Select(a => new CadYousoBUZAIXDanmen.CBETA((CadYousoBUZAIXDanmen.CBETA)a)).ToList();
                            foreach (var dan in dans1)
                            {
                                dan.No = ++noCnt;
                                // Master BETAs entries supply the name when equal; otherwise the
                                // name is べた基礎(梁)タイプ-n.
                                var danmenM = cadYousoDB.cadEnv.danmenMaster.BETAs.FirstOrDefault(a => (CadYousoBUZAIXDanmen.ItemBase)a == dan);
                                if (danmenM == null)
                                {
                                    danmenM = new CadYousoBUZAIXDanmen.CBETA();
                                    danmenM.Name = string.Format("べた基礎(梁)タイプ-{0}", ++Cnt2);
                                }
                                dan.Name = danmenM.Name;
                            }
                            // Beam sections are also appended through KisoDANMEN.
                            CadYousoBUZAIXDanmen.CBETA.SaveToJDT(cadYousoDB.jdtData, cadYousoDB.jdtData.KisoDANMEN, dans1);
                            //-------------------
                            foreach (var item in jdtBetas)
                            {
                                // Stores the matched copy's number into each beam record's
                                // べた基礎タイプNo.
                                var dan = dans1.FirstOrDefault(a => a.Equals(item.DanmenParam));
                                item.item.べた基礎タイプNo = dan.No;
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Refreshes each element's parameter values from the master entry whose Name equals the
        /// element's DanmenName, copying in place. Elements whose name is not in the master keep
        /// their values. With duplicate names, the first master entry wins. A matched element must
        /// already have a non-null DanmenParam.
        /// </summary>
        public static void ReattachDanmenParam(CadYousoDB cadYousoDB)
        {
            {
                var yousos = cadYousoDB.EnumYousoAll(typeof(CadYousoBUZAIX布基礎)).Select(a => a.Item2).OfType<CadYousoBUZAIX>();
                foreach (var dan in yousos)
                {
                    // Matching here is by name only, so edits to a named master entry reach every
                    // element carrying that name.
                    var danM = cadYousoDB.cadEnv.danmenMaster.NUNOs.FirstOrDefault(a => a.Name == dan.DanmenName);
                    if (danM != null)
                    {
                        dan.DanmenParam.Copy(danM);
                    }
                }
            }
            {
                var yousos = cadYousoDB.EnumYousoAll(typeof(CadYousoBUZAIXべた基礎)).Select(a => a.Item2).OfType<CadYousoBUZAIX>();
                foreach (var dan in yousos)
                {
                    // Same name-based refresh for slab elements against SLABs.
                    var danM = cadYousoDB.cadEnv.danmenMaster.SLABs.FirstOrDefault(a => a.Name == dan.DanmenName);
                    if (danM != null)
                    {
                        dan.DanmenParam.Copy(danM);
                    }
                }
            }
            {
                var yousos = cadYousoDB.EnumYousoAll(typeof(CadYousoBUZAIXべた基礎梁)).Select(a => a.Item2).OfType<CadYousoBUZAIXべた基礎梁>();
                foreach(var dan in yousos)
                {
                    // Same name-based refresh for beam elements against BETAs.
                    var danM = cadYousoDB.cadEnv.danmenMaster.BETAs.FirstOrDefault(a => a.Name == dan.DanmenName);
                    if (danM != null)
                    {
                        dan.DanmenParam.Copy(danM);
                    }
                }
            }
        }
        /// <summary>
        /// The opposite of ReattachDanmenParam: finds the master entry equal to each element's
        /// parameter and takes its No and Name. Elements with no equal entry get -1 and "".
        /// </summary>
        public static void ReattachDanmenName(CadYousoDB cadYousoDB)
        {
            {
                var yousos = cadYousoDB.EnumYousoAll(typeof(CadYousoBUZAIX布基礎)).Select(a => a.Item2).OfType<CadYousoBUZAIX>();
                foreach (var item in yousos)
                {
                    // Compares through ItemBase's == operator after the cast, the same comparison
                    // SetupJDTDanmenSection uses against the master.
                    var danM = cadYousoDB.cadEnv.danmenMaster.NUNOs.FirstOrDefault(a => (CadYousoBUZAIXDanmen.ItemBase)a == item.DanmenParam);
                    if (danM == null)
                    {
                        // A placeholder carrying -1 and "", so the assignments below need no
                        // separate branch.
                        danM = new CadYousoBUZAIXDanmen.CNUNO();
                        danM.No = -1;
                        danM.Name = "";
                    }
                    item.DanmenNo = danM.No;
                    item.DanmenName = danM.Name;
                }
            }
            {
                var yousos = cadYousoDB.EnumYousoAll(typeof(CadYousoBUZAIXべた基礎)).Select(a => a.Item2).OfType<CadYousoBUZAIX>();
                foreach (var item in yousos)
                {
                    // Same equality lookup for slab elements against SLABs.
                    var danM = cadYousoDB.cadEnv.danmenMaster.SLABs.FirstOrDefault(a => (CadYousoBUZAIXDanmen.ItemBase)a == item.DanmenParam);
                    if (danM == null)
                    {
                        danM = new CadYousoBUZAIXDanmen.CSLAB();
                        danM.No = -1;
                        danM.Name = "";
                    }
                    item.DanmenNo = danM.No;
                    item.DanmenName = danM.Name;
                }
            }
            {
                var yousos = cadYousoDB.EnumYousoAll(typeof(CadYousoBUZAIXべた基礎梁)).Select(a => a.Item2).OfType<CadYousoBUZAIXべた基礎梁>();
                foreach (var item in yousos)
                {
                    // Same equality lookup for beam elements against BETAs.
                    var danM = cadYousoDB.cadEnv.danmenMaster.BETAs.FirstOrDefault(a => (CadYousoBUZAIXDanmen.ItemBase)a == item.DanmenParam);
                    if (danM == null)
                    {
                        danM = new CadYousoBUZAIXDanmen.CBETA();
                        danM.No = -1;
                        danM.Name = "";
                    }
                    item.DanmenNo = danM.No;
                    item.DanmenName = danM.Name;
                }
            }
        }
        /// <summary>
        /// These elements are valid only on a floor whose is基礎 flag is true; a null floor is
        /// invalid.
        /// </summary>
        public override bool IsValid(FloorDef floor)
        {
            if (floor == null)
                return false;
            if (floor.is基礎 == false)
                return false;
            return true;
        }
        public override bool Adjust(FloorDef iFloor)
        {
            // Short-circuit evaluation means PointAdjust runs only after base.Adjust succeeds, and
            // both must succeed.
            if (base.Adjust(iFloor) && PointAdjust())
                return true;
            return false;
        }
        public override bool IsValidPosition(FloorDef iFloor)
        {
            // Adds no check of its own; the result is exactly the base class's.
            if (base.IsValidPosition(iFloor))
                return true;
            return false;
        }
        public override (V2D min, V2D max) GetYousoMinMax()
        {
            // With no record or no points, this returns an inverted box with min at float.MaxValue
            // and max at float.MinValue.
            if ((item == null) || item.Pos.Any() == false)
                return (new V2D(float.MaxValue, float.MaxValue), new V2D(float.MinValue, float.MinValue));

            float xMin = float.MaxValue;
            float yMin = float.MaxValue;
            // Negating float.MaxValue gives float.MinValue, so the loop starts from the same
            // inverted box as the empty case.
            float xMax = -xMin;
            float yMax = -yMin;
            foreach (var item1 in item.Pos)
            {
                // Converts each point's grid position to real coordinates, honouring the
                // fixed-dimension mode. For example, real points (0,0) and (3,2) give min (0,0)
                // and max (3,2).
                var new1 = GRID.GetReal(item1.GetGridPos(), cadYousoDB.cadEnv.IsDimMode固定);
                if (new1.Item1 < xMin)
                    xMin = new1.Item1;
                if (new1.Item2 < yMin)
                    yMin = new1.Item2;
                if (new1.Item1 > xMax)
                    xMax = new1.Item1;
                if (new1.Item2 > yMax)
                    yMax = new1.Item2;
            }
            return (new V2D(xMin, yMin), new V2D(xMax, yMax));
        }
        //------------------------------------------
        internal static void Create2PAttr(CadYousoDB cadYousoDB, DrawControl1 control, object value, IDrawItemSegment segAttr, int ID, EBitAttr eAttr, string strFmt,
            (float, float) pos1, ((float, float), float)? vl)
        {
            // Adds one text label to segAttr for a value. A null value or empty string adds
            // nothing and leaves the segment untouched.
            if (value == null)
                return;
            if (value is string)
                if (string.IsNullOrEmpty((string)value))
                    return;


            // The segment is set to opaque white and made selectable before the text is attached.
            segAttr.ARGB = 0xFFFFFFFF;
            segAttr.IsSelectable = true;
            var text = control.CreateText();
            segAttr.AddItem(text);
            text.ID = 1;
            // The attribute flags become the text's draw bit mask, which decides under which
            // display attributes the label is drawn.
            text.DrawBitMaskText = (ulong)eAttr;
            text.HeightType = ESizeType.Pixel;
            // Height is in pixels, from the environment's CAD text size, so the label keeps its
            // screen size.
            text.Height = cadYousoDB.cadEnv.TextSizeCad;
            text.ARGB = Common.ColorCadText;
            // When vl is given, the text is rotated to the angle of vl's direction vector (Item1).
            if (vl.HasValue)
                text.AngleRad = (float)Util.AngleRad(vl.Value.Item1);
            text.hAlignment = HAlignment.Center;
            text.vAlignment = VAlignment.Bottom;
            // Only double values use strFmt; for example, "{0:F2}" with 3.14159 gives "3.14".
            // Integers and other types fall back to ToString.
            if (value is string)
                text.Text = (string)value;
            else if (value is double)
                text.Text = (strFmt != null) ? string.Format(strFmt, (double)value) : value.ToString();
            else
                text.Text = value.ToString();
            // With vl, the label is placed at local offset (length × 0.5, 0) from pos1 along the
            // direction; a length of 10 gives local (5, 0). Without vl, it sits at pos1.
            if (vl.HasValue)
                text.P = Util.LocalToGlobal(pos1, vl.Value.Item1, (vl.Value.Item2 * 0.5f, 0));
            else
                text.P = pos1;
            if (vl.HasValue)
                text.PixelLever = vl.Value.Item1;
            // A fixed 6-pixel offset in screen units, applied after placement.
            text.PixelOffset = (0, 6);
        }
        internal static void Create2PAttr(CadYousoDB cadYousoDB, DrawControl1 control, object objBody, IDrawItemSegment segAttr, int ID, EBitAttr eAttr,
            string propertyName, string strFmt,
            (float, float) pos1, ((float, float), float)? vl)
        {
            // Reads the named public property through reflection and labels its value. A null
            // object or a missing property adds no label.
            if (objBody == null) return;
            var property = objBody.GetType().GetProperty(propertyName);
            if (property == null) return;
            Create2PAttr(cadYousoDB, control, property.GetValue(objBody), segAttr, ID, eAttr, strFmt, pos1, vl);
        }
        /// <summary>
        /// Instance form that supplies this element's cadYousoDB. With vl left null, the label is
        /// unrotated at pos1.
        /// </summary>
        internal void Create2PAttr(DrawControl1 control, object value, IDrawItemSegment segAttr, int ID, EBitAttr eAttr, string strFmt,
            (float, float) pos1, ((float, float), float)? vl = null)
        {
            CadYousoBUZAIX.Create2PAttr(cadYousoDB, control, value, segAttr, ID, eAttr, strFmt, pos1, vl);
        }
        /// <summary>
        /// Instance reflection form; it behaves like the static one but routes through the instance
        /// overload above.
        /// </summary>
        internal void Create2PAttr(DrawControl1 control, object objBody, IDrawItemSegment segAttr, int ID, EBitAttr eAttr,
            string propertyName, string strFmt,
            (float, float) pos1, ((float, float), float)? vl = null)
        {
            if (objBody == null) return;
            var property = objBody.GetType().GetProperty(propertyName);
            if (property == null) return;
            Create2PAttr(control, property.GetValue(objBody), segAttr, ID, eAttr, strFmt, pos1, vl);
        }
        /// <summary>
        /// A null code gives "". Otherwise the label comes from Choices主筋; for example, 216 gives
        /// "2-D16".
        /// </summary>
        public static string Get主筋Text(int? 主筋)
        {
            return CadYousoBUZAIX.GetChoiceValueText(Choices主筋, 主筋);
        }
        public static string Get主筋Text(int 主筋)
        {
            // FirstOrDefault on value tuples yields (0, null) when nothing matches, and that pair
            // is treated as not found. Code 0 still returns "" because its own label is empty, and
            // 999 also gives "".
            var obj = Choices主筋.FirstOrDefault(a => a.表示値 == 主筋);
            if (obj.表示値 == default(int) && obj.表示 == default(string))
                return "";
            else
                return obj.表示;
        }
        /// <summary>
        /// Looks up a stirrup code in ChoicesST; null gives "".
        /// </summary>
        public static string GetSTText(int? ST)
        {
            return CadYousoBUZAIX.GetChoiceValueText(ChoicesST, ST);
        }
        public static string GetChoiceValueText(IEnumerable<(int 実値, string 表示)> lstValue, int? iValue)
        {
            if (iValue == null) return "";
            var obj = lstValue.FirstOrDefault(a => a.実値 == iValue.Value);
            // The not-found test needs both parts to be default, so a real entry with code 0 still
            // counts as found. In ChoicesST, code 0 returns "-" because its label is not null.
            if (obj.実値 == default(int) && obj.表示 == default(string))
                return "";
            else
                return obj.表示;
        }
        /// <summary>
        /// Tuple is a reference type, so a failed lookup yields null and returns "".
        /// </summary>
        public static string GetChoiceValueText(IEnumerable<Tuple<int, string>> lstValue, int? iValue)
        {
            if (iValue == null) return "";
            var obj = lstValue.FirstOrDefault(a => a.Item1 == iValue.Value);
            if (obj != null)
                return obj.Item2;
            return "";
        }
        /// <summary>
        /// Draws a triangle as three lines whose shape comes only from pixel offsets around one
        /// anchor, oriented by PixelLever v. For example, rCenterHanare 10, rHeight 4 and iDir 1
        /// give an apex at (0,14) and base corners at (-4,6) and (4,6). An iDir of -1 mirrors this
        /// to an apex at (0,-14) with the base at -6.
        /// </summary>
        public static void DrawTriangle(DrawControl1 control, IDrawItemSegment segFig,
            (float, float) pos1, (float, float) v, float length, float rCenterHanare,float rHeight, int iDir = 1)
        {
            var p1Off = (rCenterHanare + rHeight) * iDir;
            var p2Off = (rCenterHanare - rHeight) * iDir;
            var p3Off = rHeight * 1.0f;

            // The anchor moves length units along v from pos1 before any line is made.
            pos1 = (pos1.Item1 + v.Item1 * length, pos1.Item2 + v.Item2 * length);

            var line = control.CreateLine();
            segFig.AddItem(line);
            line.IsSelectable = true;
            // P1 and P2 are the same point, so each line's extent comes only from its two pixel
            // offsets.
            line.P1 = pos1;
            line.P2 = pos1;
            line.PixelLever = v;
            line.PixelOffset1 = (0, p1Off);
            line.PixelOffset2 = (-p3Off, p2Off);

            // Second side, from the apex to the other base corner.
            line = control.CreateLine();
            segFig.AddItem(line);
            line.IsSelectable = true;
            line.P1 = pos1;
            line.P2 = pos1;
            line.PixelLever = v;
            line.PixelOffset1 = (0, p1Off);
            line.PixelOffset2 = (p3Off, p2Off);

            // Base edge, joining the two base corners.
            line = control.CreateLine();
            segFig.AddItem(line);
            line.IsSelectable = true;
            line.P1 = pos1;
            line.P2 = pos1;
            line.PixelLever = v;
            line.PixelOffset1 = (-p3Off, p2Off);
            line.PixelOffset2 = (p3Off, p2Off);
        }

        /// <summary>
        /// Maps stored main-bar codes to display labels. Code 0 maps to an empty label, so it shows
        /// blank, like an unknown code.
        /// </summary>
        public static List<(int 表示値, string 表示)> Choices主筋 = new List<(int, string)>()
        {
            (0, ""),
            (113, "1-D13"),
            (213, "2-D13"),
            (313, "3-D13"),
            (413, "4-D13"),
            (513, "5-D13"),
            (613, "6-D13"),
            (116, "1-D16"),
            (216, "2-D16"),
            (316, "3-D16"),
            (416, "4-D16"),
            (516, "5-D16"),
            (616, "6-D16"),
            (716, "7-D16"),
            (816, "8-D16"),
            (119, "1-D19"),
            (219, "2-D19"),
            (319, "3-D19"),
            (419, "4-D19"),
            (519, "5-D19"),
            (619, "6-D19"),
            (11316, "D13+D16"),
            (11319, "D13+D19"),
            (11619, "D16+D19")
        };
        /// <summary>
        /// Maps codes 0 to 3 to bar labels in the same (code, label) tuple shape.
        /// </summary>
        public static List<(int 表示値, string 表示)> Choices配筋 = new List<(int, string)>()
        {
            (0,"D10"),(1,"D13"),(2,"D10・D13"),(3,"D16")
        };
        /// <summary>
        /// Read by GetSTText. Code 0 maps to "-"; the codes are unique, so the order of entries
        /// does not affect lookups.
        /// </summary>
        public static List<(int 実値, string 表示)> ChoicesST = new List<(int, string)>()
        {
            (10100,"D10@100" ), (10150,"D10@150" )
            ,(10200,"D10@200" ), (10250,"D10@250" )
            ,(10300,"D10@300" )
            ,(13100,"D13@100" ), (13150,"D13@150" )
            ,(13200,"D13@200" ), (13250,"D13@250" )
            ,(13300,"D13@300" )
            ,(0,"-" )
        };
    }
}
