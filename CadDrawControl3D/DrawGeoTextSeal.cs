/*
 * Renders text labels in a Direct3D 11 scene. Each label's string is drawn into a bitmap with
 * GDI+, copied into a texture, and shown on a shared two-triangle quad whose transform comes from
 * the label's size, rotations and position. Init must run before any Draw, because it builds the
 * static technique, pass, input layout and vertex buffer; Fin releases those together with the
 * texture cache. Property setters only raise dirty flags, and Draw later rebuilds the matrix and
 * finds or creates the texture before it issues the draw call.
 */
using System.Collections.Generic;
using System.Linq;
using SharpDX;
using SharpDX.Direct3D11;
using SharpDX.DXGI;
using ObdaTro;
using CadDrawControl;

namespace CadDrawControl3D
{
    /// <summary>
    /// Public surface of a text label. Size scales the unit quad in X and Y, and Position moves it.
    /// The three rotation angles are radians, because they are passed to the SharpDX rotation
    /// matrices.
    /// </summary>
    public interface IDrawGeoTextSeal : IDrawGeometry//シール
    {
        string Text { get; set; }
        System.Windows.Media.Color Color { get; set; }
        (float X, float Y) Size { get; set; }
        (float X, float Y, float Z) Position { get; set; }
        float RotateAxisX { get; set; }
        float RotateAxisY { get; set; }
        float RotateAxisZ { get; set; }
    }
    /// <summary>
    /// Draws one text label as a unit square that is scaled, rotated and moved in the scene. The
    /// GPU objects needed to draw it are static and shared by every label. The textures are cached
    /// by color and text string.
    /// </summary>
    class DrawGeoTextSeal : DrawGeometry, IDrawGeoTextSeal
    {
        static private EffectTechnique techniqueTextSeal;  //描画の仕方
        static private EffectPass passTextSeal;            //描画の仕方
        static private SharpDX.Direct3D11.Buffer vertexBufferTextSeal;        //頂点バッファー
        static private InputLayout layoutTextSeal;         //頂点バッファーの詳細
        static private int strideTextSeal;						 //次の情報までのバイト数

        /// <summary>
        /// Borrowed from mapTexture, so this label never disposes it. It is null until the first
        /// Draw after creation or after ClearRenderResource.
        /// </summary>
        ShaderResourceView textureView = null!;
        string Text_ = "";
        private System.Windows.Media.Color rgba_ = System.Windows.Media.Colors.Yellow;
        /// <summary>
        /// GDI+ brush kept in step with rgba_ by the Color setter. CreateTexture paints the glyphs
        /// with it.
        /// </summary>
        System.Drawing.Brush col = System.Drawing.Brushes.Yellow;
        (float X, float Y) Size_ = (1.0f, 1.0f);
        (float X, float Y, float Z) Position_ = (0.0f, 0.0f, 0.0f);
        /// <summary>
        /// Dirty flag for matrix. The Size, Position and rotation setters raise it, and Draw clears
        /// it after BuildMatrix.
        /// </summary>
        bool isInvalidMatrix = true;
        float RotateAxisX_ = 0;
        float RotateAxisY_ = 0;
        float RotateAxisZ_ = 0;
        /// <summary>
        /// Cached local transform built by BuildMatrix. Draw multiplies it with the incoming matrix
        /// on every draw.
        /// </summary>
        Matrix matrix;
        /// <summary>
        /// Dirty flag for the texture. The Text and Color setters and ClearRenderResource raise it,
        /// and Draw clears it once textureView has been resolved.
        /// </summary>
        bool isInvalidTexture = true;

        /// <summary>
        /// Several labels with the same color and text share one view from this cache. Individual labels
        /// therefore only drop their reference and never dispose it themselves. CacheClear is the
        /// only place that disposes these views.
        /// </summary>
        static private Dictionary<string, ShaderResourceView> mapTexture = new();

        #region 初期化
        internal DrawGeoTextSeal(ICallbackParam3D paramDX, CadDrawControl3D0 owner) :
            base(paramDX, owner)
        {
        }
        /// <summary>
        /// Calls Fin first, so a second Init, for example with a new device, releases the old
        /// static objects and cached views before it creates new ones. The null check then always
        /// passes, because Fin has set techniqueTextSeal to null.
        /// </summary>
        internal static void Init(SharpDX.Direct3D11.Device _Device3D11, Effect effect)
        {
            Fin();

            /***********描画での使用情報*************/
            if (techniqueTextSeal == null)
            {
                techniqueTextSeal = effect.GetTechniqueByName("TexturePlane");
                passTextSeal = techniqueTextSeal.GetPassByName("PA0");

                //矩形の頂点構成情報
                var vertexes = CreateRectVertex();

                strideTextSeal = vertexes.stride;
                // The input layout is validated against the signature of the PA0 pass, so the
                // vertex elements from CreateRectVertex must match that pass's vertex shader
                // input.
                layoutTextSeal = new InputLayout(_Device3D11, passTextSeal.Description.Signature, vertexes.vertexInfos.ToArray());

                //頂点生成
                float[] vertexs = vertexes.vertexDatas.ToArray();

                vertexBufferTextSeal = SharpDX.Direct3D11.Buffer.Create(_Device3D11,
                                                         BindFlags.VertexBuffer,
                                                         vertexs);
            }
        }
        /// <summary>
        /// Releases the cache first and then the shared draw objects. The technique null check
        /// makes a second call, or a call before Init, do nothing beyond clearing the cache.
        /// </summary>
        internal static void Fin()
        {
            CacheClear();

            /***********描画での使用情報*************/
            if (techniqueTextSeal != null)
            {
                Utilities.Dispose(ref techniqueTextSeal);
                techniqueTextSeal = null!;
                Utilities.Dispose(ref passTextSeal);
                passTextSeal = null!;

                Utilities.Dispose(ref vertexBufferTextSeal);
                vertexBufferTextSeal = null!;
                Utilities.Dispose(ref layoutTextSeal);
                layoutTextSeal = null!;
            }
        }
        /// <summary>
        /// Views are disposed here even if labels still point at them. ClearRenderResource is the
        /// path that makes a label resolve a fresh view on its next Draw.
        /// </summary>
        internal static void CacheClear()
        {
            foreach (var v in mapTexture)
            {
                var value = v.Value;
                Utilities.Dispose(ref value);
            }
            mapTexture.Clear();
        }
        /// <summary>
        /// Only drops the reference, because the view belongs to mapTexture, which disposes it in
        /// CacheClear.
        /// </summary>
        public override void Destroy()
        {
            base.Destroy();

            if (textureView != null)
            {
                textureView = null!;
            }
        }
        /// <summary>
        /// Setting the flag forces the next Draw to look the key up again, so the label picks up a
        /// new view after the cache is cleared.
        /// </summary>
        public override void ClearRenderResource()
        {
            base.ClearRenderResource();

            textureView = null!;//次の描画で再構築
            isInvalidTexture = true;
        }
        #endregion
        public string Text
        {
            get
            {
                return Text_;
            }
            set
            {
                // Assigning the same string does nothing, which avoids a redraw and a texture
                // lookup.
                if (Text_ != value)
                {
                    Text_ = value;
                    isInvalidTexture = true;
                    // A text change triggers a redraw at once. The geometry setters below only
                    // mark the matrix and wait for the next draw.
                    owner.Draw();
                }
            }
        }
        public System.Windows.Media.Color Color
        {
            get
            {
                return rgba_;
            }
            set
            {
                int r = value.R;

                int g = value.G;

                int b = value.B;

                int a = value.A;

                // Compares channel by channel. An unchanged color keeps the current brush and does
                // not redraw.
                if ((rgba_.R != r) || (rgba_.G != g) || (rgba_.B != b) || (rgba_.A != a))
                {
                    rgba_ = value;
                    col = new System.Drawing.SolidBrush(System.Drawing.Color.FromArgb(a, r, g, b)); ;
                    isInvalidTexture = true;
                    owner.Draw();
                }
            }
        }
        public (float X, float Y) Size
        {
            get
            {
                return Size_;
            }
            set
            {
                // Unlike Text and Color, a change here does not call owner.Draw, so it becomes
                // visible on whatever draw comes next.
                if((Size_.X != value.X) || (Size_.Y != value.Y))
                {
                    Size_ = value;
                    isInvalidMatrix = true;
                }
            }
        }
        public (float X, float Y, float Z) Position
        {
            get
            {
                return Position_;
            }
            set
            {
                if ((Position_.X != value.X) || (Position_.Y != value.Y)|| (Position_.Z != value.Z))
                {
                    Position_ = value;
                    isInvalidMatrix = true;
                }
            }
        }
        public float RotateAxisX
        {
            get
            {
                return RotateAxisX_;
            }
            set
            {
                if (RotateAxisX_ != value)
                {
                    RotateAxisX_ = value;
                    isInvalidMatrix = true;
                }
            }
        }
        public float RotateAxisY
        {
            get
            {
                return RotateAxisY_;
            }
            set
            {
                if (RotateAxisY_ != value)
                {
                    RotateAxisY_ = value;
                    isInvalidMatrix = true;
                }
            }
        }
        public float RotateAxisZ
        {
            get
            {
                return RotateAxisZ_;
            }
            set
            {
                if (RotateAxisZ_ != value)
                {
                    RotateAxisZ_ = value;
                    isInvalidMatrix = true;
                }
            }
        }
        /// <summary>
        /// SharpDX uses row vectors, so the factors apply left to right: scale, then X, Y and Z
        /// rotations, then translation. For example, with Size (2,1), no rotation and Position
        /// (5,0,0), the corner (0.5,0.5,0.01) becomes (1,0.5,0.01) and then (6,0.5,0.01). A zero
        /// angle skips its rotation, which gives the same result as multiplying by the identity.
        /// </summary>
        private void BuildMatrix()
        {
            //回転行列、倍率行列、Z座標オフセット移動行列合成
            Matrix m_total = Matrix.Identity;

            //大きさ
            m_total *= SharpDX.Matrix.Scaling(Size.X, Size.Y, 1.0f);

            //回転
            if (RotateAxisX != 0)
            {
                m_total *= Matrix.RotationX(RotateAxisX);
            }
            if (RotateAxisY != 0)
            {
                m_total *= Matrix.RotationY(RotateAxisY);
            }
            if (RotateAxisZ != 0)
            {
                m_total *= Matrix.RotationZ(RotateAxisZ);
            }
            //平行移動
            m_total *= Matrix.Translation(Position.X,Position.Y,Position.Z);
            matrix = m_total;
        }
        /// <summary>
        /// The color and alpha arguments are not read. The label's own texture supplies its colors.
        /// </summary>
        internal override void Draw(ICallbackParam3D paramDX, SharpDX.Vector4 rgba, bool isAlpha, SharpDX.Matrix m)
        {
            var cont = paramDX.context;

            //文字表示が無効なら描画しない
            if ((DrawBitMaskText & owner.DisplayTextMask) == 0)
            {
                return;
            }

            //初期化
            cont.InputAssembler.InputLayout = layoutTextSeal;
            cont.InputAssembler.SetVertexBuffers(0, new VertexBufferBinding(vertexBufferTextSeal, strideTextSeal, 0));

            /**********************テクスチャ,行列変更*************************/
            if (isInvalidMatrix)
            {
                BuildMatrix();
                isInvalidMatrix = false;
            }
            if (isInvalidTexture)
            {
                // The cache key is the color and the text. Any later label with the same color and
                // string reuses this view.
                var key = rgba_.ToString() + Text;
                if (mapTexture.ContainsKey(key))
                {
                    textureView = mapTexture[key];
                }
                else
                {
                    if (textureView != null)
                    {
                        textureView = null!;
                    }

                    var texture = CreateTexture(paramDX.Device, Text, col);
                    textureView = new ShaderResourceView(paramDX.Device, texture);
                    // The view holds its own reference to the texture resource, so releasing the
                    // local texture leaves the cached view usable.
                    Utilities.Dispose(ref texture);

                    mapTexture[key] = textureView;
                }

                isInvalidTexture = false;
            }

            /***********描画空開始-描画情報取得**************/
            //ワールド座標計算
            m = matrix * m;
            paramDX.matrixScale = Matrix.Identity;
            paramDX.matrixRotate = Matrix.Identity;
            paramDX.matrixWorld = m;
            paramDX.col = new Vector4(1.0f, 0.0f, 0.0f, 1.0f);

            /****************描画**************************/
            for (int i = 0; i < techniqueTextSeal.Description.PassCount; ++i)
            {
                passTextSeal.Apply(cont);
                cont.InputAssembler.InputLayout = layoutTextSeal;
                cont.InputAssembler.SetVertexBuffers(0, new VertexBufferBinding(vertexBufferTextSeal, strideTextSeal, 0));

                paramDX.Flush();//フレーム開始時に設定したシェーダ等変更したら必要かも→メモ必須(shaderResourceをset前に実行)


                /***************テクスチャ設定******************/
                var blendStateDescription = new BlendStateDescription();
                blendStateDescription.RenderTarget[0] = new RenderTargetBlendDescription()
                {
                    IsBlendEnabled = true,
                    SourceBlend = BlendOption.SourceAlpha,
                    DestinationBlend = BlendOption.InverseSourceAlpha,
                    BlendOperation = BlendOperation.Add,
                    SourceAlphaBlend = BlendOption.SourceAlpha,
                    DestinationAlphaBlend = BlendOption.InverseSourceAlpha,
                    AlphaBlendOperation = BlendOperation.Add,
                    RenderTargetWriteMask = ColorWriteMaskFlags.All
                };

                // The blend state is created for each pass and released when the loop iteration
                // ends through the using declaration.
                using var blestate1 = new BlendState(paramDX.Device, blendStateDescription);

                paramDX.context.OutputMerger.SetBlendState(blestate1);
                paramDX.context.PixelShader.SetShaderResource(0, textureView);

                /***************描画******************/
                cont.Draw(6, 0);
            }
        }
        #region シーン文字列
        //テクスチャ作成
        Texture2D CreateTexture(SharpDX.Direct3D11.Device device, string strText, System.Drawing.Brush col)
        {
            // Font size in pixels. It sets the glyph height, and through StringWidth the size of
            // the bitmap.
            int Height = 50;

            var size = StringWidth(strText, Height);
            // The measured float size is truncated to whole pixels for the bitmap.
            int width = (int)size.width;
            int height = (int)size.height;
            //------------
            using (var bitmap = new System.Drawing.Bitmap(width, height))
            {
                using (var gr = System.Drawing.Graphics.FromImage(bitmap))
                {
                    var font = new System.Drawing.Font("ＭＳ ゴシック", Height, System.Drawing.GraphicsUnit.Pixel);
                    //文字列を表示する場所
                    gr.Clear(System.Drawing.Color.FromArgb(0, System.Drawing.Color.White));

                    gr.DrawString(strText, font, col, 0.0f, 0.0f);
                }

                System.Drawing.Rectangle rect = new System.Drawing.Rectangle(0, 0, bitmap.Width, bitmap.Height);
                var data = bitmap.LockBits(rect,
            System.Drawing.Imaging.ImageLockMode.ReadOnly,
            System.Drawing.Imaging.PixelFormat.Format32bppArgb);
                // The row pitch is width × 4 because Format32bppArgb stores 4 bytes per pixel.
                DataBox[] databox = new DataBox[] { new DataBox(data.Scan0, bitmap.Width * 4, bitmap.Height) };

                Texture2DDescription desc = new Texture2DDescription();
                desc.Format = SharpDX.DXGI.Format.R8G8B8A8_UNorm;
                desc.ArraySize = 1;
                desc.MipLevels = 1;
                desc.Width = bitmap.Width;
                desc.Height = bitmap.Height;
                desc.SampleDescription = new SampleDescription(1, 0);
                desc.Usage = ResourceUsage.Default;
                desc.BindFlags = BindFlags.ShaderResource;
                desc.CpuAccessFlags = CpuAccessFlags.None;
                desc.OptionFlags = ResourceOptionFlags.None;

                // The initial data is copied when the texture is created, so the bitmap can be
                // unlocked right after this call.
                var texture = new Texture2D(device, desc, databox);
                bitmap.UnlockBits(data);

                return texture;
            }
        }
        /// <summary>
        /// The 500×100 bitmap only supplies a Graphics object for measuring. MeasureString wraps
        /// text at a layout width of 1000 pixels, so a longer string gets a greater height instead
        /// of a greater width.
        /// </summary>
        private static (float width, float height) StringWidth(string strText, int Height)
        {
            using (var bitmap = new System.Drawing.Bitmap(500, 100))
            using (var gr = System.Drawing.Graphics.FromImage(bitmap))
            {
                var font = new System.Drawing.Font("ＭＳ ゴシック", Height, System.Drawing.GraphicsUnit.Pixel);
                var format = new System.Drawing.StringFormat();

                //文字列を表示する場所
                gr.DrawString(strText, font, System.Drawing.Brushes.Black, 0f, 0f, format);

                // 設定した描画に合わせて文字列を描画した時の大きさを測る
                //（実際に描画をしなくても大きさは測れる）
                System.Drawing.SizeF size = gr.MeasureString(strText,
                  font, 1000, format);
                return (size.Width, size.Height);
            }
        }
        #endregion
        #region シーン用頂点作成
        /// <summary>
        /// Each vertex is 10 floats: a float4 position at offset 0, a float4 normal at 16 and a
        /// float2 texture coordinate at 32. The stride is therefore 16 + 16 + 8 = 40 bytes. The
        /// quad spans −0.5 to 0.5 in X and Y at Z 0.01, so Size maps directly to the label's scene
        /// dimensions.
        /// </summary>
        private static (List<InputElement> vertexInfos, int stride, List<float> vertexDatas) CreateRectVertex()
        {
            //---------情報量設計
            var vertexInfos = new List<InputElement>()
            {
                new InputElement("POSITION", 0, Format.R32G32B32A32_Float, 0, 0),
                new InputElement("NORMAL"  , 0, Format.R32G32B32A32_Float, InputElement.AppendAligned, 0),
                new InputElement("TEXCOORD", 0, Format.R32G32_Float, InputElement.AppendAligned, 0)
            };

            var segments = new[]{
                (new Vector3(-0.5f, -0.5f, 0.01f)//座標
                ,new Vector3(-0.5f, 0.5f, 0.01f)//座標
                ,new Vector3(0.5f, 0.5f, 0.01f)//座標
                ,new Vector3(0.5f, -0.5f, 0.01f)//座標
                , new Vector3(1.0f,1.0f,-1.0f))//拡大率
            };

            var datas = new List<float>();
            //(一度「new List<(Vector3 position,Vector4 col)>」ではなくTupleの配列にしないとDataStreamは読み取ってくれない)
            foreach (var segment in segments.ToArray())
            {
                var p = segment.Item1;

                var p1 = segment.Item2;
                var p2 = segment.Item3;
                var p3 = segment.Item4;

                var a1 = p1 - p;
                var a2 = p3 - p;

                // With a1 = (0,1,0) and a2 = (1,0,0), the cross product is (0,0,−1), so every
                // vertex gets the normal (0,0,−1).
                var normal = Vector3.Normalize(Vector3.Cross(a1, a2));

                //XYZW,法線,テクスチャ座標(シェーダーと頂点の紐づけ順)
                datas.Add(p.X);
                datas.Add(p.Y);
                datas.Add(p.Z);
                datas.Add(1);
                datas.Add(normal.X);
                datas.Add(normal.Y);
                datas.Add(normal.Z);
                datas.Add(1);
                datas.Add(0);
                datas.Add(1);

                datas.Add(p2.X);
                datas.Add(p2.Y);
                datas.Add(p2.Z);
                datas.Add(1);
                datas.Add(normal.X);
                datas.Add(normal.Y);
                datas.Add(normal.Z);
                datas.Add(1);
                datas.Add(1);
                datas.Add(0);

                datas.Add(p3.X);
                datas.Add(p3.Y);
                datas.Add(p3.Z);
                datas.Add(1);
                datas.Add(normal.X);
                datas.Add(normal.Y);
                datas.Add(normal.Z);
                datas.Add(1);
                datas.Add(1);
                datas.Add(1);

                //--2つ目

                datas.Add(p.X);
                datas.Add(p.Y);
                datas.Add(p.Z);
                datas.Add(1);
                datas.Add(normal.X);
                datas.Add(normal.Y);
                datas.Add(normal.Z);
                datas.Add(1);
                datas.Add(0);
                datas.Add(1);

                datas.Add(p1.X);
                datas.Add(p1.Y);
                datas.Add(p1.Z);
                datas.Add(1);
                datas.Add(normal.X);
                datas.Add(normal.Y);
                datas.Add(normal.Z);
                datas.Add(1);
                datas.Add(0);
                datas.Add(0);

                datas.Add(p2.X);
                datas.Add(p2.Y);
                datas.Add(p2.Z);
                datas.Add(1);
                datas.Add(normal.X);
                datas.Add(normal.Y);
                datas.Add(normal.Z);
                datas.Add(1);
                datas.Add(1);
                datas.Add(0);
            }

            var stride = Utilities.SizeOf<Vector4>() + Utilities.SizeOf<Vector4>() + Utilities.SizeOf<Vector2>();

            return (vertexInfos, stride, datas);
        }
        #endregion
    }
}
