/*
 * Declares a circle figure contract: point P, R with its RType, a Fill flag, and line thickness
 * and dash style.
 */
namespace CadDrawControl
{
	public interface IDrawItemCircle : IDrawItemFigure, IDrawObject
	{
		(float X, float Y) P { get; set; }
		float R { get; set; }
		bool Fill { get; set; }
		ESizeType RType { get; set; }
		float Thickness { get; set; }
		ESizeType ThicknessType { get; set; }
		DashStyle lineDashStyle { get; set; }
	}

}
