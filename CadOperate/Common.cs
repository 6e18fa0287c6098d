/*
 * Static helpers for operations: recording an error message on the environment and reading live
 * modifier-key state.
 */
using System.Media;

namespace CadOperate
{
    public class Common
    {
        //エラーメッセージを設定する処理
        public static bool ErrorInfo(CadEnv cadEnv, string message = null)
        {
            // A null message falls back to a default text; the method always returns true.
            if (message is null) message = "その位置には入力できません";
            cadEnv.ErrorInfo = message;
            return true;
        }

        /// <summary>
        /// Keyboard.IsKeyDown reads the key state at call time, not when the triggering event was
        /// raised, and either the left or right key counts.
        /// </summary>
        public static bool IsAltKeyPress()
        {
            return (System.Windows.Input.Keyboard.IsKeyDown(System.Windows.Input.Key.LeftAlt)
                   || System.Windows.Input.Keyboard.IsKeyDown(System.Windows.Input.Key.RightAlt));
        }
        public static bool IsCtrlKeyPress()
        {
            return (System.Windows.Input.Keyboard.IsKeyDown(System.Windows.Input.Key.LeftCtrl)
                   || System.Windows.Input.Keyboard.IsKeyDown(System.Windows.Input.Key.RightCtrl));
        }
        public static bool IsShiftKeyPress()
        {
            return (System.Windows.Input.Keyboard.IsKeyDown(System.Windows.Input.Key.LeftShift)
                   || System.Windows.Input.Keyboard.IsKeyDown(System.Windows.Input.Key.RightShift));
        }
    }
}
