/*
 * Binds one stored value to a WPF field: the underlying value is reached only through the injected
 * callbacks GetObjectValue and SetObjectValue, and a locally entered value in myValue_ overrides
 * the value read back until UpdateSource writes it, or at once in input mode. Text typed into the
 * field may carry a comparison prefix such as ">= 10"; CheckText splits it into an operator and a
 * number, TextBoxValue keeps both, and IsMatchObject later applies the operator to a candidate.
 * TDB is the stored type and TUI the displayed one, converted with Convert.ChangeType. Copy and
 * paste work on detached snapshots made by CopyForAction.
 */
using UI;
using System;
using System.Linq;
using System.ComponentModel;
using System.Reflection;
using System.Windows.Controls;

namespace UI
{
    /// <summary>
    /// ItemBaseのプロパティと、バインディングさせるための連動プロパティを実装する
    /// </summary>
    public class PropertyItem<TDB, TUI> : IPropertyItem<TDB, TUI>, INotifyPropertyChanged, IDoExplicitPropertyUpdate, IPropertyView
        where TDB : struct, IComparable<TDB>
        where TUI : struct
    {
        /// <summary>
        /// Comparison applied by IsMatchObject; EQ is the default and the only operator
        /// isValidCopyAction accepts.
        /// </summary>
        public enum OPE
        {
            EQ, GT, LT, GE, LE
        }
        public OPE ope = OPE.EQ;

        /// <summary>
        /// TDB==>TUIの変換時に使用
        /// </summary>
        public CBAdjustObjectValue AdjustObjectValue = (a) => { return a; };

        /// <summary>
        /// With the default callbacks, ValueDB reads default(TDB), a non-null value such as 0,
        /// until a value is set; writes go nowhere, and input mode is off.
        /// </summary>
        public CBGetObjectValue GetObjectValue = () => { return default(TDB); };
        public CBIsModeInput IsModeInput = () => { return false; };
        public CBIsModeNotInput IsModeNotInput = () => { return false; };
        public CBPropertyChange PropertyChange = (a) => { };
        public CBSetObjectValue SetObjectValue = (a) => { };

        public PropertyItem(string Name_)
        {
            Name = Name_;
        }

        public event EventHandler EventDoExplicitPropertyUpdate;

        /// <summary>
        /// ModeInput中、CDBを変更すればItemBaseに直接反映させる
        /// コピー動作中などに影響を与えないようにするために、あえてModeInputのフラグを見てるなあ
        /// </summary>
        public virtual System.Nullable<TDB> ValueDB
        {
            // A locally set value wins; otherwise the value is read through GetObjectValue afresh
            // on every access.
            get
            {
                if (!myValue_.HasValue)
                {
                    return GetObjectValue();
                }
                return myValue_.Value;
            }
            set
            {
                // Null is ignored. A value is taken when the current one is missing or different,
                // or when the cached text is empty or differs from the value's text; for example,
                // a stored 10 with the text ">= 10" is applied again and its notifications are
                // raised again.
                if (value.HasValue)
                {
                    if (!ValueDB.HasValue || (!object.Equals(ValueDB, value))
                        || string.IsNullOrEmpty(TextBoxValue) || value.ToString() != TextBoxValue
                        )
                    {
                        myValue_ = value;
                        // Clearing the cached text makes the TextBoxValue getter rebuild it from
                        // the new value and the current operator.
                        TextBoxValue_ = null;
                        // The value reaches the underlying item at once only in input mode;
                        // otherwise it stays in myValue_ until UpdateSource.
                        if (IsModeInput())
                        {
                            SetObjectValue(value.Value);
                        }

                        OnPropertyChanged("ValueDB");
                        OnPropertyChanged("ValueUI");
                        OnPropertyChanged("TextBoxValue");
                        OnPropertyChanged("isEnableCheckOnCopy");

                        PropertyChange("isEnableCheckOnCopy");
                        // Besides the WPF notifications, the PropertyChange callback receives a
                        // name built from Name, e.g. "PropertyChanged_X" for an item named X.
                        PropertyChange("PropertyChanged_" + Name);
                    }
                }
            }
        }
        /// <summary>
        /// PropertyItemの内部変換型TUIを利用して明示的に値を取得する
        /// </summary>
        public virtual System.Nullable<TUI> ValueUI
        {
            get
            {
                var v = ValueDB;
                // Convert.ChangeType maps between TDB and TUI; for a bool TUI, an int 2 reads as
                // true, and true writes back as 1.
                return v.HasValue ? (TUI)System.Convert.ChangeType(v.Value, typeof(TUI)) : (TUI?)null;
            }
            set
            {
                ValueDB = value.HasValue ? (TDB)System.Convert.ChangeType(value.Value, typeof(TDB)) : (TDB?)null;
            }
        }
        /// <summary>
        /// 比較記号付きの表示用文字列
        /// </summary>
        public virtual string TextBoxValue
        {
            get
            {
                // The text is cached and rebuilt only after something clears it: a value of 10
                // with operator GE reads as ">= 10", and a missing value reads as an empty string.
                if (TextBoxValue_ == null)
                {
                    TextBoxValue_ = "";
                    if (ValueUI != null)
                    {
                        if (ope == OPE.GT)
                            TextBoxValue_ += "> ";
                        if (ope == OPE.GE)
                            TextBoxValue_ += ">= ";
                        if (ope == OPE.LT)
                            TextBoxValue_ += "< ";
                        if (ope == OPE.LE)
                            TextBoxValue_ += "<= ";
                        TextBoxValue_ += ValueUIString();
                    }
                }
                return TextBoxValue_;
            }
            set
            {
                if (TextBoxValue_ != value)
                {
                    // The raw text is stored before the value is set, so the ValueDB setter
                    // compares the new value against this text, and any change it makes clears the
                    // cache again.
                    TextBoxValue_ = value;
                    var ret = CheckText(value);
                    if (ret.cond)
                    {
                        ope = ret.ope;
                        try
                        {
                            // ret.val is a double, so a number outside TUI's range throws
                            // OverflowException. The handler then substitutes TUI's constant
                            // MaxValue or MinValue according to the number's sign, e.g.
                            // 99999999999 for an int gives Int32.MaxValue, and it uses 0 when TUI
                            // has no such constant.
                            ValueUI = (TUI)System.Convert.ChangeType(ret.val, typeof(TUI));
                        }
                        catch (System.OverflowException)
                        {
                            var t = typeof(TUI);
                            var f = System.Math.Sign(ret.val) > 0 ? "MaxValue" : "MinValue";
                            ValueUI = (TUI)(t.GetField(f, BindingFlags.Public | BindingFlags.Static)?.GetRawConstantValue() ?? System.Convert.ChangeType(0.0, typeof(TUI)));
                        }
                        // Clearing the raw text makes the getter show the normalised form, e.g.
                        // "<5" is shown as "< 5".
                        TextBoxValue_ = null;
                    }
                    else
                    {
                        // Text that cannot be parsed sets the value to zero and the operator to
                        // EQ.
                        ValueUI = (TUI)System.Convert.ChangeType(0.0, typeof(TUI));
                        ope = OPE.EQ;
                    }
                    OnPropertyChanged("TextBoxValue");
                    OnPropertyChanged("IsValidMatch");
                }
            }
        }
        /// <summary>
        /// ValueUIを表示用の文字列に変換する。
        /// </summary>
        /// <returns></returns>
        public virtual string ValueUIString()
        {
            if ((ValueUI == null) || (!ValueUI.HasValue))
            {
                return "";
            }
            return ValueUI.Value.ToString();
        }
        /// <summary>
        /// コピー貼り付け時にチェックするかどうかを示す値
        /// </summary>
        private bool isCheckOnCopy_;
        /// <summary>
        /// 元になるプロパティ値
        /// </summary>
        private System.Nullable<TDB> PreValueDB_;
        /// <summary>
        /// 新しい値
        /// </summary>
        private System.Nullable<TDB> myValue_;
        /// <summary>
        /// Cached display text for TextBoxValue; null means it must be rebuilt.
        /// </summary>
        protected string TextBoxValue_;

        public virtual string Name { get; }
        /// <summary>
        /// コピー元かどうかを示す値
        /// 通常のコピー貼り付け時に使用
        /// </summary>
        public bool isCheckOnCopy
        {
            get
            {
                return isCheckOnCopy_;
            }
            set
            {
                if (isCheckOnCopy_ != value)
                {
                    isCheckOnCopy_ = value;
                    OnPropertyChanged();
                }
            }
        }

        public virtual bool isEnableCheckOnCopy { get { return ValueDB != null; } }
        /// <summary>
        /// 更新動作かどうか
        /// </summary>
        public bool IsUpdate
        {
            get
            {
                // True only when an original value and a current value both exist and differ, e.g.
                // original 5 and current 7.
                if (PreValueDB_.HasValue && ValueDB.HasValue)
                {
                    if (PreValueDB.HasValue)
                        return !object.Equals(ValueDB.Value, PreValueDB.Value);
                    else
                        return true;

                }
                return false;
            }
        }
        /// <summary>
        /// 元となるプロパティの値
        /// AdjustValueでの調整も済んだ値
        /// </summary>
        public System.Nullable<TDB> PreValueDB { get => PreValueDB_; set => PreValueDB_ = value; }

        public void InvalidTextBoxValue()
        {
            TextBoxValue_ = null;
        }

        public IPropertyItem CopyForAction()
        {
            // The snapshot copies the current value, the copy flag and the operator but keeps the
            // default callbacks, so it is tied to no item and setting its value writes nowhere.
            return new PropertyItem<TDB, TUI>(Name) { myValue_ = ValueDB, isCheckOnCopy_ = isCheckOnCopy_, ope = this.ope };
        }

        public void FireEventDoExplicitPropertyUpdate()
        {
            EventDoExplicitPropertyUpdate?.Invoke(this, new EventArgs());
        }

        public void FirePropertyChanged()
        {
            PropertyChange("PropertyChanged_" + Name);
        }

        /// <summary>
        /// 変更されたプロパティを、要素に対して反映する。
        /// UI制御の`myValue_`を元に、要素のデータベースレコードを更新する。
        /// </summary>
        /// <returns></returns>
        public virtual bool UpdateSource()
        {
            // Writes only a locally entered value and returns false when there is none, so a value
            // that was only read is never written back.
            if (myValue_.HasValue)
            {
                SetObjectValue(myValue_.Value);
                return true;
            }
            return false;
        }

        /// <summary>
        /// プロパティグリッドから値を取り出すときに利用
        /// </summary>
        public object GetValue()
        {
            return ValueDB;
        }
        /// <summary>
        /// プロパティグリッドから値を設定するときに利用
        /// objectから格納型TDBに(多分)勝手に変換するので注意が必要
        /// </summary>
        public void SetValue(object val)
        {
            try
            {
                // An equal value is skipped; otherwise val is converted to TDB. An
                // InvalidCastException is ignored, but other conversion errors, such as a
                // FormatException from an unparsable string, reach the caller.
                if (!ValueDB.HasValue || (!object.Equals(ValueDB, val)))
                {
                    ValueDB = (TDB)System.Convert.ChangeType(val, typeof(TDB));
                }
            }
            catch (System.InvalidCastException)
            {
            }
        }
        public object AdjustValue(object val)
        {
            return AdjustObjectValue(val);
        }

        /// <summary>
        /// 左右比較を行う時のルール
        /// ValueDBが存在し、さらに比較ルールがEQの時有効と判断する
        /// </summary>
        public bool isValidCopyAction
        {
            get
            {
                return (ValueDB != null) && (ope == OPE.EQ);
            }
        }

        /// <summary>
        /// 検索に使用できるかどうか
        /// </summary>
        public bool IsValidSearchAction
        {
            get
            {
                return ValueDB != null;
            }
        }

        /// <summary>
        /// objをValueDBと比較し、ルールを適用した結果を返す
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public bool IsMatchObject(object obj)
        {
            // cmp compares the stored value with obj, so each operator matches when obj stands in
            // that relation to the stored value: with GT and a stored 10, obj 12 gives cmp < 0 and
            // matches, while obj 8 does not. A value must be set in myValue_, and obj must be a
            // TDB.
            int cmp = ((IComparable)myValue_.Value).CompareTo(obj);
            if (ope == OPE.GT) // valueA > valueB
            {
                return cmp < 0;
            }
            if (ope == OPE.LT) // valueA < valueB
            {
                return cmp > 0;
            }
            if (ope == OPE.GE) // valueA >= valueB
            {
                return cmp <= 0;
            }
            if (ope == OPE.LE) // valueA <= valueB
            {
                return cmp >= 0;
            }
            return cmp == 0; // valueA == valueB
        }

        /// <summary>
        /// Accepts an optional operator (&gt;=, &lt;=, &gt;, &lt;) with optional spaces after it,
        /// then a number with an optional minus sign and decimal point; leading spaces are allowed
        /// only without an operator, and trailing text fails. "&gt;= 10" gives GE and 10, "-.5"
        /// gives EQ and -0.5, and "10 cm" fails with 0 and EQ.
        /// </summary>
        public static (bool cond, string val_string, double val, OPE ope) CheckText(string input)
        {
            bool ret_cond = false;
            string ret_val_string = input;
            double ret_val = 0;
            OPE ret_ope = OPE.EQ;

            // 記号付きの数値全体 ( e.g. >= 10 )
            if (!ret_cond)
            {
                var r3regex = System.Text.RegularExpressions.Regex.Match(input, @"^(>=|<=|>|<)\s*((\-?\.[0-9]+)|(\-?[0-9]+\.?)|(\-?[0-9]+\.[0-9]+))$");
                if (r3regex.Success)
                {
                    ret_val_string = "";
                    double.TryParse(r3regex.Groups[2].Value, out ret_val);
                    if (r3regex.Index > 0)
                        ret_val_string = input.Substring(0, r3regex.Index);
                    ret_val_string += r3regex.Groups[2].Value;
                    switch (r3regex.Groups[1].Value)
                    {
                        case ">=":
                            ret_ope = OPE.GE;
                            break;
                        case "<=":
                            ret_ope = OPE.LE;
                            break;
                        case ">":
                            ret_ope = OPE.GT;
                            break;
                        case "<":
                            ret_ope = OPE.LT;
                            break;
                    }
                    ret_cond = true;
                }
            }

            // 数値のみ ( e.g. 10 )
            if (!ret_cond)
            {
                var r1regex = System.Text.RegularExpressions.Regex.Match(input, @"^\s*((\-?\.[0-9]+)|(\-?[0-9]+\.?)|(\-?[0-9]+\.[0-9]+))$");
                if (r1regex.Success)
                {
                    ret_val_string = "";
                    double.TryParse(r1regex.Groups[1].Value, out ret_val);
                    if (r1regex.Index > 0)
                        ret_val_string = input.Substring(0, r1regex.Index);
                    ret_val_string += r1regex.Groups[1].Value;
                    ret_cond = true;
                }
            }

            return (ret_cond, ret_val_string, ret_val, ret_ope);

        }

        /// <summary>
        /// A non-null text from CBValueForView replaces the default display text; CBNameForView
        /// works the same way for the name.
        /// </summary>
        public virtual string ValueForView { get { var r = CBValueForView(); return r == null ? TextBoxValue : r; } }
        public CBGetString CBValueForView = () => { return null; };

        public virtual string NameForView { get { var r = CBNameForView(); return r == null ? Name : r; } }
        public CBGetString CBNameForView = () => { return null; };

        #region INotifyPropertyChangedの実装
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Raises the WPF event and also passes the same name to the PropertyChange callback.
        /// </summary>
        public virtual void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = null)
        {
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
            PropertyChange(propertyName);
        }
        #endregion

        public delegate object CBAdjustObjectValue(object iValue);
        public delegate System.Nullable<TDB> CBGetObjectValue();
        public delegate bool CBIsModeInput();
        public delegate bool CBIsModeNotInput();
        public delegate void CBPropertyChange(string strPropertyName);
        public delegate void CBSetObjectValue(TDB iValue);
    }
}
