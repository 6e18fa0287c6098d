/*
 * Interfaces for editing drawing-element properties. IUCPropertyBase is a property panel that
 * takes one or more DrawItemBase items from a CadYousoDB, writes edits back through UpdateSource,
 * and copies or pastes properties as a CTargetAttrib. IPropertyItem is a single editable value
 * with get, set, adjust, search-match and copy operations, and its generic form adds nullable
 * database and UI values. IDoExplicitPropertyUpdate raises an event for explicitly triggered
 * updates, and IPropertyView exposes a name and value as strings for display.
 */
using GARROLIN;
using static GARROLIN.JDT.JDTFile;
using GARROLIN.YousoUI;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

namespace UI
{
    public interface IDoExplicitPropertyUpdate
    {
        event EventHandler EventDoExplicitPropertyUpdate;

        /// <summary>
        ///  明示的な更新を行なうことをイベント通知
        /// </summary>
        void FireEventDoExplicitPropertyUpdate();

        void FirePropertyChanged();
    }

    public interface IPropertyItem : INotifyPropertyChanged
    {
        string Name { get; }

        /// <summary>
        ///  要素コピーの際に、新規自動コピーのチェック操作が可能か
        /// </summary>
        bool isEnableCheckOnCopy { get; }

        /// <summary>
        /// ユーザーが選択した要素
        /// </summary>
        bool isCheckOnCopy { set; get; }

        /// <summary>
        /// 要素コピーの際に、有効なコピー作業を実施すべきか？
        /// </summary>
        bool isValidCopyAction { get; }

        bool IsValidSearchAction { get; }

        bool IsMatchObject(object obj);

        object GetValue();

        void SetValue(object val);

        object AdjustValue(object val);

        bool UpdateSource();

        IPropertyItem CopyForAction();
    }

    /// <summary>
    /// TDB must be a comparable value type and TUI any value type; both properties are declared
    /// nullable, so each can also hold null.
    /// </summary>
    public interface IPropertyItem<TDB, TUI> : IPropertyItem
        where TDB : struct, IComparable<TDB>
        where TUI : struct
    {
        TDB? ValueDB { get; set; }

        TUI? ValueUI { get; set; }
    }

    public interface IPropertyView
    {
        string NameForView { get; }
        string ValueForView { get; }
    }

    public interface IUCPropertyBase : INotifyPropertyChanged
    {
        bool SetItem(CadYousoDB cadYousoDB, DrawItemBase item);

        int SetItems(CadYousoDB cadYousoDB, IEnumerable<DrawItemBase> items);

        IEnumerable<DrawItemBase> UpdateSource();

        /// <summary>
        /// 明示的な更新を持った時に処理されるべき
        /// </summary>
        void DoExplicitPropertyUpdate();

        bool HasItems();

        IEnumerable<DrawItemBase> GetItems();

        /// <summary>
        /// true: 入力モード
        /// false: 変更モード
        /// </summary>
        bool IsModeInput { get; set; }

        bool IsValidCopyAction(bool fForce);

        CTargetAttrib CopyProperty(bool fForce);

        bool IsValidPasteProperty(CTargetAttrib attr);

        bool PasteProperty(CTargetAttrib attr);
    }
}
