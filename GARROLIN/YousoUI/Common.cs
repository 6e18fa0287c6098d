/*
 * Shared static data and helpers for the drawing layer. It holds ARGB colour constants, the
 * default floor table and the table of element kinds. It maps floors and element types to bit
 * values and packs those values into 64-bit draw and select masks. Each field of the mask occupies
 * its own bits: select in bits 60–63, axis in 56–58, floor in 24–35 and element kind in 0–23. The
 * segment builders combine these helpers to tag floor and layer segments. Small geometry, level
 * and unit helpers follow.
 */
using CadDrawControl;
using System;
using System.Collections.Generic;
using System.Linq;

namespace GARROLIN.YousoUI
{
    public partial class Common
    {
        /// <summary>
        /// Colours are ARGB in one uint with alpha in the top byte, as ColorFromUint reads them.
        /// For example, 0xFF_F4_A4_50 gives A 255, R 244, G 164, B 80.
        /// </summary>
        public static uint ColorHARI = 0XFF_FF_00_00;
        public static uint ColorHARI_DODAI = 0XFF_FF_00_00;

        public static uint ColorTAIRYOKUKABE = 0XFF_00_FF_FF;
        public static uint ColorKABE = 0XFF_00_FF_FF;

        public static uint ColorHASHIRA = 0XFF_00_FF_00;
        public static uint ColorTSUKA = 0XFF_00_FF_00;

        public static uint ColorNEDA_DIRECTION = 0XFF_FF_FF_FF;
        public static uint ColorPNEDA = 0XFF_FF_FF_FF;

        public static uint ColorGAISYUU = 0XFF_99_99_00;
        public static uint ColorTGAISYUU = 0XFF_F4_A4_50;

        public static uint ColorSUNPOSEN = 0XFF_40_40_FF;
        public static uint ColorSHARI = 0XFF_00_FF_00;
        public static uint ColorCAD2D = 0XFF_90_90_90;
        public static uint ColorBackFigure = 0XFF_00_FF_FF;

        public static uint Color火打ち = 0Xff_40_40_ff;

        public static uint ColorCenterRigidity = 0XFF_FF_00_00;
        public static uint ColorEccentricity = 0XFF_00_FF_00;
        public static uint ColorPersHashira = 0XFF_00_FF_00;
        public static uint ColorPersToshibashira = 0XFF_00_FF_00;
        public static uint ColorPersMenzai = 0XFF_00_FF_FF;
        public static uint ColorPersSuzitigai = 0XFF_00_FF_FF;
        public static uint ColorPersKabe = 0XFF_FF_7F_50;
        public static uint ColorPersHari = 0XFF_FF_00_FF;
        public static uint ColorPersDodai = 0XFF_C8_BE_00;
        public static uint ColorPersText = 0XFF_00_FF_00;
        public static uint ColorPersSelect = 0XFF_FF_00_FF;
        public static uint ColorPersBackGround = 0XFF_FF_FF_FF;

        public static uint ColorCadText = 0XFF_FF_FF_FF;

        public static uint ColorBUZAIX布基礎 = 0XFF_00_FF_00;
        public static uint ColorBUZAIX偏芯布基礎 = 0XFF_00_FF_00;
        public static uint ColorBUZAIXべた基礎スラブ = 0XFF_00_FF_00;
        public static uint ColorBUZAIXべた基礎梁 = 0XFF_00_FF_00;
        public static uint ColorBUZAIX地中梁短期 = 0XFF_00_FF_00;
        public static uint ColorBUZAIX地中梁長期 = 0XFF_00_FF_00;

        /// <summary>
        /// BelowNo, AboveNo and RoofNo refer to other entries by No, with -1 meaning none. For
        /// example, floor 1 sits above 0, below 2, and has roof entry 11. DispSeq orders the floors
        /// for display, and the entry with No 1001 is the only one with isEnable false.
        /// </summary>
        public static FloorDef[] floorsDefInit = new FloorDef[]
            {
                new FloorDef {Name = "基礎",No = 9,DispSeq = -1,isRoof = false,isPH= false,BelowNo = -1,AboveNo = 0,RoofNo = -1,isEnable = true },
                new FloorDef {Name = "F階(1階床)",No = 0,DispSeq = 0,isRoof = false,isPH= false,BelowNo = 9,AboveNo = 1,RoofNo = -1,isEnable = true },
                new FloorDef {Name = "1階(2階床)",No = 1,DispSeq = 10,isRoof = false,isPH= false,BelowNo = 0,AboveNo = 2,RoofNo = 11,isEnable = true },
                new FloorDef {Name = "2階(3階床)",No = 2,DispSeq = 20,isRoof = false,isPH= false,BelowNo = 1,AboveNo = 3,RoofNo = 12,isEnable = true},
                new FloorDef {Name = "3階屋根",No = 3,DispSeq = 30,isRoof = false,isPH= false,BelowNo = 2,AboveNo = -1,RoofNo = 13,isEnable = true},
                new FloorDef {Name = "PH階",No = 999,DispSeq = 90,isRoof = false,isPH= true,BelowNo = -1,AboveNo = -1,RoofNo = -1,isEnable = true },
                new FloorDef {Name = "1階小屋",No =11,DispSeq = 11,isRoof = true,isPH= false,BelowNo = -1,AboveNo = -1,RoofNo = -1,isEnable = true},
                new FloorDef {Name = "2階小屋",No =12,DispSeq = 21,isRoof = true,isPH= false,BelowNo = -1,AboveNo = -1,RoofNo = -1,isEnable = true},
                new FloorDef {Name = "3階小屋",No =13,DispSeq = 31,isRoof = true,isPH= false,BelowNo = -1,AboveNo = -1,RoofNo = -1,isEnable = true},
                new FloorDef {Name = "CAD背景図",No = 1001,DispSeq = 1001,isRoof = false,isPH= false,BelowNo = -1,AboveNo = -1,RoofNo = -1,isEnable = false}
        };
        /// <summary>
        /// Only Name is set; every other member keeps its default.
        /// </summary>
        public static FloorDef invalidFloor = new FloorDef { Name = "Invalid" };

        /// <summary>
        /// Each entry pairs a display name with the CAD element type and the data type.
        /// LayerSegment passes the third item to GetBitLayer. For べた基礎梁 the third item is the CAD
        /// type itself, which is the type GetBitLayer tests for that kind.
        /// </summary>
        public static (string name, System.Type typeYouso , System.Type typeJdtData )[] YousoTypes =
        {
                ("寸法線", typeof(CadYousoSUNPOSEN) , typeof (JDT.SecSUNPOSEN.Item)),
                ("火打ち", typeof(CadYousoKIZRUN.火打ち) , typeof (JDT.SecKIZRUN.火打ち)),
                ("壁量床外周", typeof(CadYousoTGAISYUU) , typeof (JDT.SecTGAISYUU.Item)),
                ("床面外周", typeof(CadYousoGAISYUU) , typeof (JDT.SecGAISYUU.Item)),
                ("屋根面", typeof(CadYousoPNEDA) , typeof (JDT.SecPNEDA.Item)),
                ("床面", typeof(CadYousoNEDA_DIRECTION) , typeof (JDT.SecNEDA_DIRECTION.Item)),
                ("耐力壁", typeof(CadYousoTAIRYOKU_KABE),typeof(JDT.SecTAIRYOKU_KABE.Item) ),
                ("梁", typeof(CadYousoHARI),typeof(JDT.SecHARI.Item) ),
                ("線荷重", typeof(CadYousoSHARI),typeof(JDT.SecSHARI.Item)),
                ("壁", typeof(CadYousoKABE) , typeof (JDT.SecKABE.Item)),
                ("柱", typeof(CadYousoHASHIRA),typeof(JDT.SecHASHIRA.Item)  ),
                ("束", typeof(CadYousoTSUKA) , typeof (JDT.SecTSUKA.Item)),
                ("布基礎", typeof(CadYousoBUZAIX布基礎) , typeof (JDT.SecKISO_BUZAIX.BUZAIX布基礎)),
                ("偏芯布基礎", typeof(CadYousoBUZAIX偏芯布基礎) , typeof (JDT.SecKISO_BUZAIX.BUZAIX偏芯布基礎)),
                ("べた基礎", typeof(CadYousoBUZAIXべた基礎) , typeof (JDT.SecKISO_BUZAIX.BUZAIXべた基礎)),
                ("べた基礎梁", typeof(CadYousoBUZAIXべた基礎梁) , typeof (CadYousoBUZAIXべた基礎梁)),
                ("地中梁短期", typeof(CadYousoBUZAIX地中梁短期) , typeof (JDT.SecKISO_BUZAIX.BUZAIX地中梁短期)),
                ("地中梁長期", typeof(CadYousoBUZAIX地中梁長期) , typeof (JDT.SecKISO_BUZAIX.BUZAIX地中梁長期))
        };
        /// <summary>
        /// Declared without an initializer, so it stays null until some code assigns it.
        /// </summary>
        public static List<FloorDef> floorsDef;
        /// <summary>
        /// Maps a floor's No to its floor bit. For example, No 999 gives F5. Any No not listed,
        /// such as 1001, gives 0, which sets no floor bit.
        /// </summary>
        public static EBitFloor GetBitFloor(FloorDef iFloor)
        {
            switch (iFloor.No)
            {
                case 0: return EBitFloor.F1;
                case 1: return EBitFloor.F2;
                case 2: return EBitFloor.F3;
                case 3: return EBitFloor.F4;
                case 9: return EBitFloor.BASE;
                case 11: return EBitFloor.R1;
                case 12: return EBitFloor.R2;
                case 13: return EBitFloor.R3;
                case 999: return EBitFloor.F5;
                default: return (EBitFloor)0;
            }
        }
        /// <summary>
        /// Uses exact type equality, so a subclass of a listed type does not match and falls
        /// through to 0. JDT.SecCHARI.Item is mapped here although YousoTypes has no entry for it.
        /// </summary>
        public static EBitYouso GetBitLayer(Type typeYouso)
        {
            if (typeYouso == typeof(JDT.SecTAIRYOKU_KABE.Item)) return EBitYouso.TAIRYOKU_KABE;
            if (typeYouso == typeof(JDT.SecKABE.Item)) return EBitYouso.KABE;
            if (typeYouso == typeof(JDT.SecHASHIRA.Item)) return EBitYouso.HASHIRA;
            if (typeYouso == typeof(JDT.SecTSUKA.Item)) return EBitYouso.TSUKA;
            if (typeYouso == typeof(JDT.SecHARI.Item)) return EBitYouso.HARI;
            if (typeYouso == typeof(JDT.SecNEDA_DIRECTION.Item)) return EBitYouso.NEDA_DIRECTION;
            if (typeYouso == typeof(JDT.SecPNEDA.Item)) return EBitYouso.PNEDA;
            if (typeYouso == typeof(JDT.SecCHARI.Item)) return EBitYouso.CHARI;
            if (typeYouso == typeof(JDT.SecSHARI.Item)) return EBitYouso.SHARI;
            if (typeYouso == typeof(JDT.SecGAISYUU.Item)) return EBitYouso.GAISYUU;
            if (typeYouso == typeof(JDT.SecTGAISYUU.Item)) return EBitYouso.TGAISYUU;
            if (typeYouso == typeof(JDT.SecSUNPOSEN.Item)) return EBitYouso.SUNPOSEN;
            if (typeYouso == typeof(JDT.SecKIZRUN.火打ち)) return EBitYouso.火打ち;
            if (typeYouso == typeof(JDT.SecKISO_BUZAIX.BUZAIX布基礎)) return EBitYouso.BUZAIX布基礎;
            if (typeYouso == typeof(JDT.SecKISO_BUZAIX.BUZAIX偏芯布基礎)) return EBitYouso.BUZAIX偏芯布基礎;
            if (typeYouso == typeof(JDT.SecKISO_BUZAIX.BUZAIXべた基礎)) return EBitYouso.BUZAIXべた基礎;
            if (typeYouso == typeof(JDT.SecKISO_BUZAIX.BUZAIX地中梁短期)) return EBitYouso.BUZAIX地中梁短期;
            if (typeYouso == typeof(JDT.SecKISO_BUZAIX.BUZAIX地中梁長期)) return EBitYouso.BUZAIX地中梁長期;
            if (typeYouso == typeof(CadYousoBUZAIXべた基礎梁)) return EBitYouso.BUZAIXべた基礎梁;
            return (EBitYouso)0;
        }


        /// <summary>
        /// Set replaces the whole select field. Bits of val outside 0xF000_0000_0000_0000 are
        /// dropped, and all other fields of org are kept.
        /// </summary>
        public static ulong BitMaskSet(ulong org, EBitSelect val)
        {
            // For example, org 0x3000_0000_0000_00AB and val 0x8000_0000_0000_0000 give
            // 0x8000_0000_0000_00AB.
            return (org & ~0xF000_0000_0000_0000UL) | ((ulong)val & 0xF000_0000_0000_0000UL);
        }
        /// <summary>
        /// On ORs the field bits of val into org and clears nothing.
        /// </summary>
        public static ulong BitMaskOn(ulong org, EBitSelect val)
        {
            return org | ((ulong)val & 0xF000_0000_0000_0000UL);
        }
        /// <summary>
        /// Off clears only the bits that val has inside the field and leaves every other bit.
        /// </summary>
        public static ulong BitMaskOff(ulong org, EBitSelect val)
        {
            return org & ~((ulong)val & 0xF000_0000_0000_0000UL);
        }

        /// <summary>
        /// Element-kind field: the low 24 bits.
        /// </summary>
        public static ulong BitMaskSet(ulong org, EBitYouso val)
        {
            return (org & ~0x00FF_FFFFUL) | ((ulong)val & 0x00FF_FFFFUL);
        }
        public static ulong BitMaskOn(ulong org, EBitYouso val)
        {
            return org | ((ulong)val & 0x00FF_FFFFUL);
        }
        public static ulong BitMaskOff(ulong org, EBitYouso val)
        {
            return org & ~((ulong)val & 0x00FF_FFFFUL);
        }

        /// <summary>
        /// Floor field: bits 24 to 35. It does not overlap the element-kind field below it or the
        /// axis bits above it.
        /// </summary>
        public static ulong BitMaskSet(ulong org, EBitFloor val)
        {
            return (org & ~0x0F_FF00_0000UL) | ((ulong)val & 0x0F_FF00_0000UL);
        }
        public static ulong BitMaskOn(ulong org, EBitFloor val)
        {
            return org | ((ulong)val & 0x0F_FF00_0000UL);
        }
        public static ulong BitMaskOff(ulong org, EBitFloor val)
        {
            return org & ~((ulong)val & 0x0F_FF00_0000UL);
        }
        /// <summary>
        /// Axis field: bits 56 to 58, just under the select nibble.
        /// </summary>
        public static ulong BitMaskSet(ulong org, EBitAxis val)
        {
            return (org & ~0x0700_0000_0000_0000UL) | ((ulong)val & 0x0700_0000_0000_0000UL);
        }
        public static ulong BitMaskOn(ulong org, EBitAxis val)
        {
            return org | ((ulong)val & 0x0700_0000_0000_0000UL);
        }
        public static ulong BitMaskOff(ulong org, EBitAxis val)
        {
            return org & ~((ulong)val & 0x0700_0000_0000_0000UL);
        }

        /// <summary>
        /// These ref overloads use the same formulas as the returning overloads above but write the
        /// result back into the caller's variable.
        /// </summary>
        public static void BitMaskSet(ref ulong org, EBitSelect val)
        {
            org = (org & ~0xF000_0000_0000_0000UL) | ((ulong)val & 0xF000_0000_0000_0000UL);
        }
        public static void BitMaskOn(ref ulong org, EBitSelect val)
        {
            org = org | ((ulong)val & 0xF000_0000_0000_0000UL);
        }
        public static void BitMaskOff(ref ulong org, EBitSelect val)
        {
            org = org & ~((ulong)val & 0xF000_0000_0000_0000UL);
        }

        public static void BitMaskSet(ref ulong org, EBitYouso val)
        {
            org = (org & ~0x00FF_FFFFUL) | ((ulong)val & 0x00FF_FFFFUL);
        }
        public static void BitMaskOn(ref ulong org, EBitYouso val)
        {
            org = org | ((ulong)val & 0x00FF_FFFFUL);
        }
        public static void BitMaskOff(ref ulong org, EBitYouso val)
        {
            org = org & ~((ulong)val & 0x00FF_FFFFUL);
        }

        public static void BitMaskSet(ref ulong org, EBitFloor val)
        {
            org = (org & ~0x0F_FF00_0000UL) | ((ulong)val & 0x0F_FF00_0000UL);
        }
        public static void BitMaskOn(ref ulong org, EBitFloor val)
        {
            org = org | ((ulong)val & 0x0F_FF00_0000UL);
        }
        public static void BitMaskOff(ref ulong org, EBitFloor val)
        {
            org = org & ~((ulong)val & 0x0F_FF00_0000UL);
        }
        public static void BitMaskSet(ref ulong org, EBitAxis val)
        {
            org = (org & ~0x0700_0000_0000_0000UL) | ((ulong)val & 0x0700_0000_0000_0000UL);
        }
        public static void BitMaskOn(ref ulong org, EBitAxis val)
        {
            org = org | ((ulong)val & 0x0700_0000_0000_0000UL);
        }
        public static void BitMaskOff(ref ulong org, EBitAxis val)
        {
            org = org & ~((ulong)val & 0x0700_0000_0000_0000UL);
        }

        /// <summary>
        /// Both masks are 0xF700_0000_0000_0000, which sets every select and axis bit and no floor
        /// or element-kind bits.
        /// </summary>
        public static CadDrawControl.IDrawItemSegment CreateFigSegment(CadDrawControl.DrawControl1 control, int iID)
        {
            CadDrawControl.IDrawItemSegment ret = control.CreateSegment();
            ret.ID = iID;
            ret.DrawBitMask = 0xF700_0000_0000_0000UL;
            ret.SelectBitMask = 0xF700_0000_0000_0000UL;
            return ret;
        }

        /// <summary>
        /// Unlike FloorSegment and LayerSegment, there is no null check here, so parent must be
        /// non-null.
        /// </summary>
        public static CadDrawControl.IDrawItemSegment CreateFigSegment(CadDrawControl.DrawControl1 control, CadDrawControl.IDrawItemSegment parent, int iID)
        {
            CadDrawControl.IDrawItemSegment ret = CreateFigSegment(control, iID);
            parent.AddItem(ret);
            return ret;
        }

        /// <summary>
        /// Builds a non-selectable segment named after the floor. Its draw and select masks are
        /// 0x7000_0000_0000_0000 with the floor's bits set. A floor that GetBitFloor does not know
        /// gets an empty floor field.
        /// </summary>
        public static CadDrawControl.IDrawItemSegment FloorSegment(CadDrawControl.DrawControl1 control, FloorDef Floor,
            CadDrawControl.IDrawItemSegment segParent)
        {

            EBitFloor bitFloor = GetBitFloor(Floor);

            CadDrawControl.IDrawItemSegment segFloor = control.CreateSegment();
            segFloor.Name = Floor.Name;
            segFloor.DrawBitMask = BitMaskSet(0x7000_0000_0000_0000UL, bitFloor);
            segFloor.SelectBitMask = segFloor.DrawBitMask;
            segFloor.IsSelectable = false;
            // A null parent leaves the segment detached, and it is still returned.
            if (segParent != null)
            {
                segParent.AddItem(segFloor);
            }
            return segFloor;
        }

        public static CadDrawControl.IDrawItemSegment LayerSegment(CadDrawControl.DrawControl1 control,

            (string name, Type typeYouso, Type typeJDTData) Youso, CadDrawControl.IDrawItemSegment segParent)
        {
            // The bit comes from the data type (third item), not from the CAD type (second item).
            EBitYouso iYouso = Common.GetBitLayer(Youso.typeJDTData);
            CadDrawControl.IDrawItemSegment segLayer = control.CreateSegment();
            segLayer.Name = Youso.name;
            segLayer.DrawBitMask = BitMaskSet(0x7000_0000_0000_0000UL, iYouso);
            segLayer.SelectBitMask = BitMaskSet(0x7000_0000_0000_0000UL, iYouso);
            segLayer.IsSelectable = false;


            if (segParent != null)
            {
                segParent.AddItem(segLayer);
            }

            return segLayer;
        }


        /// <summary>
        /// Splits the ARGB uint by shifting: bits 24–31 become alpha, 16–23 red, 8–15 green and 0–7
        /// blue.
        /// </summary>
        public static System.Windows.Media.Color ColorFromUint(uint uiCol)
        {
            byte alpha = (byte)(uiCol >> 24);
            byte red = (byte)((uiCol & 0xff0000) >> 16);
            byte green = (byte)((uiCol & 0xff00) >> 8);
            byte blue = (byte)(uiCol & 0xff);

            return System.Windows.Media.Color.FromArgb(alpha, red, green, blue);
        }

        /// <summary>
        /// Returns the smaller of the two General12 minimum beam depths, cast to float. For
        /// example, 240 and 180 give 180. The floor argument does not affect the result.
        /// </summary>
        public static float 最小梁せい(CadYousoDB yousoDB, FloorDef floor)
        {
            // Starting at float.MaxValue lets the first comparison take the outer value; if both
            // values are at or above it, float.MaxValue is returned.
            float Hmin = float.MaxValue;
            if (yousoDB.jdtData.General12.外周部最小梁せい < Hmin)
            {
                Hmin = (float)yousoDB.jdtData.General12.外周部最小梁せい;
            }
            if (yousoDB.jdtData.General12.内周部最小梁せい < Hmin)
            {
                Hmin = (float)yousoDB.jdtData.General12.内周部最小梁せい;
            }
            return Hmin;
        }

        public static (
            (float x, float y) pMin,
            (float x, float y) pMax
        ) ExpandPoint((float x, float y) P1, (float x, float y) P2, float expand1, float expand2)
        {
            // Both results are measured from P1 along T.VL. Pmin lies expand1 back from P1, and
            // Pmax lies T.L + expand2 forward. P2 enters only through NormalVL.
            var T = Util.NormalVL(P1, P2);
            var Pmin = Util.Add(P1, Util.Mul(T.VL, -expand1));
            var Pmax = Util.Add(P1, Util.Mul(T.VL, T.L + expand2));
            return (Pmin, Pmax);
        }
        /// <summary>
        /// Returns the level of the floor iStep numbers away minus this floor's level. For example,
        /// No 1 with iStep 1 gives level(No 2) − level(No 1). When either floor is absent from
        /// EnumFloor(false), it returns 0.
        /// </summary>
        public static float LevelOffset(CadYousoDB yousoDB, FloorDef floorDef, int iStep)
        {
            float Lev = 0;
            {
                int valFloorNo = floorDef.No + iStep;
                // The PH floor's No is 999, so stepping down from it by number would miss the real
                // floors. Downward steps count from BelowNo instead.
                if (floorDef.isPH && iStep < 0)
                {
                    // With iStep -1 this looks up BelowNo itself, and -2 looks up the floor below
                    // that. A BelowNo of -1 makes the lookup fail, which gives 0.
                    valFloorNo = floorDef.BelowNo + (iStep + 1);
                }
                // The current floor is matched by comparing FloorDef values directly, while the
                // target floor is matched by No.
                var levOld = yousoDB.EnumFloor(false).FirstOrDefault(a => a.floorID == floorDef);
                var levNew = yousoDB.EnumFloor(false).FirstOrDefault(a => a.floorID.No == valFloorNo);

                if (levOld != null && levNew != null)
                {
                    Lev = levNew.Level - levOld.Level;
                }
            }
            return Lev;
        }

        /// <summary>
        /// Converts degrees to radians and narrows to float. For example, 180 gives about
        /// 3.1415927.
        /// </summary>
        public static float ToRadian(double angle)
        {
            return (float)(angle * Math.PI / 180.0);
        }
    }
}
