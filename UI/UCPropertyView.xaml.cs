/*
 * Shows the properties of one selected drawing element by handing it to the matching nested
 * property control, and exposes a text summary plus one visibility flag per element type for XAML
 * bindings. SetItem is the entry point: it stores the element, lets each matching nested control
 * load it together with the CadYousoDB, and takes that control's view text. It then raises a
 * blanket change notification. The IsVisible flags are computed from the stored element on every
 * read, so they rely on that final notification. PropertyText is the only property that notifies
 * on its own when set.
 */
using System;
using System.Windows.Controls;
using System.ComponentModel;
using GARROLIN;
using GARROLIN.YousoUI;

namespace UI
{
    /// <summary>
    /// UCPropertyView.xaml の相互作用ロジック
    /// </summary>
    public partial class UCPropertyView : UserControl, INotifyPropertyChanged
    {
        /// <summary>
        /// Element last passed to SetItem; it is null until then, which makes every IsVisible type
        /// flag false because an 'is' test never matches null.
        /// </summary>
        DrawItemBase item;
        #region インターフェイスINotifyPropertyChanged
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Raises PropertyChanged for the calling member's name unless a name is given; passing an
        /// empty string, as SetItem does, marks all properties as changed.
        /// </summary>
        protected virtual void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion INotifyPropertyChanged

        /// <summary>
        /// Backing field for PropertyText; it starts empty, so IsVisiblePropertyText is false
        /// before any element is set.
        /// </summary>
        private string PropertyText_ = "";
        public UCPropertyView()
        {
            InitializeComponent();
            // Runs after InitializeComponent, so the named nested controls already exist; each one
            // is pointed at itself as its selected object, independent of any element later
            // loaded.
            ucProperty梁.SelectedObject = ucProperty梁;
            ucProperty柱.SelectedObject = ucProperty柱;
            ucPropertyTSUKA.SelectedObject = ucPropertyTSUKA;
            ucPropertyTAIRYOKU_KABE.SelectedObject = ucPropertyTAIRYOKU_KABE;
            ucPropertyKABE.SelectedObject = ucPropertyKABE;
            ucPropertySHARI.SelectedObject = ucPropertySHARI;
            ucPropertyPNEDA.SelectedObject = ucPropertyPNEDA;
            ucPropertyNEDA_DIRECTION.SelectedObject = ucPropertyNEDA_DIRECTION;
            ucPropertyGAISYUU.SelectedObject = ucPropertyGAISYUU;
            ucPropertyTGAISYUU.SelectedObject = ucPropertyTGAISYUU;
            ucPropertySUNPOSEN.SelectedObject = ucPropertySUNPOSEN;
            ucPropertyBUZAIX布基礎.SelectedObject = ucPropertyBUZAIX布基礎;
            ucPropertyBUZAIXべた基礎.SelectedObject = ucPropertyBUZAIXべた基礎;
            ucPropertyBUZAIXべた基礎梁.SelectedObject = ucPropertyBUZAIXべた基礎梁;
            ucPropertyBUZAIX地中梁短期.SelectedObject = ucPropertyBUZAIX地中梁短期;
            ucPropertyBUZAIX地中梁長期.SelectedObject = ucPropertyBUZAIX地中梁長期;
        }

        /// <summary>
        /// Loads an element into the view and always returns true. The type checks are separate
        /// ifs, not else-ifs, so an element matching several listed types (for example a subclass
        /// of another listed type) is loaded into each matching control, and the last match in this
        /// order supplies PropertyText. An element matching none, including null, leaves
        /// PropertyText empty and every type flag false.
        /// </summary>
        public bool SetItem(CadYousoDB cadYousoDB,DrawItemBase item)
        {
            this.item = item;
            // Clears the text first so an element of an unlisted type does not keep the previous
            // element's text; the setter raises events here only if the old text was non-empty.
            PropertyText = "";
            if (item is CadYousoHARI)
            {
                ucProperty梁.SetItem(cadYousoDB,item);
                // The number passed to GetPropertyTextForView is fixed per element type (1, 2 or
                // 3) and is passed through unchanged to the nested control.
                PropertyText = ucProperty梁.GetPropertyTextForView(2);
            }
            if (item is CadYousoHASHIRA)
            {
                ucProperty柱.SetItem(cadYousoDB,item);
                PropertyText = ucProperty柱.GetPropertyTextForView(1);
            }

            if (item is CadYousoTSUKA)
            {
                ucPropertyTSUKA.SetItem(cadYousoDB,item);
                PropertyText = ucPropertyTSUKA.GetPropertyTextForView(1);
            }
            if (item is CadYousoTAIRYOKU_KABE)
            {
                ucPropertyTAIRYOKU_KABE.SetItem(cadYousoDB,item);
                PropertyText = ucPropertyTAIRYOKU_KABE.GetPropertyTextForView(2);
            }
            if (item is CadYousoKABE)
            {
                ucPropertyKABE.SetItem(cadYousoDB,item);
                PropertyText = ucPropertyKABE.GetPropertyTextForView(2);
            }
            if (item is CadYousoSHARI)
            {
                ucPropertySHARI.SetItem(cadYousoDB,item);
                PropertyText = ucPropertySHARI.GetPropertyTextForView(2);
            }
            if (item is CadYousoPNEDA)
            {
                ucPropertyPNEDA.SetItem(cadYousoDB,item);
                PropertyText = ucPropertyPNEDA.GetPropertyTextForView(3);
            }
            if (item is CadYousoNEDA_DIRECTION)
            {
                ucPropertyNEDA_DIRECTION.SetItem(cadYousoDB,item);
                PropertyText = ucPropertyNEDA_DIRECTION.GetPropertyTextForView(3);
            }
            if (item is CadYousoGAISYUU)
            {
                ucPropertyGAISYUU.SetItem(cadYousoDB,item);
                PropertyText = ucPropertyGAISYUU.GetPropertyTextForView(2);
            }
            if (item is CadYousoTGAISYUU)
            {
                ucPropertyTGAISYUU.SetItem(cadYousoDB,item);
                PropertyText = ucPropertyTGAISYUU.GetPropertyTextForView(1);
            }
            if (item is CadYousoSUNPOSEN)
            {
                ucPropertySUNPOSEN.SetItem(cadYousoDB,item);
                PropertyText = ucPropertySUNPOSEN.GetPropertyTextForView(1);
            }
            if (item is CadYousoBUZAIX布基礎)
            {
                ucPropertyBUZAIX布基礎.SetItem(cadYousoDB,item);
                PropertyText = ucPropertyBUZAIX布基礎.GetPropertyTextForView(2);
            }
            if (item is CadYousoBUZAIXべた基礎)
            {
                ucPropertyBUZAIXべた基礎.SetItem(cadYousoDB,item);
                PropertyText = ucPropertyBUZAIXべた基礎.GetPropertyTextForView(3);
            }
            if (item is CadYousoBUZAIXべた基礎梁)
            {
                ucPropertyBUZAIXべた基礎梁.SetItem(cadYousoDB,item);
                PropertyText = ucPropertyBUZAIXべた基礎梁.GetPropertyTextForView(2);
            }
            if (item is CadYousoBUZAIX地中梁短期)
            {
                ucPropertyBUZAIX地中梁短期.SetItem(cadYousoDB,item);
                PropertyText = ucPropertyBUZAIX地中梁短期.GetPropertyTextForView(2);
            }
            if (item is CadYousoBUZAIX地中梁長期)
            {
                ucPropertyBUZAIX地中梁長期.SetItem(cadYousoDB,item);
                PropertyText = ucPropertyBUZAIX地中梁長期.GetPropertyTextForView(2);
            }
            // An empty name tells bindings that every property may have changed, including the IsVisible ones.
            OnPropertyChanged(string.Empty);
            return true;
        }
        public string PropertyText
        {
            get
            {
                return PropertyText_;
            }
            set
            {
                // Events fire only when the text really differs, so setting "" over "" raises
                // nothing; IsVisiblePropertyText is raised along with it because it is derived
                // from this text and has no setter of its own.
                if (PropertyText_ != value)
                {
                    PropertyText_ = value;
                    OnPropertyChanged("PropertyText");
                    OnPropertyChanged("IsVisiblePropertyText");
                }
            }
        }
        public bool IsVisiblePropertyText
        {
            get
            {
                // Null and "" both give false; any other text, even a single space, gives true.
                return !String.IsNullOrEmpty(PropertyText);
            }
        }

        /// <summary>
        /// Each type flag is true only while the stored element is of the named type, and the
        /// ternary returns the 'is' result unchanged, so a subclass instance also turns on its base
        /// type's flag. These getters raise no events, so bindings see new values only through the
        /// empty-name notification at the end of SetItem.
        /// </summary>
        public bool IsVisibleHARI
        {
            get { return item is CadYousoHARI ? true : false; }
        }
        public bool IsVisibleHASHIRA
        {
            get { return item is CadYousoHASHIRA ? true : false; }
        }

        public bool IsVisibleTSUKA
        {
            get { return item is CadYousoTSUKA ? true:false; }
        }
        public bool IsVisibleTAIRYOKU_KABE
        {
            get { return item is CadYousoTAIRYOKU_KABE ? true : false; }
        }
        public bool IsVisibleKABE
        {
            get { return item is CadYousoKABE ? true : false; }
        }
        public bool IsVisibleSHARI
        {
            get { return item is CadYousoSHARI ? true : false; }
        }
        public bool IsVisiblePNEDA
        {
            get { return item is CadYousoPNEDA ? true : false; }
        }
        public bool IsVisibleNEDA_DIRECTION
        {
            get { return item is CadYousoNEDA_DIRECTION ? true : false; }
        }

        public bool IsVisibleGAISYUU
        {
            get { return item is CadYousoGAISYUU ? true : false; }
        }
        public bool IsVisibleTGAISYUU
        {
            get { return item is CadYousoTGAISYUU ? true : false; }
        }
        public bool IsVisibleSUNPOSEN
        {
            get { return item is CadYousoSUNPOSEN ? true : false; }
        }

        /// <summary>
        /// The BUZAIX flags follow the same rule as the ones above; each pairs with the branch in
        /// SetItem that tests the same type and the nested control of matching name.
        /// </summary>
        public bool IsVisibleBUZAIX布基礎
        {
            get { return item is CadYousoBUZAIX布基礎 ? true : false; }
        }
        public bool IsVisibleBUZAIXべた基礎
        {
            get { return item is CadYousoBUZAIXべた基礎 ? true : false; }
        }
        public bool IsVisibleBUZAIXべた基礎梁
        {
            get { return item is CadYousoBUZAIXべた基礎梁 ? true : false; }
        }
        public bool IsVisibleBUZAIX地中梁短期
        {
            get { return item is CadYousoBUZAIX地中梁短期 ? true : false; }
        }
        public bool IsVisibleBUZAIX地中梁長期
        {
            // Last of the per-type flags; adding an element type means adding a flag here, a
            // branch in SetItem and a nested control assigned in the constructor, or the new panel
            // never shows.
            get { return item is CadYousoBUZAIX地中梁長期 ? true : false; }
        }
    }
}
