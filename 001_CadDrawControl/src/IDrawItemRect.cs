namespace CadDrawControl
{
	/// <summary>
	/// Rectangle centred on CenterP, turned by XDir, with a pixel offset for each corner.
	/// </summary>
	public interface IDrawItemRect: IDrawItemFigure, IDrawObject
	{
		(float X, float Y) CenterP { get; set; }
		float Width { get; set; }
		float Height { get; set; }
		float Thickness { get; set; }
		ESizeType ThicknessType { get; set; }
		DashStyle lineDashStyle { get; set; }
		(float X, float Y) XDir { get; set; }
		(float X, float Y) PixelOffsetLeftTop { get; set; }
		(float X, float Y) PixelOffsetLeftBottom { get; set; }
		(float X, float Y) PixelOffsetRightTop { get; set; }
		(float X, float Y) PixelOffsetRightBottom { get; set; }
	}
}
