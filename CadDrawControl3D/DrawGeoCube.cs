/*
 * Draws a unit cube centred on the origin with Direct3D 11 through SharpDX, and also hands out its
 * transformed triangles. Init builds one vertex buffer, one input layout and two effect passes
 * that every cube instance shares through static fields, and Fin releases them, so Init must run
 * before any Draw. Each instance holds a size, a position and three rotation angles. Changing one
 * of them marks the cached matrix stale and asks the owner to redraw. Draw, GetTriangles and
 * CenterOfWorld rebuild that matrix lazily and multiply it by the caller's matrix.
 */
using SharpDX.Direct3D11;
using SharpDX.Mathematics.Interop;
using System.Collections.Generic;
using System.Linq;
using System;
using SharpDX.DXGI;
using SharpDX;
using Buffer = SharpDX.Direct3D11.Buffer;
using Device = SharpDX.Direct3D11.Device;

namespace CadDrawControl3D
{
	internal class DrawGeoCube:DrawGeometry,IDrawGeoCube
	{
		internal static EffectTechnique techniqueCube;
		internal static EffectPass passCube0;
		internal static EffectPass passCube1;
		/// <summary>
		/// Holds 36 vertices of 8 floats each: position xyzw, then normal xyzw.
		/// </summary>
		internal static Buffer vertexBufferCube = null;
		internal static InputLayout layoutCube = null;
		/// <summary>
		/// Byte size of one vertex, 32, because it holds two Vector4 values.
		/// </summary>
		internal static int strideCube;
		/// <summary>
		/// Starts true, so the first Draw, GetTriangles or CenterOfWorld call builds the matrix.
		/// </summary>
		internal bool isInvalidMatrix = true;

		internal DrawGeoCube(ObdaTro.ICallbackParam3D paramDX,CadDrawControl.CadDrawControl3D0 owner):base(paramDX, owner)
		{
		}

		internal static void Init(Device _Device3D11,Effect effect)
		{
			// Fin leaves techniqueCube null, so the block below always runs and a second Init
			// rebuilds every shared resource instead of reusing old ones.
			Fin();
			if (techniqueCube == null)
			{
				techniqueCube = effect.GetTechniqueByName("TechniqueCube");
				passCube0 = techniqueCube.GetPassByName("P0");
				passCube1 = techniqueCube.GetPassByName("P1");
				var (el, stride, vex) = DrawGeoCube.CreateCubeVertex();
				strideCube = stride;
				vertexBufferCube = Buffer.Create(_Device3D11, BindFlags.VertexBuffer, vex.ToArray());
				// The layout is checked against the P0 signature only, and the same layout is then
				// used for P1.
				layoutCube = new InputLayout(_Device3D11, passCube0.Description.Signature, el.ToArray());

				// Splits the flat float list into runs of 24 floats, one triangle of three 8-float
				// vertices. Offsets 0, 8 and 16 are the three positions, and offset 4 is the first
				// vertex's normal, giving 288 / 24 = 12 triangles.
				Triangles = vex.Select((item, idx) => new { item, idx })
					.GroupBy(a => a.idx / 24)
					.Select(a => a.Select(b=>b.item).ToArray())
					.Select(a => ( new Vector3(a[0], a[1],a[2])
					, new Vector3(a[8], a[9], a[10])
					, new Vector3(a[16], a[17], a[18])
					, new Vector3(a[4],a[5], a[6])))
					.ToArray();
			}
		}

		internal static void Fin()
		{
			// Only techniqueCube is checked, so Fin on an uninitialised class does nothing.
			if (techniqueCube != null)
			{
				Utilities.Dispose(ref techniqueCube); techniqueCube = null;
				Utilities.Dispose(ref passCube0); passCube0 = null;
				Utilities.Dispose(ref passCube1); passCube1 = null;
				Utilities.Dispose(ref vertexBufferCube); vertexBufferCube = null;
				Utilities.Dispose(ref layoutCube); layoutCube = null;
			}
		}

		private (float X, float Y,float Z) Size_ = (1, 1, 1);
		public (float X, float Y, float Z) Size
		{
			get => Size_;
			set
			{
				// Tuple inequality compares X, Y and Z one by one. Setting an equal value neither
				// dirties the matrix nor triggers a redraw.
				if (Size_ != value)
				{
					Size_ = value;
					isInvalidMatrix = true;
					owner.Draw();
				}
			}
		}
		private (float X, float Y, float Z) Position_ = (0, 0, 0);
		public (float X, float Y, float Z) Position
		{
			get => Position_;
			set
			{
				if (Position_ != value)
				{
					Position_ = value;
					isInvalidMatrix = true;
					owner.Draw();
				}
			}
		}

		/// <summary>
		/// Angle passed to Matrix.RotationX, which takes radians.
		/// </summary>
		private float RotateAxisX_ = 0;
		public float RotateAxisX
		{
			get => RotateAxisX_;
			set
			{
				if (RotateAxisX_ != value)
				{
					RotateAxisX_ = value;
					isInvalidMatrix = true;
					owner.Draw();
				}
			}
		}
		private float RotateAxisY_ = 0;
		public float RotateAxisY
		{
			get => RotateAxisY_;
			set
			{
				if (RotateAxisY_ != value)
				{
					RotateAxisY_ = value;
					isInvalidMatrix = true;
					owner.Draw();
				}
			}
		}
		private float RotateAxisZ_ = 0;
		public float RotateAxisZ
		{
			get => RotateAxisZ_;
			set
			{
				if (RotateAxisZ_ != value)
				{
					RotateAxisZ_ = value;
					isInvalidMatrix = true;
					owner.Draw();
				}
			}
		}

		/// <summary>
		/// Cached local-to-parent matrix, valid only while isInvalidMatrix is false.
		/// </summary>
		Matrix matrix;
		private void BuildMatrix()
		{
			var matrix = Matrix.Identity;
			// SharpDX multiplies row vectors, so a vertex is scaled first, then rotated about X, Y
			// and Z in that order, then translated.
			matrix *= Matrix.Scaling(Size.X,Size.Y,Size.Z);
			// A zero angle is skipped because its rotation would be the identity.
			if (RotateAxisX != 0) matrix *= Matrix.RotationX(RotateAxisX);
			if (RotateAxisY != 0) matrix *= Matrix.RotationY(RotateAxisY);
			if (RotateAxisZ != 0) matrix *= Matrix.RotationZ(RotateAxisZ);
			matrix *= Matrix.Translation(Position.X, Position.Y, Position.Z);
			this.matrix = matrix;
		}

		internal override Vector3 CenterOfWorld(Matrix m)
		{
			if (isInvalidMatrix)
			{
				this.BuildMatrix();
				isInvalidMatrix = false;
			}
			// The local matrix goes on the left, so the cube transform is applied before the
			// caller's matrix m.
			var m2 = this.matrix * m;
			// Row4 holds the translation. Because the vertices run from -0.5 to 0.5 around the
			// origin, this is the cube's centre in the target space.
			return new Vector3(m2.Row4.X,m2.Row4.Y, m2.Row4.Z); 
		}
		/// <summary>
		/// Runs lazily as an iterator, so the matrix rebuild below happens at the first
		/// enumeration, not when this method is called.
		/// </summary>
		public override IEnumerable<(Vector3 v1, Vector3 v2, Vector3 v3, Vector3 nomral)> GetTriangles(Matrix m)
		{
			if (isInvalidMatrix)
			{
				this.BuildMatrix();
				isInvalidMatrix = false;
			}
			var tm = this.matrix * m;
			// The normals use only the 3x3 rotation and scale part, so translation does not move
			// them.
			var tm3 = (Matrix3x3)tm;
			foreach(var a in Triangles)
			{
				// Transform returns a Vector4, and the cast keeps x, y and z without dividing by
				// w.
				var p1 = (Vector3)Vector3.Transform(a.p1, tm);
				var p2 = (Vector3)Vector3.Transform(a.p2, tm);
				var p3 = (Vector3)Vector3.Transform(a.p3, tm);

				var normal = Vector3.Transform(a.normal, tm3);
				// Renormalised because scaling by Size changes the length of the transformed
				// normal.
				normal.Normalize();
				yield return (p1, p2, p3,normal);
			}
		}

		internal override void Draw(ObdaTro.ICallbackParam3D paramDX, Vector4 rgba, bool isAlpha, Matrix m)
		{
			var context = paramDX.context;
			context.InputAssembler.InputLayout = layoutCube;
			context.InputAssembler.SetVertexBuffers(0, new VertexBufferBinding(vertexBufferCube, strideCube, 0));

			if (isInvalidMatrix)
			{
				this.BuildMatrix();
				isInvalidMatrix = false;
			}
			m = this.matrix * m;
			// Scale and rotation are already folded into matrixWorld, so the separate matrices are
			// reset to identity.
			paramDX.matrixScale = Matrix.Identity;
			paramDX.matrixRotate = Matrix.Identity;
			paramDX.matrixWorld = m;
			paramDX.col = rgba;
			paramDX.Flush();

			// An opaque cube clears the blend state and draws all 36 vertices once with pass P1.
			if (isAlpha == false)
			{
				paramDX.context.OutputMerger.SetBlendState(null);
				passCube1.Apply(context);
				context.Draw(36, 0);
			}
			else
			{
				// Standard alpha blending: result = src × srcAlpha + dst × (1 − srcAlpha), and the
				// same rule applies to alpha.
				BlendStateDescription desc = new();
				var rt0 = new RenderTargetBlendDescription()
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
				desc.RenderTarget[0] = rt0;
				// A new blend state is created on every translucent draw and disposed when the
				// method returns, after both draw calls are issued.
				using var blendState = new BlendState(paramDX.Device, desc);
				paramDX.context.OutputMerger.SetBlendState(blendState);
				// The translucent path draws the same 36 vertices twice, first with P0 and then
				// with P1.
				passCube0.Apply(context);
				context.Draw(36, 0);
				passCube1.Apply(context);
				context.Draw(36, 0);
			}
		}

		internal static (List<InputElement> elements, int stride, List<float> vex) CreateCubeVertex()
		{
			// NORMAL uses AppendAligned, which places it at byte 16, right after the 16-byte
			// position.
			var elements = new List<InputElement>
			{
				new InputElement("POSITION", 0, Format.R32G32B32A32_Float, 0, 0),
				new InputElement("NORMAL", 0, Format.R32G32B32A32_Float, InputElement.AppendAligned, 0),
			};

			// Each entry holds four corners of one face and a mirror vector. Multiplying the
			// corners by that vector component-wise yields the opposite face, so three entries
			// give all six faces.
			var face = new[] {
				(new Vector3(0.5F, -0.5F, 0.5F) , new Vector3(-0.5F, -0.5F, 0.5F)
				, new Vector3(-0.5F, 0.5F, 0.5F) , new Vector3(0.5F, 0.5F, 0.5F),new Vector3(1,1,-1))  //前面
				,
			 (new Vector3(-0.5F, -0.5F, 0.5F) , new Vector3(0.5F, -0.5F, 0.5F)
			 , new Vector3(0.5F, -0.5F, -0.5F) , new Vector3(-0.5F, -0.5F, -0.5F),new Vector3(1,-1,1))  //左面
				,
				  (new Vector3(0.5F, -0.5F, 0.5F) , new Vector3(0.5F, 0.5F, 0.5F)
				  , new Vector3(0.5F, 0.5F, -0.5F) , new Vector3(0.5F, -0.5F, -0.5F),new Vector3(-1,1,1)) //右面

				};

			var vertices = new List<float>();
			foreach (var a in face.ToArray())
			{
				var p1 = a.Item1;
				var p2 = a.Item2;
				var p3 = a.Item3;
				var p4 = a.Item4;

				// The normal is cross(p2 − p1, p4 − p1). For the first face that is
				// cross((−1,0,0), (0,1,0)) = (0,0,−1).
				var p2p1 = p2 - p1;
				var p3p1 = p4 - p1;
				var normal = Vector3.Normalize(Vector3.Cross(p2p1, p3p1));
				// The quad is split into triangles (p1,p3,p4) and (p1,p2,p3), and every vertex
				// gets w = 1 on both position and normal.
				vertices.Add(p1.X);
				vertices.Add(p1.Y);
				vertices.Add(p1.Z);
				vertices.Add(1f);
				vertices.Add(normal.X);
				vertices.Add(normal.Y);
				vertices.Add(normal.Z);
				vertices.Add(1f);

				vertices.Add(p3.X);
				vertices.Add(p3.Y);
				vertices.Add(p3.Z);
				vertices.Add(1f);
				vertices.Add(normal.X);
				vertices.Add(normal.Y);
				vertices.Add(normal.Z);
				vertices.Add(1f);

				vertices.Add(p4.X);
				vertices.Add(p4.Y);
				vertices.Add(p4.Z);
				vertices.Add(1f);
				vertices.Add(normal.X);
				vertices.Add(normal.Y);
				vertices.Add(normal.Z);
				vertices.Add(1f);

				vertices.Add(p1.X);
				vertices.Add(p1.Y);
				vertices.Add(p1.Z);
				vertices.Add(1f);
				vertices.Add(normal.X);
				vertices.Add(normal.Y);
				vertices.Add(normal.Z);
				vertices.Add(1f);

				vertices.Add(p2.X);
				vertices.Add(p2.Y);
				vertices.Add(p2.Z);
				vertices.Add(1f);
				vertices.Add(normal.X);
				vertices.Add(normal.Y);
				vertices.Add(normal.Z);
				vertices.Add(1f);

				vertices.Add(p3.X);
				vertices.Add(p3.Y);
				vertices.Add(p3.Z);
				vertices.Add(1f);
				vertices.Add(normal.X);
				vertices.Add(normal.Y);
				vertices.Add(normal.Z);
				vertices.Add(1f);

				// For the first face, (1,1,−1) moves z from 0.5 to −0.5 and gives the face at the
				// back.
				var p1x = p1 * a.Item5;
				var p2x = p2 * a.Item5;
				var p3x = p3 * a.Item5;
				var p4x = p4 * a.Item5;
				// The mirrored face takes its normal from cross(p4x − p1x, p3x − p1x). For the
				// first face that is (0,0,1), the opposite sign of the unmirrored face.
				var p2p1x = p4x - p1x;
				var p3p1x = p3x - p1x;
				var normalx = Vector3.Normalize(Vector3.Cross(p2p1x, p3p1x));
				// The corners go in the order (p1x,p3x,p2x) and (p1x,p4x,p3x), the reverse of the
				// unmirrored face, because the mirror flips orientation.
				vertices.Add(p1x.X);
				vertices.Add(p1x.Y);
				vertices.Add(p1x.Z);
				vertices.Add(1f);
				vertices.Add(normalx.X);
				vertices.Add(normalx.Y);
				vertices.Add(normalx.Z);
				vertices.Add(1f);

				vertices.Add(p3x.X);
				vertices.Add(p3x.Y);
				vertices.Add(p3x.Z);
				vertices.Add(1f);
				vertices.Add(normalx.X);
				vertices.Add(normalx.Y);
				vertices.Add(normalx.Z);
				vertices.Add(1f);
				vertices.Add(p2x.X);
				vertices.Add(p2x.Y);
				vertices.Add(p2x.Z);
				vertices.Add(1f);
				vertices.Add(normalx.X);
				vertices.Add(normalx.Y);
				vertices.Add(normalx.Z);
				vertices.Add(1f);

				vertices.Add(p1x.X);
				vertices.Add(p1x.Y);
				vertices.Add(p1x.Z);
				vertices.Add(1f);
				vertices.Add(normalx.X);
				vertices.Add(normalx.Y);
				vertices.Add(normalx.Z);
				vertices.Add(1f);

				vertices.Add(p4x.X);
				vertices.Add(p4x.Y);
				vertices.Add(p4x.Z);
				vertices.Add(1f);
				vertices.Add(normalx.X);
				vertices.Add(normalx.Y);
				vertices.Add(normalx.Z);
				vertices.Add(1f);

				vertices.Add(p3x.X);
				vertices.Add(p3x.Y);
				vertices.Add(p3x.Z);
				vertices.Add(1f);
				vertices.Add(normalx.X);
				vertices.Add(normalx.Y);
				vertices.Add(normalx.Z);
				vertices.Add(1f);

			}
			// 3 entries × 2 faces × 6 vertices = 36 vertices, the count that Draw passes to
			// context.Draw.
			return (elements, Utilities.SizeOf<Vector4>() + Utilities.SizeOf<Vector4>(), vertices);
		}

		/// <summary>
		/// Untransformed cube triangles in model space, filled by Init from the same vertex data as
		/// the GPU buffer. GetTriangles reads them.
		/// </summary>
		internal static (Vector3 p1, Vector3 p2, Vector3 p3, Vector3 normal )[] Triangles;
	}
}
