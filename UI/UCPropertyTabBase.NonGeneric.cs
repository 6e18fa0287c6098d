using System.Windows.Controls;

namespace UI
{
    /// <summary>
    /// プロパティパネルのタブ（UCPropertyTabBase&lt;TYouso, TJDT&gt;）の型を問わない共通部分
    /// 中身（Content）に部材のプロパティグリッドを置く
    /// </summary>
    public class UCPropertyTabBase : UserControl
    {
    }
}
