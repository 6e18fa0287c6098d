/*
 * Checks a column at Pos[0] against columns, bearing walls, walls and beams on the floor. It
 * returns an invalid result on the first rejecting interference and is valid otherwise. Only
 * Pos[0] is read, so Pos must be non-empty.
 */
using System;
using System.Collections.Generic;
using GARROLIN.YousoUI;
using static GARROLIN.JDT.JDTFile.ItemBase;

namespace GARROLIN.CadYouso.ValidCheck
{
  public class Hashira
  {
    public static ValidCheckResult IsValidPoint(CadYousoDB cadYousoDB, FloorDef floor, IList<Position> Pos, bool isReversed)
    {
      ValidCheckResult result = new(false, Pos, isReversed);

      foreach (var info in Common.EnumInterference(cadYousoDB, floor, Pos[0], new List<Type>() { typeof(CadYousoHASHIRA), typeof(CadYousoTAIRYOKU_KABE), typeof(CadYousoKABE), typeof(CadYousoHARI) }))
      {
        if (info.Item1 == typeof(CadYousoHASHIRA))
          return result;
        else if (info.Item1 == typeof(CadYousoTAIRYOKU_KABE) && Common.IsTouchMP(info.Item3))
          return result;
        else if (info.Item1 == typeof(CadYousoKABE) && Common.IsTouchMP(info.Item3))
          return result;
        else if (info.Item1 == typeof(CadYousoHARI))
        {
          if (Common.Is小梁(info.Item2) && Common.IsTouchMP(info.Item3))
            return result;
          else if (Common.Is丸太(info.Item2) && Common.IsTouchMP(info.Item3))
            return result;
          else if (Common.Isはね出し(info.Item2) && info.Item3 == Common.EInterferenceType.EP)
            return result;
          else if (Common.Is片持ち(info.Item2) && info.Item3 != Common.EInterferenceType.SP)
            return result;
        }
      }

      result.IsValid = true;
      return result;
    }
  }
}
