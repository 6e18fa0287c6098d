/*
 * Collects three grid points from mouse clicks and turns them into new CAD elements on the current
 * floor. Left-button releases snap the cursor to the grid and append accepted points to Pos. At
 * three points, AdjustPoint may rearrange them, CheckAdd validates them, and CreateNewYouso builds
 * the elements, which are added inside one transaction before Pos is cleared. Right-button
 * release, double click and cancel drop the last point, and Escape clears them all. Mouse moves
 * draw a rubber band from the stored points to the cursor, and drags are ignored while points are
 * pending.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using GARROLIN;
using GARROLIN.JDT;
using static GARROLIN.JDT.JDTFile.ItemBase;
using CadYouso = GARROLIN.CadYouso;
using GARROLIN.YousoUI;



namespace CadOperate
{
    class CadOperateInputBase3P : CadOperateInputBase
    {
        /// <summary>
        /// When true, IsValidPoint rejects any later point that shares neither the x nor the y grid
        /// index with the first point.
        /// </summary>
        public virtual bool IsOrthogonal { get; set; } = true;//直交モード（垂直/水平）
        /// <summary>
        /// When false in non-orthogonal mode, a diagonal segment is rejected if it shares an
        /// endpoint with an existing diagonal element and points into the same quadrant from it.
        /// </summary>
        public virtual bool IsEnableQuadrant { get; set; }//斜め平面に直交しても重ならない状態

        protected CadDrawControl.ERubberBandType rubberType = CadDrawControl.ERubberBandType.LINE;

        public CadOperateInputBase3P(CadEnv cadEnv, CadYousoDB cadYousoDB, CadEventServer eventSvr)
            : base(cadEnv, cadYousoDB, eventSvr) {
            // The tooltip starts hidden, but OnCadMouseMove still refreshes its text with the next
            // point number.
            eventSvr.cadDrawControl1.IsVisibleTooltip = false;
        }

        public override void CancelOperation() {
            base.CancelOperation();

            // Only the most recent point is dropped, so repeated cancels step back one point at a
            // time.
            if( Pos.Any() ) {
                Pos.Remove( Pos.Last() );
                eventSvr.cadDrawControl1.RubberBandType = CadDrawControl.ERubberBandType.NONE;
            }
        }

        public override void OnKeyEvent(object sender, KeyEvent keyEvent, KeyEventArgs e) {
            base.OnKeyEvent( sender, keyEvent, e );

            // Escape is consumed only when points exist; otherwise it stays unhandled for other
            // handlers.
            if( !e.Handled && keyEvent == KeyEvent.ESC ) {
                if( Pos.Any() ) {
                    eventSvr.cadDrawControl1.RubberBandType = CadDrawControl.ERubberBandType.NONE;
                    Pos.Clear();
                    e.Handled = true;
                }
            }
        }

        public override void OnMouseLButton(object sender, ButtonEvent buttonEvent, CadDrawControl.CadMouseEventArgs e) {
            base.OnMouseLButton( sender, buttonEvent, e );

            if( !e.Handled && buttonEvent == ButtonEvent.Up ) {
                eventSvr.cadDrawControl1.RubberBandType = CadDrawControl.ERubberBandType.NONE;

                // With no point placed and a selection present, the click goes to
                // DoModeInput(true) instead of starting input.
                if( !Pos.Any() ) {
                    if( cadEnv.SelectedItems.Any()) {
                        DoModeInput(true);
                        return;
                    }
                }

                Position newPos =  cadYousoDB.GridIndex( e.WorldPosition );
                // A rejected point is silently ignored and the count does not advance.
                if( IsValidPoint( Pos, newPos ) ) {
                    Pos.Add( newPos );
                }

                if( Pos.Count == 3 ) {
                    (bool result, bool isAdjust, IList<Position> pos) = AdjustPoint( Pos );
                    if( result ) {
                        // The adjusted copy replaces Pos so CheckAdd and the elements see the
                        // rearranged order.
                        Pos = pos.ToList();
                        var checkResult = CheckAdd( Pos );
                        if( checkResult.IsValid ) {

                            var yousoes = CreateNewYouso( checkResult );
                            if( yousoes.Any() ) {
                                var drawItems = new List<GARROLIN.DrawItemBase>();
                                cadYousoDB.cadEnv.SuspendDraw();
                                // Every element of this input joins one transaction, so a failed
                                // PostProcAdd rolls them all back together.
                                cadYousoDB.BeginTransaction( $"{ElementName}入力", false );
                                cadYousoDB.SuspendPropertyChanged();
                                cadYousoDB.IsModified = true;

                                foreach( var youso in yousoes ) {
                                    // Unless a subclass has already placed the points, each
                                    // element receives the first two validated points.
                                    if( !DonePointSetup ) {
                                        youso.jdtItem.Pos[0] = checkResult.Pos[0];
                                        youso.jdtItem.Pos[1] = checkResult.Pos[1];
                                    }
                                    drawItems.Add( cadYousoDB.AddYouso( youso, null, false ) );
                                }
                                if( !PostProcAdd( drawItems ) ) {
                                    cadYousoDB.CancelTransaction( false );
                                }else {
                                    cadYousoDB.EndTransaction( false );

                                    // Immediate drawing and LastAddYouso are updated only after a
                                    // committed transaction.
                                    cadEnv.drawControl2D.DoDrawImidite( drawItems.Select( a => a.drawSegment ) );
                                    cadEnv.LastAddYouso = drawItems.LastOrDefault();
                                }
                                // Notifications and drawing resume in reverse order of suspension,
                                // on both the commit and the rollback path.
                                cadYousoDB.ResumePropertyChanged();
                                cadYousoDB.cadEnv.ResumeDraw();
                            }
                            else {
                                Common.ErrorInfo( this.cadEnv, null );
                            }
                        }
                    }

                    // Cleared whether or not the elements were added, so the next click starts a
                    // fresh three-point input.
                    Pos.Clear();
                }
            }
        }

        public override void OnCadMouseLeftDoubleClick(object sender, CadDrawControl.CadMouseButtonEventArgs e)
        {
            base.OnCadMouseLeftDoubleClick(sender, e);

            if (Pos.Any())
            {
                Pos.Remove(Pos.Last());
            }
        }

        public override void OnMouseRButton(object sender, ButtonEvent buttonEvent, CadDrawControl.CadMouseEventArgs e) {
            // The release is consumed only when a point was removed; with no points it falls
            // through to the base handler.
            if( buttonEvent == ButtonEvent.Up ) {
                if( Pos.Any() ) {
                    Pos.Remove( Pos.Last() );
                    eventSvr.cadDrawControl1.RubberBandType = CadDrawControl.ERubberBandType.NONE;
                    e.Handled = true;
                }
            }

            if( !e.Handled ) {
                base.OnMouseRButton( sender, buttonEvent, e );
            }
        }

        public override void OnCadMouseMove(object sender, CadDrawControl.CadMouseEventArgs e) {
            base.OnCadMouseMove( sender, e );
            // Pos.Count + 1 is the number of the point being placed: with one point stored, the
            // text shows 2.
            eventSvr.cadDrawControl1.TooltipText = string.Format( MouseTooltipInfo, Pos.Count + 1 );
            // Reset on every move so no band is shown while Pos is empty.
            eventSvr.cadDrawControl1.RubberBandType = CadDrawControl.ERubberBandType.NONE;

            Position newPos =  cadYousoDB.GridIndex( e.WorldPosition );
            cadEnv.CurMousePosGrid = newPos;

            if( Pos.Any() ) {
                // One stored point gives a straight band: both grid points go through GRID.GetReal
                // to world coordinates and then WorldToView to screen coordinates.
                if( Pos.Count == 1 ) {
                    eventSvr.cadDrawControl1.RubberBandType = CadDrawControl.ERubberBandType.LINE;
                    var (x1, y1) = GRID.GetReal( (Pos[0].x, Pos[0].y), cadYousoDB.cadEnv.IsDimMode固定 );
                    var (x2, y2) = GRID.GetReal( (newPos.x, newPos.y), cadYousoDB.cadEnv.IsDimMode固定 );

                    eventSvr.cadDrawControl1.RubberBandType = CadDrawControl.ERubberBandType.LINE;
                    var (vx1, vy1) = eventSvr.cadDrawControl1.WorldToView( x1, y1 );
                    eventSvr.cadDrawControl1.RubberBandPos1 = ((double)vx1, (double)vy1);
                    var (vx2, vy2) = eventSvr.cadDrawControl1.WorldToView( x2, y2 );
                    eventSvr.cadDrawControl1.RubberBandPos2 = ((double)vx2, (double)vy2);
                }
                else {
                    // Two stored points give a polyline through both and the cursor; Pos never
                    // stays at three because it is cleared after the third click.
                    eventSvr.cadDrawControl1.RubberBandType = CadDrawControl.ERubberBandType.POLYLINE;
                    eventSvr.cadDrawControl1.RubberBandPolyline = Pos.Concat( new Position[] { newPos } )
                                                        .Select( a => GRID.GetReal( (a.x, a.y), cadYousoDB.cadEnv.IsDimMode固定 ) )
                                                        .Select( a => {
                                                            var v = eventSvr.cadDrawControl1.WorldToView( a.Item1, a.Item2 );
                                                            return ((double)v.Item1, (double)v.Item2);
                                                        } );
                }
            }

            e.Handled = true;
        }

        public override void OnMouseLButtonDrag(object sender, DragStat dragStat, (float x, float y) mousePosFirst, (float x, float y) mousePosLast, CadDrawControl.CadMouseEventArgs e) {
            // Drag handling goes to the base only when no point is pending, so drags cannot
            // disturb input in progress.
            if( !Pos.Any() ) {
                base.OnMouseLButtonDrag( sender, dragStat, mousePosFirst, mousePosLast, e );
            }
        }

        public override void OnMouseRButtonDrag(object sender, DragStat dragStat, (float x, float y) mousePosFirst, (float x, float y) mousePosLast, CadDrawControl.CadMouseEventArgs e) {
            if( !Pos.Any() ) {
                base.OnMouseRButtonDrag( sender, dragStat, mousePosFirst, mousePosLast, e );
            }
        }

        public override bool IsValidPoint(IList<Position> Pos, Position newPos) {
            // The first point is always accepted; after that, any point already in the list is
            // rejected.
            if( !Pos.Any() ) {
                return true;
            }

            if( Pos.Any( a => a == newPos ) ) {
                return false;
            }

            //水平/垂直モード中の直線化
            if( IsOrthogonal && Pos[0].x.idx != newPos.x.idx && Pos[0].y.idx != newPos.y.idx ) {
                return false;
            }

            if( !IsOrthogonal && !IsEnableQuadrant && Position.Is斜め( Pos[0], newPos )) {
                // Swaps endpoints so that a shared endpoint comes first in both segments. If the
                // two segments share no endpoint, they do not touch. Otherwise they touch only
                // when both leave that endpoint in the same quadrant.
                Func<Position, Position, Position, Position, bool> isTouch = (p11, p12, p21, p22) => {
                    if( p11 == p22 ) (p22, p21) = (p21, p22);
                    if( p12 == p21 ) (p11, p12) = (p12, p11);
                    if( p12 == p22 ) ((p11, p12), (p21, p22)) = ((p12, p11), (p22, p21));

                    if( p11 != p21 ) return false;

                    var q1 = Position.Quadrant( p11, p12 );
                    var q2 = Position.Quadrant( p21, p22 );

                    return q1 == q2;
                };

                // Only diagonal elements of the three listed types on this Floor are tested
                // against the new segment from Pos[0].
                var ys = cadYousoDB.EnumYouso( Floor, typeof( CadYousoTAIRYOKU_KABE ), typeof( CadYousoKABE ), typeof( CadYousoHARI ) );
                ys = ys.Where( a => Position.Is斜め( a.jdtItem.Pos[0], a.jdtItem.Pos[1] ) );
                ys = ys.Where( a => isTouch( a.jdtItem.Pos[0], a.jdtItem.Pos[1], Pos[0], newPos ) );
                if( ys.Any() ) {
                    return false;
                }
            }

            return true;//追加可能
        }

        /// <summary>
        /// Endpoints are read from the Pos field, while the returned list starts as a copy of aPos.
        /// The first result is always true.
        /// </summary>
        public override (bool, bool, IList<Position>) AdjustPoint(IList<Position> aPos) {
            bool isAdjust = false;
            var Pos = new List<Position>( aPos );

            // Adjustment applies only when the first two points lie on one axis. AdjustP1P2 works
            // on copies, so the stored points are not changed here.
            if( Position.IsXAxis( this.Pos[0], this.Pos[1] ) || Position.IsYAxis( this.Pos[0], this.Pos[1] ) ) {
                var p1 = new Position( this.Pos[0] );
                var p2 = new Position( this.Pos[1] );
                var p3 = new Position( this.Pos[2] );

                Position.AdjustP1P2( ref p1, ref p2 );

                // Only a change in the first point counts as an adjustment; the list is then
                // rebuilt from the adjusted first two points and the original third.
                isAdjust = this.Pos[0] != p1;
                if( isAdjust ) {
                    Pos.Clear();
                    Pos.Add( p1 );
                    Pos.Add( p2 );
                    Pos.Add( p3 );
                }
            }

            return (true, isAdjust, Pos);
        }


    }
}
