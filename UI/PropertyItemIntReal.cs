/*
 * Shows a stored integer as a scaled double for editing and display. The UI value is the stored
 * value divided by Multiple. Edits are clamped, rounded and multiplied back. The display string is
 * snapped, rounded and formatted.
 */
using System;

namespace UI
{
    public class PropertyItemIntReal : PropertyItem<int, double>
    {
        public double MinValue = 0, MaxValue = Double.MaxValue;

        public double Multiple = 1;

        public string strFormat = "F0";
        public MidpointRounding RoundModeUI = MidpointRounding.AwayFromZero;
        public MidpointRounding? RoundModeDB = null;

        public int DigitsUI = 1, DigitsDB;

        public double dFloorForString = 1;
        public double dCeilingForString = 1;


        public PropertyItemIntReal(string Name_) : base(Name_)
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
                // Setting null is ignored, so the stored value is kept as it was.
                if (!value.HasValue) { return; }
                if (value > MaxValue) { value = MaxValue; }
                if (value < MinValue) { value = MinValue; }

                double val = value.Value;

                if (RoundModeDB != null)
                {
                    val = Math.Round(val, DigitsDB, RoundModeDB.Value);
                }
                // Rounding to nine places first absorbs binary noise such as 299.9999999997, so
                // the int cast, which truncates, gives 300 rather than 299.
                ValueDB = (int)Math.Round(val * Multiple, 9);
            }
        }

        public override string ValueUIString()
        {
            if (!ValueUI.HasValue) { return ""; }
            if (!ValueUI.HasValue) { return ""; }

            double dVal = ValueUI.Value;

            if (dFloorForString != 1)
            {
                // Snaps down to a step: 7.3 with a step of 0.5 gives floor(14.6) * 0.5 = 7.0.
                dVal = Math.Floor(dVal / dFloorForString) * dFloorForString;
            }

            if (dCeilingForString != 1)
            {
                dVal = Math.Ceiling(dVal / dCeilingForString) * dCeilingForString;
            }

            dVal = Math.Round(dVal, DigitsUI, RoundModeUI);

            return dVal.ToString(strFormat);
        }
    }
}
