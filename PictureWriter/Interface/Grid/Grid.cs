/*
 * Describes a table to be drawn: a title cell followed by header, data and footer rows, each row
 * an array of Column cells. CJwwData.MakeTableData stacks the rows downward and places each row's
 * cells left to right.
 */
namespace PictureWriter.Interface.Grid
{
    public abstract class Grid
    {
        public abstract Column Title { get; }
        public abstract Header Header { get; }
        public abstract Data Data { get; }
        public abstract Footer Footer { get; }
    }

    public abstract class Header
    {
        /// <summary>
        /// Each inner array is one row laid out left to right; a null entry ends that row early in
        /// MakeTableData.
        /// </summary>
        public abstract Column[][] Rows { get; }
    }

    public abstract class Data : Header
    {
    }

    public abstract class Footer : Header
    {
    }

    public class Column
    {
        /// <summary>
        /// Height sets both the cell's border height and its text size; Width is how far x advances
        /// after the cell.
        /// </summary>
        public double Height { get; set; }
        public double Width { get; set; }
        public bool BorderTop { get; set; }
        public bool BorderButtom { get; set; }
        public bool BorderLeft { get; set; }
        public bool BorderRight { get; set; }
        /// <summary>
        /// Defaults to 2, the same pen color that SetDefaultBaseData gives every record.
        /// </summary>
        public ushort BorderColorIdx { get; set; } = 2;
        public string Text { get; set; }
        public double Spacing { get; set; }
        public bool Centering { get; set; }
        public double MargenTop { get; set; }
        public double MargenBottom { get; set; }
        public double MargenLeft { get; set; }
        public double MargenRight { get; set; }
        /// <summary>
        /// A hidden cell draws nothing and does not advance x, so the next visible cell takes its
        /// position.
        /// </summary>
        public bool Visible { get; set; } = true;
        public string Tag { get; set; }
    }
}
