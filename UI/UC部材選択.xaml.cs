/*
 * The control serves as its own DataContext, so its XAML binds through the cadEnv property.
 * Attatch stores the CadEnv and raises PropertyChanged, and the bindings then read the new
 * environment.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows.Controls;
using CadOperate;
using GARROLIN.YousoUI;

namespace UI
{
    /// <summary>
    /// UC部材選択.xaml の相互作用ロジック
    /// 要素選択パネル: 入力する要素（CadEnv の isSel*）と、要素ごとの表示・選択可否を切り替える
    /// </summary>
    public partial class UC部材選択 : UserControl, INotifyPropertyChanged
    {
        public UC部材選択()
        {
            // The XAML binds through cadEnv, which is null until Attatch.
            this.DataContext = this;
            InitializeComponent();
        }

        public CadEnv cadEnv { get; private set; }

        public void Attatch(CadEnv cadEnv, CadYousoDB cadYousoDB)
        {
            this.cadEnv = cadEnv;
            // cadEnv has a private auto setter with no notification of its own. Without this
            // event, the bindings would keep the null they read at load.
            OnPropertyChanged(nameof(this.cadEnv));
        }

        public event PropertyChangedEventHandler PropertyChanged;
        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
