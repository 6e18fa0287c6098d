/*
 * Mirrors IDrawItemCircle except that a double Dist takes the place of the float R, while RType is
 * still kept.
 */
namespace CadDrawControl
{
	public interface IDrawItemCircleByEccentricity : IDrawItemFigure, IDrawObject
	{
		(float X, float Y) P { get; set; }
		double Dist { get; set; }
		bool Fill { get; set; }
		ESizeType RType { get; set; }
		float Thickness { get; set; }
		ESizeType ThicknessType { get; set; }
		DashStyle lineDashStyle { get; set; }
	}

}
