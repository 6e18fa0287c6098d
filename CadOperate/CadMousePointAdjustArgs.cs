/*
 * Holds a world mouse position and handler flags; the constructor ignores source and stores only
 * the position.
 */
using System;

namespace CadOperate
{
	public class CadMousePointAdjustArgs
	{
		public CadMousePointAdjustArgs(object source, ValueTuple<float, float> posWorld)
		{
			WorldPosition = posWorld;
		}

		public bool Handled { get; set; }

		public bool IsInvalid { get; set; }

		public bool DoneAdjust { get; set; }

		public ValueTuple<float, float> WorldPosition { get; set; }
	}
}
