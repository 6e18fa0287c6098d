/*
 * Holds line segments as start and end float tuples with a ready flag; Lines starts as an empty
 * list, so a new instance enumerates nothing.
 */
using System.Collections.Generic;

namespace Jww {
    internal class CReader : IData {
        public bool IsDataReady { get; set; }
        public IEnumerable<(float start_x, float start_y, float end_x, float end_y)> Lines {
            get => this.Lines_;
            set => this.Lines_ = value;
        }
        private IEnumerable<(float start_x, float start_y, float end_x, float end_y)> Lines_ = new List<(float x0, float y0, float x1, float y1)>();
    }
}
