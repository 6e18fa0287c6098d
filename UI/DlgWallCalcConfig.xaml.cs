/*
 * Edits the wall-quantity calculation settings of the JDT TGAISYUU section. The constructor copies
 * each section value into the window property of the same name, and the window then shows itself
 * in propGrid, where the Category and DisplayName attributes group and label the rows.
 * Button_Click copies the values back, marks the database modified and closes with DialogResult
 * true. Closing any other way leaves the section untouched, because edits only ever change the
 * window's own properties.
 */
using CadOperate;
using GARROLIN.YousoUI;
using System.ComponentModel;
using System.Windows;

namespace UI
{
    /// <summary>
    /// 壁量設定：壁量計算の条件（JDT の TGAISYUU セクション：地震力使用壁量係数、重心算定用重み付け係数、
    /// 直下率の閾値、計算モードなど）を編集する。OK で jdtData.arTGAISYUU に書き戻す
    /// </summary>
    public partial class DlgWallCalcConfig : Window
    {
        /// <summary>
        /// Kept so that Button_Click writes back to the same database the values were read from.
        /// </summary>
        private readonly CadYousoDB cadYousoDB;

        [Category("計算"), DisplayName("計算モード")]
        public int 計算モード { get; set; }
        [Category("計算"), DisplayName("風圧力に対する所要壁量"), Description("-1:未設定")]
        public int 風圧力に対する所要壁量 { get; set; }
        [Category("計算"), DisplayName("地盤種別"), Description("-1:未設定")]
        public int 地盤種別 { get; set; }
        [Category("計算"), DisplayName("2階耐力壁に取りつく柱の下に柱がない場合")]
        public int _2階耐力壁に取りつく柱の下に柱がない場合 { get; set; }

        [Category("地震力使用壁量係数"), DisplayName("平屋")]
        public double 平屋地震力使用壁量係数 { get; set; }
        [Category("地震力使用壁量係数"), DisplayName("1階")]
        public double _1階地震力使用壁量係数 { get; set; }
        [Category("地震力使用壁量係数"), DisplayName("2階")]
        public double _2階地震力使用壁量係数 { get; set; }

        [Category("重心算定用重み付け係数"), DisplayName("平屋")]
        public double 平屋重心算定用重み付け係数 { get; set; }
        [Category("重心算定用重み付け係数"), DisplayName("1階")]
        public double _1階重心算定用重み付け係数 { get; set; }
        [Category("重心算定用重み付け係数"), DisplayName("2階")]
        public double _2階重心算定用重み付け係数 { get; set; }

        [Category("直下率閾値(%)"), DisplayName("柱")]
        public int 柱直下率閾値 { get; set; }
        [Category("直下率閾値(%)"), DisplayName("壁")]
        public int 壁直下率閾値 { get; set; }
        [Category("直下率閾値(%)"), DisplayName("耐力壁")]
        public int 耐力壁直下率閾値 { get; set; }

        public DlgWallCalcConfig(CadEnv cadEnv, CadYousoDB cadYousoDB)
        {
            this.cadYousoDB = cadYousoDB;

            // When jdtData or its section is null, every property keeps its default of 0, and
            // Button_Click then writes nothing back.
            var sec = cadYousoDB.jdtData?.arTGAISYUU;
            if (sec != null)
            {
                計算モード = sec.計算モード;
                風圧力に対する所要壁量 = sec.風圧力に対する所要壁量;
                地盤種別 = sec.地盤種別;
                _2階耐力壁に取りつく柱の下に柱がない場合 = sec._2階耐力壁に取りつく柱の下に柱がない場合;
                平屋地震力使用壁量係数 = sec.平屋地震力使用壁量係数;
                _1階地震力使用壁量係数 = sec._1階地震力使用壁量係数;
                _2階地震力使用壁量係数 = sec._2階地震力使用壁量係数;
                平屋重心算定用重み付け係数 = sec.平屋重心算定用重み付け係数;
                _1階重心算定用重み付け係数 = sec._1階重心算定用重み付け係数;
                _2階重心算定用重み付け係数 = sec._2階重心算定用重み付け係数;
                柱直下率閾値 = sec.柱直下率閾値;
                壁直下率閾値 = sec.壁直下率閾値;
                耐力壁直下率閾値 = sec.耐力壁直下率閾値;
            }

            InitializeComponent();
            // The properties have no change notification, so they are filled before the grid is
            // pointed at this window; the grid therefore reads the loaded values when it builds
            // its rows.
            propGrid.SelectedObject = this;
        }

        /// <summary>
        /// OK handler. The dialog closes with DialogResult true even when there is no section to
        /// write to.
        /// </summary>
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            var sec = cadYousoDB.jdtData?.arTGAISYUU;
            if (sec != null)
            {
                sec.計算モード = 計算モード;
                sec.風圧力に対する所要壁量 = 風圧力に対する所要壁量;
                sec.地盤種別 = 地盤種別;
                sec._2階耐力壁に取りつく柱の下に柱がない場合 = _2階耐力壁に取りつく柱の下に柱がない場合;
                sec.平屋地震力使用壁量係数 = 平屋地震力使用壁量係数;
                sec._1階地震力使用壁量係数 = _1階地震力使用壁量係数;
                sec._2階地震力使用壁量係数 = _2階地震力使用壁量係数;
                sec.平屋重心算定用重み付け係数 = 平屋重心算定用重み付け係数;
                sec._1階重心算定用重み付け係数 = _1階重心算定用重み付け係数;
                sec._2階重心算定用重み付け係数 = _2階重心算定用重み付け係数;
                sec.柱直下率閾値 = 柱直下率閾値;
                sec.壁直下率閾値 = 壁直下率閾値;
                sec.耐力壁直下率閾値 = 耐力壁直下率閾値;
                // 要素以外の JDT の変更も保存の対象にする（グリッド名変更などと同じ）
                cadYousoDB.IsModified = true;
            }
            DialogResult = true;
        }
    }
}
