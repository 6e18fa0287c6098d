/*
 * Shows a stored double as a scaled double, where the UI value is the stored value divided by
 * Multiple. Edits are clamped to MinValue..MaxValue, optionally rounded, and multiplied back. The
 * display string is snapped, rounded and formatted.
 */
using System;

namespace UI
{
    public class PropertyItemRealReal : PropertyItem<double, double>
    {
        public double MinValue = 0, MaxValue = Double.MaxValue;
        public double Multiple = 1;
        public bool SingleRoundModeUI = false;
        public bool SingleRoundModeDB = false;
        public string strFormat = "F0";

        public MidpointRounding RoundModeUI = MidpointRounding.AwayFromZero;

        public MidpointRounding? RoundModeDB = null;

        public int DigitsUI = 1, DigitsDB = 7;

        public double dFloorForString = 1;
        public double dCeilingForString = 1;


        public PropertyItemRealReal(string Name_) : base(Name_)
        {
        }
        public override double? ValueUI
        {
            get
            {
                if (!ValueDB.HasValue) return null;
                if (!ValueDB.HasValue) return null; 
                return ValueDB.Value / Multiple;
            }
            set
            {
                if (!value.HasValue) { return; }
                if (value > MaxValue) { value = MaxValue; }
                if (value < MinValue) { value = MinValue; }

                double val = value.Value;

                if (RoundModeDB != null)
                {
                    // With SingleRoundModeDB set, the value is narrowed to float precision before
                    // it is rounded to DigitsDB places. When RoundModeDB is null, nothing is
                    // rounded and the full double is stored.
                    val = Math.Round(SingleRoundModeDB ? (float)val : val, DigitsDB, RoundModeDB.Value);
                }
                ValueDB = val * Multiple;
            }
        }

        public override string ValueUIString()
        {
            if (!ValueUI.HasValue) { return ""; }
            if (!ValueUI.HasValue) { return ""; }
            double dVal = ValueUI.Value;

            if (dFloorForString != 1)
            {
                // The 1e-07 nudge keeps a value just below a step from dropping a whole step:
                // 1.49999999 with step 0.5 gives floor(3.00000018) = 3, and so 1.5. A step of 1
                // turns snapping off.
                dVal = Math.Floor((dVal + 1e-07) / dFloorForString);
                dVal *= dFloorForString;
            }

            if (dCeilingForString != 1)
            {
                dVal = Math.Ceiling(dVal / dCeilingForString) * dCeilingForString;
            }
            

            // With SingleRoundModeUI set, the value is narrowed to float precision before it is
            // rounded to DigitsUI places.
            dVal= Math.Round(SingleRoundModeUI ? (float)dVal : dVal, DigitsUI, RoundModeUI);

            return dVal.ToString(strFormat);
        }
    }
}
