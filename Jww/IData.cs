/*
 * Exposes a readiness flag and line segments as start/end coordinate tuples.
 */
using System.Collections.Generic;

namespace Jww;

public interface IData
{
    // データの読み込み状態
    bool IsDataReady { get; }

    // JWWのLINE
    IEnumerable<(float start_x, float start_y, float end_x, float end_y)> Lines { get; }
}
