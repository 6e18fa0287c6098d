/*
 * Numeric section-parameter properties shown as formatted strings, with values limited to
 * ±100000000. PropertyDanmenParam reads back the stored ValueDB and runs the ResetDanmenTypeName
 * callback after each write. PropertyDanmenCalcParam is read-only: it always reports
 * GetObjectValue and ignores writes.
 */
using System;

namespace UI
{
    public class PropertyDanmenParam : PropertyItemRealString
    {
        public PropertyDanmenParam(string n) : base(n)
        {
            strFormat = "0.##";
            DigitsUI = 2;
            RoundModeUI = MidpointRounding.AwayFromZero;

            MinValue = -100000000;
            MaxValue = 100000000;
        }


        public delegate void CBResetDanmenTypeName();
        public CBResetDanmenTypeName ResetDanmenTypeName = () => { };

        /// <summary>
        /// The getter returns base.ValueDB, not a separate UI copy. After a write, the callback
        /// runs; by default it does nothing.
        /// </summary>
        public override double? ValueUI
        {
            get
            {
                return base.ValueDB;
            }
            set
            {
                base.ValueUI = value;
                if (ResetDanmenTypeName != null)
                {
                    ResetDanmenTypeName();
                }
            }
        }
        public double ValueForComp
        {
            get
            {
                // A missing value gives a fixed number, so callers that compare parameters always
                // get a double.
                if(ValueDB == null)
                {
                    return -99999999.0;
                }
                return ValueDB.Value;
            }
        }
    }

    public class PropertyDanmenCalcParam : PropertyDanmenParam
    {
        public PropertyDanmenCalcParam(string n) : base(n)
        {
            strFormat = "0.###";
            DigitsUI = 3;
        }

        /// <summary>
        /// Each setter in this class discards its input, so edits through ValueUI, ValueDB or
        /// TextBoxValue have no effect.
        /// </summary>
        public override double? ValueUI
        {
            get
            {
                return ValueDB;
            }
            set
            {
            }
        }
        public override double? ValueDB
        {
            get
            {
                return GetObjectValue();
            }
            set
            {

            }
        }
        public override string TextBoxValue
        {
            // The text is built from ValueUIString, using the three-decimal format set in the
            // constructor.
            get { return ValueUIString(); }
            set { }
        }
    }
}
