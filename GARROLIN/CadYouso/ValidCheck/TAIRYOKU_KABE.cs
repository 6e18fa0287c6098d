/*
 * Rejects a bearing wall from Pos[0] to Pos[1] on a fixed sequence of conflicts without splitting
 * it, and returns valid only when none applies. In order it checks column MP touches, crossings,
 * Is斜め geometry, touches with cantilever beams, and overlaps with each kind of existing member.
 * Only the first two positions are read.
 */
using System.Linq;
using System.Collections.Generic;
using GARROLIN.YousoUI;
using static GARROLIN.JDT.JDTFile.ItemBase;

namespace GARROLIN.CadYouso.ValidCheck
{
  public class TAIRYOKU_KABE
  {
    public static ValidCheckResult IsValidPoint(CadYousoDB cadYousoDB, FloorDef floor, IList<Position> Pos, bool isReversed)
    {
      ValidCheckResult result = new(false, Pos, isReversed);

      // Any column that the segment touches at MP rejects the wall.
      if (Common.EnumInterference(cadYousoDB, Pos[0], Pos[1], cadYousoDB.EnumYouso(floor, typeof(CadYousoHASHIRA))).Any(e => Common.IsTouchMP(e.Item4)))
        return result;
      if (Common.EnumInterference(cadYousoDB, Pos[0], Pos[1], cadYousoDB.EnumYouso(floor, typeof(CadYousoTAIRYOKU_KABE)).Concat(cadYousoDB.EnumYouso(floor, typeof(CadYousoKABE))).Concat(cadYousoDB.EnumYouso(floor, typeof(CadYousoHARI)))).Any(e => Common.IsCross(e.Item4, e.Item5)))
        return result;

      //幾何計算的に線が重なっていないかをチェック
      var objs = cadYousoDB.EnumYouso(floor, typeof(CadYousoTAIRYOKU_KABE)).Concat(cadYousoDB.EnumYouso(floor, typeof(CadYousoKABE))).Concat(cadYousoDB.EnumYouso(floor, typeof(CadYousoHARI)));
      if (Position.Is斜め(Pos[0], Pos[1]))
      {
        if (objs.Any(a => Common.IsGeomSimpleCrossing(Pos[0], Pos[1], a.Positions[0], a.Positions[1])))
          return result;
      }
      else
      {
        objs = objs.Where(a => Position.Is斜め(a.Positions[0], a.Positions[1]));
        if (objs.Any(a => Common.IsGeomSimpleCrossing(Pos[0], Pos[1], a.Positions[0], a.Positions[1])))
          return result;
      }

      // The wall is rejected when IsTouchMPAndEP holds for any beam from Enum梁_はね出し_片持ち.
      if (Common.EnumInterference(cadYousoDB, Pos[0], Pos[1], Common.Enum梁_はね出し_片持ち(cadYousoDB, floor)).Any(e => Common.IsTouchMPAndEP(e.Item4, e.Item5)))
        return result;

      if (cadYousoDB.EnumYouso(floor, typeof(CadYousoTAIRYOKU_KABE)).Any(a => Common.IsOverLap(a.Positions, Pos)))
        return result;
      if (cadYousoDB.EnumYouso(floor, typeof(CadYousoKABE)).Any(a => Common.IsOverLap(a.Positions, Pos)))
        return result;
      if (Common.Enum梁_小梁(cadYousoDB, floor).Any(a => Common.IsOverLap(a.Positions, Pos)))
        return result;
      if (Common.Enum梁_丸太(cadYousoDB, floor).Any(a => Common.IsOverLap(a.Positions, Pos)))
        return result;
      // Enum梁_はね出し beams reject when the wall overlaps and runs past their tail or touches it. The
      // overlap checks here pass the new wall first, unlike the checks above.
      if (Common.Enum梁_はね出し(cadYousoDB, floor).Any(a => (Common.IsOverLapAndOverTail(Pos, a.Positions) || Common.IsTouchTail(Pos, a.Positions))))
        return result;
      if (Common.Enum梁_片持ち(cadYousoDB, floor).Any(a => (Common.IsOverLap(Pos, a.Positions) || Common.IsTouchTail(Pos, a.Positions))))
        return result;

      result.IsValid = true;
      return result;
    }
  }
}
