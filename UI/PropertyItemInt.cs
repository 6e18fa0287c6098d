/*
 * Int item whose entered values are clamped to MinValue..MaxValue, e.g. with MaxValue 100 an entry
 * of 150 is stored as 100. Its display text is rounded to DigitsUI digits with RoundModeUI and
 * formatted with strFormat.
 */
using UI;
using System;

namespace UI
{
    public class PropertyItemInt : PropertyItem<int, int>
    {
        public PropertyItemInt(string Name_) : base(Name_)
        {
        }

        public override int? ValueUI
        {
            get => base.ValueDB;
            set
            {
                if (value.HasValue)
                {
                    // The clamp applies to every write through ValueUI, including text typed into
                    // TextBoxValue.
                    if (MaxValue < value)
                    {
                        value = MaxValue;
                    }
                    if (MinValue > value)
                    {
                        value = MinValue;
                    }
                    decimal val = value.Value;
                    if (RoundModeDB != null)
                    {
                        val = decimal.Round(val, DigitsDB, RoundModeDB.Value);
                    }
                    base.ValueDB = decimal.ToInt32(val);
                }
            }
        }
        public override string ValueUIString()
        {
            if ((ValueUI == null) || (!ValueUI.HasValue))
            {
                return "";
            }
            decimal? val = (decimal)ValueUI.Value;
            // With the default settings the number shows as a plain integer, e.g. 42 as "42".
            val = decimal.Round(val.Value, DigitsUI, RoundModeUI);
            return val.Value.ToString(strFormat);
        }

        public int DigitsUI = 0;
        public MidpointRounding RoundModeUI = MidpointRounding.AwayFromZero;
        public string strFormat = "0";
        public MidpointRounding? RoundModeDB = null;
        public int DigitsDB = 0;
        public int MaxValue = Int32.MaxValue;
        public int MinValue = Int32.MinValue;

    }
}
