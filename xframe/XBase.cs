/*
 * Stores drawable objects in a linked list and journals every Add, Rep and Del so that groups of
 * edits can be undone and redone. Callers bracket edits with BeginUndoLog and EndUndoLog; each
 * bracket becomes one XLogHead inside an XLogList. Undo and Redo hand the newest group to
 * XLogList.RollBack, which replays its entries backwards through Del, Rep and Add on the same
 * XDataBase while logging them into the opposite list. A flag switches every operation to a
 * second, independent undo/redo pair, and the log mode decides which list receives entries and
 * whether order numbers are assigned.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace xframe
{
  //############################################################
  //# 設計図封筒 XData

  // DB構成要素
  public class XDataBase : XObject
  {
    /// <summary>
    /// Add appends here, so list order is insertion order; Rep and Del locate entries with
    /// LinkedList.Find, which uses default equality.
    /// </summary>
    public LinkedList<XObject> DB { get; set; } = new LinkedList<XObject>();

    public enum Mode
    {
      LOG_NON = 0,    // ログ取得モードではない
      LOG_NORMAL = 1, // 通常モード
      LOG_UNDO = 2,   // Undo処理モード
      LOG_REDO = 3,   // Redo処理モード
    }

    /// <summary>
    /// Selects the target list for the primary pair: NORMAL and UNDO write to m_logUndo, REDO
    /// writes to m_logRedo, NON records nothing.
    /// </summary>
    private Mode m_nLogMode = Mode.LOG_NON; // Undoログ取得モード
    int m_nObjNo = 0;  // 次に割り当てれる番号
    /// <summary>
    /// Shared counter for add order and for SetHighendOrder; it starts at 1, so the first normal
    /// Add gives the object order 1 and leaves the counter at 2.
    /// </summary>
    int m_nAddOrder = 1; // Addオーダ
    private bool m_bModified = false; //修正の有無

    /// <summary>
    /// Counts downward from 0 for SetLowendOrder, so bottom-placed objects sort below every added
    /// one.
    /// </summary>
    private int m_nDispUnder = 0;   // 下位Dispオーダ

    // Undoログ
    private XLogList m_logUndo = new XLogList();
    private XLogList m_logRedo = new XLogList();

    private Mode m_nLogMode2 = Mode.LOG_NON;
    /// <summary>
    /// When true, Add, Rep, Del, Begin/EndUndoLog, Cancel, Undo, Redo and the count/log getters use
    /// m_logUndo2/m_logRedo2 and m_nLogMode2 instead of the primary pair.
    /// </summary>
    private bool m_bUseLog2 = false;         // Undo/Redoログ２使用フラグ

    // Undoログ２
    private XLogList m_logUndo2 = new XLogList();
    private XLogList m_logRedo2 = new XLogList();

    private bool m_isDoUndo = false; // UndoRedo中はtrueにする

    /// <summary>
    /// Raised once per EndUndoLog and lowered by SetLogCntBySave during an undo replay, so it
    /// tracks net edits since ResetCntBySave.
    /// </summary>
    private int m_iLogCntBySave = 0;

    public XDataBase()
    {
    }
    public override void FigInit()
    {
    }
    public override void FigCopy(XObject pObj)
    {
    }
    public override void AtrInit()
    {
    }
    public override void AtrCopy(XObject pObj)
    {
    }
    public virtual bool IsModified()
    {
      return m_bModified;
    }

    public virtual void SetModifiedFlag(bool bModified = true)
    {
      m_bModified = bModified;
    }

    /// <summary>
    /// Optimizes and validates the object, optionally runs Intelligence with code 0, calls its Add
    /// hook, logs it, then appends it; on any failed check it returns false and DB is untouched.
    /// </summary>
    public virtual bool Add(XObject pObj, bool bInte = true, bool bFuse = true)
    {
      pObj.DoOptimize();

      if (pObj.IsCondition() == false)
      {
        return false;
      }
      if (bInte)
      {
        if (!Intelligence(0, pObj))
        {
          return false;
        }
      }

      pObj.Add(this);

      if(m_bUseLog2)
      {
        switch(m_nLogMode2)
        {
          case Mode.LOG_NORMAL:
            SetModifiedFlag();
            m_logUndo2.Add(XLogData.Operation.ADD, pObj);
            pObj.m_iAddOrder = m_nAddOrder;
            pObj.m_iDispOrder = m_nAddOrder;
            m_nAddOrder++;
            break;

          // During replay the object keeps the add and display orders it already had, so an undone
          // delete restores its original stacking.
          case Mode.LOG_UNDO:
            m_logUndo2.Add(XLogData.Operation.ADD, pObj);
            break;

          case Mode.LOG_REDO:
            m_logRedo2.Add(XLogData.Operation.ADD, pObj);
            break;

          default:
            pObj.m_iAddOrder = m_nAddOrder;
            pObj.m_iDispOrder = m_nAddOrder;
            m_nAddOrder++;
            break;
        }
      }
      else if(m_bUseLog2 == false)
      {
        switch(m_nLogMode)
        {
          case Mode.LOG_NORMAL:
            SetModifiedFlag();
            m_logUndo.Add(XLogData.Operation.ADD, pObj);
            pObj.m_iAddOrder = m_nAddOrder;
            pObj.m_iDispOrder = m_nAddOrder;
            m_nAddOrder++;
            break;
          case Mode.LOG_UNDO:
            m_logUndo.Add(XLogData.Operation.ADD, pObj);
            break;

          case Mode.LOG_REDO:
            m_logRedo.Add(XLogData.Operation.ADD, pObj);
            break;
          default:
            pObj.m_iAddOrder = m_nAddOrder;
            pObj.m_iDispOrder = m_nAddOrder;
            m_nAddOrder++;
            break;
        }
      }

      // Logging happens before the append; in NON mode orders are assigned but nothing is
      // journaled.
      DB.AddLast(pObj);
      return true;

    }

    /// <summary>
    /// pObj is an edited copy whose BaseObject points at the stored object; the stored object is
    /// updated in place rather than swapped, so references to it stay valid.
    /// </summary>
    public virtual bool Rep(XObject pObj, bool bInte = true, bool bFuse = true)
    {
      pObj.DoOptimize();

      if (pObj.IsCondition() == false)
      {
        return false;
      }

      XObject pBase = pObj.BaseObject;
      if (pBase == null)
      {
        return false;
      }

      if (bInte)
      {
        if (!Intelligence(1, pObj))
        {
          return false;
        }
      }

      var node = DB.Find(pBase);
      if (node == null)
      {
        return false;
      }

      pBase.Rep(this);

      // Clone sets the clone's BaseObject to pBase and is taken before Copy, so the log holds the
      // pre-edit state; replaying that clone through Rep restores pBase and logs a fresh clone of
      // the current state into the other list.
      XObject pClone = pBase.Clone();

      if (m_bUseLog2)
      {
        switch (m_nLogMode2)
        {
          case Mode.LOG_NORMAL:
            SetModifiedFlag();
            m_logUndo2.Add(XLogData.Operation.REP, pClone);
            break;
          case Mode.LOG_UNDO:
            m_logUndo2.Add(XLogData.Operation.REP, pClone);
            break;

          case Mode.LOG_REDO:
            m_logRedo2.Add(XLogData.Operation.REP, pClone);
            break;
          default:
            break;
        }
      }
      else if (m_bUseLog2 == false)
      {
        switch (m_nLogMode)
        {
          case Mode.LOG_NORMAL:
            SetModifiedFlag();
            m_logUndo.Add(XLogData.Operation.REP, pClone);
            break;

          case Mode.LOG_UNDO:
            m_logUndo.Add(XLogData.Operation.REP, pClone);
            break;

          case Mode.LOG_REDO:
            m_logRedo.Add(XLogData.Operation.REP, pClone);
            break;

          default:
            break;
        }
      }
      
      // Copy also takes pObj's display order, overwriting pBase's.
      pBase.Copy(pObj);
      return true;
    }
    /// <summary>
    /// Logs the same instance it removes, so rolling back a DEL re-adds that exact object; returns
    /// false when the object is not in DB.
    /// </summary>
    public virtual bool Del(XObject pObj, bool bFuse = true)
    {
      var node = DB.Find(pObj);
      if (node == null)
      {
        return false;
      }

      pObj.Del(this);

      if(m_bUseLog2)
      {
        switch (m_nLogMode2)
        {
          case Mode.LOG_NORMAL:
            SetModifiedFlag();
            m_logUndo2.Add(XLogData.Operation.DEL, pObj);
            break;
          case Mode.LOG_UNDO:
            m_logUndo2.Add(XLogData.Operation.DEL, pObj);
            break;
          case Mode.LOG_REDO:
            m_logRedo2.Add(XLogData.Operation.DEL, pObj);
            break;
          default:
            break;
        }
      }
      else if(m_bUseLog2 == false)
      {
        switch (m_nLogMode)
        {
          case Mode.LOG_NORMAL:
            SetModifiedFlag();
            m_logUndo.Add(XLogData.Operation.DEL, pObj);
            break;
          case Mode.LOG_UNDO:
            m_logUndo.Add(XLogData.Operation.DEL, pObj);
            break;
          case Mode.LOG_REDO:
            m_logRedo.Add(XLogData.Operation.DEL, pObj);
            break;
          default:
            break;
        }  
      }

      DB.Remove(node);

      return true;
    }
    /// <summary>
    /// Example: with the counter at 5, the object gets display order 5 and the next Add gets 6,
    /// placing it above every object so far.
    /// </summary>
    public void SetHighendOrder(XObject pObj)
    {
      pObj.m_iDispOrder = m_nAddOrder;
      m_nAddOrder++;
    }

    public void SetLowendOrder(XObject pObj)
    {
      // First call gives 0, the next -1, then -2, each new object below the previous one.
      pObj.m_iDispOrder = m_nDispUnder;
      m_nDispUnder--;
    }

    public bool IsObject(XObject _pObj)
    {
      return DB.Contains(_pObj);
    }

    /// <summary>
    /// Resets counters, modes and flags only; DB contents and all four logs survive, which Release
    /// clears instead.
    /// </summary>
    public override void Init()
    {
      m_nLogMode = Mode.LOG_NON;
      m_nObjNo = 0;
      m_nAddOrder = 1;
      m_bModified = false;
      m_nDispUnder = 0;
      m_nLogMode2 = Mode.LOG_NON;
      m_bUseLog2 = false;
      m_isDoUndo = false;
      m_iLogCntBySave = 0;
    }

    public virtual void Update()
    {

    }

    //データベース解放
    public virtual void Release()
    {
      // Empties the store and every log list, including redo history.
      DB.Clear();
      m_logUndo.Release();
      m_logRedo.Release();
      m_logUndo2.Release();
      m_logRedo2.Release();

    }

    //データベース登録時の整理
    public virtual bool Intelligence(int iOpe, XObject pObj)
    {
      // Add and Rep called with bInte true fail with this base version, so a subclass must
      // override it to accept objects.
      return false;
    }
    // ログ取得始め
    public virtual bool BeginUndoLog(string strComment = "", Mode nLogMode = Mode.LOG_NORMAL)
    {

      // Undo/Redoログ２を使用
      if (m_bUseLog2)
      {
        // A NORMAL group cannot start while any mode is active, so nested brackets are refused;
        // UNDO and REDO requests from RollBack pass this check.
        if (m_nLogMode2 != Mode.LOG_NON && nLogMode == Mode.LOG_NORMAL)
        {
          return false;
        }

        switch (nLogMode)
        {
          case Mode.LOG_NORMAL:
            m_logUndo2.Begin(strComment);
            break;

          case Mode.LOG_UNDO:
            m_logUndo2.Begin(strComment);
            break;

          case Mode.LOG_REDO:
            m_logRedo2.Begin(strComment);
            break;
        }
        // The mode stays set until EndUndoLog or Cancel returns it to NON.
        m_nLogMode2 = nLogMode;
      }
      else
      {
        // Undoログ取得中なら、更に継続
        if (m_nLogMode != Mode.LOG_NON && nLogMode == Mode.LOG_NORMAL)
        {
          return false;
        }

        switch (nLogMode)
        {
          case Mode.LOG_NORMAL:
            m_logUndo.Begin(strComment);
            break;

          case Mode.LOG_UNDO:
            m_logUndo.Begin(strComment);
            break;

          case Mode.LOG_REDO:
            m_logRedo.Begin(strComment);
            break;
        }
        m_nLogMode = nLogMode;
      }
      return true;
    }
    // ログにテール部を付加
    private bool AddUndoLog()
    {
      // Switches to NORMAL and removes the most recently completed undo group; Enumerable.Last
      // throws InvalidOperationException when the list is empty.
      m_nLogMode = Mode.LOG_NORMAL;
      m_logUndo.AddTail();
      return true;
    }

    // ログ取得終わり
    public virtual bool EndUndoLog()
    {
      // Incremented before the mode switch on every call, including calls with no open group.
      m_iLogCntBySave++;

      // Undo/Redoログ２を使用
      if (m_bUseLog2)
      {
        switch (m_nLogMode2)
        {
          // A new user edit ends its group and discards redo history, since those redo entries no
          // longer follow from the current state.
          case Mode.LOG_NORMAL:
            m_logUndo2.End();
            m_logRedo2.Release();
            break;

          // Closing a group produced by Redo keeps the remaining redo history.
          case Mode.LOG_UNDO:
            m_logUndo2.End();
            break;

          case Mode.LOG_REDO:
            m_logRedo2.End();
            break;

          // With no mode set, End only registers a group if Begin was called on this list; redo
          // history is still discarded.
          default:
            m_logUndo2.End();
            m_logRedo2.Release();
            break;
        }

        // Subclass hook runs after each closed group, before the mode is cleared.
        Update();
        m_nLogMode2 = Mode.LOG_NON;
      }
      else
      {
        switch (m_nLogMode)
        {
          case Mode.LOG_NORMAL:
            m_logUndo.End();
            m_logRedo.Release();
            break;

          case Mode.LOG_UNDO:
            m_logUndo.End();
            break;

          case Mode.LOG_REDO:
            m_logRedo.End();
            break;

          default:
            m_logUndo.End();
            m_logRedo.Release();
            break;
        }
  
        Update();
        m_nLogMode = Mode.LOG_NON;
      }

      return true;
    }
    public virtual bool Cancel()
    {
      // Undo/Redoログ２を使用
      if (m_bUseLog2)
      {
        // Only an open NORMAL group is cancelled: it is closed, rolled back at once, and the redo
        // group that rollback produced is dropped, leaving neither list changed.
        if (m_nLogMode2 == Mode.LOG_NORMAL)
        {
          m_logUndo2.End();
          // これまでに保存したUndo2ログを復帰
          m_logUndo2.RollBack(this, Mode.LOG_REDO);
          m_logRedo2.Release();
        }
        m_nLogMode2 = Mode.LOG_NON;
      }
      else
      {

        if (m_nLogMode == Mode.LOG_NORMAL)
        {
          m_logUndo.End();
          // これまでに保存したUndoログを復帰
          m_logUndo.RollBack(this, Mode.LOG_REDO);
          m_logRedo.Release();
        }
        m_nLogMode = Mode.LOG_NON;
      }

      return true;
    }


    // Undo/Redoログ２の使用（true:使用、false:未使用）
    public void UseUndoRedoLog2(bool bUse)
    {
      // Enabling always starts the second pair empty; disabling leaves its contents and returns
      // control to the primary pair.
      m_bUseLog2 = bUse;
      if (m_bUseLog2)
      {
        ClearUndoRedoLog2();
      }
    }
    // Undo/Redoログ２のクリア
    public void ClearUndoRedoLog2()
    {
      m_logUndo2.Release();
      m_logRedo2.Release();
    }

    // Undo/Redoログのクリア
    public void ClearUndoRedoLog()
    {
      m_logUndo.Release();
      m_logRedo.Release();
    }

    // Undoできるログの個数を取得
    public int GetUndoCount()
    {
      // Counts groups, not individual operations.
      if (m_bUseLog2)
      {
        return m_logUndo2.GetLogCount();
      }
      else
      {

        return m_logUndo.GetLogCount();
      }
    }
    // Redoできるログの個数を取得
    public int GetRedoCount()
    {
      if (m_bUseLog2)
      {
        return m_logRedo2.GetLogCount();
      }
      else
      {

        return m_logRedo.GetLogCount();
      }
    }

    // Undo操作
    public bool Undo(int nUndo = 1)
    {
      // Always returns true; once the list is empty RollBack returns false and the remaining
      // iterations do nothing.
      if (m_bUseLog2)
      {
        for (int i = 0; i < nUndo; i++)
        {
          m_logUndo2.RollBack(this, Mode.LOG_REDO);
        }
        return true;
      }
      else
      {
        for (int i = 0; i < nUndo; i++)
        {
          m_logUndo.RollBack(this, Mode.LOG_REDO);
        }
        return true;
      }
    }

    // Redo操作
    public bool Redo(int nRedo = 1)
    {
      if (m_bUseLog2)
      {
        // Replays redo groups with mode UNDO, so each replayed group lands back on the undo list
        // without clearing redo history.
        for (uint i = 0; i < nRedo; i++)
        {
          m_logRedo2.RollBack(this, Mode.LOG_UNDO);
        }
        return true;
      }
      else
      {
        for (uint i = 0; i < nRedo; i++)
        {
          m_logRedo.RollBack(this, Mode.LOG_UNDO);
        }
        return true;
      }
    }


    // Undoログを取得
    public List<XLogData> GetUndoLog()
    {
      if (m_bUseLog2)
      {
        // Flattened newest group first and newest entry first within each group; null when no
        // group is stored.
        return m_logUndo2.GetLog(this);
      }
      else
      {
        return m_logUndo.GetLog(this);
      }
    }


    // Redoログを取得
    public List<XLogData> GetRedoLog()
    {
      if (m_bUseLog2)
      {
        return m_logRedo2.GetLog(this);
      }
      else
      {
        return m_logRedo.GetLog(this);
      }
    }

    // これまでのUndoログ個数を取得
    public int GetLogCntBySave()
    {
      return m_iLogCntBySave;
    }

    // これまでのUndoログ個数をクリア
    public void ResetCntBySave()
    {
      m_iLogCntBySave = 0;
    }

    // Undoログ個数に-2
    public void SetLogCntBySave()
    {
      // Runs inside an undo replay before EndUndoLog adds 1, giving a net -1; example: after 3
      // edits the count is 3, one Undo makes it 3-2+1 = 2, and one Redo (mode UNDO) makes it 3.
      // Only the primary mode is checked.
      if (m_nLogMode == Mode.LOG_REDO)
      {
        m_iLogCntBySave -= 2;
      }
    }

    public bool IsDoUndo()
    {
      return m_isDoUndo;
    }
    public void SetIsUndo(bool bValue)
    {
      m_isDoUndo = bValue;
    }

    // Undoログのコメントを取得
    public string GetUndoComment(int iSeq = 0)
    {
      // Reads the primary list even when m_bUseLog2 is set; iSeq 0 is the newest group.
      return m_logUndo.GetLogComment(iSeq);
    }
    // Redoログのコメントを取得
    public string GetRedoComment(int iSeq = 0)
    {
      return m_logRedo.GetLogComment(iSeq);
    }
  }

  // Undo/Redoログクラス

  //ログデータ
  public class XLogData 
  {
    // 操作内容
    public enum Operation
    {
      NON = 0, // ログ未設定
      ADD = 1, // 追加
      REP = 2, // 置換
      DEL = 3  // 削除
    }
    public Operation m_iOpe;   // 操作種類
    /// <summary>
    /// For ADD and DEL this is the stored object itself; for REP it is a pre-edit clone whose
    /// BaseObject is the stored object.
    /// </summary>
    public XObject m_pObj;  // 操作オブジェクト
    public XLogData(Operation iOpe = Operation.NON, XObject pObj = null)
    {
      m_iOpe = iOpe;
      m_pObj = pObj;
    }
    ~XLogData()
    {
    }
  }

  //operation開始から終了までを格納する
  class XLogHead
  {
    public string m_strComment;  // 操作名
    /// <summary>
    /// Entries are kept in execution order; RollBack walks them backwards.
    /// </summary>
    public List<XLogData> m_logDatas;
    public XLogHead(string strComment="")
    {
      m_strComment = strComment;
      m_logDatas = new List<XLogData>();
    }
    public void AddLogData(XLogData logData)
    {
      m_logDatas.Add(logData);
    }
    public int Num
    {
      get
      {
        return m_logDatas.Count;
      }
    }
  }

  class XLogList
  {
    /// <summary>
    /// 100 is only the initial capacity; the list grows without limit.
    /// </summary>
    private List<XLogHead> m_xLogHead = new List<XLogHead>(100);
    public XLogList()
    {
    }
    private XLogHead m_currentHead;

    // ログ始め
    public bool Begin(string strComment)
    {
      // Starts a new open group; a group that was begun but not ended is replaced and lost.
      m_currentHead = new XLogHead(strComment);
      return true;
    }
    // ログデータ登録
    public bool Add(XLogData.Operation nOpe, XObject pObj)
    {
      // Without an open group the entry is dropped and false is returned.
      if (m_currentHead != null)
      {
        m_currentHead.AddLogData(new XLogData(nOpe, pObj));
        // Removed and replaced objects may sit in the log a long time, so their caches are freed;
        // added objects stay live in DB.
        if (nOpe != XLogData.Operation.ADD) // 削除、置換操作ならキャッシュ解放
        {
          pObj.FreeCache();
        }
        return true;
      }
      return false;
    }

    // ログ終り
    public bool End()
    {
      //登録
      if (m_currentHead != null)
      {
        // Registers the group even if it has no entries, so an empty bracket still counts as one
        // undo step.
        m_xLogHead.Add(m_currentHead);
        m_currentHead = null;
      }

      return true;
    }

    // 直前の操作ログにテールを付加
    public bool AddTail()
    {
      // Removes the last completed group (not an open one) and returns false.
      m_xLogHead.Remove(m_xLogHead.Last());
      return false;
    }

    // 解放
    public void Release()
    {
      m_xLogHead.Clear();
    }

    // 操作の記録から取り消し
    public bool RollBack(XDataBase pDB, XDataBase.Mode nLogMode)
    {
      //ロールバック履歴が一つもない場合
      if (m_xLogHead.Count < 1)
      {
        // Returns false without touching the database or the mode.
        return false;
      }

      // ログ取得開始
      pDB.BeginUndoLog(m_xLogHead[m_xLogHead.Count - 1].m_strComment, nLogMode);

      // 処理対象の操作の全ログを巡回
      List<XLogData> logDatas = m_xLogHead[m_xLogHead.Count - 1].m_logDatas;

      // Replays in reverse so later operations are undone first; example: a group [ADD a, REP a]
      // becomes Rep with a's clone, then Del a.
      for (int i = logDatas.Count - 1; i >= 0; i--)
      {
        XLogData logData = logDatas[i];
        XLogData.Operation nOpe = logData.m_iOpe;
        XObject pObj = logData.m_pObj;

        // 有効な領域ならば
        if (pObj != null)
        {
          // 設計図を参照しているオブジェクトを一時的に参照する
          pObj.RefShgInf();
          switch(nOpe)
          {
            case XLogData.Operation.ADD:
                // Intelligence is skipped during replay, but Add and Rep still require IsCondition
                // to be true.
                pDB.Del(pObj, false);
              break;
            case XLogData.Operation.REP:
              pDB.Rep(pObj, false, false);
              break;
            case XLogData.Operation.DEL:
              pDB.Add(pObj, false, false);
              break;
            default:
              break;
          }
        }
        // 次のログへ
      }

      // 使用したログリストを削除
      m_xLogHead.RemoveAt(m_xLogHead.Count-1);
      // Undoログを記録した個数を1つ戻す
      pDB.SetLogCntBySave();
      // ログ取得終わり
      pDB.EndUndoLog();
      return true;
    }

    // ログ情報の取得（圏を取らず下から上に向かい操作回数を返す×古いものから操作する場合は逆）
    public List<XLogData> GetLog(XDataBase pDB)
    {
      // ログの個数を取得
      int logHeadCnt = m_xLogHead.Count;
      // An empty list gives null, not an empty list, so callers must check for null.
      if (logHeadCnt < 1) // ログが記録されていないならば、
      {
        return null;
      }

      List<XLogData> logDatas = new List<XLogData>();

      // ログが記録されているならば、全てのログを巡回
      for (int i = logHeadCnt - 1; i >= 0; i--)
      {
        List<XLogData> tmpLogDatas = m_xLogHead[i].m_logDatas;

        for (int j = tmpLogDatas.Count - 1; j >= 0; j--)
        {// オブジェクトをログリストに登録
          logDatas.Add(tmpLogDatas[j]);
        }
      }

      return logDatas;
    }
    // ログの個数を取得
    public int GetLogCount()
    {
      return m_xLogHead.Count;
    }

    // ログのコメントを取得(編集履歴から下のリストからの表示)
    public string GetLogComment(int iSeq)
    {
      // 引数が作成済個数以下ならば
      if (iSeq >= GetLogCount())
      {
        return "";
      }
      // Example: with 3 groups, iSeq 0 reads index 2 (newest) and iSeq 2 reads index 0; iSeq 3 or
      // more returns an empty string.
      return m_xLogHead[GetLogCount() - iSeq - 1].m_strComment;
    }

    // オブジェクト参照チェック
    public bool IsObject(XObject pObj)
    {
      // ログの個数分、ログ情報を巡回
      for (int i = 0; i < m_xLogHead.Count; i++)
      {
        // ログ情報内のオブジェクトを巡回
        List<XLogData> tmpLogDatas = m_xLogHead[i].m_logDatas;

        // Compares by reference, so a clone with equal contents does not match.
        for (int j = 0; j < tmpLogDatas.Count; j++)
        {
          // 巡回オブジェクトが参照するオブジェクトが一致するならば
          if (pObj == tmpLogDatas[j].m_pObj)
          {
            // 一致したとして終了
            return true;
          }
        }
        // 次のログ情報へ
      }
      return false;
    }
  }

  /// <summary>
  /// Base for every stored object; subclasses supply figure and attribute initialization and
  /// copying, and override the hooks that XDataBase calls around Add, Rep and Del.
  /// </summary>
  [System.Serializable]
  public abstract class XObject : System.ICloneable
  {
    public XObject m_pBaseObject;
    protected internal int m_iAddOrder;
    protected internal int m_iDispOrder;
    private XPickBox m_pPickBox;
    public bool IsHover { get; set; }

    public abstract void FigInit();
    public abstract void FigCopy(XObject pObj);
    public abstract void AtrInit();
    public abstract void AtrCopy(XObject pObj);
    public virtual bool IsObjBase()
    {
      return false;
    }
    /// <summary>
    /// Set on Rep inputs and on clones from Clone; Rep uses it to find the object to update in DB.
    /// </summary>
    public XObject BaseObject { get => m_pBaseObject; set => m_pBaseObject = value; }
    public int IAddOrder { get => m_iAddOrder;}
    public int IDispOrder { get => m_iDispOrder;}
    public virtual void RefShgInf()
    {
    }
    public virtual void Init()
    {
      FigInit();
      AtrInit();
    }
    public virtual void Copy(XObject pObj)
    {
      // Copies display order but not add order, so an edit keeps the object's original add
      // position.
      m_iDispOrder = pObj.m_iDispOrder;
      FigCopy(pObj);
      AtrCopy(pObj);
    }

    /// <summary>
    /// Unlike Clone, this leaves BaseObject as copied from the source.
    /// </summary>
    object ICloneable.Clone()
    {
      return (XObject)CloneObject(true);
    }

    public virtual XObject Clone()
    {
      var pObj = (XObject)CloneObject(true);
      pObj.BaseObject = this;
      return pObj;
    }

    public virtual XObject CloneObject(bool deep)
    {
      // Shallow copy: reference fields, including the pick box, are shared with the source; the
      // deep argument is ignored here.
      return (XObject)this.MemberwiseClone();
    }

    public virtual bool IsCondition()
    {
      // Returns false, so Add and Rep reject base instances until a subclass overrides this.
      return false;
    }
    public virtual void DoOptimize()
    {
    }
    public virtual void Add(XDataBase db)
    {
    }
    public virtual void Rep(XDataBase db)
    {
    }
    public virtual void Del(XDataBase db)
    {
    }
    public virtual void FreeCache()
    {
    }
    public void InitPickBox()
    {
      // Creates the box only once; later calls keep the existing one and its lists.
      if (m_pPickBox == null)
      {
        m_pPickBox = new XPickBox();
      }
    }
    public XPickBox GetPickBox()
    {
      return m_pPickBox;
    }
    public void FreePickBox()
    {
      if (m_pPickBox != null)
      {
        m_pPickBox = null;
      }
    }
  }
  /// <summary>
  /// Holds pick state as three counters with matching integer lists, each list starting with
  /// capacity 10.
  /// </summary>
  public class XPickBox
  {
    public int m_nHandle = 0;
    public int m_nSide = 0;
    public int m_nBody = 0;
    public bool m_bInit = true;
    public List<int> m_Handle;
    public List<int> m_Body;
    public List<int> m_Side;

    public XPickBox()
    {
      m_Handle = new List<int>(10);
      m_Side = new List<int>(10);
      m_Body = new List<int>(10);
    }
  }
}
