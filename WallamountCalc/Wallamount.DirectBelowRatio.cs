/*
 * Fills the beneath-rate section of a DtCalcWallamount from the rates and point lists that the
 * owning Wallamount<T> computes for pillars, partition walls and bearing walls in X and Y. Wall
 * and bearing-wall rates are capped at 100 before each rate is compared with its limit from
 * WallamountBaseInput. The section is then flagged as calculated. NValue only forwards the owning
 * instance to its base constructor.
 */
using CG;
using jalronix;
using System.Collections.Generic;
using System.Diagnostics;
using static System.Diagnostics.Debug;

#pragma warning disable CA1060
#pragma warning disable CA1822 // メンバーを static に設定します
#pragma warning disable CA1823

namespace WallamountCalc
{
	public abstract partial class Wallamount<T>
	{
		#region 地中梁比算定 直下率

		/// <summary>
		/// 地中梁比算定 直下率
		/// </summary>
		private partial class DirectBelowRatio : CalculateBase
		{
			public override string Calculation(ref DtCalcWallamount calcWallamount)
			{
				// 柱
				(double judgment, List<V2D> wrapList, List<V2D> noWrapList1F, List<V2D> noWrapList2F) judgment_Pillar = wallamount.Pillar.BeneathRate;
				calcWallamount.BeneathRate.Pillar.BeneathRate = judgment_Pillar.judgment;
				calcWallamount.BeneathRate.PillarSource.WrapList = judgment_Pillar.wrapList;
				calcWallamount.BeneathRate.PillarSource.noWrapList1F = judgment_Pillar.noWrapList1F;
				calcWallamount.BeneathRate.PillarSource.noWrapList2F = judgment_Pillar.noWrapList2F;

				// 間仕切り壁
				(double judgment, List<ZPP> wrapList, List<ZPP> noWrapList1F, List<ZPP> noWrapList2F) judgment_Wall = wallamount.Wall.BeneathRate;
				calcWallamount.BeneathRate.Wall.BeneathRate = judgment_Wall.judgment;

				// 直下率が100%を超える場合は超えないように調整
				if (calcWallamount.BeneathRate.Wall.BeneathRate > 100)
				{
					calcWallamount.BeneathRate.Wall.BeneathRate = 100;
				}

				calcWallamount.BeneathRate.WallSource.WrapList = judgment_Wall.wrapList;
				calcWallamount.BeneathRate.WallSource.noWrapList1F = judgment_Wall.noWrapList1F;
				calcWallamount.BeneathRate.WallSource.noWrapList2F = judgment_Wall.noWrapList2F;

				// 耐震壁
				// ※X方向
				calcWallamount.BeneathRate.BearingWall_X.BeneathRate = wallamount.Bearingwall.BeneathRate.Item1;
				// ※Y方向
				calcWallamount.BeneathRate.BearingWall_Y.BeneathRate = wallamount.Bearingwall.BeneathRate.Item2;

				// 直下率が100%を超える場合は超えないように調整
				if (calcWallamount.BeneathRate.BearingWall_X.BeneathRate > 100)
				{
					calcWallamount.BeneathRate.BearingWall_X.BeneathRate = 100;
				}
				if (calcWallamount.BeneathRate.BearingWall_Y.BeneathRate > 100)
				{
					calcWallamount.BeneathRate.BearingWall_Y.BeneathRate = 100;
				}

				// The judgments read the capped values, so capping must come first; for example, a
				// wall rate of 120 becomes 100, and against a limit of 60 it passes. Because the
				// test is >=, a rate equal to its limit also passes.
				calcWallamount.BeneathRate.Pillar.Judgment = (calcWallamount.BeneathRate.Pillar.BeneathRate >= wallamount.WallamountBaseInput.PillerBeneathRateLimit);
				calcWallamount.BeneathRate.Wall.Judgment = (calcWallamount.BeneathRate.Wall.BeneathRate >= wallamount.WallamountBaseInput.WallBeneathRateLimit);
				calcWallamount.BeneathRate.BearingWall_X.Judgment = (calcWallamount.BeneathRate.BearingWall_X.BeneathRate >= wallamount.WallamountBaseInput.BearingWallBeneathRateLimit);
				calcWallamount.BeneathRate.BearingWall_Y.Judgment = (calcWallamount.BeneathRate.BearingWall_Y.BeneathRate >= wallamount.WallamountBaseInput.BearingWallBeneathRateLimit);

				// 地中梁比算定 直下率 算定済フラグ ON
				calcWallamount.BeneathRate.IsCalculated = true;

				return "";
			}
		}

		#endregion

		#region N値算定

		/// <summary>
		/// N値算定
		/// </summary>
		private partial class NValue : CalculateBase
		{
			/// <summary>
			/// Passes the owning Wallamount&lt;T&gt; to the CalculateBase constructor.
			/// </summary>
			public NValue(Wallamount<T> wallamount) : base(wallamount)
			{
			}
		}

		#endregion
	}
}
