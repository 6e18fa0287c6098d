/*
 * Decides whether a HARIはね出し line can be placed on a floor by running a fixed series of rejection
 * tests against the walls, beams and columns stored in cadYousoDB. Any test that matches returns
 * the result built at the start, whose IsValid is still false, so the first failing rule ends the
 * check. Only ret.Pos[0] and ret.Pos[1] take part in the tests.
 */
using GARROLIN.YousoUI;
using static GARROLIN.JDT.JDTFile.ItemBase;
using System;
using System.Collections.Generic;
using System.Linq;

namespace GARROLIN.CadYouso.ValidCheck
{
    public class HARIはね出し
    {
		static public ValidCheckResult IsValidPoint(CadYousoDB cadYousoDB, FloorDef floor, IList<Position> Pos_, bool isReversed)
		{
			ValidCheckResult ret = new ValidCheckResult(false, Pos_, isReversed);

			//重なれない斜め梁はNG
			var list = cadYousoDB.EnumYouso(floor, typeof(CadYousoTAIRYOKU_KABE))
									.Concat(cadYousoDB.EnumYouso(floor, typeof(CadYousoKABE)))
									.Concat(cadYousoDB.EnumYouso(floor, typeof(CadYousoHARI)))
									.Where(a => Position.Is斜め(a.Positions[0], a.Positions[1]))
									.Where(a => Common.IsGeomSimpleCrossing(ret.Pos[0], ret.Pos[1], a.Positions[0], a.Positions[1]));
			if (list.Any())
				return ret;

			//柱末尾に触れてたらNG
			var enumedHashira = Common.EnumInterference(cadYousoDB, ret.Pos[0], ret.Pos[1], cadYousoDB.EnumYouso(floor, typeof(CadYousoHASHIRA)));
			if (enumedHashira.Any(e => e.intereference始点 == Common.EInterferenceType.EP))
				return ret;

			//線のそれぞれの点と交差する梁と構造材の状態を見る
			var enumed = Common.EnumInterference(cadYousoDB, floor, ret.Pos[0], ret.Pos[1],
				new List<Type> { typeof(CadYousoTAIRYOKU_KABE), typeof(CadYousoKABE), typeof(CadYousoHARI) });
			// This is a deferred query, so each Any below re-runs the filter over enumed and keeps
			// only results for which Common.IsTouch holds.
			var list2 = enumed.Where(e => Common.IsTouch(e.intereference始点, e.intereference終点));

			//片引き梁があってはダメ
			if (list2.Any(e => Common.IsCross(e.intereference始点, e.intereference終点)))
				return ret;

			//梁以外の構造材はがんばらないと入ってこない
			if (list2.Where(a => !Common.Is一般梁(a.DrawItem)).Any(e => e.intereference始点 == Common.EInterferenceType.EP && e.intereference終点 == Common.EInterferenceType.MP))
				return ret;

			//はね出しが存在するなら、片引きや小屋梁などは相手の線の始点だけを持っていくことが許される。
			//片持ち梁も同様。
			if (list2.Where(a => Common.Isはね出しOr片持ち(a.DrawItem)).Any(e => e.intereference始点 == Common.EInterferenceType.EP && Common.IsTouchMPEP(e.intereference終点)))
				return ret;

			// This mirrors the previous test with the start and end roles swapped, so a はね出し or
			// 片持ち member rejects the line in either orientation.
			if (list2.Where(a => Common.Isはね出しOr片持ち(a.DrawItem)).Any(e => Common.IsTouchMPEP(e.intereference始点) && e.intereference終点 == Common.EInterferenceType.EP))
				return ret;

			//端部よりも先に梁等が重なっているのはダメ
			var targets = cadYousoDB.EnumYouso(floor, new List<Type> { typeof(CadYousoTAIRYOKU_KABE), typeof(CadYousoKABE) });
			var targets2 = cadYousoDB.EnumYouso(floor, typeof(CadYousoHARI));

			// Walls reject only when they overlap and ret.Pos[1] lies at MP on the wall, while
			// beams in the next test reject on any overlap.
			if (targets.Any(a => Common.IsOverLap(ret.Pos, a.Positions) && Common.GetGeomInterference(ret.Pos[1], a.Positions[0], a.Positions[1]) == Common.EInterferenceType.MP))
				return ret;

			if (targets2.Any(a => Common.IsOverLap(ret.Pos, a.Positions)))
				return ret;

			//先端が他部材に接するのはNG
			if (targets.Any(a => Common.IsTouchTail(a.Positions, ret.Pos)))
				return ret;

			if (targets2.Any(a => Common.IsTouchTail(a.Positions, ret.Pos)))
				return ret;

			//はり柱に接していてもNG
			if (targets2.Where(a => Common.Isはね出しOr片持ち(a)).Any(a => Common.IsTouchTail(ret.Pos, a.Positions)))
				return ret;

			//有効でした～
			ret.IsValid = true;
			// Only the valid path reaches this line, so Reverse is never called on a rejected
			// result.
			if (ret.isReversed)
				ret.Pos.Reverse();
			return ret;
		}
	}
}
