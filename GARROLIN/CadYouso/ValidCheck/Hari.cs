/*
 * Each class here checks whether a proposed two-point segment can be placed on a floor, given the
 * elements already stored in cadYousoDB. Each IsValidPoint starts from a ValidCheckResult marked
 * invalid and returns it at the first rejection test that fires, so the order of the tests decides
 * which rule rejects a segment. The HARI classes run several stages: a plain geometric crossing
 * test, interference tests against HASHIRA or TSUKA, interference tests against KABE,
 * TAIRYOKU_KABE and HARI, and finally overlap tests. Only on success do they set IsValid and call
 * Reverse on ret.Pos when isReversed is set. SHARI, GAISYUU, TGAISYUU and SUNPOSEN reject only an
 * overlap with an element of their own type, and they never reverse.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Media.TextFormatting;
using static GARROLIN.JDT.JDTFile;

namespace GARROLIN.CadYouso.ValidCheck
{
    /// <summary>
    /// 上に乗る壁と柱の関係
    /// 梁や壁の上に乗る場合はEPのみ
    /// 一方の端がMP3点以上の場合は、もう一方の端は下地との関係のみしかありえない。
    /// 一方の端がEPの場合は、もう一方の端は下地との関係かEP
    ///                                         あるいはMP3点以上
    /// 
    /// その他のケースとしては
    /// 
    /// 下地との関係、柱との関係、梁・壁との関係である
    /// 
    /// 下地との関係
    /// 　一端が下地とMP3点以下で接してある場合は他端はMP3点以上とはならない
    /// </summary>

    public class HARI片持ち
    {
        /// <summary>
        /// Pos_ must hold at least two points, because only indexes 0 and 1 are read. Every early
        /// return hands back the result unchanged, so IsValid stays false and Pos is not reversed.
        /// </summary>
        public static ValidCheckResult IsValidPoint(YousoUI.CadYousoDB cadYousoDB, YousoUI.FloorDef floor, IList<GARROLIN.JDT.JDTFile.ItemBase.Position> Pos_, bool isReversed)
        {

            var ret = new ValidCheckResult(false, Pos_, isReversed);

            // Diagonal walls and HARI are judged only by a simple geometric crossing, not by the
            // interference classification used further down. Any crossing with them rejects the
            // segment at once.
            if (cadYousoDB.EnumYouso(floor, typeof(YousoUI.CadYousoTAIRYOKU_KABE))
                .Concat(cadYousoDB.EnumYouso(floor, typeof(YousoUI.CadYousoKABE)))
                .Concat(cadYousoDB.EnumYouso(floor, typeof(YousoUI.CadYousoHARI)))
                .Where(a => ItemBase.Position.Is斜め(a.Positions[0], a.Positions[1]))
                .Where(a => Common.IsGeomSimpleCrossing(ret.Pos[0], ret.Pos[1], a.Positions[0], a.Positions[1])).Any()
                )
            {
                return ret;
            }

            //交差判定＋例外判定
            if (Common.EnumInterference(cadYousoDB, ret.Pos[0], ret.Pos[1]
                    , cadYousoDB.EnumYouso(floor, typeof(YousoUI.CadYousoHASHIRA)))
                .Where(e => Common.IsTouchMPEP(e.Item4))
                .Any()
                )
            {
                return ret;
            }

            //下地と柱以外の交差判定
            var col = Common.EnumInterference(cadYousoDB, floor, ret.Pos[0], ret.Pos[1]
                , new List<Type>() { typeof(YousoUI.CadYousoTAIRYOKU_KABE), 
                                     typeof(YousoUI.CadYousoKABE),
                                     typeof(YousoUI.CadYousoHARI) });
            // Item2 is the touched element, and Item4 and Item5 are the pair of interference kinds
            // reported for each hit. col2 is a deferred Where, so its filter runs again for each
            // Any() below.
            var col2 = col.Where(e => Common.IsTouch(e.Item4, e.Item5));

            //交差判定＋例外判定
            if (col2.Where(e => Common.IsCross(e.Item4, e.Item5)).Any())
            {
                return ret;
            }
            
            //梁等					
            //交差判定以外の例外判定
            if (col2.Where(a => !Common.Is一般梁(a.Item2)).Where(e => e.Item4 == Common.EInterferenceType.EP && e.Item5 == Common.EInterferenceType.MP).Any() )
            {
                return ret;
            }

            //はね出しか片持ちのはりに対するEP-MP3点以上で接してあったらNG
            if (col2.Where(a => Common.Isはね出しOr片持ち(a.Item2)).Where(e => e.Item4 == Common.EInterferenceType.EP && Common.IsTouchMPEP(e.Item5)).Any())
            {
                return ret;
            }

            //はね出しか片持ちのはりに対するMP3点以上-EP以外で接してあったらNG
            if (col2.Where(a => Common.Isはね出しOr片持ち(a.Item2)).Where(e => Common.IsTouchMPEP(e.Item4) && e.Item5 == Common.EInterferenceType.EP).Any())
            {
                return ret; 
            }
            

            //壁
            var col0_ = cadYousoDB.EnumYouso(floor, new List<Type>() { typeof(YousoUI.CadYousoTAIRYOKU_KABE), typeof(YousoUI.CadYousoKABE) });
            var col1_ = cadYousoDB.EnumYouso(floor, typeof(YousoUI.CadYousoHARI));
            //交差判定
            if (col0_.Where(a => Common.IsOverLap(ret.Pos, a.Positions)).Any())
            {
                return ret;
            }

            //交差判定以外
            if (col1_.Where(a => Common.IsOverLap(ret.Pos, a.Positions)).Any())
            {
                return ret;
            }

            //両端MP3点以上以外が下地に接している場合
            if (col0_.Where(a => Common.IsTouchTail(a.Positions, ret.Pos)).Any())
            {
                return ret;
            }

            //両端MP3点以上以外が下地に接している場合
            if (col1_.Where(a => Common.IsTouchTail(a.Positions, ret.Pos)).Any())
            {
                return ret;
            }

            //1本線で下地はりと一方が片持ち-はり
            //別々なら良いが単独の場合は空間ができてしまうのでそれは認めない
            if (col1_.Where(a => Common.Isはね出しOr片持ち(a)).Where(a => Common.IsTouchTail(ret.Pos, a.Positions)).Any() )
            {
                return ret;
            }


            // This line is reached only when every rejection test above found no hit.
            ret.IsValid = true;

            // Reverse is called only on the valid path, so a rejected result never has its points
            // touched.
            if (ret.isReversed)
            {
                ret.Pos.Reverse();
            }
            return ret;
        }
    }

    /// <summary>
    /// The structure matches HARI片持ち, but the first stage also includes TSUKA and rejects any kind
    /// of touch, not only MP-EP touches.
    /// </summary>
    public class HARI土台
    {
        public static ValidCheckResult IsValidPoint(YousoUI.CadYousoDB cadYousoDB, YousoUI.FloorDef floor, IList<GARROLIN.JDT.JDTFile.ItemBase.Position> Pos, bool isReversed)
        {

            var ret = new ValidCheckResult(false, Pos, isReversed);

            var col = Common.EnumInterference(cadYousoDB, Pos[0], Pos[1], cadYousoDB.EnumYouso(floor, new List<Type>() { typeof(YousoUI.CadYousoTSUKA), typeof(YousoUI.CadYousoHASHIRA) }));

            //突付、柱に接したらNG
            if (col.Where(e => Common.IsTouch(e.Item4)).Any())
            {
                return ret;
            }

            var col2 = Common.EnumInterference(cadYousoDB, floor, ret.Pos[0], ret.Pos[1], new List<Type>() { typeof(YousoUI.CadYousoHARI) });
            // Only HARI are considered here; walls are not checked by this class.
            var col3 = col2.Where(e => Common.IsTouch(e.Item4, e.Item5));

            //交差判定＋例外判定
            if (col3.Where(e => Common.IsCross(e.Item4, e.Item5)).Any())
            {
                return ret;
            }
            
            //梁等
            //交差判定以外の例外判定
            if (col3.Where(a => !Common.Is土台(a.Item2)).Where(e => Common.IsTouchMP(e.Item5)).Any() )
            {
                return ret;
            }


            //空間検索
            if (cadYousoDB.EnumYouso(floor, typeof(YousoUI.CadYousoHARI)).Where(a => Common.IsOverLap(ret.Pos, a.Positions)).Any())
            {
                return ret;
            }

            ret.IsValid = true;

            if (ret.isReversed)
            {
                ret.Pos.Reverse();
            }
            return ret;
        }
    }

    /// <summary>
    /// 小屋裏梁
    /// </summary>
    public class HARI小屋梁
    {
        /// <summary>
        /// Unlike HARI片持ち there are no tail-touch tests here. The checks are TSUKA or HASHIRA
        /// touches, classified interference, and overlap with walls or HARI.
        /// </summary>
        public static ValidCheckResult IsValidPoint(YousoUI.CadYousoDB cadYousoDB, YousoUI.FloorDef floor, IList<GARROLIN.JDT.JDTFile.ItemBase.Position> Pos, bool isReversed)
        {
            var ret = new ValidCheckResult(false, Pos, isReversed);

            var col = Common.EnumInterference(cadYousoDB, Pos[0], Pos[1], cadYousoDB.EnumYouso(floor, new List<Type>() { typeof(YousoUI.CadYousoTSUKA), typeof(YousoUI.CadYousoHASHIRA) }));

            //柱MP接してる場合はNG
            if (col.Where(e => Common.IsTouchMP(e.Item4)).Any())
            {
                return ret;
            }

            var col2 = Common.EnumInterference(cadYousoDB, floor, ret.Pos[0], ret.Pos[1], new List<Type>() { typeof(YousoUI.CadYousoTAIRYOKU_KABE), typeof(YousoUI.CadYousoKABE), typeof(YousoUI.CadYousoHARI) });

            //小屋梁以外でSP/EP-MPで接している場合はNG
            //はりでMP-EP以外で交差しいる場合


            //交差判定＋例外判定
            if (col2.Where(e => Common.IsTouch(e.Item4, e.Item5))
                    .Where(e => Common.IsCross(e.Item4, e.Item5) || (!YousoUI.CadYousoHARI.Is小屋梁f(e.Item2) && Common.IsTouchSPEP(e.Item4) && Common.IsTouchMP(e.Item5))).Any()
                )
            {
                return ret;
            }



            //下地側は交差が起きてはいけないって線
            var col0_ = cadYousoDB.EnumYouso(floor, new List<Type>() { typeof(YousoUI.CadYousoTAIRYOKU_KABE), typeof(YousoUI.CadYousoKABE) });
            var col1_ = cadYousoDB.EnumYouso(floor, typeof(YousoUI.CadYousoHARI));

            //交差判定
            if (col0_.Where(a => Common.IsOverLap(ret.Pos, a.Positions)).Any())
            {
                return ret;
            }

            //交差判定以外
            if (col1_.Where(a => Common.IsOverLap(ret.Pos, a.Positions)).Any())
            {
                return ret;
            }


            ret.IsValid = true;

            if (ret.isReversed)
            {
                ret.Pos.Reverse();
            }
            return ret;
        }
    }



    public class SHARI
    {
        /// <summary>
        /// isReversed is only stored in the result and Pos is never reversed. Only an overlap with
        /// an existing SHARI on the same floor makes the segment invalid.
        /// </summary>
        public static ValidCheckResult IsValidPoint(YousoUI.CadYousoDB cadYousoDB, YousoUI.FloorDef floor, IList<GARROLIN.JDT.JDTFile.ItemBase.Position> Pos, bool isReversed)
        {


            var ret = new ValidCheckResult(false, Pos, isReversed);

            if (cadYousoDB.EnumYouso(floor, typeof(YousoUI.CadYousoSHARI)).Where(a => Common.IsOverLap(a.Positions, Pos)).Any())
            {
                return ret;
            }

            ret.IsValid = true;

            return ret;
        }
    }

    public class GAISYUU
    {
        /// <summary>
        /// This follows the same pattern as SHARI, but tests only against existing GAISYUU
        /// elements.
        /// </summary>
        public static ValidCheckResult IsValidPoint(YousoUI.CadYousoDB cadYousoDB, YousoUI.FloorDef floor, IList<GARROLIN.JDT.JDTFile.ItemBase.Position> Pos, bool isReversed)
        {


            var ret = new ValidCheckResult(false, Pos, isReversed);

            if (cadYousoDB.EnumYouso(floor, typeof(YousoUI.CadYousoGAISYUU)).Where(a => Common.IsOverLap(a.Positions, Pos)).Any())
            {
                return ret;
            }

            ret.IsValid = true;

            return ret;
        }
    }

    public class TGAISYUU
    {
        /// <summary>
        /// This follows the same pattern, but tests only against TGAISYUU elements, so a GAISYUU
        /// overlap does not reject it.
        /// </summary>
        public static ValidCheckResult IsValidPoint(YousoUI.CadYousoDB cadYousoDB, YousoUI.FloorDef floor, IList<GARROLIN.JDT.JDTFile.ItemBase.Position> Pos, bool isReversed)
        {


            var ret = new ValidCheckResult(false, Pos, isReversed);

            if (cadYousoDB.EnumYouso(floor, typeof(YousoUI.CadYousoTGAISYUU)).Where(a => Common.IsOverLap(a.Positions, Pos)).Any())
            {
                return ret;
            }

            ret.IsValid = true;

            return ret;
        }
    }

    public class SUNPOSEN
    {
        /// <summary>
        /// This follows the same pattern, but the only rejection is an overlap with an existing
        /// SUNPOSEN on the floor.
        /// </summary>
        public static ValidCheckResult IsValidPoint(YousoUI.CadYousoDB cadYousoDB, YousoUI.FloorDef floor, IList<GARROLIN.JDT.JDTFile.ItemBase.Position> Pos, bool isReversed)
        {


            var ret = new ValidCheckResult(false, Pos, isReversed);

            if (cadYousoDB.EnumYouso(floor, typeof(YousoUI.CadYousoSUNPOSEN)).Where(a => Common.IsOverLap(a.Positions, Pos)).Any())
            {
                return ret;
            }

            ret.IsValid = true;

            return ret;
        }
    }


}
