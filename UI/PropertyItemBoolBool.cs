/*
 * Bool item shown as a bool: ValueUI passes ValueDB straight through and ignores a null input.
 * Unless the callback supplies text, the view shows one fixed word for false or a missing value
 * and another for true.
 */
using UI;

namespace UI
{
    public class PropertyItemBoolBool : PropertyItem<bool, bool>
    {
        public PropertyItemBoolBool(string Name_) : base(Name_)
        {
        }

        public override string ValueForView { get { var r = CBValueForView(); return r == null ? (!ValueUI.HasValue || !ValueUI.Value) ? "いいえ" : "はい" : r; } }

        public override bool? ValueUI
        {
            get
            {
                if (ValueDB == null)
                {
                    return null;
                }
                return ValueDB.Value;
            }
            set
            {
                if (value.HasValue)
                {
                    ValueDB = value.Value;
                }
            }
        }
        public override string ValueUIString()
        {
            if ((ValueUI == null) || (!ValueUI.HasValue))
            {
                return "";
            }
            return ValueUI.Value.ToString();
        }
    }
}
