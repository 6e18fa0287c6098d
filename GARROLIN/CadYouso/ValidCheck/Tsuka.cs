/*
 * Checks a post at Pos[0] against posts and beams on the floor and returns valid only when no
 * interference rejects it.
 */
using System;
using System.Collections.Generic;
using GARROLIN.YousoUI;
using static GARROLIN.JDT.JDTFile.ItemBase;

namespace GARROLIN.CadYouso.ValidCheck
{
  public class Tsuka
  {
    public static ValidCheckResult IsValidPoint(CadYousoDB cadYousoDB, FloorDef floor, IList<Position> Pos, bool isReversed)
    {
      ValidCheckResult result = new(false, Pos, isReversed);
      
      foreach (var info in Common.EnumInterference(cadYousoDB, floor, Pos[0], new List<Type>() { typeof(CadYousoTSUKA), typeof(CadYousoHARI) }))
      {
        if(info.Item1 == typeof(CadYousoTSUKA))
          return result;
        else if (info.Item1 == typeof(CadYousoHARI))
        {
          // Any interference with an Is土台 beam rejects the post whatever its type, while Is小梁 and
          // Is小屋梁 beams reject only at MP.
          if (Common.Is土台(info.Item2))
            return result;
          else if (Common.Is小梁(info.Item2) && info.Item3 == Common.EInterferenceType.MP)
            return result;
          else if (Common.Is小屋梁(info.Item2) && info.Item3 == Common.EInterferenceType.MP)
            return result;
        }
      }

      result.IsValid = true;
      return result;
    }
  }
}
