/*
 * Shows a PNG chosen by name. Setting Popup図Png finds the file and loads it into img図; when no
 * file is found it clears the image and shows the name in txt図 instead.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Media.Imaging;

namespace UI
{
    /// <summary>
    /// プロパティグリッドの「図面表示」で開く図（png）の表示ウィンドウ
    /// 図はプログラムのフォルダからの相対パス（または絶対パス）で指定する
    /// </summary>
    public partial class DlgPopup図 : Window
    {
        public DlgPopup図()
        {
            InitializeComponent();
        }

        private string Popup図Png_ = "";
        public string Popup図Png
        {
            get => Popup図Png_;
            set
            {
                Popup図Png_ = value ?? "";
                // A relative name is joined to the application base folder, e.g. "fig\a.png"
                // becomes <base>\fig\a.png. A rooted path is used as is. An empty name resolves to
                // the base folder itself, which File.Exists rejects, so the empty text is shown.
                var path = Path.IsPathRooted(Popup図Png_) ? Popup図Png_ : Path.Combine(AppDomain.CurrentDomain.BaseDirectory, Popup図Png_);
                if (File.Exists(path))
                {
                    var bmp = new BitmapImage();
                    bmp.BeginInit();
                    // OnLoad reads the whole file during EndInit, so the file is not kept open
                    // afterwards.
                    bmp.CacheOption = BitmapCacheOption.OnLoad;
                    bmp.UriSource = new Uri(path);
                    bmp.EndInit();
                    img図.Source = bmp;
                    txt図.Text = "";
                }
                else
                {
                    // 図が無い時はその名前を出す
                    img図.Source = null;
                    txt図.Text = Popup図Png_;
                }
            }
        }
    }
}
