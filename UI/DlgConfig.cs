/*
 * Lets the user view and change drawing colors and CAD behaviour settings in a WPF dialog, then
 * applies them to the running CAD environment. The constructor copies the current values into
 * plain properties from three places: the CadEnv brushes, the packed ARGB colors in Common, and
 * the application settings. It then shows this same object in three property grids. Button_Click
 * clamps the sizes, writes every value back to its source, saves through cadEnv and redraws. The
 * reset button reloads only the dialog's properties from the settings' default values, using
 * reflection and TypeConverter, and raises PropertyChanged so the grids refresh.
 */
namespace UI;

using CadOperate;
using GARROLIN.YousoUI;
using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Configuration;
using System.Media;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Windows.Media;
using Xceed.Wpf.Toolkit;
using Xceed.Wpf.Toolkit.PropertyGrid;
using Convert = System.Convert;

public partial class DlgConfig : Window, INotifyPropertyChanged
{
    // Common here is GARROLIN.YousoUI.Common; namespace UI's own Common class would hide (and
    // conflict with, CS0576) a using alias of that name.
    private class Common : GARROLIN.YousoUI.Common { }

    /// <summary>
    /// Source of the brush colors, the text size and the scroll settings, and the target they are
    /// written back to when the user confirms.
    /// </summary>
    private CadEnv cadEnv;
    /// <summary>
    /// Used only by Button_Click, which asks it to rebuild every drawing after the new colors are
    /// applied.
    /// </summary>
    private CadYousoDB cadYousoDB;

    /// <summary>
    /// Editable copies of the colors shown in the grids. These are plain auto-properties that raise
    /// no PropertyChanged, so a value set in code shows only if it is set before binding or is
    /// followed by OnPropertyChanged.
    /// </summary>
    public Color ColPNEDA { get; set; }
    public Color Col柱 { get; set; }
    public Color Col束 { get; set; }
    public Color Col耐力壁 { get; set; }
    public Color Col壁 { get; set; }
    public Color Col梁 { get; set; }
    public Color Col梁_土台 { get; set; }
    public Color Col床 { get; set; }
    public Color Col線荷重 { get; set; }
    public Color Col床面外周 { get; set; }
    public Color Col壁量床外周 { get; set; }
    public Color Col寸法線 { get; set; }
    public Color Col背景 { get; set; }
    public Color Col選択 { get; set; }
    public Color Col選択中 { get; set; }
    public Color Col背景要素 { get; set; }
    public Color ColJWW { get; set; }
    public Color ColCadText { get; set; }
    public Color Col火打ち { get; set; }
    public Color ColCenterRigidity { get; set; }
    public Color ColEccentricity { get; set; }
    public Color ColPersHashira { get; set; }
    public Color ColPersToshibashira { get; set; }
    public Color ColPersMenzai { get; set; }
    public Color ColPersSuzitigai { get; set; }
    public Color ColPersKabe { get; set; }
    public Color ColPersHari { get; set; }
    public Color ColPersDodai { get; set; }
    public Color ColPersText { get; set; }
    public Color ColPersSelect { get; set; }
    public Color ColPersBackGround { get; set; }
    public Color ColGRID { get; set; }
    public Color ColBUZAIX布基礎 { get; set; }
    public Color ColBUZAIX偏芯布基礎 { get; set; }
    public Color ColBUZAIXべた基礎スラブ { get; set; }
    public Color ColBUZAIXべた基礎梁 { get; set; }
    public Color ColBUZAIX地中梁短期 { get; set; }
    public Color ColBUZAIX地中梁長期 { get; set; }

    /// <summary>
    /// VisibleMouseTooltip holds a bool setting as 1 or 0, and GraphicMode holds the stored setting
    /// less one.
    /// </summary>
    public int MouseScrollType { get; set; }
    public int GraphicMode { get; set; }
    public int VisibleMouseTooltip { get; set; }

    public double TextSizeCad { get; set; }
    public short TimeErrorMessage { get; set; }
    public int GridNameDispSize { get; set; }
    /// <summary>
    /// Loaded through an int cast from the settings, so its range is that of int even though the
    /// property is long.
    /// </summary>
    public long GridNameSize { get; set; }

    public DoubleCollection MouseScrollInterVal { get; set; }
    public double SliderValue { get; set; }

    public PointCollection DirectionScrollInterVal { get; set; }
    public double DirectionSliderValue { get; set; }

    /// <summary>
    /// Builds the window without a CAD environment; only propGrid is given this object, while
    /// propGrid2 and propGrid3 are left unset.
    /// </summary>
    public DlgConfig()
    {
        InitializeComponent();
        propGrid.SelectedObject = this;
    }

    /// <summary>
    /// Every property is filled before DataContext and the grids' SelectedObject are set, because
    /// the properties don't notify; a value assigned afterwards would not appear in the grid.
    /// </summary>
    public DlgConfig(CadEnv cadEnv, CadYousoDB cadYousoDB)
    {
        this.cadEnv = cadEnv;
        this.cadYousoDB = cadYousoDB;

        // These cadEnv brushes must be SolidColorBrush instances; any other brush type makes the
        // cast throw InvalidCastException.
        this.Col背景 = ((SolidColorBrush)cadEnv.CadBackground).Color;
        this.Col選択 = ((SolidColorBrush)cadEnv.ColorSelected).Color;
        this.Col選択中 = ((SolidColorBrush)cadEnv.ColorSelecting).Color;
        this.Col背景要素 = ((SolidColorBrush)cadEnv.CadColorBackDraw1).Color;
        ColGRID = ((SolidColorBrush)cadEnv.CadColorGrid).Color;
        // Common keeps each color as a uint packed A,R,G,B from the high byte down, and FromInt32
        // unpacks it.
        this.Col柱 = FromInt32(Common.ColorHASHIRA);
        this.Col束 = FromInt32(Common.ColorTSUKA);
        this.Col耐力壁 = FromInt32(Common.ColorTAIRYOKUKABE);
        this.Col壁 = FromInt32(Common.ColorKABE);
        this.Col梁 = FromInt32(Common.ColorHARI);
        this.Col梁_土台 = FromInt32(Common.ColorHARI_DODAI);
        this.Col床 = FromInt32(Common.ColorNEDA_DIRECTION);
        this.Col線荷重 = FromInt32(Common.ColorSHARI);
        this.Col床面外周 = FromInt32(Common.ColorGAISYUU);
        this.Col壁量床外周 = FromInt32(Common.ColorTGAISYUU);
        this.Col寸法線 = FromInt32(Common.ColorSUNPOSEN);
        this.Col火打ち = FromInt32(Common.Color火打ち);
        ColPNEDA = FromInt32(Common.ColorPNEDA);
        ColJWW = FromInt32(Common.ColorBackFigure);
        ColCadText = FromInt32(Common.ColorCadText);
        ColCenterRigidity = FromInt32(Common.ColorCenterRigidity);
        ColEccentricity = FromInt32(Common.ColorEccentricity);
        ColPersHashira = FromInt32(Common.ColorPersHashira); ;
        ColPersToshibashira = FromInt32(Common.ColorPersToshibashira);
        ColPersMenzai = FromInt32(Common.ColorPersMenzai);
        ColPersSuzitigai = FromInt32(Common.ColorPersSuzitigai);
        ColPersKabe = FromInt32(Common.ColorPersKabe);
        ColPersHari = FromInt32(Common.ColorPersHari);
        ColPersDodai = FromInt32(Common.ColorPersDodai);
        ColPersText = FromInt32(Common.ColorPersText);
        ColPersSelect = FromInt32(Common.ColorPersSelect);
        ColPersBackGround = FromInt32(Common.ColorPersBackGround);

        // The value passes through its text form, so the grid shows the digits as printed;
        // ToString and double.Parse both use the current culture, so the two steps agree.
        TextSizeCad = double.Parse(cadEnv.TextSizeCad.ToString());
        // Narrowed to short here and widened back when saved; Button_Click later lifts anything
        // below 1 up to 1.
        TimeErrorMessage = (short)Main.Properties.Settings.Default.TimeErrorMessage;

        this.MouseScrollType = Main.Properties.Settings.Default.MouseScrollType;    //マウスドラック動作
        GridNameDispSize = (int)Main.Properties.Settings.Default.GridNameDispSize;
        GridNameSize = (int)Main.Properties.Settings.Default.GridNameSize;
        this.SliderValue = Main.Properties.Settings.Default.MouseScrollInterVal;    //スライダー位置
        this.DirectionSliderValue = Main.Properties.Settings.Default.DirectionScrollInterVal;    //スライダー位置

        // Zero-based in the dialog and one-based in the settings: a stored 2 shows as 1, and
        // Button_Click adds the one back.
        this.GraphicMode = Main.Properties.Settings.Default.GraphicMode - 1;
        // Convert.ToInt32 of a bool gives 1 for true and 0 for false.
        this.VisibleMouseTooltip = Convert.ToInt32(Main.Properties.Settings.Default.IsVisibleMouseTooltip);

        //べた基礎構造一覧表
        ColBUZAIX布基礎           = FromInt32(Common.ColorBUZAIX布基礎);
        ColBUZAIX偏芯布基礎 = FromInt32(Common.ColorBUZAIX偏芯布基礎);
        ColBUZAIXべた基礎スラブ = FromInt32(Common.ColorBUZAIXべた基礎スラブ);
        ColBUZAIXべた基礎梁        = FromInt32(Common.ColorBUZAIXべた基礎梁);
        ColBUZAIX地中梁短期       = FromInt32(Common.ColorBUZAIX地中梁短期);
        ColBUZAIX地中梁長期       = FromInt32(Common.ColorBUZAIX地中梁長期);

        // Lets XAML bindings that have no explicit source read these properties.
        this.DataContext = this;

        InitializeComponent();

        // All three grids edit the same instance, so a change made in any grid lands on the
        // properties that Button_Click reads.
        propGrid.SelectedObject = this;
        propGrid2.SelectedObject = this;
        propGrid3.SelectedObject = this;
    }

    private void TabControl_SelectionChanged(object sender, SelectionChangedEventArgs e)
    {
        // SelectionChanged bubbles up from inner selectors such as combo boxes and lists, so only
        // events raised by a TabControl itself are looked at.
        if(e.Source is TabControl)
        {
            if (((HeaderedContentControl)((TabControl)e.Source).SelectedItem).Header.ToString() == "その他設定")
            {
                ;
            }
        }
    }

    /// <summary>
    /// Applies the dialog. It clamps the sizes first so that the clamped values are the ones
    /// stored. It then writes the colors to cadEnv and Common, stores the settings, saves, clears
    /// the selection and redraws, so the redraw already uses the new colors.
    /// </summary>
    private void Button_Click(object sender, RoutedEventArgs e)
    {
        // Each size below 5 is raised to 5; for example, a text size of 3 is stored as 5. Values
        // of 5 and above pass unchanged.
        if(TextSizeCad < 5)
        {
            TextSizeCad = 5;
        }

        if(GridNameDispSize < 5)
        {
            GridNameDispSize = 5;
        }

        if(GridNameSize < 5)
        {
            GridNameSize = 5;
        }

        // These clamps assign the properties directly without notification, so the grid may still
        // show the old number, but the clamped value is the one saved.
        if(TimeErrorMessage < 1)
            TimeErrorMessage = 1;
        
        // New brush objects replace the ones in cadEnv. The 3D background and selection brushes
        // take the perspective colors, which are also written to Common below.
        cadEnv.CadBackground = new SolidColorBrush(Col背景);
        cadEnv.CadBackground3D = new SolidColorBrush(ColPersBackGround);
        cadEnv.ColorSelected = new SolidColorBrush(Col選択);
        cadEnv.ColorSelected3D = new SolidColorBrush(ColPersSelect);
        cadEnv.ColorSelecting = new SolidColorBrush(Col選択中);
        cadEnv.CadColorBackDraw1 = new SolidColorBrush(Col背景要素);
        cadEnv.CadColorGrid = new SolidColorBrush(ColGRID);
        // FromColor packs each color back into the uint layout that FromInt32 read in the
        // constructor.
        Common.ColorHASHIRA = FromColor(Col柱);
        Common.ColorTSUKA = FromColor(Col束);
        Common.ColorTAIRYOKUKABE = FromColor(Col耐力壁);
        Common.ColorKABE = FromColor(Col壁);
        Common.ColorHARI = FromColor(Col梁);
        Common.ColorHARI_DODAI = FromColor(Col梁_土台);
        Common.ColorNEDA_DIRECTION = FromColor(Col床);
        Common.ColorSHARI = FromColor(Col線荷重);
        Common.ColorGAISYUU = FromColor(Col床面外周);
        Common.ColorTGAISYUU = FromColor(Col壁量床外周);
        Common.ColorSUNPOSEN = FromColor(Col寸法線);
        Common.ColorPNEDA = FromColor(ColPNEDA);
        Common.ColorCadText = FromColor(ColCadText);
        Common.ColorBackFigure = FromColor(ColJWW);
        Common.Color火打ち = FromColor(Col火打ち);
        Common.ColorCenterRigidity = FromColor(ColCenterRigidity);
        Common.ColorEccentricity = FromColor(ColEccentricity);
        Common.ColorPersHashira = FromColor(ColPersHashira);
        Common.ColorPersToshibashira = FromColor(ColPersToshibashira);
        Common.ColorPersMenzai = FromColor(ColPersMenzai);
        Common.ColorPersSuzitigai = FromColor(ColPersSuzitigai);
        Common.ColorPersKabe = FromColor(ColPersKabe);
        Common.ColorPersHari = FromColor(ColPersHari);
        Common.ColorPersDodai = FromColor(ColPersDodai);
        Common.ColorPersText = FromColor(ColPersText);
        Common.ColorPersSelect = FromColor(ColPersSelect);
        Common.ColorPersBackGround = FromColor(ColPersBackGround);
        Common.ColorBUZAIX布基礎 = FromColor(ColBUZAIX布基礎);
        Common.ColorBUZAIX偏芯布基礎 = FromColor(ColBUZAIX偏芯布基礎);
        Common.ColorBUZAIXべた基礎スラブ = FromColor(ColBUZAIXべた基礎スラブ);
        Common.ColorBUZAIXべた基礎梁 = FromColor(ColBUZAIXべた基礎梁);
        Common.ColorBUZAIX地中梁短期 = FromColor(ColBUZAIX地中梁短期);
        Common.ColorBUZAIX地中梁長期 = FromColor(ColBUZAIX地中梁長期);
        // Narrowed back to float for cadEnv.
        cadEnv.TextSizeCad = (float)TextSizeCad;

        Main.Properties.Settings.Default.TimeErrorMessage = TimeErrorMessage;
        Main.Properties.Settings.Default.GridNameDispSize = GridNameDispSize;
        Main.Properties.Settings.Default.GridNameSize = GridNameSize;
        Main.Properties.Settings.Default.MouseScrollType = MouseScrollType;
        // Restores the one-based stored form: a dialog value of 0 is saved as 1.
        Main.Properties.Settings.Default.GraphicMode = this.GraphicMode + 1;
        // Only exactly 1 counts as visible; any other number is stored as false.
        Main.Properties.Settings.Default.IsVisibleMouseTooltip = this.VisibleMouseTooltip == 1 ? true : false; ;
        // Read back from the setting just written, so cadEnv and the settings hold the same flag.
        cadEnv.IsVisibleMouseTooltip = Main.Properties.Settings.Default.IsVisibleMouseTooltip;
        cadEnv.MouseScrollType = MouseScrollType;
        // The 3D drawing control gets the same scroll type and scroll interval as the 2D
        // environment.
        cadEnv.drawControl3D.MouseScrollType = MouseScrollType;

        Main.Properties.Settings.Default.MouseScrollInterVal = SliderValue;
        Main.Properties.Settings.Default.DirectionScrollInterVal = DirectionSliderValue;
        cadEnv.MouseScrollInterVal = SliderValue;
        cadEnv.drawControl3D.MouseScrollInterVal = SliderValue;
        cadEnv.DirectionScrollInterVal = DirectionSliderValue;

        // Persisting is left to cadEnv.SaveConfig; before this line the settings values have only
        // been assigned in memory.
        cadEnv.SaveConfig();
        cadEnv.SelectItemClear();
        // The redraw comes last, after all colors and sizes are in place.
        cadYousoDB.RemakeAllDraw();
        // Setting DialogResult closes a window opened with ShowDialog, and ShowDialog returns
        // true.
        this.DialogResult = true;
    }

    /// <summary>
    /// 初期設定（出荷時）に戻す
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void ButtonInit_Click(object sender, RoutedEventArgs e)
    {
        // Cancel is the default button, so pressing Enter does not reset anything. Only the
        // dialog's properties are reset; cadEnv, Common and the settings change only if the user
        // then applies with Button_Click.
        if(System.Windows.MessageBox.Show("初期の設定（出荷時）に戻します", "", MessageBoxButton.OKCancel, MessageBoxImage.Question, MessageBoxResult.Cancel) == MessageBoxResult.OK)
        {
            // The first argument is the settings key whose default is read, and the second is the
            // dialog property that receives it; the two names need not match.
            SetDefColor("BaseCadColorGrid", nameof(ColGRID)); 
            SetDefColor("BaseCadBackground", nameof(Col背景));
            SetDefColor("BaseCadColorSelected", nameof(Col選択));
            SetDefColor("BaseCadColorSelecting", nameof(Col選択中));
            SetDefColor("BaseCadColorBackDraw1", nameof(Col背景要素));
            SetDefColor("YousoColorHASHIRA", nameof(Col柱));
            SetDefColor("YousoColorTSUKA", nameof(Col束));
            SetDefColor("YousoColorTAIRYOKUKABE", nameof(Col耐力壁));
            SetDefColor("YousoColorKABE", nameof(Col壁));
            SetDefColor("YousoColorHARI", nameof(Col梁));
            SetDefColor("YousoColorHARI_DODAI", nameof(Col梁_土台));
            SetDefColor("YousoColorNEDA_DIRECTION", nameof(Col床));
            SetDefColor("YousoColorSHARI", nameof(Col線荷重));
            SetDefColor("YousoColorGAISYUU", nameof(Col床面外周));
            SetDefColor("YousoColorTGAISYUU", nameof(Col壁量床外周));
            SetDefColor("YousoColorSUNPOSEN", nameof(Col寸法線));
            SetDefColor("YousoColor火打ち", nameof(Col火打ち));
            SetDefColor("YousoColorPNEDA", nameof(ColPNEDA));
            SetDefColor("BaseCadColorJWW", nameof(ColJWW));
            SetDefColor("BaseCadTextColor", nameof(ColCadText));
            SetDefColor("YousoColorCenterRigidity", nameof(ColCenterRigidity));
            SetDefColor("YousoColorEccentricity", nameof(ColEccentricity));
            SetDefColor("PersColorHashira", nameof(ColPersHashira));
            SetDefColor("PersColorToshibashira", nameof(ColPersToshibashira));
            SetDefColor("PersColorMenzai", nameof(ColPersMenzai));
            SetDefColor("PersColorSuzitigai", nameof(ColPersSuzitigai));
            SetDefColor("PersColorKabe", nameof(ColPersKabe));
            SetDefColor("PersColorHari", nameof(ColPersHari));
            SetDefColor("PersColorDodai", nameof(ColPersDodai));
            SetDefColor("PersColorText", nameof(ColPersText));
            SetDefColor("PersColorSelect", nameof(ColPersSelect));
            SetDefColor("PersColorBackGround", nameof(ColPersBackGround));
            // The two names here are the same, so a literal string names the property.
            SetDefValue("TextSizeCad", "TextSizeCad");
            SetDefValue("TimeErrorMessage", nameof(TimeErrorMessage));
            SetDefValue("MouseScrollType", nameof(MouseScrollType));
            SetDefValue("GraphicMode", nameof(GraphicMode));
            GraphicMode -= 1; // shown as the setting less one, as the constructor loads it
            SetDefValue("GridNameDispSize", nameof(GridNameDispSize));
            SetDefValue("GridNameSize", nameof(GridNameSize));
            // The slider properties are named differently from their settings keys, so the
            // property names are given as literals.
            SetDefValue("MouseScrollInterVal", "SliderValue");
            SetDefValue("DirectionScrollInterVal", "DirectionSliderValue");
            SetDefColor("YousoColorBUZAIX布基礎", nameof(ColBUZAIX布基礎)); 
            SetDefColor("YousoColorBUZAIX偏芯布基礎", nameof(ColBUZAIX偏芯布基礎));
            SetDefColor("YousoColorBUZAIXべた基礎スラブ", nameof(ColBUZAIXべた基礎スラブ));
            SetDefColor("YousoColorBUZAIXべた基礎梁", nameof(ColBUZAIXべた基礎梁));
            SetDefColor("YousoColorBUZAIX地中梁短期", nameof(ColBUZAIX地中梁短期));
            SetDefColor("YousoColorBUZAIX地中梁長期", nameof(ColBUZAIX地中梁長期));
        }
    }

    /// <summary>
    /// 透明を削除
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void ColorPicker_Initialized(object sender, EventArgs e)
    {
        // Only a ColorPicker sender is handled; anything else returns at once.
        if (!(sender is ColorPicker))
            return;
        var c = sender as ColorPicker;
        // Only the first standard color is checked. The entry is removed only when it is named
        // Transparent, so the list is left as it is when it does not start with Transparent.
        if (c.StandardColors[0].Name == "Transparent")
        {
            c.StandardColors.RemoveAt(0);
        }
    }

    /// <summary>
    /// Unpacks a packed ARGB uint byte by byte. For example, 0x80FF0000 gives A=128, R=255, G=0,
    /// B=0, which is half-transparent red.
    /// </summary>
    private static Color FromInt32(uint c)
    {
        return Color.FromArgb((byte)(c >> 24 & 0xFF), (byte)(c >> 16 & 0xFF), (byte)(c >> 8 & 0xFF), (byte)(c & 0xFF));
    }
    private static uint FromColor(Color c)
    {
        // When A is 128 or more, the int shifted left by 24 is negative, but casting it to uint
        // keeps the bit pattern. For example, A=255, R=0x33, G=0x66, B=0x99 packs to 0xFF336699.
        return (uint)((int)c.A << 24 | (int)c.R << 16 | (int)c.G << 8 | (int)c.B);
    }

    //WPF
    private static Color ToColor(object c_)
    {
        // Takes a System.Drawing.Color, which is the type the color settings use, and copies its
        // four channels into a WPF Color.
        var c = (System.Drawing.Color)c_;
        return Color.FromArgb(c.A, c.R, c.G, c.B);
    }
    /// <summary>
    /// 指定FldのデフォルトをPropへ代入
    /// </summary>
    /// <param name="fldName"></param>
    /// <param name="propName"></param>
    private void SetDefValue(String fldName, string propName)
    {
        //Typeの取得
        SettingsProperty s = Main.Properties.Settings.Default.Properties[fldName];
        // fldName must be a key in the application settings. The stored default is converted with
        // the TypeConverter of that setting's own type before it is changed into the dialog
        // property's type.
        Type t = s.PropertyType;
        //デフォルト値の取得
        Object defValue = s.DefaultValue;
        //文字列から適切な型に変換
        Object value = TypeDescriptor.GetConverter(t).ConvertFrom(defValue);

        //Propにコンバートして代入
        var c = typeof(DlgConfig).GetProperty(propName);

        // propName must name a public property of DlgConfig, because GetProperty returns null for
        // any other name.
        Type type = c.PropertyType;
        // Starts as a boxed int 0, and the branch that matches the property type replaces it. For
        // example, TimeErrorMessage is short, so it takes Convert.ToInt16, and GridNameSize is
        // long, so it takes Convert.ToInt64.
        System.Object cvalue = 0;
        //double型かint型かに応じて異なる処理を行う
        if (type == typeof(double))
        {
            cvalue = Convert.ToDouble(value);
        }
        else if (type == typeof(System.Single))
        {
            cvalue = Convert.ToSingle(value);
        }
        else if (type == typeof(long))
        {
            cvalue = Convert.ToInt64(value);
        }
        else if (type == typeof(int))
        {
            cvalue = Convert.ToInt32(value);
        }
        else if (type == typeof(short))
        {
            cvalue = Convert.ToInt16(value);
        }
        else if (type == typeof(System.String))
        {
            cvalue = Convert.ToString(value);
        }

        // The property setters don't notify, so the grids learn of the new value only through the
        // event raised next.
        c.SetValue(this, cvalue);
        // The event carries the property name so a bound control can refresh just that property.
        OnPropertyChanged(propName);
    }
    /// <summary>
    /// 指定FldのデフォルトをPropへ代入
    /// </summary>
    /// <param name="fldName"></param>
    /// <param name="propName"></param>
    private void SetDefColor(String fldName, string propName)
    {

        //Typeの取得
        SettingsProperty s = Main.Properties.Settings.Default.Properties[fldName];
        // The default is parsed as a System.Drawing.Color, so every setting passed to this method
        // must be of that type or the cast throws.
        Type t = s.PropertyType;
        //デフォルト値の取得
        Object defValue = s.DefaultValue;
        //文字列から適切な型に変換
        System.Drawing.Color value = (System.Drawing.Color)TypeDescriptor.GetConverter(t).ConvertFrom(defValue);
        
        // Same lookup rule as in SetDefValue: propName must name a public property of DlgConfig.
        var c = typeof(DlgConfig).GetProperty(propName);
        // ToColor turns the System.Drawing color into the WPF Color that the property holds.
        c.SetValue(this, ToColor(value));
        OnPropertyChanged(propName);
    }

    
    /// <summary>
    /// Raised only through OnPropertyChanged, which the reset helpers call; the plain property
    /// setters never raise it.
    /// </summary>
    public event PropertyChangedEventHandler PropertyChanged;
    protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
    {
        // Does nothing when no handler is attached.
        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
    }

}
