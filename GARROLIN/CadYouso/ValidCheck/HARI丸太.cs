/*
 * Adjusts a HARI丸太 line so that it joins the members it meets, and returns the line as consecutive
 * point pairs. After one rejection test against diagonal walls and beams, it makes repeated passes
 * over the pairs until a pass changes nothing. Each pass inserts joint points or splits the line
 * along overlapping walls and beams. Common.Remove先端 then trims the ends against beams, はね出し and
 * 片持ち members. Every path past the first test returns IsValid true, and isReversed is only handed
 * to the constructor.
 */
using GARROLIN.YousoUI;
using static GARROLIN.JDT.JDTFile.ItemBase;
using System;
using System.Collections.Generic;
using System.Linq;

namespace GARROLIN.CadYouso.ValidCheck
{
    public class HARI丸太
    {
		static public ValidCheckResult IsValidPoint(CadYousoDB cadYousoDB, FloorDef floor, IList<Position> Pos, bool isReversed)
		{
			ValidCheckResult ret = new ValidCheckResult(false, Pos, isReversed);

			//斜め部材には重ねられない
			var list = cadYousoDB.EnumYouso(floor, typeof(CadYousoTAIRYOKU_KABE))
									.Concat(cadYousoDB.EnumYouso(floor, typeof(CadYousoKABE)))
									.Concat(cadYousoDB.EnumYouso(floor, typeof(CadYousoHARI)))
									.Where(a => Position.Is斜め(a.Positions[0], a.Positions[1]))
									.Where(a => Common.IsGeomSimpleCrossing(Pos[0], Pos[1], a.Positions[0], a.Positions[1]));
			if (list.Any())
				return ret;

			//何やらかわってしまったらループしちゃお
			bool wasChanged = true;
			// Each change restarts the scan from the first pair, because inserting points shifts
			// the indices of the later pairs.
			while (wasChanged)
			{
				wasChanged = false;

				//補正に補正を重ねる。これをやらないと最終更新が登録されない。
				for (int index = 0; index < ret.Pos.Count / 2; index++)
				{
					if (wasChanged)
						break;

					//線の始点終点の状態を見る
					foreach (var enumed in Common.EnumInterference(cadYousoDB, floor,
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
								// Inserting the same point twice at index*2+1 splits one pair into
								// two. For example, [A,B] with joint X becomes [A,X,X,B], which is
								// read as the pairs (A,X) and (X,B).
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
							// The はね出し/片持ち and 小屋梁/土台 tests here go through Common.IsTouchMPAndEP,
							// IsTouchMP and IsTouchSPEP, where HARI小梁 compares the enum values
							// directly.
							if (Common.IsTouchMPAndEP(enumed.intereference始点, enumed.intereference終点))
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
							if (Common.IsTouchMP(enumed.intereference始点) && Common.IsTouchSPEP(enumed.intereference終点))
							{
								//小梁を繋げちゃうゾ
								ret.Pos.Insert(index * 2 + 1, enumed.交点座標);
								ret.Pos.Insert(index * 2 + 1, enumed.交点座標);
								wasChanged = true;
								break;
							}
						}
					}

					// This step also runs after an insertion in the same pair, because the foreach
					// break only leaves the inner loop. The for loop then stops at its wasChanged
					// check.
					var split = Common.LineSplitByOverlappingLines(ret.Pos,
						cadYousoDB.EnumYouso(floor,
						new List<Type> { typeof(CadYousoTAIRYOKU_KABE), typeof(CadYousoKABE), typeof(CadYousoHARI) }).Select(a => a.Positions));

					if (split.Item1)
					{
						ret.Pos = split.Item2.ToList();
						wasChanged = true;
						break;
					}
				}
			}

			//小梁は梁の直上に合わせられるらしい
			ret.Pos = Common.Remove先端(ret.Pos, Common.Enum梁_はね出し_片持ち(cadYousoDB, floor).Select(a => a.Positions)).ToList();

			ret.IsValid = true;
			return ret;
		}
	}
}
