/*
 * Forwards each property-change notification from the element database to this window's own
 * listeners and reacts to two names. On "UndoRedo" it re-evaluates the undo command; on
 * "GridModifid" it rebuilds the drawing area's grid lines, redraws every element and posts a
 * completion message.
 */
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Net.NetworkInformation;
using GARROLIN.JDT;
using GARROLIN.YousoUI;
using CadOperate;
using WallamountCalc;
using CadDrawControl;
using static Main.MainWindow;
using YC = GARROLIN.YousoUI.Common;
using CadDrawControl3D;

namespace Main
{
    /// <summary>
    /// MainWindow.xaml の相互作用ロジック
    /// </summary>
    public partial class MainWindow : Window, INotifyPropertyChanged,ICadOperation
    {
        private void CadYousoDB_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            OnPropertyChanged(e.PropertyName);
            if (e.PropertyName == "UndoRedo")
            {
                CmdUndo.RaiseCanExecuteChanged();
                OnPropertyChanged(nameof(CmdUndo));
            }
            if (e.PropertyName == "GridModifid")
            {
                // Drawing stays suspended until the grid and all elements are rebuilt.
                cadEnv.SuspendDraw();
                cadEnv.LastAddYouso = null;
                // A dimMode of 0 takes world positions and any other value takes display
                // positions, each paired with its grid name.
                var modx = cadYousoDB.GridX.Select(a => 
                    ((float)((cadEnv.dimMode == 0) ? a.posWorld : a.posDisp), a.Name)).ToList();
                var mody = cadYousoDB.GridY.Select(a => 
                    ((float)((cadEnv.dimMode == 0) ? a.posWorld : a.posDisp), a.Name)).ToList();
                contrl.SetAreadGrid(this,0xff404040, modx, mody);
                cadYousoDB.RemakeAllDraw();
                cadEnv.ResumeDraw();
                ToMainPostMsg("GridModifyDone", WParam(21u));
            }
		}
    }
}
