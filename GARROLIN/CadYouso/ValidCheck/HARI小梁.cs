/*
 * Adjusts a HARI小梁 line so that it connects to the columns, walls and beams it meets, and returns
 * the line as consecutive point pairs. A diagonal line is rejected if it crosses or overlaps any
 * wall or beam. A line that is not diagonal is rejected only if it crosses a diagonal one. After
 * that test, passes over the pairs insert joint points and split the line along overlapping
 * members until nothing changes, and then Common.Remove先端 trims the ends. Every path past the
 * first test returns IsValid true.
 */
using GARROLIN.YousoUI;
using static GARROLIN.JDT.JDTFile.ItemBase;
using System;
using System.Collections.Generic;
using System.Linq;

namespace GARROLIN.CadYouso.ValidCheck
{
    public class HARI小梁
    {
		static public ValidCheckResult IsValidPoint(CadYousoDB cadYousoDB, FloorDef floor, IList<Position> Pos, bool isReversed)
		{
			ValidCheckResult ret = new ValidCheckResult(false, Pos, isReversed);

			//まず線の両端の座標にあるものを調べる

			//梁の全部を調べる
			var list = cadYousoDB.EnumYouso(floor, typeof(CadYousoTAIRYOKU_KABE))
									.Concat(cadYousoDB.EnumYouso(floor, typeof(CadYousoKABE)))
									.Concat(cadYousoDB.EnumYouso(floor, typeof(CadYousoHARI)));

			// Only Pos[0] and Pos[1] are tested here, so any further points passed in are not
			// checked. The else branch narrows list to diagonal members only.
			if(Position.Is斜め(Pos[0], Pos[1]))
			{
				//斜め梁は重ねて引けない
				if (list.Any(a => Common.IsGeomSimpleCrossing(Pos[0], Pos[1], a.Positions[0], a.Positions[1]) ||
					Common.IsGeomSimpleOverlap(Pos[0], Pos[1], a.Positions[0], a.Positions[1])))
					return ret;
			}
			else
			{
				//斜め部分があってもダメ
				list = list.Where(a => Position.Is斜め(a.Positions[0], a.Positions[1]));
				if (list.Any(a => Common.IsGeomSimpleCrossing(Pos[0], Pos[1], a.Positions[0], a.Positions[1])))
					return ret;
			}

			//何やらかわってしまったらループしちゃお
			bool wasChanged = true;
			while (wasChanged)
			{
				wasChanged = false;

				//補正に補正を重ねる。これをやらないと最終更新が登録されない。
				for (int index = 0; index < ret.Pos.Count/2; index++)
				{
					if (wasChanged)
						break;

					//線の始点終点の状態を見る
					foreach(var enumed in Common.EnumInterference(cadYousoDB, floor,
						ret.Pos[index * 2],
						ret.Pos[index * 2 + 1],
						new List<Type> { typeof(CadYousoHASHIRA), typeof(CadYousoTSUKA), typeof(CadYousoTAIRYOKU_KABE), typeof(CadYousoKABE), typeof(CadYousoHARI) })
						.Where(a => Common.IsTouch(a.intereference始点, a.intereference終点)))
					{
						if (wasChanged)
							break;

						//柱の始点が中間に入ったら小梁ならコネクション
						if (enumed.Item1 == typeof(CadYousoHASHIRA) || enumed.Item1 == typeof(CadYousoTSUKA))
						{
							if (enumed.intereference始点 == Common.EInterferenceType.MP)
							{
								//小梁を繋げちゃうゾ
								ret.Pos.Insert(index * 2+1, enumed.交点座標);
								// The second Insert at the same index leaves two copies of the
								// joint, so [A,B] becomes [A,X,X,B] and the pairs are (A,X) and
								// (X,B).
								ret.Pos.Insert(index * 2+1, enumed.交点座標);
								wasChanged = true;
								break;
							}
						}

						if (Common.IsCross(enumed.intereference始点, enumed.intereference終点))
						{
							//小梁を繋げちゃうゾ
							ret.Pos.Insert(index * 2+1, enumed.交点座標);
							ret.Pos.Insert(index * 2+1, enumed.交点座標);
							wasChanged = true;
							break;
						}

						//はね出し、片持ち梁なら小梁とMPとEPで繋げる
						if (Common.Isはね出し(enumed.DrawItem) || Common.Is片持ち(enumed.DrawItem))
						{
							if (enumed.intereference始点 == Common.EInterferenceType.MP && enumed.intereference終点 == Common.EInterferenceType.EP)
							{
								//小梁を繋げちゃうゾ
								ret.Pos.Insert(index * 2+1, enumed.交点座標);
								ret.Pos.Insert(index * 2+1, enumed.交点座標);
								wasChanged = true;
								break;
							}
						}

						//小屋梁か土台で、小梁がMPで繋がっているなら
						if (Common.Is小屋梁(enumed.DrawItem) || Common.Is土台(enumed.DrawItem))
						{
							if (enumed.intereference始点 == Common.EInterferenceType.MP)
							{
								if (enumed.intereference終点 == Common.EInterferenceType.SP || enumed.intereference終点 == Common.EInterferenceType.EP)
								{
									//小梁を繋げちゃうゾ
									ret.Pos.Insert(index * 2 + 1, enumed.交点座標);
									ret.Pos.Insert(index * 2 + 1, enumed.交点座標);
									wasChanged = true;
									break;
								}
							}
						}
					}

					//小梁が通過してでも梁に重なれるので、線上に分割できる点があるなら考慮する
					var split = Common.LineSplitByOverlappingLines(ret.Pos,
						cadYousoDB.EnumYouso(floor,
						new List<Type> { typeof(CadYousoTAIRYOKU_KABE), typeof(CadYousoKABE), typeof(CadYousoHARI) }).Select(a => a.Positions));

					// split.Item2 replaces the whole list. This step also runs after an insertion
					// above, because the foreach break does not leave the for body.
					if(split.Item1)
					{
						ret.Pos = split.Item2.ToList();
						wasChanged = true;
						break;
					}
				}
			}

			//小梁は梁の直上に合わせられるらしい
			ret.Pos = Common.Remove先端(ret.Pos, Common.Enum梁_はね出し_片持ち(cadYousoDB, floor).Select(a=>a.Positions)).ToList();

			ret.IsValid = true;
			return ret;
		}
	}
}
