/*
 * Declares a text figure anchored at P, with Height and its ESizeType, an angle in radians, a
 * transparency flag, horizontal and vertical alignment enums, and pixel lever and offset tuples.
 */
namespace CadDrawControl
{
	public enum HAlignment { Left, Center, Right};
	public enum VAlignment { Top, Center, Bottom };
	public interface IDrawItemText: IDrawItemFigure, IDrawObject
	{
		(float X, float Y) P { get; set; }
		string Text { get; set; }
		bool IsTransparency { get; set; }
		float Height { get; set; }
		float AngleRad { get; set; }
		ESizeType HeightType { get; set; }
		HAlignment hAlignment { get; set; }
		VAlignment vAlignment { get; set; }
		(float X, float Y) PixelLever { get; set; }
		(float X, float Y) PixelOffset { get; set; }
	}
}
