/*
 * Declares a two-point line figure from P1 to P2 with thickness and dash style, plus three
 * pixel-named tuples: PixelLever, PixelOffset1 and PixelOffset2.
 */
namespace CadDrawControl
{
	public interface IDrawItemLine : IDrawItemFigure, IDrawObject
	{
		(float x, float y) P1 { get; set; }
		(float x, float y) P2 { get; set; }
		float Thickness { get; set; }
		ESizeType ThicknessType { get; set; }
		DashStyle lineDashStyle { get; set; }
		(float x, float y) PixelLever { get; set; }
		(float x, float y) PixelOffset1 { get; set; }
		(float x, float y) PixelOffset2 { get; set; }
	}


}
