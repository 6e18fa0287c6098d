/*
 * Declares a cross figure bounded by a LeftBottom and RightTop corner pair, with separate vertical
 * and horizontal visibility flags, a Padding with its own ESizeType, and line styling.
 */
namespace CadDrawControl
{
	public interface IDrawItemCross : IDrawItemFigure, IDrawObject
	{
		(float X, float  Y) LeftBottom { get; set; }
		(float X, float Y) RightTop { get; set; }
		bool VisibleVertical { get; set; }
		bool VisibleHorizontal { get; set; }
		float Padding { get; set; }
		ESizeType PaddingType { get; set; }

		float Thickness { get; set; }
		ESizeType ThicknessType { get; set; }
		DashStyle lineDashStyle { get; set; }
	}

}
