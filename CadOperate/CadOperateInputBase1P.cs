/*
 * Handles one-click element input: on left-button release the click is snapped to a grid position
 * and appended to Pos, then adjusted by AdjustPoint and checked by CheckAdd. If the check passes,
 * the new elements are added in one transaction, with drawing and property-change events suspended
 * and resumed around it. Pos is cleared after each accepted click, so every element comes from a
 * single point. Mouse move only updates the tooltip and the current grid position, and no rubber
 * band is drawn.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using CadDrawControl;
using GARROLIN;
using GARROLIN.JDT;
using GARROLIN.YousoUI;
using GARROLIN.CadYouso.ValidCheck;

namespace CadOperate
{
	/// <summary>
	/// 要素入力Base(１点型)
	/// </summary>
	class CadOperateInputBase1P : CadOperateInputBase
	{
		public CadOperateInputBase1P(
			CadEnv cadEnv, CadYousoDB cadYousoDB, CadEventServer eventSvr)
			: base(cadEnv, cadYousoDB, eventSvr)
		{
			// 要素情報ツールチップは非表示
			eventSvr.cadDrawControl1.IsVisibleTooltip = false;
		}

		/// <summary>
		/// 左ボタン操作
		/// </summary>
		public override void OnMouseLButton(object sender, ButtonEvent buttonEvent, CadMouseEventArgs e)
		{
			base.OnMouseLButton(sender, buttonEvent, e);

			// 確定モード要素入力前の選択処理でHandleされてなければ
			if (e.Handled == false)
			{
				// 左ボタンが離れたとき
				if (buttonEvent == ButtonEvent.Up)
				{
					// 要素選択状態であれば、要素入力確認処理
					if (cadEnv.SelectedItems.Any())
					{
						// 要素選択状態で左クリック時の処理ミハにより入力を行うか要素選択状態を解除するか
						DoModeInput(true);
						// With a selection present, the click is handed to the selection handling
						// in DoModeInput and no point is added.
						return;
					}

					JDTFile.ItemBase.Position curPosition = cadYousoDB.GridIndex(e.WorldPosition);

					if (IsValidPoint(Pos, curPosition))
					{
						Pos.Add(curPosition);

						// 点列調整。
						var result = AdjustPoint(Pos);
						// Returning here skips the Pos.Clear below, so the clicked point stays in
						// Pos.
						if (result.returns == false)
							return;

						// 調整された点列を適用する。
						Pos = result.aPos.ToList();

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
									if (DonePointSetup == false)
									{
										// When the element has not set up its own points, the
										// single clicked point becomes its first position.
										iYouso.jdtItem.Pos[0] = Pos[0];
									}
									addYousos.Add(cadYousoDB.AddYouso(iYouso));
								}

								// 追加要素毎の後処理
								if (PostProcAdd(addYousos) == false)
								{
									// A failed post-process rolls back every element added in this
									// transaction, but drawing and events are still resumed below.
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
						}

						// 点列クリア
						Pos.Clear();
					}
				}
			}
		}

		public override void OnCadMouseMove(object sender, CadMouseEventArgs e)
		{
			base.OnCadMouseMove(sender, e);

			eventSvr.cadDrawControl1.TooltipText =
				string.Format(MouseTooltipInfo);
			eventSvr.cadDrawControl1.RubberBandType = ERubberBandType.NONE;

			JDTFile.ItemBase.Position curPosition = cadYousoDB.GridIndex(e.WorldPosition);
			cadEnv.CurMousePosGrid = curPosition;

			e.Handled = true;
		}
	}
}
