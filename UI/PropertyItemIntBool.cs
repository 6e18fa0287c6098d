/*
 * Int item shown as a bool: zero reads as false and any other number as true, and true is stored
 * as 1 and false as 0. A stored 2 therefore reads as true and is stored as 1 once true is set;
 * null inputs are ignored.
 */
using UI;

namespace UI
{
    public class PropertyItemIntBool : PropertyItem<int, bool>
    {
        public PropertyItemIntBool(string Name_) : base(Name_)
        {
        }

        public override string ValueForView { get { var r = CBValueForView(); return r == null ? (!ValueUI.HasValue || !ValueUI.Value) ? "いいえ" : "はい" : r; } }

        public override bool? ValueUI
        {
            get
            {
                if (!ValueDB.HasValue)
                {
                    return null;
                }
                return ValueDB.Value != 0;
            }
            set
            {
                if (value.HasValue)
                {
                    ValueDB = (value.Value == true ? 1 : 0);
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
