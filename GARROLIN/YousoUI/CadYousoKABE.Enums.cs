namespace GARROLIN.YousoUI
{
    public partial class CadYousoKABE
    {
        /// <summary>
        /// IDs of the wall's figures; they equal the IDs of the figure segment (1) and the text
        /// segment (2), so removing by these IDs clears the previous drawing.
        /// </summary>
        public enum EItemId
        {
            線 = 1,
            シアノ = 2,
        }
    }
}
