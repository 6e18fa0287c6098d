namespace CadDrawControl
{
	/// <summary>
	/// Line from P1 to P2, with pixel offsets that can shift each end.
	/// </summary>
	public interface IDrawItemLine : IDrawItemFigure, IDrawObject
	{
		(float X, float Y) P1 { get; set; }
		(float X, float Y) P2 { get; set; }
		float Thickness { get; set; }
		ESizeType ThicknessType { get; set; }
		DashStyle lineDashStyle { get; set; }
		(float X, float Y) PixelLever { get; set; }
		(float X, float Y) PixelOffset1 { get; set; }
		(float X, float Y) PixelOffset2 { get; set; }
	}


}
