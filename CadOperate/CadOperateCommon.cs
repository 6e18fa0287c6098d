/*
 * Shared enums and a delegate for CAD operations: ButtonEvent, DragStat and KeyEvent classify the
 * button, drag and key states passed to ICadOperation handlers, and EDimMode holds two dimension
 * modes.
 */
using GARROLIN;
using static GARROLIN.JDT.JDTFile;
using GARROLIN.YousoUI;

namespace CadOperate
{
    /// <summary>
    /// マウスボタンの状態
    /// </summary>
    public enum ButtonEvent
    {
        Down,
        Up,
        Cancel,
        None,
    }

    /// <summary>
    /// Handler signature that carries CadMousePointAdjustArgs with the sender.
    /// </summary>
    public delegate void CadMousePointAdjustEventHndler(object sender, CadMousePointAdjustArgs e);

    /// <summary>
    /// マウスドラッグの状態
    /// </summary>
    public enum DragStat
    {
        DragBegin,
        DragFinish,
        Dragging,
        DragCancel,
    }

    /// <summary>
    /// キー操作の状態
    /// </summary>
    public enum KeyEvent
    {
        OTHER,
        ESC,
        BACK,
        DEL,
    }

    public enum EDimMode
    {
        可変, 固定
    }
}
