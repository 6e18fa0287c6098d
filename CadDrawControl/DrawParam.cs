using SharpDX.Direct2D1;
using ObdaTro;

namespace CadDrawControl
{
	/// <summary>
	/// What one drawing pass hands down the item tree: the device objects, the pass's switches
	/// (forced layer brush, text pass, emphasis mask, text mask), the scale and the shared brushes.
	/// </summary>
	public class DrawParam
	{
		public ICallbackParam2D paramDX { get; set; }

		/// <summary>
		/// Direct2D target of this pass, the one held by paramDX.
		/// </summary>
		public RenderTarget rt => paramDX?.RenderTarget2D;

		/// <summary>
		/// When set, items draw with the brush passed to them (background layers).
		/// </summary>
		public bool forceBrush { get; set; }

		/// <summary>
		/// False for the figure pass, true for the text pass.
		/// </summary>
		public bool IsEnableDrawText { get; set; }

		public float ScaleDotPerMilli { get; set; }

		/// <summary>
		/// ExtBitMask bits of the figures drawn last, above the others (0: none).
		/// </summary>
		public uint uiExtMask { get; set; }

		/// <summary>
		/// Text layers to draw, matched against DrawBitMaskText.
		/// </summary>
		public ulong ulDispTextMask { get; set; }

		public SolidColorBrush brushSelected { get; set; }
		public SolidColorBrush brushSelecting { get; set; }
		public SolidColorBrush brushBackground { get; set; }
	}
}
