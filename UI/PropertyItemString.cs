/*
 * Property-grid row holding one string for the selected elements. All access to the elements goes
 * through the five delegate fields, which the owner replaces; the defaults read null and write
 * nothing. A typed value is held in myValue_ and shadows what GetObjectValue returns. In input
 * mode it is written at once, otherwise only by UpdateSource. Each change raises PropertyChanged
 * for the dependent properties and also hands their names to the PropertyChange delegate.
 */
using System;
using System.ComponentModel;

namespace UI
{
    /// <summary>
    /// 文字列のプロパティ項目（名称、通り芯名、長さ表示など）
    /// PropertyItem&lt;TDB, TUI&gt; と同じ約束で、文字列をそのまま保持する。null は「値なし」
    /// </summary>
    public class PropertyItemString : IPropertyItem, INotifyPropertyChanged, IDoExplicitPropertyUpdate, IPropertyView
    {
        public CBAdjustObjectValue AdjustObjectValue = (a) => { return a; };
        public CBGetObjectValue GetObjectValue = () => { return null; };
        public CBIsModeInput IsModeInput = () => { return false; };
        public CBPropertyChange PropertyChange = (a) => { };
        public CBSetObjectValue SetObjectValue = (a) => { };

        public PropertyItemString(string Name_)
        {
            Name = Name_;
        }

        public event EventHandler EventDoExplicitPropertyUpdate;

        private bool isCheckOnCopy_;
        private string myValue_;

        public virtual string Name { get; }

        /// <summary>
        /// 値が未設定の間は要素から読み、設定後はその値を返す。入力モード中は要素へ直接反映する
        /// </summary>
        public virtual string ValueDB
        {
            get
            {
                // A null here means nothing has been typed yet, so the element's current value
                // shows through.
                if (myValue_ == null)
                {
                    return GetObjectValue();
                }
                return myValue_;
            }
            set
            {
                // Comparing against ValueDB includes the element value. For example, typing the
                // value the element already has leaves myValue_ null and raises no notifications.
                if (value != null && ValueDB != value)
                {
                    myValue_ = value;
                    if (IsModeInput())
                    {
                        SetObjectValue(value);
                    }
                    OnPropertyChanged("ValueDB");
                    OnPropertyChanged("ValueUI");
                    OnPropertyChanged("TextBoxValue");
                    OnPropertyChanged("isEnableCheckOnCopy");

                    PropertyChange("isEnableCheckOnCopy");
                    PropertyChange("PropertyChanged_" + Name);
                }
            }
        }

        public virtual string TextBoxValue
        {
            // The text box shows "" for null. Writing "" back when the element has no value stores
            // "" in myValue_, because "" differs from null.
            get => ValueDB ?? "";
            set => ValueDB = value;
        }

        public bool isCheckOnCopy
        {
            get => isCheckOnCopy_;
            set
            {
                if (isCheckOnCopy_ != value)
                {
                    isCheckOnCopy_ = value;
                    OnPropertyChanged();
                }
            }
        }

        public virtual bool isEnableCheckOnCopy => ValueDB != null;

        public bool isValidCopyAction => ValueDB != null;

        public bool IsValidSearchAction => ValueDB != null;

        public IPropertyItem CopyForAction()
        {
            // The copy takes the current value, element value included, as its own typed value,
            // along with the name and the check state. Its delegates are the do-nothing defaults.
            return new PropertyItemString(Name) { myValue_ = ValueDB, isCheckOnCopy_ = isCheckOnCopy_ };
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
        /// ここで設定された値だけを要素に書き戻す
        /// </summary>
        public virtual bool UpdateSource()
        {
            // Rows the user never touched leave the element as it is. The result is counted by the
            // grid's UpdateSource.
            if (myValue_ != null)
            {
                SetObjectValue(myValue_);
                return true;
            }
            return false;
        }

        public object GetValue()
        {
            return ValueDB;
        }

        /// <summary>
        /// 値は文字列に変換して設定する（null は無視）
        /// </summary>
        public void SetValue(object val)
        {
            ValueDB = (string)System.Convert.ChangeType(val, typeof(string));
        }

        public object AdjustValue(object val)
        {
            return AdjustObjectValue(val == null ? null : (string)System.Convert.ChangeType(val, typeof(string)));
        }

        /// <summary>
        /// ここで設定された値と同じ文字列か
        /// </summary>
        public bool IsMatchObject(object obj)
        {
            // Only the typed value is compared. With nothing typed, myValue_ is null and only a
            // null obj matches.
            return myValue_ == (string)System.Convert.ChangeType(obj, typeof(string));
        }

        public virtual string ValueForView => TextBoxValue;

        public virtual string NameForView => Name;

        public event PropertyChangedEventHandler PropertyChanged;
        public virtual void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = null)
        {
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
            // Every notified name also reaches the owner through the PropertyChange delegate.
            PropertyChange(propertyName);
        }

        public delegate string CBAdjustObjectValue(string iValue);
        public delegate string CBGetObjectValue();
        public delegate bool CBIsModeInput();
        public delegate void CBPropertyChange(string strPropertyName);
        public delegate void CBSetObjectValue(string iValue);
    }
}
