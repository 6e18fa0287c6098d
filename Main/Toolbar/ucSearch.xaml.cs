/*
 * A WPF toolbar control that binds to itself and lets the user pick a floor and an element type
 * from a CadYousoDB, then turns typed or pasted text into pairs of grid lines that it raises
 * through SearchEvent. Init stores the database and subscribes to its changes; the commands read
 * yousoDB, and only Init sets it. The floor list is rebuilt when the database raises "CadYousoDB".
 * The type list is re-announced when selFloor changes or when the environment's CurFloor changes.
 * CmdSetWordFromMessage parses a message, typically pasted from the clipboard through the context
 * menu, to choose the floor and type and to fill textSearch. CmdDoSearch then parses textSearch
 * into grid pairs and raises the event.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Runtime.CompilerServices;
using System.Windows.Controls.Primitives;

using GARROLIN.YousoUI;

namespace Main.Toolbar
{
    /// <summary>
    /// ucSearch.xaml の相互作用ロジック
    /// </summary>
    public partial class ucSearch : UserControl, INotifyPropertyChanged
    {
        /// <summary>
        /// Payload of SearchEvent. Each point pairs a grid from GridX (grid1) with one from GridY
        /// (grid2), in the order the words appeared in the search text.
        /// </summary>
        public class SearchEventArgs : EventArgs
        {
            public IList<(GARROLIN.JDT.GRID grid1, GARROLIN.JDT.GRID grid2)> Points { get; set; } = new List<(GARROLIN.JDT.GRID grid1, GARROLIN.JDT.GRID grid2)>();
            public FloorDef Floor { get; set; }
            public Type yousoType { get; set; }
        }
        /// <summary>
        /// Raised only by CmdDoSearch, and only when at least one grid word was recognised. The
        /// sender is the command object, not this control.
        /// </summary>
        public delegate void SearchEventHandler(object sender, SearchEventArgs e);
        public event SearchEventHandler SearchEvent;

        /// <summary>
        /// Tokens equal to one of these are skipped after the search text is split. Splitting
        /// already cuts at ',', '通' and 'り', so only tokens that stand alone between separators
        /// reach this filter.
        /// </summary>
        static List<string> ignoreWord = new List<string> { "通り", ",", "-", "～" };
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Callers in this class pass property names explicitly, so CallerMemberName is used only
        /// when no name is given.
        /// </summary>
        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Set by Init. Until then, the commands and the floor refresh cannot reach grids, floors
        /// or the environment.
        /// </summary>
        CadYousoDB yousoDB;

        FloorDef selFloor_;

        IEnumerable<FloorDef> lstFloors_;

        public class YousoType
        {
            public string Name { get; set; }
            public Type yousoType { get; set; }
        }
        YousoType selYousoType_;

        /// <summary>
        /// DataContext is set to the control itself so the XAML bindings read the properties below.
        /// The first type is picked while selFloor is still null, so every IsValid check is made
        /// against a null floor.
        /// </summary>
        public ucSearch()
        {
            this.DataContext = this;
            selYousoType = lstYousoTypes.FirstOrDefault();
            InitializeComponent();
        }

        string textMessage_ = "";
        string textSearch_ = "";

        /// <summary>
        /// Stores the database and subscribes to both the database and its cadEnv. Nothing here
        /// unsubscribes.
        /// </summary>
        public void Init(CadYousoDB cadYousoDB)
        {
            yousoDB = cadYousoDB;
            cadYousoDB.PropertyChanged += CadYousoDB_PropertyChanged;
            cadYousoDB.cadEnv.PropertyChanged += CadEnv_PropertyChanged;
        }

        private void CadYousoDB_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // lstFloors is a deferred LINQ query (EnumFloor, then floorID, then ordered by
            // DispSeq), so it is re-evaluated each time it is enumerated. Choosing the first floor
            // also re-announces lstYousoTypes through the selFloor setter.
            if (e.PropertyName == "CadYousoDB")
            {
                lstFloors = yousoDB.EnumFloor(true).Select(a => a.floorID).OrderBy(a => a.DispSeq);
                selFloor = lstFloors.FirstOrDefault();
            }
        }

        private void CadEnv_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // The combo's index is saved before the type list is re-announced and restored
            // afterwards. The control then keeps the same position even though lstYousoTypes hands
            // out new instances. If the list changed, that position may now name a different type.
            if (sender != null && sender is CadOperate.CadEnv && e.PropertyName == "CurFloor")
            {
                int index = CmbYousoType.SelectedIndex;
                OnPropertyChanged("lstYousoTypes");
                CmbYousoType.SelectedIndex = index;
            }
        }

        /// <summary>
        /// A change also re-announces lstYousoTypes, because which types are listed depends on
        /// IsValid for the selected floor.
        /// </summary>
        public FloorDef selFloor
        {
            get
            {
                return selFloor_;
            }
            set
            {
                if (selFloor_ != value)
                {
                    selFloor_ = value;
                    OnPropertyChanged("selFloor");
                    OnPropertyChanged("lstYousoTypes");
                }
            }
        }

        public IEnumerable<FloorDef> lstFloors
        {
            get
            {
                return lstFloors_;
            }
            set
            {
                if (lstFloors_ != value)
                {
                    lstFloors_ = value;
                    OnPropertyChanged("lstFloors");
                }
            }
        }

        /// <summary>
        /// Compared by reference. lstYousoTypes creates new YousoType objects on every read, so an
        /// old selection never equals an item from a fresh list.
        /// </summary>
        public YousoType selYousoType
        {
            get
            {
                return selYousoType_;
            }
            set
            {
                if (selYousoType_ != value)
                {
                    selYousoType_ = value;
                    OnPropertyChanged("selYousoType");
                }
            }
        }

        /// <summary>
        /// Builds a new list on every access. Callers that index into it repeatedly rebuild it each
        /// time.
        /// </summary>
        public List<YousoType> lstYousoTypes { get { return enmYousoTypes().ToList(); } }

        /// <summary>
        /// Yields a type only when its static newItemBase exists and accepts the current floor.
        /// This fixed order sets the combo indices that CmdSetWordFromMessage looks up by name
        /// prefix.
        /// </summary>
        private IEnumerable<YousoType> enmYousoTypes()
        {
            if (CadYousoBUZAIX布基礎.newItemBase != null && CadYousoBUZAIX布基礎.newItemBase.IsValid(selFloor))
            {
                yield return new YousoType { Name = "布基礎", yousoType = typeof(CadYousoBUZAIX布基礎) };
            }
            if (CadYousoBUZAIXべた基礎.newItemBase != null && CadYousoBUZAIXべた基礎.newItemBase.IsValid(selFloor))
            {
                yield return new YousoType { Name = "べた基礎(スラブ)", yousoType = typeof(CadYousoBUZAIXべた基礎) };
            }
            if (CadYousoBUZAIXべた基礎梁.newItemBase != null && CadYousoBUZAIXべた基礎梁.newItemBase.IsValid(selFloor))
            {
                yield return new YousoType { Name = "べた基礎(梁)", yousoType = typeof(CadYousoBUZAIXべた基礎梁) };
            }
            if (CadYousoBUZAIX地中梁短期.newItemBase != null && CadYousoBUZAIX地中梁短期.newItemBase.IsValid(selFloor))
            {
                yield return new YousoType { Name = "地中梁短期", yousoType = typeof(CadYousoBUZAIX地中梁短期) };
            }
            if (CadYousoBUZAIX地中梁長期.newItemBase != null && CadYousoBUZAIX地中梁長期.newItemBase.IsValid(selFloor))
            {
                yield return new YousoType { Name = "地中梁長期", yousoType = typeof(CadYousoBUZAIX地中梁長期) };
            }
            if (CadYousoTSUKA.newItemBase != null && CadYousoTSUKA.newItemBase.IsValid(selFloor))
            {
                yield return new YousoType { Name = "束", yousoType = typeof(CadYousoTSUKA) };
            }
            if (CadYousoHASHIRA.newItemBase != null && CadYousoHASHIRA.newItemBase.IsValid(selFloor))
            {
                yield return new YousoType { Name = "柱", yousoType = typeof(CadYousoHASHIRA) };
            }
            if (CadYousoTAIRYOKU_KABE.newItemBase != null && CadYousoTAIRYOKU_KABE.newItemBase.IsValid(selFloor))
            {
                yield return new YousoType { Name = "耐力壁", yousoType = typeof(CadYousoTAIRYOKU_KABE) };
            }
            if (CadYousoKABE.newItemBase != null && CadYousoKABE.newItemBase.IsValid(selFloor))
            {
                yield return new YousoType { Name = "壁", yousoType = typeof(CadYousoKABE) };
            }
            if (CadYousoHARI.newItemBase != null && CadYousoHARI.newItemBase.IsValid(selFloor))
            {
                yield return new YousoType { Name = "梁", yousoType = typeof(CadYousoHARI) };
            }
            if (CadYousoNEDA_DIRECTION.newItemBase != null && CadYousoNEDA_DIRECTION.newItemBase.IsValid(selFloor))
            {
                yield return new YousoType { Name = "床面", yousoType = typeof(CadYousoNEDA_DIRECTION) };
            }
            if (CadYousoPNEDA.newItemBase != null && CadYousoPNEDA.newItemBase.IsValid(selFloor))
            {
                yield return new YousoType { Name = "屋根面", yousoType = typeof(CadYousoPNEDA) };
            }

            if (CadYousoSHARI.newItemBase != null && CadYousoSHARI.newItemBase.IsValid(selFloor))
            {
                yield return new YousoType { Name = "線荷重", yousoType = typeof(CadYousoSHARI) };
            }
            if (CadYousoGAISYUU.newItemBase != null && CadYousoGAISYUU.newItemBase.IsValid(selFloor))
            {
                yield return new YousoType { Name = "床面外周", yousoType = typeof(CadYousoGAISYUU) };
            }
            if (CadYousoTGAISYUU.newItemBase != null && CadYousoTGAISYUU.newItemBase.IsValid(selFloor))
            {
                yield return new YousoType { Name = "壁量床外周", yousoType = typeof(CadYousoTGAISYUU) };
            }
        }

        /// <summary>
        /// The getter maps null to "", so clearing with null still reads as empty. The setter
        /// refreshes CanExecute for the two commands that depend on the message.
        /// </summary>
        public string textMessage
        {
            get
            {
                return textMessage_ ?? "";
            }
            set
            {
                textMessage_ = value;
                OnPropertyChanged("textMessage");
                CmdSetWordFromMessage.RaiseCanExecuteChanged();
                CmdDoClear.RaiseCanExecuteChanged();
            }

        }
        /// <summary>
        /// Unlike textMessage, the getter returns the stored value as is, including null if a null
        /// was assigned.
        /// </summary>
        public string textSearch
        {
            get
            {
                return textSearch_;
            }
            set
            {
                textSearch_ = value;
                OnPropertyChanged("textSearch");
                CmdDoSearch.RaiseCanExecuteChanged();
            }
        }

        /// <summary>
        /// Enabled only while the message is non-empty. Execute assigns null, which the textMessage
        /// getter turns back into "".
        /// </summary>
        public class CommandDoClear : System.Windows.Input.ICommand
        {
            public ucSearch pThis;
            public event EventHandler CanExecuteChanged;

            public bool CanExecute(object parameter) { return !string.IsNullOrEmpty(pThis.textMessage); }

            public void Execute(object parameter)
            {
                pThis.textMessage = null;
            }
            public void RaiseCanExecuteChanged()
            {
                CanExecuteChanged?.Invoke(this, EventArgs.Empty);
            }
        }
        CommandDoClear CmdDoClear_;
        /// <summary>
        /// Created on first access, with the back-reference assigned before the command is
        /// returned. CanExecute and Execute both dereference pThis.
        /// </summary>
        public CommandDoClear CmdDoClear
        {
            get
            {
                if (CmdDoClear_ == null)
                {
                    CmdDoClear_ = new CommandDoClear();
                    CmdDoClear_.pThis = this;
                }
                return CmdDoClear_;
            }
        }

        /// <summary>
        /// ボタンによってメッセージから文字列をセットする
        /// </summary>
        public class CommandSetWordFromMessage : System.Windows.Input.ICommand
        {
            public ucSearch pThis;
            public event EventHandler CanExecuteChanged;

            public bool CanExecute(object parameter)
            {
                return true;
            }

            /// <summary>
            /// Works in order: find the floor word, find the element keyword, cut the grid text out
            /// of the message, select the floor, possibly promote a wall to a bearing wall, select
            /// the type, then copy the grid text to textSearch. The floor is selected before the
            /// type lookup, so the type list is built for the new floor.
            /// </summary>
            public void Execute(object parameter)
            {
                // Takes the first space-separated token containing "階". FormKC then folds
                // full-width characters, so "２階" becomes "2階".
                string floorWord = pThis.textMessage.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries).ToList().Find(word => word.IndexOf("階") >= 0);
                string newFloorName = floorWord?.Normalize(System.Text.NormalizationForm.FormKC);
                // Also splits at 'を' and 'が', so a keyword joined to a following particle still
                // stands as its own word.
                List<string> words = pThis.textMessage.Split(new char[] { ' ', 'を', 'が' }, StringSplitOptions.RemoveEmptyEntries).ToList();
                string yousoKey = null;
                string newYousoName = null;
                // The left column is searched as a substring of any word; the right column is the
                // prefix of a type name in the combo. The first row that matches wins, so row
                // order decides ties.
                string[][] keyvalySearchesY = new string[][]{
                    new string[]{ "のポリゴン根太","屋根面"},
                    new string[]{ "の区画内","屋根面"},
                    new string[]{ "の根太","床面"},
                    new string[]{ "の束","束"},
                    new string[]{ "の柱","柱"},
                    new string[]{ "の横架材","梁"},
                    new string[]{ "の梁","梁"},
                    new string[]{ "の耐力壁","耐力壁"},
                    new string[]{ "の壁","壁"},
                    new string[]{ "の線荷重","線荷重"},
                    new string[]{ "の土台","梁"},
                    new string[]{ "の地中梁位置に基礎梁","地中梁短期"},
                };
                for (int ii = 0; ii < keyvalySearchesY.Length; ii++)
                {
                    string[] search = keyvalySearchesY[ii];
                    if (words.Any(word => word.IndexOf(search[0]) >= 0))
                    {
                        yousoKey = search[0];
                        newYousoName = search[1];
                        break;
                    }
                }
                // A post (束) is looked up on the roof floor of the named level, e.g. "2階" becomes
                // "2階屋根", unless the floor is "F階" or already contains "屋根". When no floor word
                // was found, the null comparison is false and nothing is appended.
                if (!string.IsNullOrEmpty(newYousoName) && newYousoName == "束")
                {
                    // 床躯体水平構面の1Fの束
                    if (newFloorName != "F階" && newFloorName?.IndexOf("屋根") < 0)
                    {
                        newFloorName += "屋根";
                    }
                }
                // With no floor word, a sill (土台) message falls back to the floor named "F階", and
                // a foundation-beam message falls back to "基礎".
                if (newFloorName == null && yousoKey == "の土台")
                {
                    newFloorName = "F階";
                }
                if (newFloorName == null && yousoKey == "の地中梁位置に基礎梁")
                {
                    newFloorName = "基礎";
                }
                // Example: "2階 X1-Y1 の壁" becomes " X1-Y1 の壁" after the floor word. The key "の壁"
                // sits at index 7, so Substring(0, 6) keeps " X1-Y1", and Trim gives "X1-Y1".
                string gridString;
                {
                    gridString = pThis.textMessage;
                    if (!string.IsNullOrEmpty(floorWord))
                    {
                        // floorWord came from splitting this same text, so IndexOf finds it. The
                        // cut starts right after its first occurrence.
                        gridString = gridString.Substring(gridString.IndexOf(floorWord) + floorWord.Length);
                    }
                    else
                    {
                        // Used only when there is no floor word: text up to the "Error!" marker is
                        // dropped, then text up to the "Warning!" marker.
                        if (gridString.IndexOf("Error!") >= 0)
                        {
                            gridString = gridString.Substring(gridString.IndexOf("Error!") + "Error!".Length);
                        }
                        if (gridString.IndexOf("Warning!") >= 0)
                        {
                            gridString = gridString.Substring(gridString.IndexOf("Warning!") + "Warning!".Length);
                        }
                    }
                    if (!string.IsNullOrEmpty(yousoKey))
                    {
                        int keyIndex = gridString.IndexOf(yousoKey);
                        if (keyIndex >= 0)
                        {
                            // The one character before the key, normally the separating space, is
                            // dropped as well. Math.Max keeps the length at 0 when the key opens
                            // the string, which leaves an empty grid string.
                            gridString = gridString.Substring(0, Math.Max(keyIndex - 1, 0));
                        }
                    }
                    gridString = gridString.Trim();
                }
                // Selects the first floor, in DispSeq order, whose name starts with the derived
                // floor name. If none matches, the current floor stays selected.
                if (!string.IsNullOrEmpty(newFloorName))
                {
                    foreach (var floor in pThis.lstFloors)
                    {
                        if (floor.Name.IndexOf(newFloorName) == 0)
                        {
                            pThis.selFloor = floor;
                            break;
                        }
                    }
                }
                if (!string.IsNullOrEmpty(newYousoName))
                {
                    // A plain "壁" is checked against the bearing walls (CadYousoTAIRYOKU_KABE) on
                    // the selected floor. If any of them matches the parsed grid points, the
                    // bearing-wall type is chosen instead.
                    if (pThis.selFloor != null && newYousoName == "壁" && !string.IsNullOrEmpty(gridString))
                    {
                        List<GARROLIN.JDT.GRID> lstG1 = new List<GARROLIN.JDT.GRID>();
                        List<GARROLIN.JDT.GRID> lstG2 = new List<GARROLIN.JDT.GRID>();
                        // The same tokenising as CmdDoSearch, except that an unknown word ends the
                        // scan silently. The words read before it are still used.
                        foreach (string word in gridString.Split(new char[] { ' ', ',', '通', 'り' }, StringSplitOptions.RemoveEmptyEntries).Where(a => !ignoreWord.Contains(a)))
                        {
                            var gridX = pThis.yousoDB.GridX.FirstOrDefault(a => a.Name == word || a.ProxyName(true) == word);
                            if (gridX != null)
                            {
                                lstG1.Add(gridX);
                            }
                            var gridY = pThis.yousoDB.GridY.FirstOrDefault(a => a.Name == word || a.ProxyName(false) == word);
                            if (gridY != null)
                            {
                                lstG2.Add(gridY);
                            }
                            if (gridX == null && gridY == null)
                                break;
                        }
                        // Pairs the ii-th X grid with the ii-th Y grid and fills a missing side
                        // from the previous pair. Example: X = [X1] and Y = [Y1, Y3] give (X1,Y1)
                        // and (X1,Y3). A side missing in the first pair stays null.
                        int iCountPoint = Math.Max(lstG1.Count, lstG2.Count);
                        if (iCountPoint > 0)
                        {
                            var points = new List<(GARROLIN.JDT.GRID grid1, GARROLIN.JDT.GRID grid2)>();
                            GARROLIN.JDT.GRID preGrid1 = null;
                            GARROLIN.JDT.GRID preGrid2 = null;
                            for (int ii = 0; ii < iCountPoint; ii++)
                            {
                                (GARROLIN.JDT.GRID grid1, GARROLIN.JDT.GRID grid2) grids = (lstG1.Count > ii ? lstG1[ii] : null, lstG2.Count > ii ? lstG2[ii] : null);
                                if (grids.grid1 == null)
                                {
                                    grids = (preGrid1, grids.grid2);
                                }
                                if (grids.grid2 == null)
                                {
                                    grids = (grids.grid1, preGrid2);
                                }
                                points.Add(grids);
                                preGrid1 = grids.grid1;
                                preGrid2 = grids.grid2;
                            }
                            var enmYou = pThis.yousoDB.EnumYouso(pThis.selFloor, typeof(CadYousoTAIRYOKU_KABE));
                            var lstY = enmYou.ToList();
                            var lstY2 = enmYou.Where(a => a.IsMatchGrid(points));
                            var lstY3 = lstY2.ToList();
                            // Only the count of matching bearing walls decides whether the name is
                            // switched.
                            if (lstY3.Count != 0)
                            {
                                // 一致する耐力壁があったので耐力壁にする
                                newYousoName = "耐力壁";
                            }
                        }
                    }
                    // Chooses the first entry whose name starts with the derived name. For
                    // example, "梁" does not match "べた基礎(梁)" because the match must be at position
                    // 0. If nothing matches, the combo selection is left unchanged.
                    for (int ii = 0; ii < pThis.lstYousoTypes.Count; ii++)
                    {
                        if (pThis.lstYousoTypes[ii].Name.IndexOf(newYousoName) == 0)
                        {
                            pThis.CmbYousoType.SelectedIndex = ii;
                            break;
                        }
                    }
                }
                // textSearch is overwritten only when grid text was found, so an empty result
                // keeps the previous search text.
                if (!string.IsNullOrEmpty(gridString))
                {
                    pThis.textSearch = gridString;
                }
            }

            public void RaiseCanExecuteChanged()
            {
                CanExecuteChanged?.Invoke(this, EventArgs.Empty);
            }
        }
        CommandSetWordFromMessage CmdSetWordFromMessage_;
        public CommandSetWordFromMessage CmdSetWordFromMessage
        {
            get
            {
                if (CmdSetWordFromMessage_ == null)
                {
                    CmdSetWordFromMessage_ = new CommandSetWordFromMessage();
                    CmdSetWordFromMessage_.pThis = this;
                }
                return CmdSetWordFromMessage_;
            }
        }

        /// <summary>
        /// テキストから座標入力
        /// </summary>
        public class CommandDoSearch : System.Windows.Input.ICommand
        {
            public ucSearch pThis;
            public event EventHandler CanExecuteChanged;

            public bool CanExecute(object parameter)
            {
                return true;
            }

            /// <summary>
            /// Does nothing unless something subscribes to SearchEvent and a type is selected. The
            /// first word that names neither an X nor a Y grid is reported through
            /// cadEnv.ErrorInfo, and the command returns without raising the event.
            /// </summary>
            public void Execute(object parameter)
            {
                if (pThis.SearchEvent != null && pThis.selYousoType != null)
                {
                    List<GARROLIN.JDT.GRID> lstG1 = new List<GARROLIN.JDT.GRID>();
                    List<GARROLIN.JDT.GRID> lstG2 = new List<GARROLIN.JDT.GRID>();
                    // A word can match a grid in both GridX and GridY, and is then added to both
                    // lists.
                    foreach (string word in pThis.textSearch.Split(new char[] { ' ', ',', '通', 'り' }, StringSplitOptions.RemoveEmptyEntries).Where(a => !ignoreWord.Contains(a)))
                    {
                        var gridX = pThis.yousoDB.GridX.FirstOrDefault(a => a.Name == word || a.ProxyName(true) == word);
                        if (gridX != null)
                        {
                            lstG1.Add(gridX);
                        }
                        var gridY = pThis.yousoDB.GridY.FirstOrDefault(a => a.Name == word || a.ProxyName(false) == word);
                        if (gridY != null)
                        {
                            lstG2.Add(gridY);
                        }
                        if(gridX == null &&gridY == null)
                        {
                            pThis.yousoDB.cadEnv.ErrorInfo = $"グリッド {word} はありません";
                            return;
                        }
                    }
                    // Points are paired as in CmdSetWordFromMessage. Example: if X1 is found only
                    // in GridX, and Y1 and Y3 only in GridY, then "X1 Y1 Y3" yields (X1,Y1) and
                    // (X1,Y3). When no tokens remain after filtering, the count is 0 and no event
                    // is raised.
                    int iCountPoint = Math.Max(lstG1.Count, lstG2.Count);
                    if (iCountPoint > 0) {
                        var e = new SearchEventArgs();
                        // The floor is passed as currently selected and may be null if no floors
                        // have been loaded.
                        e.Floor = pThis.selFloor;
                        e.yousoType = pThis.selYousoType.yousoType;

                        GARROLIN.JDT.GRID preGrid1 = null;
                        GARROLIN.JDT.GRID preGrid2 = null;
                        for (int ii = 0; ii < iCountPoint; ii++)
                        {
                            (GARROLIN.JDT.GRID grid1, GARROLIN.JDT.GRID grid2) grids = (lstG1.Count > ii ? lstG1[ii] : null, lstG2.Count > ii ? lstG2[ii] : null);
                            if (grids.grid1 == null)
                            {
                                grids = (preGrid1, grids.grid2);
                            }
                            if (grids.grid2 == null)
                            {
                                grids = (grids.grid1, preGrid2);
                            }
                            e.Points.Add(grids);
                            preGrid1 = grids.grid1;
                            preGrid2 = grids.grid2;
                        }
                        pThis.SearchEvent(this, e);
                    }
                }
            }

            public void RaiseCanExecuteChanged()
            {
                CanExecuteChanged?.Invoke(this, EventArgs.Empty);
            }
        }
        CommandDoSearch CmdDoSearch_;
        public CommandDoSearch CmdDoSearch
        {
            get
            {
                if (CmdDoSearch_ == null)
                {
                    CmdDoSearch_ = new CommandDoSearch();
                    CmdDoSearch_.pThis = this;
                }
                return CmdDoSearch_;
            }
        }

        /// <summary>
        /// 貼り付けできるようにメニューをポップアップ
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MessageRithtButtonUp(object sender, EventArgs e)
        {
            // Opens the paste menu when the right mouse button is released over the message area.
            PasteMenu.IsOpen = true;
        }

        /// <summary>
        /// 貼り付け
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void PasteMenuPasteClick(object sender, EventArgs e)
        {
            // Assigning the clipboard text goes through the textMessage setter, which also
            // refreshes the enabled state of the clear and set-word commands.
            textMessage = Clipboard.GetText(TextDataFormat.Text);
        }
    }
}
