/*
 * Validates a beam given as position pairs and splits it where it meets other members on the
 * floor. It rejects the beam at once when Pos[0]–Pos[1] crosses any bearing wall, wall or beam for
 * which Position.Is斜め holds. Otherwise it checks every pair for interferences and overlapping
 * beams. Each change inserts split points and restarts the scan until a full pass changes nothing.
 * Tips matching Enum梁_はね出し_片持ち are then removed and the result is marked valid.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using GARROLIN.YousoUI;
using static GARROLIN.JDT.JDTFile.ItemBase;

namespace GARROLIN.CadYouso.ValidCheck
{
  public class HARI一般
  {
    public static ValidCheckResult IsValidPoint(CadYousoDB cadYousoDB, FloorDef floor, IList<Position> Pos, bool isReversed)
    {
      ValidCheckResult result = new(false, Pos, isReversed);

      //幾何計算的に線が重なっていないかをチェック
      if (cadYousoDB.EnumYouso(floor, typeof(CadYousoTAIRYOKU_KABE)).Concat(cadYousoDB.EnumYouso(floor, typeof(CadYousoKABE))).Concat(cadYousoDB.EnumYouso(floor, typeof(CadYousoHARI))).Where(a => Position.Is斜め(a.Positions[0], a.Positions[1])).Any(a => Common.IsGeomSimpleCrossing(Pos[0], Pos[1], a.Positions[0], a.Positions[1])))
        return result;

      //梁の起点単VとのIsCross接触をチェックし、座標を挿入
      bool flag = true;
      while (flag)
      {
        flag = false;
        // i is fixed when the pass starts, and pairs are (Pos[2j], Pos[2j+1]), so an odd trailing
        // position is never checked.
        for (int i = result.Pos.Count / 2, j = 0; j < i; j++)
        {
          if (flag)
            break;

          var bufs = Common.EnumInterference(cadYousoDB, floor, result.Pos[j * 2], result.Pos[(j * 2) + 1], new List<Type>() { typeof(CadYousoTAIRYOKU_KABE), typeof(CadYousoKABE), typeof(CadYousoHARI) });
          foreach (var buf in bufs.Where(a => Common.IsTouch(a.Item4, a.Item5)))
          {
            if (flag)
              break;

            if(Common.IsCross(buf.Item4, buf.Item5))
            {
              // Inserting the same point twice at 2j+1 turns [A, B] into [A, P, P, B], that is
              // segments A–P and P–B, so the pairing stays intact.
              result.Pos.Insert((j * 2) + 1, buf.Item6);
              result.Pos.Insert((j * 2) + 1, buf.Item6);//スプリットするので2回挿入
              flag = true;
            }
            else if (Common.Is小屋梁(buf.Item2) || Common.Is土台(buf.Item2))
            {
              // Members passing Is小屋梁 or Is土台 split the beam only when this member is touched at
              // MP and the new beam at SP or EP.
              if (Common.IsTouchMP(buf.Item4) && Common.IsTouchSPEP(buf.Item5))
              {
                result.Pos.Insert((j * 2) + 1, buf.Item6);
                result.Pos.Insert((j * 2) + 1, buf.Item6);//スプリットするので2回挿入
                flag = true;
              }
            }
          }

          var 対象 = result.Pos;
          var 他 = cadYousoDB.EnumYouso(floor, new List<Type>() { typeof(CadYousoHARI) }).Select(a => a.Positions);
          // The whole position list is split against all beams on the floor, not only the current
          // pair.
          var split = Common.LineSplitByOverlappingLines(対象, 他);
          if (split.Item1)
          {
            result.Pos = split.Item2.ToList();
            flag = true;
            break;//新規登録した起終点が有る場合、for文を抜けて最初から再チェック
          }
        }
      }

      //片持ち、はね出し梁の起点を削除
      result.Pos = Common.Remove先端(result.Pos, Common.Enum梁_はね出し_片持ち(cadYousoDB, floor).Select(a => a.Positions)).ToList();

      result.IsValid = true;
      return result;
    }

  }
}
