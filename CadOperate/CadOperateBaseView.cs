/*
 * Handles view navigation on cadDrawControl1. A left/right click pans so the released point
 * becomes the center. A middle drag pans by the mouse movement. A left/right drag fits, zooms out
 * or zooms to a box, depending on its direction from the start point. The wheel zooms while
 * keeping the world point under the cursor fixed. The click and drag handlers share svTooltip and
 * svTooltipVisible: a button Down saves the control's tooltip state, and a button Up or DragFinish
 * puts it back and clears the saved values.
 */
using CadDrawControl;
using GARROLIN;
using GARROLIN.CadYouso.ValidCheck;
using GARROLIN.YousoUI;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace CadOperate
{
	public class CadOperateBaseView : CadStubOperation
	{
		/// <summary>
		/// Tooltip text saved on button Down; null means nothing is saved. It is only written while
		/// null, so a repeated Down keeps the first saved text.
		/// </summary>
		private string svTooltip;

		/// <summary>
		/// Tooltip visibility saved on Down; null means there is nothing to restore.
		/// </summary>
		private bool? svTooltipVisible;

		/// <summary>
		/// Scale in dots per millimetre at the latest Dragging event, used as the base of the
		/// zoom-in ratio preview.
		/// </summary>
		private float scaleDragStart;

		public override int OperationLevel => 1;

		public CadOperateBaseView(CadEnv cadEnv, CadYousoDB cadYousoDB, CadEventServer eventSvr)
			: base(cadEnv, cadYousoDB, eventSvr)
		{
		}

		/// <summary>
		/// Yields nothing, so this operation adds no context-menu entries.
		/// </summary>
		public override IEnumerable<Control> CadContextMenuOpening()
		{
			yield break;
		}

		public override void OnMouseLRButton(object sender, ButtonEvent buttonEvent, CadMouseEventArgs e)
		{
			// Requests a drag cancel for every button event, before the Down or Up branch is
			// chosen.
			e.ReqDragCancel = true;
			if (buttonEvent == ButtonEvent.Down)
			{
				if (this.svTooltip == null)
				{
					this.svTooltip = this.eventSvr.cadDrawControl1.TooltipText;
				}
				// Visibility is re-saved on every Down, unlike the text above.
				this.svTooltipVisible = this.eventSvr.cadDrawControl1.IsVisibleTooltip;
				this.eventSvr.cadDrawControl1.TooltipText = "PAN(指示点を中央表示)";
				this.eventSvr.cadDrawControl1.IsVisibleTooltip = true;
				this.eventSvr.cadDrawControl1.TooltipPos = e.ViewPosition;
				e.Handled = true;
			}
			else
			{
				// Button events other than Down and Up return here without being handled.
				if (buttonEvent != ButtonEvent.Up)
				{
					return;
				}
				if (this.svTooltip != null)
				{
					this.eventSvr.cadDrawControl1.TooltipText = this.svTooltip;
				}
				this.svTooltip = null;
				if (this.svTooltipVisible.HasValue)
				{
					this.eventSvr.cadDrawControl1.IsVisibleTooltip = this.svTooltipVisible.Value;
				}
				this.svTooltipVisible = null;
				// Centers the view on the world point under the cursor at release, for example
				// releasing over world (1200, 800) makes that point the new center.
				this.eventSvr.cadDrawControl1.Center = e.WorldPosition;
				e.Handled = true;
			}
		}

		public override void OnMouseMButtonDrag(object sender, DragStat dragStat, (float, float) mousePosFirst, (float, float) mousePosLast, CadMouseEventArgs e)
		{
			// Deltas are measured from the previous drag position, not the first, so each Dragging
			// event pans only by the movement since the last one.
			ValueTuple<float, float> viewPosition = e.ViewPosition;
			float deltaX = viewPosition.Item1 - mousePosLast.Item1;
			viewPosition = e.ViewPosition;
			float deltaY = viewPosition.Item2 - mousePosLast.Item2;
			if (dragStat == DragStat.Dragging)
			{
				// View pixels are divided by dots per millimetre to get world units: a 10 px move
				// at 2 dots/mm shifts the center by 5. Y uses the opposite sign from X.
				float centerX = this.eventSvr.cadDrawControl1.Center.Item1 - (float)(deltaX / e.ScaleDotPerMilli);
				float centerY = this.eventSvr.cadDrawControl1.Center.Item2 + (float)(deltaY / e.ScaleDotPerMilli);
				this.eventSvr.cadDrawControl1.Center = new ValueTuple<float, float>(centerX, centerY);
				e.Handled = true;
			}
		}

		public override void OnMouseLRButtonDrag(object sender, DragStat dragStat, (float, float) mousePosFirst, (float, float) mousePosLast, CadMouseEventArgs e)
		{
			// The rubber band is cleared on every call and is shown again only by the zoom-in
			// branch below.
			this.eventSvr.cadDrawControl1.RubberBandType = ERubberBandType.NONE;
			if (dragStat == DragStat.Dragging)
			{
				this.eventSvr.cadDrawControl1.TooltipPos = e.ViewPosition;
				// Taken fresh on each Dragging event, so the preview ratio compares the box fit
				// scale with the current scale.
				this.scaleDragStart = e.ScaleDotPerMilli;
				// The drag direction from the first point picks the action: (1,1) or (-1,-1) means
				// fit, (-1,1) means zoom out, and (1,-1) means zoom to a box.
				if (MouseUtil.IsDeltaMousePos(e.ViewPosition, mousePosFirst, (1f, 1f)) || MouseUtil.IsDeltaMousePos(e.ViewPosition, mousePosFirst, (-1f, -1f)))
				{
					this.eventSvr.cadDrawControl1.IsVisibleTooltip = true;
					this.eventSvr.cadDrawControl1.TooltipText = "FIT(物件全体表示)";
					e.Handled = true;
				}
				if (MouseUtil.IsDeltaMousePos(e.ViewPosition, mousePosFirst, (-1f, 1f)))
				{
					// The rate grows with the square root of DeltaPos, for example a DeltaPos of
					// 100 gives 1 + 10 × 0.02 = 1.2, shown as 0.83.
					double zoomOutRate = 1.0 + Math.Sqrt((double)MouseUtil.DeltaPos(e.ViewPosition, mousePosFirst)) * 0.02;
					this.eventSvr.cadDrawControl1.IsVisibleTooltip = true;
					this.eventSvr.cadDrawControl1.TooltipText = string.Format("縮小: {0:F2}", 1.0 / zoomOutRate);
					e.Handled = true;
				}
				if (MouseUtil.IsDeltaMousePos(e.ViewPosition, mousePosFirst, (1f, -1f)))
				{
					// Guards the division below against a zero start scale.
					if (this.scaleDragStart != 0f)
					{
						float x = this.eventSvr.cadDrawControl1.ViewToWorldX(mousePosFirst.Item1);
						float y = this.eventSvr.cadDrawControl1.ViewToWorldY(mousePosFirst.Item2);
						float x2 = this.eventSvr.cadDrawControl1.ViewToWorldX(e.ViewPosition.Item1);
						float y2 = this.eventSvr.cadDrawControl1.ViewToWorldY(e.ViewPosition.Item2);
						// The ratio of the scale that fits the dragged box to the current scale,
						// shown as the zoom-in factor.
						float zoomInRate = this.eventSvr.cadDrawControl1.GetFitScale(x, y, x2, y2) / this.scaleDragStart;
						this.eventSvr.cadDrawControl1.IsVisibleTooltip = true;
						this.eventSvr.cadDrawControl1.TooltipText = string.Format("拡大: {0:F2}", zoomInRate);
						this.eventSvr.cadDrawControl1.RubberBandType = ERubberBandType.LINE;
						this.eventSvr.cadDrawControl1.RubberBandPos1 = this.eventSvr.cadDrawControl1.WorldToView(x, y);
						this.eventSvr.cadDrawControl1.RubberBandPos2 = this.eventSvr.cadDrawControl1.WorldToView(x2, y2);
					}
					e.Handled = true;
				}
			}
			else if (dragStat == DragStat.DragFinish)
			{
				// Restores the tooltip saved on button Down, which the drag preview overwrote.
				if (this.svTooltip != null)
				{
					this.eventSvr.cadDrawControl1.TooltipText = this.svTooltip;
				}
				this.svTooltip = null;
				if (this.svTooltipVisible.HasValue)
				{
					this.eventSvr.cadDrawControl1.IsVisibleTooltip = this.svTooltipVisible.Value;
				}
				this.svTooltipVisible = null;
				this.eventSvr.cadDrawControl1.TooltipPos = e.ViewPosition;
				// The same direction tests as in Dragging, now applying the action that was
				// previewed.
				if (MouseUtil.IsDeltaMousePos(e.ViewPosition, mousePosFirst, (1f, 1f)) || MouseUtil.IsDeltaMousePos(e.ViewPosition, mousePosFirst, (-1f, -1f)))
				{
					this.eventSvr.RaiseReqFit();
					e.Handled = true;
				}
				if (MouseUtil.IsDeltaMousePos(e.ViewPosition, mousePosFirst, (-1f, 1f)))
				{
					// The same rate formula as the preview, applied by dividing the scale, so a
					// rate of 1.2 turns 2.0 dots/mm into about 1.67.
					double zoomOutRate = 1.0 + Math.Sqrt((double)MouseUtil.DeltaPos(e.ViewPosition, mousePosFirst)) * 0.02;
					this.eventSvr.cadDrawControl1.ScaleDotPerMilli /= (float)zoomOutRate;
					e.Handled = true;
				}
				if (MouseUtil.IsDeltaMousePos(e.ViewPosition, mousePosFirst, (1f, -1f)))
				{
					// Converts both drag corners to world coordinates before the scale changes,
					// because the conversion depends on the current scale and center.
					float startX = this.eventSvr.cadDrawControl1.ViewToWorldX(mousePosFirst.Item1);
					float startY = this.eventSvr.cadDrawControl1.ViewToWorldY(mousePosFirst.Item2);
					float endX = this.eventSvr.cadDrawControl1.ViewToWorldX(e.ViewPosition.Item1);
					float endY = this.eventSvr.cadDrawControl1.ViewToWorldY(e.ViewPosition.Item2);
					float fitScale = this.eventSvr.cadDrawControl1.GetFitScale(startX, startY, endX, endY);
					float centerX = (startX + endX) * 0.5f;
					float centerY = (startY + endY) * 0.5f;
					// Scale and center are set between Suspend and Resume so they are applied as
					// one change.
					this.eventSvr.cadDrawControl1.Suspend();
					this.eventSvr.cadDrawControl1.ScaleDotPerMilli = fitScale;
					this.eventSvr.cadDrawControl1.Center = new ValueTuple<float, float>(centerX, centerY);
					this.eventSvr.cadDrawControl1.Resume();
					e.Handled = true;
				}
			}
		}

		public override void OnCadMouseWheel(object sender, CadMouseWheelEventArgs e)
		{
			// Requests a drag cancel even when the wheel delta is zero.
			e.ReqDragCancel = true;
			if (e.OrgArg.Delta == 0)
			{
				return;
			}
			// One wheel notch is 120 units, so a Delta of 240 gives 2 steps. With
			// MouseScrollInterVal 1.2 the scale is multiplied by 1.44, and a Delta of -120 divides
			// it by 1.2.
			float steps = (float)e.OrgArg.Delta / 120f;
			// MouseScrollType 1 reverses the zoom direction.
			if (this.cadEnv.MouseScrollType == 1)
			{
				steps *= -1f;
			}
			this.eventSvr.cadDrawControl1.Suspend();
			// Takes the world point under the cursor before and after the scale change. The center
			// is then moved by the difference, so that point stays under the cursor.
			ValueTuple<float, float> worldBefore = this.eventSvr.cadDrawControl1.ViewToWorld(e.ViewPosition);
			this.eventSvr.cadDrawControl1.ScaleDotPerMilli *= (float)Math.Pow(this.cadEnv.MouseScrollInterVal, steps);
			ValueTuple<float, float> worldAfter = this.eventSvr.cadDrawControl1.ViewToWorld(e.ViewPosition);
			float offsetX = worldBefore.Item1 - worldAfter.Item1;
			float offsetY = worldBefore.Item2 - worldAfter.Item2;
			this.eventSvr.cadDrawControl1.Center = new ValueTuple<float, float>(this.eventSvr.cadDrawControl1.Center.Item1 + offsetX, this.eventSvr.cadDrawControl1.Center.Item2 + offsetY);
			this.eventSvr.cadDrawControl1.Resume();
			e.Handled = true;
		}

		/// <summary>
		/// True only when a back JWW figure list exists and is non-empty and IsDimMode可変 is set.
		/// </summary>
		private bool CanExecuteJwwPosition(object parameter)
		{
			if (this.cadYousoDB.GetBackFigureJww() != null && this.cadYousoDB.GetBackFigureJww().Any())
			{
				return this.cadEnv.IsDimMode可変;
			}
			return false;
		}

		private void ExecuteJwwPosition(object parameter)
		{
			new CadOperatePositionJWW(this.cadEnv, this.cadYousoDB, this.eventSvr);
		}
	}
}
