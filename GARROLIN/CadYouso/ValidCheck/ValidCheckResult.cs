using System.Collections.Generic;
using GARROLIN.JDT;

namespace GARROLIN.CadYouso.ValidCheck
{
    /// <summary>
    /// Result of a ValidCheck rule: whether the input may be added, and the points to add. The
    /// rules insert split points into Pos, so it holds its own copy of the points passed in.
    /// </summary>
    public class ValidCheckResult
    {
        public bool IsValid { get; set; }

        public List<JDTFile.ItemBase.Position> Pos { get; set; }

        public bool isReversed;

        public ValidCheckResult(bool isValid, IList<JDTFile.ItemBase.Position> pos, bool isReversed)
        {
            IsValid = isValid;
            Pos = new List<JDTFile.ItemBase.Position>(pos);
            this.isReversed = isReversed;
        }
    }
}
