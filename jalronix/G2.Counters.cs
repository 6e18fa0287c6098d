namespace jalronix;

/// <summary>
/// Call counters shared by the G2 partial files (pol_, prod_, join_ and cut_ Start/End).
/// </summary>
public sealed partial class G2 {
	/// <summary>Indexes of the cut functions' counters in s_NumCall.</summary>
	public enum CUT_ENUM {
		CUT_CODE_cut_tzList = 0,
		CUT_CODE_cut_tzAreaBytzList = 1,
		CUT_CODE_MAX = 2,
	}

	/// <summary>Counters 0 to 3: the most any Start/End pair reads.</summary>
	internal static int[] s_NumCall = new int[4];
}
