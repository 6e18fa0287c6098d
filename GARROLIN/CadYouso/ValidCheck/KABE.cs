/*
 * Validates a wall given as position pairs and splits it at points where it meets columns and
 * other members. It first rejects geometric crossings with bearing walls, walls and beams. It then
 * loops like the beam check: each pair is split at column MP touches, at crossings and at
 * qualifying Isはね出し or Is片持ち touches, then against overlapping lines, then at points of Isはね出し
 * beams. Any split restarts the scan. When a pass adds nothing, cantilever tips are removed and
 * the result is marked valid.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using GARROLIN.YousoUI;
using static GARROLIN.JDT.JDTFile.ItemBase;

namespace GARROLIN.CadYouso.ValidCheck
{
  public class KABE
  {
    public static ValidCheckResult IsValidPoint(CadYousoDB cadYousoDB, FloorDef floor, IList<Position> Pos, bool isReversed)
    {
      ValidCheckResult result = new(false, Pos, isReversed);

      //幾何計算的に線が重なっていないかをチェック
      var objs = cadYousoDB.EnumYouso(floor, typeof(CadYousoTAIRYOKU_KABE)).Concat(cadYousoDB.EnumYouso(floor, typeof(CadYousoKABE))).Concat(cadYousoDB.EnumYouso(floor, typeof(CadYousoHARI)));
      // A new line for which Is斜め holds is rejected on crossing or overlapping any member, while a
      // line for which it does not hold only counts crossings with Is斜め members.
      if (Position.Is斜め(Pos[0], Pos[1]))
      {
        if (objs.Any(a => Common.IsGeomSimpleCrossing(Pos[0], Pos[1], a.Positions[0], a.Positions[1]) || Common.IsGeomSimpleOverlap(Pos[0], Pos[1], a.Positions[0], a.Positions[1])))
          return result;
      }
      else
      {
        objs = objs.Where(a => Position.Is斜め(a.Positions[0], a.Positions[1]));//オブジェクトに斜め線があるかチェック
        if (objs.Any(a => Common.IsGeomSimpleCrossing(Pos[0], Pos[1], a.Positions[0], a.Positions[1])))
          return result;
      }

      //壁の起点単Vとの接触をチェックし、座標を挿入
      bool flag = true;
      while (flag)
      {
        flag = false;
        for (int i = result.Pos.Count / 2, j = 0; j < i; j++)
        {
          if (flag)
            break;

          var bufs = Common.EnumInterference(cadYousoDB, floor, result.Pos[j * 2], result.Pos[(j * 2) + 1], new List<Type>() { typeof(CadYousoHASHIRA), typeof(CadYousoTAIRYOKU_KABE), typeof(CadYousoKABE), typeof(CadYousoHARI) });
          foreach (var buf in bufs.Where(a => Common.IsTouch(a.Item4, a.Item5)))
          {
            if (flag)
              break;

            // The column test comes before IsCross, so a column touched at MP splits the wall
            // whatever IsCross would return.
            if (buf.Item1 == typeof(CadYousoHASHIRA) && buf.Item4 == Common.EInterferenceType.MP)
            {
              result.Pos.Insert((j * 2) + 1, buf.Item6);
              result.Pos.Insert((j * 2) + 1, buf.Item6);//スプリットするので2回挿入
              flag = true;
            }
            else if(Common.IsCross(buf.Item4, buf.Item5))
            {
              result.Pos.Insert((j * 2) + 1, buf.Item6);
              result.Pos.Insert((j * 2) + 1, buf.Item6);//スプリットするので2回挿入
              flag = true;
            }
            else if(Common.Isはね出し(buf.Item2) || Common.Is片持ち(buf.Item2))
            {
              if(Common.IsTouchMPAndEP(buf.Item4, buf.Item5))
              {
                result.Pos.Insert((j * 2) + 1, buf.Item6);
                result.Pos.Insert((j * 2) + 1, buf.Item6);//スプリットするので2回挿入
                flag = true;
              }
            }
          }

          var 対象 = result.Pos;
          // Overlap splitting uses bearing walls, walls and those beams that are neither Is一般梁 nor
          // Isはね出し. Isはね出し beams are handled by the point splitting below instead.
          var 他 = cadYousoDB.EnumYouso(floor, new List<Type>() { typeof(CadYousoTAIRYOKU_KABE), typeof(CadYousoKABE) }).Concat(cadYousoDB.EnumYouso(floor, typeof(CadYousoHARI)).Where(a => !Common.Is一般梁(a) && !Common.Isはね出し(a))).Select(a => a.Positions);
          var split = Common.LineSplitByOverlappingLines(対象, 他);
          {
            var isTaisho = split.Item1;
            // rs starts from the overlap split when one happened, otherwise from a copy of the
            // current positions, so the point splits build on either.
            var rs = split.Item1 ? split.Item2.ToList() : result.Pos.ToList();

            {
              bool flag2 = true;
              while (flag2)
              {
                flag2 = false;
                for (int k = rs.Count / 2, l = 0; l < k; l++)
                {
                  if (flag2)
                    break;

                  // The second position of each Isはね出し beam is offered as a split point. A
                  // successful split inserts its returned second point twice and restarts this
                  // inner scan.
                  foreach (var item in cadYousoDB.EnumYouso(floor, typeof(CadYousoHARI)).Where(a => Common.Isはね出し(a)).Select(a => a.Positions))
                  {
                    var rs2 = Common.LineSplitByPoints(cadYousoDB, new List<Position>() { rs[(j * 2)], rs[(j * 2) + 1] }, new List<Position>() { item[1] });
                    if (rs2.Item1)
                    {
                      rs.Insert((j * 2) + 1, rs2.Item2[1]);
                      rs.Insert((j * 2) + 1, rs2.Item2[1]);//スプリットするので2回挿入
                      isTaisho = flag2 = true;
                      break;
                    }
                  }
                }
              }
            }

            // Repacking lets either an overlap split or a point split make the outer loop adopt rs
            // and restart from the first pair.
            split = (isTaisho, rs);

            if (split.Item1)
            {
              result.Pos = split.Item2.ToList();
              flag = true;
              break;//新規登録した起終点が有る場合、for文を抜けて最初から再チェック
            }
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
