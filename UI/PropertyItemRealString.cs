/*
 * Cleans typed text before passing it to the base setter. It then keeps the cleaned text as the
 * stored text whenever that text matches the resulting numeric value. Change notification is
 * raised only when the stored text differs from what it was on entry.
 */
using System;
using System.Linq;
using System.Text;

// 単位変換がある場合でRealのところで文字列をそのまま採用したいところで使う
// GetType()で調べてしまうと単位変換の影響で汚くなるため。

namespace UI
{
    public class PropertyItemRealString : PropertyItemRealReal
    {
        public PropertyItemRealString(string Name_) : base(Name_)
        {
        }

        public override string TextBoxValue
        {
            get
            {
                return base.TextBoxValue;
            }

            set
            {
                string str_ = value;
                string OriginalTextBoxValue_ = TextBoxValue_;

                // Compared after the base setter runs, to tell whether the edit changed the
                // numeric value.
                double? dValOriginal = ValueUI;

                StringBuilder sb = new StringBuilder();
                string strAllowedChar = "0123456789.-+><=";
                // Drops every other character, so "12,5 kg" becomes "125".
                foreach (char c in str_)
                {
                    if (strAllowedChar.IndexOf(c) >= 0)
                    {
                        sb.Append(c);
                    }
                }
                str_ = sb.ToString();


                // 小数点が入力できない場合には削除
                if (DigitsUI < 1)
                {
                    str_ = str_.Trim(new char[] { ',' });
                }
                else
                {
                    // 小数点が小数点ドット以外に現れた場合は削除

                    int iPoint = str_.IndexOf('.');
                    if (iPoint >= 0)
                    {
                        // Keeps the first dot and trims dots from both ends of the rest, so "1..5"
                        // becomes "1.5".
                        str_ = str_.Substring(0, iPoint + 1) + str_.Substring(iPoint + 1).Trim(new char[] { '.' });
                    }
                }

                // 小数点は規定以下に収める

                string[] strss = str_.Split(new char[] { '.' });
                if (strss.Length == 2)
                {
                    if (DigitsUI > 0)
                    {
                        // Cuts extra fraction digits without rounding: "3.14159" with DigitsUI 2
                        // becomes "3.14".
                        str_ = strss[0] + "." + strss[1].Substring(0, Math.Min(strss[1].Length, DigitsUI));
                    }
                    else
                    {
                        str_ = strss[0];
                    }

                }

                base.TextBoxValue = str_;


                if (dValOriginal == ValueUI)
                {
                    // An edit that leaves the value unchanged, such as "1.50" after "1.5", keeps
                    // the typed text.
                    TextBoxValue_ = str_;
                }
                try
                {
                    // Text that does not parse, such as "<5", throws here and the exception is
                    // ignored, so the stored text stays as it is.
                    if ((str_.Length == 0) || (ValueUI == (double)Convert.ChangeType(str_, typeof(double))))
                    {
                        // 内部のデータが、文字列から変換された数値と等しい場合には、そのまま文字列を記録
                        TextBoxValue_ = str_;
                    }
                }
                catch { }



                if (OriginalTextBoxValue_ != TextBoxValue_)
                {
                    OnPropertyChanged("TextBoxValue");
                }
            }
        }
    }
}
