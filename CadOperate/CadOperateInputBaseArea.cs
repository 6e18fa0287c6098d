/*
 * Collects grid points one click at a time into Pos for a polygon element of up to PointMax
 * points, drawing a rubber-band polyline from the placed points to the cursor. IsValidPoint checks
 * each click, and input ends when Pos reaches PointMax or when, with at least three points, the
 * first or last point is clicked again without the closing edge crossing. AdjustPoint then puts
 * the points in counter-clockwise order, CheckAdd validates them, and the elements are added in
 * one transaction. Right click removes the last point, Escape drops all of them, and drags reach
 * the base only while nothing is pending.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using CadDrawControl;
using GARROLIN;
using GARROLIN.JDT;
using GARROLIN.YousoUI;
using GARROLIN.CadYouso.ValidCheck;

namespace CadOperate
{
	/// <summary>
	/// 要素入力Base(矩形型・直方体型用)
	/// </summary>
	class CadOperateInputBaseArea : CadOperateInputBase
	{
		// Common here is GARROLIN.CadYouso.ValidCheck.Common; namespace CadOperate's own Common class
		// would hide (and conflict with, CS0576) a using alias of that name.
		private class Common : GARROLIN.CadYouso.ValidCheck.Common { }

		/// <summary>
		/// Input completes as soon as Pos holds this many points.
		/// </summary>
		public virtual int PointMax { get { return 4; } }
		/// <summary>
		/// When true, a point that would make the polygon non-convex is rejected.
		/// </summary>
		public virtual bool IsOnlyConvex { get { return true; } }

		private bool IsOrthogonal_;
		/// <summary>
		/// 直交関係を維持するか
		/// </summary>
		public virtual bool IsOrthogonal
		{
			get
			{
				return IsOrthogonal_;
			}
			set
			{
				IsOrthogonal_ = value;
			}
		}

		public CadOperateInputBaseArea(
			CadEnv cadEnv, CadYousoDB cadYousoDB, CadEventServer eventSvr)			
			: base(cadEnv, cadYousoDB, eventSvr)
		{
			eventSvr.cadDrawControl1.IsVisibleTooltip = cadEnv.IsVisibleMouseTooltip;
		}

		public override void CancelOperation()
		{
			if (Pos.Any())
			{
				Pos.Clear();
				eventSvr.cadDrawControl1.RubberBandType = ERubberBandType.NONE;
			}
		}

		public override void OnKeyEvent(object sender, KeyEvent keyEvent, KeyEventArgs e)
		{
			base.OnKeyEvent(sender, keyEvent, e);

			// Escape discards all pending points, but with none pending the key is left unhandled.
			if (!e.Handled && keyEvent == CadOperate.KeyEvent.ESC)
			{
				if (Pos.Any())
				{
					eventSvr.cadDrawControl1.RubberBandType = ERubberBandType.NONE;

					Pos.Clear();

					e.Handled = true;
				}
			}
		}

		public override void OnCadMouseMove(object sender, CadMouseEventArgs e)
		{
			base.OnCadMouseMove(sender, e);

			eventSvr.cadDrawControl1.IsVisibleTooltip = cadEnv.IsVisibleMouseTooltip;
			// Shows the number of the point about to be placed, so with two points placed the
			// value is 3.
			eventSvr.cadDrawControl1.TooltipText =
				string.Format(MouseTooltipInfo, Pos.Count + 1);

			eventSvr.cadDrawControl1.RubberBandType = ERubberBandType.NONE;

			JDTFile.ItemBase.Position curPosition = cadYousoDB.GridIndex(e.WorldPosition);
			cadEnv.CurMousePosGrid = curPosition;

			if (Pos.Any())
			{
				eventSvr.cadDrawControl1.RubberBandType = ERubberBandType.POLYLINE;
				// Runs through each placed point and ends at the cursor, turning grid indices into
				// real world coordinates and then into view coordinates.
				eventSvr.cadDrawControl1.RubberBandPolyline =
					Pos.Concat(new JDTFile.ItemBase.Position[] { curPosition })
						.Select(a => GRID.GetReal((a.x, a.y), cadYousoDB.cadEnv.IsDimMode固定))
						.Select(a =>
						{
							var view = eventSvr.cadDrawControl1.WorldToView(a.Item1, a.Item2);
							return ((double)view.Item1, (double)view.Item2);
						});
			}
			e.Handled = true;
		}
		public override void OnMouseLButton(object sender, ButtonEvent buttonEvent, CadMouseEventArgs e)
		{
			base.OnMouseLButton(sender, buttonEvent, e);

			// 確定モード要素入力前の選択処理でHandleされてなければ
			if (e.Handled == false)
			{				
				// 左ボタンが離れたとき
				if (buttonEvent == ButtonEvent.Up)
				{
					eventSvr.cadDrawControl1.RubberBandType = ERubberBandType.NONE;

					// 要素選択状態で左クリック時の処理ミハにより入力を行うか要素選択状態を解除するか
					if (!Pos.Any() && cadEnv.SelectedItems.Any())
					{
						// Selection redirects the click only when no points are pending, so a
						// selection is ignored mid-input.
						DoModeInput(true);
						return;
					}

					JDTFile.ItemBase.Position curPosition = cadYousoDB.GridIndex(e.WorldPosition);

					// 入力点がPosにあるか
					bool isFrom = Pos.Any() && Pos.First() == curPosition;
					bool isTo = Pos.Any() && Pos.Last() == curPosition;

					if (IsValidPoint(Pos, curPosition))
					{
						Pos.Add(curPosition);
					}

					// 交差チェック(始点・終点もう一方)
					if (isFrom && IsCross(Pos, curPosition, true, false))
					{
						isFrom = false;
					}
					if (isTo && IsCross(Pos, curPosition, false, true))
					{
						isTo = false;
					}

					#region 入力完了チェックと確定判定
					// 入力完了状態
					if (Pos.Count == PointMax ||
						(Pos.Count >= 3 && (isFrom || isTo)))
					{
						// 点列調整
						var result = AdjustPoint(Pos);
						if (result.returns == false)
						{
							// The points stay pending and the click is consumed.
							e.Handled = true;
							return;
						}

						// 調整された点列を適用する。
						Pos = result.aPos.ToList();

						// 作成要素チェック
						ValidCheckResult checkResult = CheckAdd(Pos);

						if (checkResult.IsValid == true)
						{
							// 要素追加処理
							IEnumerable<DrawItemBase> newYousos = CreateNewYouso(checkResult);

							if (newYousos.Any())
							{
								var addYousos = new List<DrawItemBase>();

								// 追加要素の描画抑止開始
								cadYousoDB.cadEnv.SuspendDraw();

								// 要素追加トランザクション開始
								cadYousoDB.BeginTransaction(ElementName + "入力");

								// イベント一時無効開始
								cadYousoDB.SuspendPropertyChanged();

								// ファイル編集フラグON
								cadYousoDB.IsModified = true;

								foreach (DrawItemBase iYouso in newYousos)
								{
									// 点が確定前ならば、始点・終点を加味する。
									if (DonePointSetup == false)
									{
										// Pending points overwrite the element's positions by
										// index, so its Pos array needs at least Pos.Count
										// entries.
										foreach (var (value, index) in Pos.Select((value, index) => (value, index)))
										{
											iYouso.jdtItem.Pos[index] = value;
										}
									}
									addYousos.Add(cadYousoDB.AddYouso(iYouso));
								}

								// 追加要素毎の後処理
								if (PostProcAdd(addYousos) == false)
								{
									// Rolls back every element added in this transaction.
									cadYousoDB.CancelTransaction();
								}
								else
								{
									// 要素追加トランザクション終了
									cadYousoDB.EndTransaction();

									// 要素描画
									cadEnv.drawControl2D.DoDrawImidite(addYousos.Select(a => a.drawSegment));

									// 追加した最後の要素
									cadEnv.LastAddYouso = addYousos.LastOrDefault();
								}

								// イベント無効解除
								cadYousoDB.ResumePropertyChanged();

								// 要素追加処理の描画抑止を解除
								cadYousoDB.cadEnv.ResumeDraw();
							}

							// 点列クリア
							Pos.Clear();

							eventSvr.cadDrawControl1.RubberBandType = ERubberBandType.NONE;
						}
					}
					#endregion

					// Every release reaching here is consumed, whether or not the point was
					// accepted.
					e.Handled = true;
				}
			}
		}

		public override void OnMouseRButton(object sender, ButtonEvent buttonEvent, CadMouseEventArgs e)
		{
			// 右ボタンが離れたとき
			if (buttonEvent == ButtonEvent.Up)
			{
				// 点列が入っていたら
				if (Pos.Any())
				{
					// Remove takes the first equal item, which is the last point because
					// duplicates are never added.
					Pos.Remove(Pos.Last());
					eventSvr.cadDrawControl1.RubberBandType = ERubberBandType.NONE;
					e.Handled = true;
				}
				// そうでなければ
				else
				{
					base.OnMouseRButton(sender, buttonEvent, e);
				}
			}
		}

		public override void OnMouseLButtonDrag(object sender, DragStat dragStat, (float x, float y) mousePosFirst, (float x, float y) mousePosLast, CadMouseEventArgs e)
		{
			// While points are pending, the drag is not passed to the base.
			if (!Pos.Any())
			{
				base.OnMouseLButtonDrag(sender, dragStat, mousePosFirst, mousePosLast, e);
			}
		}

		public override void OnMouseRButtonDrag(object sender, DragStat dragStat, (float x, float y) mousePosFirst, (float x, float y) mousePosLast, CadMouseEventArgs e)
		{
			if (!Pos.Any())
			{
				base.OnMouseRButtonDrag(sender, dragStat, mousePosFirst, mousePosLast, e);
			}
		}

		/// <summary>
		/// Rejects a point in four cases: it is already in Pos, orthogonal mode is on and it shares
		/// neither x nor y with the previous point, or, from the fourth point on, it breaks
		/// convexity or the new edge crosses an existing one.
		/// </summary>
		public override bool IsValidPoint(IList<JDTFile.ItemBase.Position> Pos, JDTFile.ItemBase.Position newPos)
		{
			if (!base.IsValidPoint(Pos, newPos))
				return false;

			// 同点が登録されているなら無効
			if (Pos.Any(a => a == newPos))
				return false;

			// 直交モードでは、前の点とどちらかの成分が一致していないと無効(斜め点の利用は無効)
			// x,y座標いずれかは一致しているか
			if (Pos.Any() && IsOrthogonal && Pos.Last().x != newPos.x && Pos.Last().y != newPos.y) return false;

			// 三角開始以降はチェック
			if (Pos.Count() < 3)
				return true;

			// 凸チェック
			if (IsOnlyConvex)
			{
				// Convexity is tested on the world coordinates of all pending points plus the new
				// one.
				if (GEO.IsConvex(Pos.Concat(new JDTFile.ItemBase.Position[] { newPos }).Select(a =>
					(a.posWorld.Item1, a.posWorld.Item2)).ToList()) == false)
				{
					return false;
				}
			}

			// 交差チェック
			if (IsCross(Pos, newPos, false, false))
				return false;

			return true;
		}

		/// <summary>
		/// Never reports a crossing for fewer than three points. For each existing edge, it tests
		/// the segment from the last point to newPos for a simple crossing or overlap, and also the
		/// interference of newPos with that edge. When startPointOK or endPointChk is set, an SP
		/// interference is tolerated, but otherwise any interference counts. endPointChk replaces
		/// newPos with the first point so that the closing edge is tested.
		/// </summary>
		public bool IsCross(IList<JDTFile.ItemBase.Position> Pos, JDTFile.ItemBase.Position newPos, bool startPointOK, bool endPointChk)
		{
			if (Pos.Count() < 3)
				return false;

			if (endPointChk)
			{
				newPos = Pos[0];
			}

			// 交差チェック
			for (int i = 1; i < Pos.Count; i++)
			{
				JDTFile.ItemBase.Position[] edge = new JDTFile.ItemBase.Position[2];
				edge[0] = Pos[i - 1];
				edge[1] = Pos[i];

				Common.EInterferenceType crossType = Common.GetInterference(cadYousoDB, newPos, edge[0], edge[1]);

				if (Common.IsGeomSimpleCrossing(edge[0], edge[1], Pos.Last(), newPos) ||
					Common.IsGeomSimpleOverlap(edge[0], edge[1], Pos.Last(), newPos) ||

					((startPointOK || endPointChk) && crossType != Common.EInterferenceType.SP && crossType != Common.EInterferenceType.NONE) ||
					(!startPointOK && !endPointChk && crossType != Common.EInterferenceType.NONE)
					)
				{
					return true;
				}
			}
			return false;
		}


		/// <summary>
		/// Copies the pending points from the Pos field and reverses the copy when they run
		/// clockwise, so the result is counter-clockwise. It never refuses.
		/// </summary>
		public override (bool returns, bool isChanged, IList<JDTFile.ItemBase.Position> aPos) AdjustPoint(IList<JDTFile.ItemBase.Position> aPos)
		{
			List<JDTFile.ItemBase.Position> list = new(Pos);

			// 反時計回りでなければ反転する
			if (!GEO.IsCCW(Pos.Select(a => (a.posWorld.Item1, a.posWorld.Item2)).ToList()))
			{
				list.Reverse();
			}

			return (true, true, list);
		}
	}
}
