/*
 * Declares a rectangle figure given by CenterP, Width, Height and an XDir tuple, with thickness
 * and dash style, and one pixel offset tuple named for each of the four corners.
 */
namespace CadDrawControl
{
	public interface IDrawItemRect: IDrawItemFigure, IDrawObject
	{
		(float x, float y) CenterP { get; set; }
		float Width { get; set; }
		float Height { get; set; }
		float Thickness { get; set; }
		ESizeType ThicknessType { get; set; }
		DashStyle lineDashStyle { get; set; }
		(float x, float y) XDir { get; set; }
		(float x, float y) PixelOffsetLeftTop { get; set; }
		(float x, float y) PixelOffsetLeftBottom { get; set; }
		(float x, float y) PixelOffsetRightTop { get; set; }
		(float x, float y) PixelOffsetRightBottom { get; set; }
	}
}
