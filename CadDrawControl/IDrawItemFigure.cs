namespace CadDrawControl
{
	/// <summary>
	/// A leaf shape (line, rect, text, ...), as opposed to a group; a group lists them in Figures.
	/// </summary>
	public interface IDrawItemFigure : IDrawObject
	{
	}
}
