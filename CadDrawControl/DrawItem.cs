/*
 * Base class for drawable entities held by a DrawControl0 owner. Property setters go through
 * SetProperty, which raises PropertyChanged, and the colour and draw-mask setters also ask the
 * owner to redraw. Solid brushes are cached per ARGB value in Owner.mapBrush. ClearRenderResource
 * drops an item's brush and flags it invalid, and DoFixBrush later fetches or creates the cached
 * brush against the current render target. The drawing, hit-testing and bounds methods are virtual
 * hooks that return neutral defaults for subclasses to override.
 */
using System;
using System.Collections.Generic;
using System.IO.Compression;
using System.Windows;
using System.Windows.Controls;
using SharpDX;
using SharpDX.Mathematics.Interop;
using SharpDX.Direct2D1;
using SharpDX.DirectWrite;
using SharpDX.Direct3D11;
using System.Collections.Concurrent;
using System.Runtime.CompilerServices;
using System.ComponentModel;

namespace CadDrawControl
{
	// DrawItem
	public class DrawItem : IDrawObject, INotifyPropertyChanged
	{
        /// <summary>
        /// A null Owner means the item is detached: IsValid reports false, the colour and mask
        /// setters skip the redraw, and DoFixBrush leaves brush untouched.
        /// </summary>
        protected internal DrawControl0 Owner;
        private bool fInvalidDrawOrder_ = false;
        private bool fInvalidBrush_ = false;
        private object UserObject_ = null;
        private int ID_ = 0;
        private uint ARGB_ = 0;
        private bool IsSelectable_ = true;
        /// <summary>
        /// All bits are set by default, so a new item matches every draw, text, select and
        /// extension mask.
        /// </summary>
        private ulong DrawBitMask_ = ulong.MaxValue;
        private ulong DrawBitMaskText_ = ulong.MaxValue;
        private ulong SelectBitMask_ = ulong.MaxValue;
        private uint ExtBitMask_ = uint.MaxValue;

        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
        /// <summary>
        /// Returns true only when the value really changed, so callers can run their side effects,
        /// such as a redraw, only on a real change.
        /// </summary>
        protected virtual bool SetProperty<T>(ref T field, T value, [CallerMemberName] string propertyName = null)
        {
            if (EqualityComparer<T>.Default.Equals(field, value))
                return false;

            field = value;
            OnPropertyChanged(propertyName);
            return true;
        }
        protected internal bool fInvalidDrawOrder {
            get { return fInvalidDrawOrder_; }
            set { SetProperty(ref fInvalidDrawOrder_, value); }
        }
        public bool IsValid {
            get { return Owner != null; }
        }
        protected internal bool fInvalidBrush {
            get { return fInvalidBrush_; }
            set { SetProperty(ref fInvalidBrush_, value); }
        }
        public object UserObject { get { return UserObject_; } set { SetProperty(ref UserObject_, value); } }
        public int ID { get { return ID_; } set { SetProperty(ref ID_, value); } }

        // ARGBで色を指定して、色をブラシ化させる。ブラシ化させたmapはOwner.mapBrush。不要になったら掃除
        // ブラシが変わったエンティティは，fInvalidBrush_
        public uint ARGB {
            get => ARGB_;
            set {
                // A new colour needs a new brush, so the old brush is dropped and marked invalid
                // before the owner redraws.
                if( SetProperty(ref ARGB_, value) ){
                    ClearRenderResource();
                    Owner?.DoDraw();
                }
            }
        }
        public bool IsSelectable { get { return IsSelectable_; } set { SetProperty(ref IsSelectable_, value); } }
        public ulong DrawBitMask {
            get { return DrawBitMask_; }
            set {
                if (SetProperty(ref DrawBitMask_, value)) {
                    Owner?.DoDraw();
                }
            }
        }
        public ulong DrawBitMaskText {
            get { return DrawBitMaskText_; }
            set {
                if( SetProperty(ref DrawBitMaskText_, value) ){
                    Owner?.DoDraw();
                }
            }
        }
        public ulong SelectBitMask { get { return SelectBitMask_; } set { SetProperty(ref SelectBitMask_, value); } }
        public uint ExtBitMask { get { return ExtBitMask_; } set { SetProperty(ref ExtBitMask_, value); } }
		protected DrawItem( DrawControl0 Owner_ )
		{
			Owner = Owner_;
		}
		protected DrawItem( DrawControl0 Owner_, object UserObject_, uint argb )
		{
			Owner = Owner_;
			UserObject = UserObject_;
			// Owner is assigned first so the ARGB setter can reach Owner.DoDraw. If argb is 0, the
			// value is unchanged and nothing happens.
			ARGB = argb;
		}
		// Owner.Remove(item); を呼んだ直後に item.Clear() 直接操作してはだめ
		public virtual void Clear()
		{
			Owner = null;
			UserObject = null;
			// Only this item's reference is cleared; the shared brush stays in Owner.mapBrush for
			// other items with the same colour.
			brush = null;
		}
		// レンダーターゲットを捨てるときに呼ばれる
		// グラフィックスカードの速さで時間がかかるからすぐに再描画しないで後でする
		public virtual void ClearRenderResource()
		{
			brush = null;
			fInvalidBrush = true;
		}

		// dpi が変化した
		public virtual void ReAttachScale()
		{
		}

		// param はv2.UserSurface, v2.RenderTarget2D, v2.RenderTarget1によって作られている
		// ソフトを落とす時に呼んではいけない（デッドロックする）
		public virtual void DoFixBrush( DrawParam param, bool isNewSurface )
        {
            uint argb = ARGB;
            // A colour of 0 is drawn as opaque white.
            if (argb == 0) argb = 0xffffffff;

			if( Owner != null && Owner.mapBrush != null && argb != 0 ){
                if(!Owner.mapBrush.ContainsKey(argb)){
    				// Channels are unpacked to the 0–1 range, for example 0x80FF0000 gives red
    				// 1.0, green 0, blue 0 and alpha 128/255, about 0.502.
    				var brush_ = new RawColor4( (float)((argb>>16)&0xff)/255.0f, (float)((argb>>8)&0xff)/255.0f, (float)((argb>>0)&0xff)/255.0f, (float)((argb>>24)&0xff)/255.0f );
    				// The brush is bound to the render target in param, so one brush serves every
    				// item of that colour on that target.
    				var brushD = new SharpDX.Direct2D1.SolidColorBrush( param.paramDX.RenderTarget2D, brush_ );
                    Owner.mapBrush[argb] = brushD;
                }
				brush = Owner.mapBrush[ argb ];
			}
            // Written to the field directly, so unlike ClearRenderResource no PropertyChanged is
            // raised.
            fInvalidBrush_ = false;
		}

		// ある時に描画順序の再チェックを凍結状態チェック状態になる
		public virtual void DoFixDrawOrder()
		{
			fInvalidDrawOrder_ = false;
		}

		// ltwh
		public virtual void DoOffset( float x_, float y_ )
		{
		}

		// new御用達, bbox
		unsafe public virtual void DoDraw( DrawParam param, ulong uiDrawMask, SolidColorBrush brush, bool fSelected, bool fSelecting )
        {
        }
		// マウスでクリックした時に何かを選択したいので，ptHit により計測する
		unsafe public virtual double Distance( ulong uiSelectMask, ulong uiDrawMask, (float x, float y) ptHit )
		{
			// With MaxValue the base item is never the nearest hit.
			return Double.MaxValue;
		}
		// 矩形Boxの中にitemがあるか検査する
		unsafe public virtual bool IsInside( ulong uiSelectMask, ulong uiDrawMask, (float x, float y) boxP1, (float x, float y) boxP2, bool fDefault ) // defaultはauto選択の時だけfalseになる
		{
			return fDefault;
		}
		unsafe public virtual bool IsTouch( ulong uiSelectMask, ulong uiDrawMask, (float x, float y) boxLeftBottom, (float x, float y) boxRightTop )
		{
			// Passes true as the default, so an item that does not override IsInside counts as
			// touched by any box.
			return IsInside( uiSelectMask,uiDrawMask, boxLeftBottom, boxRightTop, true );
		}

		// 表示されているもので最大最小を求める
		unsafe public virtual (bool fIsOK, float xMin, float yMin, float xMax, float yMax) GetDrawnMinMax( ulong ulDispMask )
		{
			// Returns not-OK with min above max, so a caller folding bounds over many items is not
			// changed by this item.
			var fDefault = false;
			float minx = float.MaxValue;
			float miny = float.MaxValue;
			float maxx = float.MinValue;
			float maxy = float.MinValue;

			return (fDefault,minx,miny,maxx,maxy);
		}
		protected internal static double DegToRad( double angle )
		{
			// For example, 180 degrees gives π.
			return angle * Math.PI/180.0;
		}
		protected internal static double RadToDeg( double angle )
		{
			return angle * 180.0 / Math.PI;
		}
		protected internal static RawMatrix3x2 identityMatrix = new RawMatrix3x2( 1, 0, 0, 1, 0, 0 );
        protected internal SolidColorBrush brush = null;
		protected internal static System.Text.Encoding shiftjisEnc = System.Text.Encoding.GetEncoding("Shift_JIS");
	}
	// DrawItem end
}
