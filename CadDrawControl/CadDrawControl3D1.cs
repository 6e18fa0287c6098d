/*
 * Turns raw mouse events on viewCadControl into button gestures and drives the 3D camera from
 * them. The WPF handlers at the bottom keep the shared state (eButtonLast, mousePosFirst,
 * mousePosLast, fMouseValid, fDragging, fButtonPressed) and call one method per button
 * combination, passing a ButtonEvent for clicks or a DragStat for drags. A press sends Down, a
 * release without a drag sends Up, and a move of more than 8 while pressed turns the press into a
 * drag after cancelling the click. Left drag orbits the eye around the fixation point, middle drag
 * and an L+R click pan, L+R drags fit or zoom, and the wheel zooms. Right click or left double
 * click cast a ray through the scene to raise Pick, and camera edits are wrapped in Suspend and
 * Resume.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using CadDrawControl3D;
using Vector3 = SharpDX.Vector3;
using Ray = SharpDX.Ray;

namespace CadDrawControl
{
	/// <summary>
	/// CadDrawControl3D1.xaml の相互作用ロジック
	/// </summary>
	public partial class CadDrawControl3D1 : UserControl, INotifyPropertyChanged
	{
		/// <summary>
		/// Button combination of the gesture in progress, NONE between gestures; it is fixed on
		/// press and kept while dragging, so Up, Finish and Cancel reach the same method that got
		/// Down.
		/// </summary>
		private EButton eButtonLast = EButton.NONE;
		/// <summary>
		/// Press position in view coordinates; the L+R drag measures its direction and size from
		/// here.
		/// </summary>
		private SharpDX.Vector2 mousePosFirst;
		/// <summary>
		/// Position at the last accepted drag step; it is only updated once the pointer has moved
		/// more than 8 from it, so each drag step covers at least that distance.
		/// </summary>
		private SharpDX.Vector2 mousePosLast;
		/// <summary>
		/// True while the pointer is inside viewCadControl; the press, release, move and wheel
		/// handlers ignore input while it is false.
		/// </summary>
		private bool fMouseValid = false;
		/// <summary>
		/// True from the first drag step until the drag is finished or cancelled; while it is set,
		/// a release finishes the drag instead of sending Up.
		/// </summary>
		private bool fDragging = false;
		/// <summary>
		/// Set on press and cleared on release; a move only starts or continues a drag while it is
		/// set.
		/// </summary>
		private bool fButtonPressed = false;

		public int MouseScrollType = 0;					// 0未満:回転方向 1:移動方向
		public double MouseScrollInterVal;       // 回転の場合、ホイール一度の回転角度(pow)

		/// <summary>
		/// Copy of ScaleDotPerMilli taken on each L+R drag step; the zoom-in rectangle and its
		/// tooltip are shown only while it is nonzero.
		/// </summary>
		private float scaleDragStart = 0;

		/// <summary>
		/// Bubbling routed event raised when the inner cadControl reports Ready; the Ready event
		/// accessors add and remove handlers on it.
		/// </summary>
		public static readonly RoutedEvent ReadyEvent = EventManager.RegisterRoutedEvent("Ready", RoutingStrategy.Bubble, typeof(ReadyEventHndler), typeof(CadDrawControl3D1));
		public delegate void ReadyEventHndler(object sender, RoutedEventArgs e);
		/// <summary>
		/// Routed event id carried inside PickEventArgs; Pick handlers are kept in a plain list and
		/// called directly, not routed through the tree.
		/// </summary>
		public static readonly RoutedEvent PickEvent = EventManager.RegisterRoutedEvent("Pick", RoutingStrategy.Bubble, typeof(PickEventHndler), typeof(CadDrawControl3D1));
		public delegate void PickEventHndler(object sender, PickEventArgs e);

		/// <summary>
		/// Phase of a click gesture; Cancel is sent when the press turns into a drag or another
		/// button is pressed.
		/// </summary>
		public enum ButtonEvent
		{
			Down,
			Up,
			Cancel,
		}

		/// <summary>
		/// Phase of a drag: Begin, then Dragging steps, then Finish, with Cancel in place of Finish
		/// when the drag is aborted.
		/// </summary>
		private enum DragStat
		{
			DragBegin,
			DragFinish,
			Dragging,
			DragCancel,
		}

		/// <summary>
		/// Button combinations the gesture code recognises; LR means left and right held together
		/// with middle released.
		/// </summary>
		private enum EButton
		{
			NONE,
			L,
			R,
			M,
			LR,
		}

		public enum ERubberBandType
		{
			NONE,
			RECTANGLE,
		}

		/// <summary>
		/// Rotates v by dRad radians about vAxis, which must be unit length for the projection onto
		/// it to be right. v is split into the part along the axis, which is kept, and the
		/// perpendicular part, which turns in the plane spanned by itself and axis × itself.
		/// Example: v = (1,0,0), axis = UnitZ, dRad = π/2 gives normal (0,1,0) and result (0,1,0),
		/// a counter-clockwise turn seen from +Z.
		/// </summary>
		internal static SharpDX.Vector3 Rotate(SharpDX.Vector3 v, SharpDX.Vector3 vAxis, double dRad)
		{
			float fDotProduct = SharpDX.Vector3.Dot(v, vAxis);
			SharpDX.Vector3 vMultiple = vAxis * fDotProduct;
			SharpDX.Vector3 vComponent = v - vMultiple;
			float fModulus = vComponent.Length();

			vComponent.Normalize();
			SharpDX.Vector3 vNormal = SharpDX.Vector3.Cross(vAxis, vComponent);
			vNormal.Normalize();

			SharpDX.Vector3 vRotateComponent = vComponent * (float)(fModulus * Math.Cos(dRad)) + vNormal * (float)(fModulus * Math.Sin(dRad));
			SharpDX.Vector3 vResult = vMultiple + vRotateComponent;

			return vResult;
		}

		/// <summary>
		/// A left click has no action; the left button acts only through its drag, and hooks like
		/// this return e.Handled unchanged.
		/// </summary>
		public bool RaiseMouseLButton(ButtonEvent buttonEvent, MouseEventArgs e)
		{
			return e.Handled;
		}

		public bool RaiseMouseRButton(ButtonEvent buttonEvent, MouseEventArgs e)
		{
			// Picking happens only on Up, which a release sends only when no drag started, so a
			// right press moved more than 8 does not pick.
			if (buttonEvent == ButtonEvent.Up)
			{
				(Vector3 v0, Vector3 v1) = MousePosWorld(e);
				// v0 and v1 are the near-plane and far-plane points under the cursor, so the ray
				// runs from the near plane into the scene; the node tree is then tested starting
				// from an identity transform at the root.
				Vector3 vDir = v1 - v0; vDir.Normalize();
				Ray ray = new Ray(v0, vDir);
				(bool fResult, float Distance, List<IDrawNode> NodesHierarchy) = ((DrawNode)RootNode).RayIntersects(SharpDX.Matrix.Identity, ref ray);
				if (fResult)
				{
					Fire_Pick(this, NodesHierarchy, Distance, false);
				}
				else
				{
					// A miss still fires Pick, with a null hierarchy and float.MaxValue as the
					// distance.
					Fire_Pick(this, null, float.MaxValue, false);
				}
			}
			return e.Handled;
		}

		public bool RaiseMouseMButton(ButtonEvent buttonEvent, MouseEventArgs e)
		{
			return e.Handled;
		}

		/// <summary>
		/// An L+R click pans so the clicked point becomes the view centre; Down only shows the
		/// tooltip at the press point, and Up does the pan.
		/// </summary>
		public bool RaiseMouseLRButton(ButtonEvent buttonEvent, MouseEventArgs e)
		{
			SharpDX.Vector2 currMousePos = MousePos(e);
			if (buttonEvent == ButtonEvent.Down)
			{
				TooltipText = "PAN(指示点を中央表示)";
				IsVisibleTooltip = true;
				TooltipPos = (currMousePos.X, currMousePos.Y);
				e.Handled = true;
			}
			else if (buttonEvent == ButtonEvent.Up)
			{
				IsVisibleTooltip = false;

				float width = (float)viewCadControl.ActualWidth;
				float height = (float)viewCadControl.ActualHeight;
				Suspend();
				SharpDX.Vector2 mousePos = MousePos(e);
				(Vector3 v0First, Vector3 v1) = MousePosWorld(mousePos);
				(Vector3 v0Center, Vector3 VDummy) = MousePosWorld(width * 0.5f, height * 0.5f);
				// Offset from the clicked point to the centre point, both taken on the near plane;
				// subtracting it from eye and fixation alike moves the camera toward the clicked
				// point without changing the view direction.
				float dx = v0Center.X - v0First.X;
				float dy = v0Center.Y - v0First.Y;
				float dz = v0Center.Z - v0First.Z;
				(float, float, float) posEye = PosEye; posEye.Item1 -= dx; posEye.Item2 -= dy; posEye.Item3 -= dz; PosEye = posEye;
				(float, float, float) posFixation = PosFixation; posFixation.Item1 -= dx; posFixation.Item2 -= dy; posFixation.Item3 -= dz; PosFixation = posFixation;
				Resume();
				e.Handled = true;
			}
			return e.Handled;
		}

		/// <summary>
		/// Left drag orbits the eye around the fixation point at a fixed distance, changing only
		/// PosEye. Begin and Cancel do nothing, while Dragging and Finish both apply the move since
		/// mousePosLast, so the release applies the remaining movement.
		/// </summary>
		private bool RaiseMouseLButtonDrag(DragStat dragStat, MouseEventArgs e)
		{
			if (dragStat == DragStat.DragBegin || dragStat == DragStat.DragCancel)
				return e.Handled;
			float width = (float)viewCadControl.ActualWidth;
			float height = (float)viewCadControl.ActualHeight;
			Suspend();
			SharpDX.Vector2 mousePos = MousePos(e);
			(Vector3 v00, Vector3 v11) = MousePosWorld(mousePosLast);
			// Moving across the full width or height turns the view by π. Example: 100 px to the
			// left in an 800 px wide view gives delta.X = 100 and dAngleH = π/8 (22.5°).
			SharpDX.Vector2 delta = mousePosLast - mousePos;
			float dAngleH = (float)((delta.X / width) * Math.PI);
			float dAngleV = (float)((delta.Y / height) * Math.PI);

			SharpDX.Vector3 vEyeLine = cadControl.posEye - cadControl.posFixation;
			double dDistance = vEyeLine.Length();
			vEyeLine.Normalize();
			// The horizontal turn is about world Z, so Z stays the up axis.
			vEyeLine = Rotate(vEyeLine, SharpDX.Vector3.UnitZ, dAngleH);
			vEyeLine.Normalize();

			float dAngleDegree = (float)(dAngleV / Math.PI * 180);
			// Elevation of the eye line in degrees; the vertical move is subtracted and the result
			// clamped to ±89, so the line never points straight up or down, where its horizontal
			// part and the tilt axis built below would both be zero.
			double dEyeLineAngleV = Math.Asin(vEyeLine.Z) / Math.PI * 180;
			dEyeLineAngleV -= dAngleDegree;
			if (dEyeLineAngleV > 89) dEyeLineAngleV = 89;
			if (dEyeLineAngleV < -89) dEyeLineAngleV = -89;
			float dAngle = (float)(dEyeLineAngleV / 180 * Math.PI);
			// The eye line is rebuilt from its horizontal projection: turning it by dAngle about
			// the horizontal perpendicular (y, −x, 0) tilts it toward +Z, so the new elevation is
			// exactly the clamped angle. The axis need not be unit length here, because the
			// projection is perpendicular to it.
			SharpDX.Vector3 vEyeLineH = new SharpDX.Vector3(vEyeLine.X, vEyeLine.Y, 0);
			SharpDX.Vector3 vEyeLineRoolV = new SharpDX.Vector3(vEyeLine.Y, -vEyeLine.X, 0);

			vEyeLine = Rotate(vEyeLineH, vEyeLineRoolV, dAngle);
			vEyeLine.Normalize();
			// Keeps the original eye-to-fixation distance.
			SharpDX.Vector3 posEyeNew = cadControl.posFixation + vEyeLine * (float)dDistance;
			this.PosEye = (posEyeNew.X, posEyeNew.Y, posEyeNew.Z);
			Resume();
			return e.Handled;
		}

		private bool RaiseMouseRButtonDrag(DragStat dragStat, MouseEventArgs e)
		{
			return e.Handled;
		}

		/// <summary>
		/// Middle drag pans: the near-plane world offset between the last and the current pointer
		/// position is taken off eye and fixation alike, so the scene follows the pointer and the
		/// view direction is kept.
		/// </summary>
		private bool RaiseMouseMButtonDrag(DragStat dragStat, MouseEventArgs e)
		{
			if (dragStat == DragStat.DragBegin || dragStat == DragStat.DragCancel)
				return e.Handled;
			Suspend();
			SharpDX.Vector2 mousePos = MousePos(e);
			(Vector3 v0Last, Vector3 v1Last) = MousePosWorld(mousePosLast);
			(Vector3 v0Now, Vector3 v1Now) = MousePosWorld(mousePos);
			float dx = v0Now.X - v0Last.X;
			float dy = v0Now.Y - v0Last.Y;
			float dz = v0Now.Z - v0Last.Z;
			(float, float, float) posEye = PosEye; posEye.Item1 -= dx; posEye.Item2 -= dy; posEye.Item3 -= dz; PosEye = posEye;
			(float, float, float) posFixation = PosFixation; posFixation.Item1 -= dx; posFixation.Item2 -= dy; posFixation.Item3 -= dz; PosFixation = posFixation;
			Resume();
			return e.Handled;
		}

		/// <summary>
		/// L+R drag picks an action by the sign pair of the move from the press point, tested with
		/// MouseUtil.IsDeltaMousePos: (1, −1) or (−1, 1) fits, (−1, −1) zooms out, and (1, 1) zooms
		/// into the dragged rectangle. Dragging only shows a tooltip preview; Finish applies the
		/// action.
		/// </summary>
		private bool RaiseMouseLRButtonDrag(DragStat dragStat, MouseEventArgs e)
		{
			SharpDX.Vector2 nowMousePos = MousePos(e);
			// Reset on every call, so the rectangle is shown only while the current step is in the
			// (1, 1) branch and is hidden by Finish and Cancel.
			RubberBandType = ERubberBandType.NONE;
			if (dragStat == DragStat.Dragging)
			{
				TooltipPos = MousePosD(e);
				scaleDragStart = ScaleDotPerMilli;
				if (MouseUtil.IsDeltaMousePos(nowMousePos, mousePosFirst, (1, -1)) || MouseUtil.IsDeltaMousePos(nowMousePos, mousePosFirst, (-1, 1)))
				{
					TooltipText = "FIT(物件全体表示)";
					IsVisibleTooltip = true;
					e.Handled = true;
				}
				if (MouseUtil.IsDeltaMousePos(nowMousePos, mousePosFirst, (-1, -1)))
				{
					// Zoom out grows with the square root of the drag distance. Example: a
					// MouseUtil.DeltaPos of 100 gives dScale = 1 + 10 × 0.02 = 1.2, shown as 0.83.
					double dScale = 1 + Math.Sqrt(MouseUtil.DeltaPos(nowMousePos, mousePosFirst)) * 0.02;
					TooltipText = string.Format("縮小: {0:F2}", 1 / dScale);
					IsVisibleTooltip = true;
					e.Handled = true;
				}
				if (MouseUtil.IsDeltaMousePos(nowMousePos, mousePosFirst, (1, 1)))
				{
					if (scaleDragStart != 0)
					{
						RubberBandPos1 = (mousePosFirst.X, mousePosFirst.Y);
						RubberBandPos2 = (nowMousePos.X, nowMousePos.Y);
						RubberBandType = ERubberBandType.RECTANGLE;
						float width = (float)viewCadControl.ActualWidth;
						float height = (float)viewCadControl.ActualHeight;
						float dx = Math.Abs((nowMousePos - mousePosFirst).X);
						float dy = Math.Abs((nowMousePos - mousePosFirst).Y);
						// The larger of the two fractions of the view that the rectangle spans
						// sets the factor. Example: a 200 × 100 drag in an 800 × 600 view gives
						// 0.25 and 0.167, so dScale is 0.25 and the tooltip reads 4.00.
						float dxScale = dx / width;
						float dyScale = dy / height;
						float dScale = Math.Max(dxScale, dyScale);
						TooltipText = string.Format("拡大: {0:F2}", 1d / dScale);
						IsVisibleTooltip = true;
					}
					e.Handled = true;
				}
			}
			else if (dragStat == DragStat.DragFinish)
			{
				IsVisibleTooltip = false;
				if (MouseUtil.IsDeltaMousePos(nowMousePos, mousePosFirst, (1, -1)) || MouseUtil.IsDeltaMousePos(nowMousePos, mousePosFirst, (-1, 1)))
				{
					cadControl.DoFit();
					e.Handled = true;
				}
				if (MouseUtil.IsDeltaMousePos(nowMousePos, mousePosFirst, (-1, -1)))
				{
					double dScale = 1 + Math.Sqrt(MouseUtil.DeltaPos(nowMousePos, mousePosFirst)) * 0.02;
					// ScaleDotPerMilli is multiplied by the reciprocal of the factor shown in the
					// tooltip, so zooming out raises it and zooming in lowers it.
					ScaleDotPerMilli *= (float)dScale;
					e.Handled = true;
				}
				if (MouseUtil.IsDeltaMousePos(nowMousePos, mousePosFirst, (1, 1)))
				{
					Suspend();
					float width = (float)viewCadControl.ActualWidth;
					float height = (float)viewCadControl.ActualHeight;
					float dx = Math.Abs((nowMousePos - mousePosFirst).X);
					float dy = Math.Abs((nowMousePos - mousePosFirst).Y);
					float dxScale = dx / width;
					float dyScale = dy / height;
					float dScale = Math.Max(dxScale, dyScale);
					// The rectangle's midpoint is first panned to the view centre, in the same way
					// as an L+R click, and then the scale is multiplied by dScale.
					SharpDX.Vector2 mousePos = (nowMousePos + mousePosFirst) * 0.5f;
					(Vector3 v0First, Vector3 v1) = MousePosWorld(mousePos);
					(Vector3 v0Center, Vector3 VDummy) = MousePosWorld(width * 0.5f, height * 0.5f);
					float dCenterX = v0Center.X - v0First.X;
					float dCenterY = v0Center.Y - v0First.Y;
					float dCenterZ = v0Center.Z - v0First.Z;
					(float, float, float) posEye = PosEye; posEye.Item1 -= dCenterX; posEye.Item2 -= dCenterY; posEye.Item3 -= dCenterZ; PosEye = posEye;
					(float, float, float) posFixation = PosFixation; posFixation.Item1 -= dCenterX; posFixation.Item2 -= dCenterY; posFixation.Item3 -= dCenterZ; PosFixation = posFixation;
					ScaleDotPerMilli *= dScale;
					Resume();
					e.Handled = true;
				}
			}
			return e.Handled;
		}

		/// <summary>
		/// A double click picks like a right click but passes isDblClick true and fires nothing on
		/// a miss.
		/// </summary>
		public bool RaiseMouseLeftDoubleClick(MouseButtonEventArgs e)
		{
			(Vector3 v0, Vector3 v1) = MousePosWorld(e);
			Vector3 vDir = v1 - v0; vDir.Normalize();
			Ray ray = new Ray(v0, vDir);
			(bool fResult, float Distance, List<IDrawNode> NodesHierarchy) = ((DrawNode)RootNode).RayIntersects(SharpDX.Matrix.Identity, ref ray);
			if (fResult)
			{
				Fire_Pick(this, NodesHierarchy, Distance, true);
			}
			return e.Handled;
		}

		/// <summary>
		/// A drag still running when the pointer leaves is finished, not cancelled, at the leave
		/// position. Because eButtonLast is cleared first, CancelDrag afterwards calls no button
		/// method and only clears fDragging, the tooltip and the rubber band.
		/// </summary>
		public bool RaiseCadMouseLeave(MouseEventArgs e)
		{
			if (fDragging)
			{
				if (eButtonLast == EButton.L)
				{
					RaiseMouseLButtonDrag(DragStat.DragFinish, e);
				}
				if (eButtonLast == EButton.R)
				{
					RaiseMouseRButtonDrag(DragStat.DragFinish, e);
				}
				if (eButtonLast == EButton.M)
				{
					RaiseMouseMButtonDrag(DragStat.DragFinish, e);
				}
				if (eButtonLast == EButton.LR)
				{
					RaiseMouseLRButtonDrag(DragStat.DragFinish, e);
				}
				eButtonLast = EButton.NONE;
			}
			this.CancelDrag(e);
			return e.Handled;
		}

		public bool RaiseCadMouseEnter(MouseEventArgs e)
		{
			return e.Handled;
		}

		public bool RaiseMouseButtonDown(MouseButtonEventArgs e)
		{
			return e.Handled;
		}

		public bool RaiseMouseButtonUp(MouseButtonEventArgs e)
		{
			return e.Handled;
		}

		public bool RaiseCadMouseMove(MouseEventArgs e)
		{
			return e.Handled;
		}

		public bool RaiseCadMouseWheel(MouseWheelEventArgs e)
		{
			return e.Handled;
		}

		public bool RaiseCadMouseLeftButtonDown(MouseButtonEventArgs e)
		{
			return e.Handled;
		}

		public bool RaiseCadMouseLeftButtonUp(MouseButtonEventArgs e)
		{
			return e.Handled;
		}

		public bool RaiseCadMouseRightButtonDown(MouseButtonEventArgs e)
		{
			return e.Handled;
		}

		public bool RaiseCadMouseRightButtonUp(MouseButtonEventArgs e)
		{
			return e.Handled;
		}

		public bool RaiseCadMouseMiddleButtonDown(MouseButtonEventArgs e)
		{
			return e.Handled;
		}

		public bool RaiseCadMouseMiddleButtonUp(MouseButtonEventArgs e)
		{
			return e.Handled;
		}

		private void viewCadControl_MouseLeave(object sender, MouseEventArgs e)
		{
			this.fMouseValid = false;
			RaiseCadMouseLeave(e);
		}

		private void viewCadControl_MouseEnter(object sender, MouseEventArgs e)
		{
			this.fMouseValid = true;
			RaiseCadMouseEnter(e);
		}

		/// <summary>
		/// One notch is a Delta of 120, so direction counts notches, and MouseScrollType 1 flips
		/// its sign. Example: MouseScrollInterVal 1.2 and one notch forward multiply
		/// ScaleDotPerMilli by 1.2^−1 ≈ 0.83.
		/// </summary>
		private void viewCadControl_MouseWheel(object sender, MouseWheelEventArgs e)
		{
			if (!fMouseValid)
				return;
			Suspend();
			float direction = e.Delta / 120.0f;
			if (MouseScrollType == 1)
				direction = -direction;
			ScaleDotPerMilli *= (float)Math.Pow(MouseScrollInterVal, -direction);
			Resume();
		}

		/// <summary>
		/// A new press first ends what the previous combination was doing: a running drag gets
		/// Cancel, then that combination gets a click Cancel. The new combination is read from all
		/// button states, so pressing right while left is held starts an LR gesture.
		/// </summary>
		private void viewCadControl_MouseDown(object sender, MouseButtonEventArgs e)
		{
			if (!fMouseValid)
				return;
			if (fDragging)
			{
				if (eButtonLast == EButton.L)
				{
					RaiseMouseLButtonDrag(DragStat.DragCancel, e);
				}
				if (eButtonLast == EButton.R)
				{
					RaiseMouseRButtonDrag(DragStat.DragCancel, e);
				}
				if (eButtonLast == EButton.M)
				{
					RaiseMouseMButtonDrag(DragStat.DragCancel, e);
				}
				if (eButtonLast == EButton.LR)
				{
					RaiseMouseLRButtonDrag(DragStat.DragCancel, e);
				}
				fDragging = false;
			}
			if (eButtonLast == EButton.L)
			{
				RaiseMouseLButton(ButtonEvent.Cancel, e);
			}
			if (eButtonLast == EButton.R)
			{
				RaiseMouseRButton(ButtonEvent.Cancel, e);
			}
			if (eButtonLast == EButton.M)
			{
				RaiseMouseMButton(ButtonEvent.Cancel, e);
			}
			if (eButtonLast == EButton.LR)
			{
				RaiseMouseLRButton(ButtonEvent.Cancel, e);
			}
			EButton eButtonCurr = CurrentButtonStat(e, eButtonLast);
			if (eButtonCurr == EButton.L)
			{
				RaiseMouseLButton(ButtonEvent.Down, e);
			}
			if (eButtonCurr == EButton.R)
			{
				RaiseMouseRButton(ButtonEvent.Down, e);
			}
			if (eButtonCurr == EButton.M)
			{
				RaiseMouseMButton(ButtonEvent.Down, e);
			}
			if (eButtonCurr == EButton.LR)
			{
				RaiseMouseLRButton(ButtonEvent.Down, e);
			}
			eButtonLast = eButtonCurr;
			// The press point is the origin for the drag threshold and for the L+R drag direction.
			this.mousePosFirst = MousePos(e);
			this.mousePosLast = mousePosFirst;
			fButtonPressed = true;
		}

		/// <summary>
		/// A release ends the gesture of the combination recorded at press even if other buttons
		/// stay down, so after one button of an LR chord is released the other does nothing until
		/// it is pressed again.
		/// </summary>
		private void viewCadControl_MouseUp(object sender, MouseButtonEventArgs e)
		{
			if (!fMouseValid)
				return;
			if (fDragging)
			{
				if (eButtonLast == EButton.L)
				{
					RaiseMouseLButtonDrag(DragStat.DragFinish, e);
				}
				if (eButtonLast == EButton.R)
				{
					RaiseMouseRButtonDrag(DragStat.DragFinish, e);
				}
				if (eButtonLast == EButton.M)
				{
					RaiseMouseMButtonDrag(DragStat.DragFinish, e);
				}
				if (eButtonLast == EButton.LR)
				{
					RaiseMouseLRButtonDrag(DragStat.DragFinish, e);
				}
				fDragging = false;
			}
			else
			{
				if (eButtonLast == EButton.L)
				{
					RaiseMouseLButton(ButtonEvent.Up, e);
				}
				if (eButtonLast == EButton.R)
				{
					RaiseMouseRButton(ButtonEvent.Up, e);
				}
				if (eButtonLast == EButton.M)
				{
					RaiseMouseMButton(ButtonEvent.Up, e);
				}
				if (eButtonLast == EButton.LR)
				{
					RaiseMouseLRButton(ButtonEvent.Up, e);
				}
			}
			eButtonLast = EButton.NONE;
			fButtonPressed = false;
		}

		private void viewCadControl_MouseMove(object sender, MouseEventArgs e)
		{
			if (!fMouseValid)
				return;
			SharpDX.Vector2 mousePos = MousePos(e);
			TooltipPos = (mousePos.X, mousePos.Y);
			// A drag step is taken only when the pointer is more than 8 from mousePosLast, as
			// measured by MouseUtil.DeltaPos; smaller moves are ignored and add up until the
			// threshold is crossed.
			if (fButtonPressed && MouseUtil.DeltaPos(MousePos(e), mousePosLast) > 8)
			{
				// First step of a drag: the pending click is cancelled, and fDragging will make
				// the release finish the drag rather than send Up.
				if (!fDragging)
				{
					if (eButtonLast == EButton.L)
					{
						RaiseMouseLButton(ButtonEvent.Cancel, e);
					}
					if (eButtonLast == EButton.R)
					{
						RaiseMouseRButton(ButtonEvent.Cancel, e);
					}
					if (eButtonLast == EButton.M)
					{
						RaiseMouseMButton(ButtonEvent.Cancel, e);
					}
					if (eButtonLast == EButton.LR)
					{
						RaiseMouseLRButton(ButtonEvent.Cancel, e);
					}
				}
				// If the held buttons match no known combination, eButtonLast is kept.
				EButton eButtonCurr = CurrentButtonStat(e, eButtonLast);
				if (!fDragging)
				{
					// A drag begins only while some button is held; otherwise fDragging stays
					// false.
					if (eButtonCurr != EButton.NONE)
					{
						if (eButtonCurr == EButton.L)
						{
							RaiseMouseLButtonDrag(DragStat.DragBegin, e);
						}
						if (eButtonCurr == EButton.R)
						{
							RaiseMouseRButtonDrag(DragStat.DragBegin, e);
						}
						if (eButtonCurr == EButton.M)
						{
							RaiseMouseMButtonDrag(DragStat.DragBegin, e);
						}
						if (eButtonCurr == EButton.LR)
						{
							RaiseMouseLRButtonDrag(DragStat.DragBegin, e);
						}
						fDragging = true;
					}
					eButtonLast = eButtonCurr;
				}
				// The first step sends Begin and then Dragging during the same move.
				if (fDragging && eButtonCurr != EButton.NONE)
				{
					if (eButtonCurr == EButton.L)
					{
						RaiseMouseLButtonDrag(DragStat.Dragging, e);
					}
					if (eButtonCurr == EButton.R)
					{
						RaiseMouseRButtonDrag(DragStat.Dragging, e);
					}
					if (eButtonCurr == EButton.M)
					{
						RaiseMouseMButtonDrag(DragStat.Dragging, e);
					}
					if (eButtonCurr == EButton.LR)
					{
						RaiseMouseLRButtonDrag(DragStat.Dragging, e);
					}
					fDragging = true;
				}
				eButtonLast = eButtonCurr;
				mousePosLast = MousePos(e);
			}
			// The plain move hook is called only when no drag is running.
			if (!fDragging)
			{
				RaiseCadMouseMove(e);
			}
		}

		/// <summary>
		/// Aborts a running drag for the recorded combination. e.Handled is set to false for the
		/// cancel calls and restored afterwards, so the cancel leaves the caller's value unchanged;
		/// fDragging is cleared before the call.
		/// </summary>
		private void CancelDrag(MouseEventArgs e)
		{
			if (fDragging)
			{
				var currHandle = e.Handled;
				e.Handled = false;
				fDragging = false;
				if (eButtonLast == EButton.L)
				{
					RaiseMouseLButtonDrag(DragStat.DragCancel, e);
				}
				if (eButtonLast == EButton.R)
				{
					RaiseMouseRButtonDrag(DragStat.DragCancel, e);
				}
				if (eButtonLast == EButton.M)
				{
					RaiseMouseMButtonDrag(DragStat.DragCancel, e);
				}
				if (eButtonLast == EButton.LR)
				{
					RaiseMouseLRButtonDrag(DragStat.DragCancel, e);
				}
				e.Handled = currHandle;
			}
			IsVisibleTooltip = false;
			RubberBandType = ERubberBandType.NONE;
		}

		/// <summary>
		/// Maps button states to a combination: all released gives NONE, and only exactly L, R, M,
		/// or L+R with middle released are recognised. Any other mix, such as left with middle,
		/// returns defaultStat, so the current gesture carries on.
		/// </summary>
		private static EButton CurrentButtonStat(MouseEventArgs e, EButton defaultStat)
		{
			EButton eButtonCurr = defaultStat;
			if (e.LeftButton == MouseButtonState.Released && e.RightButton == MouseButtonState.Released && e.MiddleButton == MouseButtonState.Released)
			{
				return EButton.NONE;
			}
			else if (e.LeftButton == MouseButtonState.Pressed && e.RightButton == MouseButtonState.Pressed && e.MiddleButton == MouseButtonState.Released)
			{
				return EButton.LR;
			}
			else if (e.LeftButton == MouseButtonState.Pressed && e.RightButton == MouseButtonState.Released && e.MiddleButton == MouseButtonState.Released)
			{
				return EButton.L;
			}
			else if (e.LeftButton == MouseButtonState.Released && e.RightButton == MouseButtonState.Pressed && e.MiddleButton == MouseButtonState.Released)
			{
				return EButton.R;
			}
			else if (e.LeftButton == MouseButtonState.Released && e.RightButton == MouseButtonState.Released && e.MiddleButton == MouseButtonState.Pressed)
			{
				return EButton.M;
			}
			return eButtonCurr;
		}

		public (double, double) MousePosD(MouseEventArgs e)
		{
			Point ptPos = e.GetPosition(viewCadControl);
			return (ptPos.X, ptPos.Y);
		}

		/// <summary>
		/// Pointer position relative to viewCadControl in WPF device-independent units, as floats
		/// for SharpDX; MousePosD returns the same point as doubles.
		/// </summary>
		public SharpDX.Vector2 MousePos(MouseEventArgs e)
		{
			Point ptPos = e.GetPosition(viewCadControl);
			return new SharpDX.Vector2((float)ptPos.X, (float)ptPos.Y);
		}

		/// <summary>
		/// Unprojects a view point through cadControl.wvpMatrix at both ends of the depth range
		/// ClipNear..ClipFar, giving the world points where the line under that point meets the
		/// near and far planes. Pans use the near-plane point, and picks use the line between both
		/// points.
		/// </summary>
		private (Vector3, Vector3) MousePosWorld(float x, float y)
		{
			float width = (float)viewCadControl.ActualWidth;
			float height = (float)viewCadControl.ActualHeight;
			var v0 = SharpDX.Vector3.Unproject(new SharpDX.Vector3(x, y, this.ClipNear), 0, 0, width, height, this.ClipNear, this.ClipFar, cadControl.wvpMatrix);
			var v1 = SharpDX.Vector3.Unproject(new SharpDX.Vector3(x, y, this.ClipFar), 0, 0, width, height, this.ClipNear, this.ClipFar, cadControl.wvpMatrix);
			return (v0, v1);
		}

		private (Vector3, Vector3) MousePosWorld(SharpDX.Vector2 p)
		{
			return MousePosWorld(p.X, p.Y);
		}

		private (Vector3, Vector3) MousePosWorld(MouseEventArgs e)
		{
			Point ptPos = e.GetPosition(viewCadControl);
			return MousePosWorld((float)ptPos.X, (float)ptPos.Y);
		}
	}
}
