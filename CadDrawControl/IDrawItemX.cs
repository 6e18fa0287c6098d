/*
 * Declares the IDrawItemX figure: point P, R with RType, and thickness with ThicknessType and dash
 * style.
 */
namespace CadDrawControl
{
	public interface IDrawItemX : IDrawItemFigure,IDrawObject
	{
		(float X, float Y) P { get; set; }
		float R { get; set; }
		ESizeType RType { get; set; }
		float Thickness { get; set; }
		ESizeType ThicknessType { get; set; }
		DashStyle lineDashStyle { get; set; }
	}
}
