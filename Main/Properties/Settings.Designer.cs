// The default values are not in the first commit: the element colours follow GARROLIN.YousoUI.Common, the rest are guesses.
namespace Main.Properties {
    
    
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "17.10.0.0")]
    internal sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase {
        
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));
        
        public static Settings Default {
            get {
                return defaultInstance;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool _IsUpgraded {
            get {
                return ((bool)(this["_IsUpgraded"]));
            }
            set {
                this["_IsUpgraded"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int _ConfigAdjustVer {
            get {
                return ((int)(this["_ConfigAdjustVer"]));
            }
            set {
                this["_ConfigAdjustVer"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool _IsGraphicInitErrorFinish {
            get {
                return ((bool)(this["_IsGraphicInitErrorFinish"]));
            }
            set {
                this["_IsGraphicInitErrorFinish"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("2")]
        public int GraphicMode {
            get {
                return ((int)(this["GraphicMode"]));
            }
            set {
                this["GraphicMode"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("1")]
        public int View2DDeviceType {
            get {
                return ((int)(this["View2DDeviceType"]));
            }
            set {
                this["View2DDeviceType"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("50")]
        public double GridNameDispSize {
            get {
                return ((double)(this["GridNameDispSize"]));
            }
            set {
                this["GridNameDispSize"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("12")]
        public double GridNameSize {
            get {
                return ((double)(this["GridNameSize"]));
            }
            set {
                this["GridNameSize"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("1.2")]
        public double MouseScrollInterVal {
            get {
                return ((double)(this["MouseScrollInterVal"]));
            }
            set {
                this["MouseScrollInterVal"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0.1")]
        public double DirectionScrollInterVal {
            get {
                return ((double)(this["DirectionScrollInterVal"]));
            }
            set {
                this["DirectionScrollInterVal"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int MouseScrollType {
            get {
                return ((int)(this["MouseScrollType"]));
            }
            set {
                this["MouseScrollType"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("3")]
        public double TimeErrorMessage {
            get {
                return ((double)(this["TimeErrorMessage"]));
            }
            set {
                this["TimeErrorMessage"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool IsVisibleMouseTooltip {
            get {
                return ((bool)(this["IsVisibleMouseTooltip"]));
            }
            set {
                this["IsVisibleMouseTooltip"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("12")]
        public float TextSizeCad {
            get {
                return ((float)(this["TextSizeCad"]));
            }
            set {
                this["TextSizeCad"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int PrintingMode {
            get {
                return ((int)(this["PrintingMode"]));
            }
            set {
                this["PrintingMode"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string WallStatExecutionPath {
            get {
                return ((string)(this["WallStatExecutionPath"]));
            }
            set {
                this["WallStatExecutionPath"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string KisoDanmen_ConfigPath {
            get {
                return ((string)(this["KisoDanmen_ConfigPath"]));
            }
            set {
                this["KisoDanmen_ConfigPath"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("255, 0, 0, 0")]
        public global::System.Drawing.Color BaseCadBackground {
            get {
                return ((global::System.Drawing.Color)(this["BaseCadBackground"]));
            }
            set {
                this["BaseCadBackground"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("255, 64, 64, 64")]
        public global::System.Drawing.Color BaseCadColorGrid {
            get {
                return ((global::System.Drawing.Color)(this["BaseCadColorGrid"]));
            }
            set {
                this["BaseCadColorGrid"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("255, 255, 0, 255")]
        public global::System.Drawing.Color BaseCadColorSelected {
            get {
                return ((global::System.Drawing.Color)(this["BaseCadColorSelected"]));
            }
            set {
                this["BaseCadColorSelected"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("255, 255, 255, 0")]
        public global::System.Drawing.Color BaseCadColorSelecting {
            get {
                return ((global::System.Drawing.Color)(this["BaseCadColorSelecting"]));
            }
            set {
                this["BaseCadColorSelecting"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("255, 144, 144, 144")]
        public global::System.Drawing.Color BaseCadColorBackDraw1 {
            get {
                return ((global::System.Drawing.Color)(this["BaseCadColorBackDraw1"]));
            }
            set {
                this["BaseCadColorBackDraw1"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("255, 0, 255, 255")]
        public global::System.Drawing.Color BaseCadColorJWW {
            get {
                return ((global::System.Drawing.Color)(this["BaseCadColorJWW"]));
            }
            set {
                this["BaseCadColorJWW"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("255, 255, 255, 255")]
        public global::System.Drawing.Color BaseCadTextColor {
            get {
                return ((global::System.Drawing.Color)(this["BaseCadTextColor"]));
            }
            set {
                this["BaseCadTextColor"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("255, 0, 255, 0")]
        public global::System.Drawing.Color YousoColorHASHIRA {
            get {
                return ((global::System.Drawing.Color)(this["YousoColorHASHIRA"]));
            }
            set {
                this["YousoColorHASHIRA"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("255, 0, 255, 0")]
        public global::System.Drawing.Color YousoColorTSUKA {
            get {
                return ((global::System.Drawing.Color)(this["YousoColorTSUKA"]));
            }
            set {
                this["YousoColorTSUKA"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("255, 0, 255, 255")]
        public global::System.Drawing.Color YousoColorTAIRYOKUKABE {
            get {
                return ((global::System.Drawing.Color)(this["YousoColorTAIRYOKUKABE"]));
            }
            set {
                this["YousoColorTAIRYOKUKABE"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("255, 0, 255, 255")]
        public global::System.Drawing.Color YousoColorKABE {
            get {
                return ((global::System.Drawing.Color)(this["YousoColorKABE"]));
            }
            set {
                this["YousoColorKABE"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("255, 255, 0, 0")]
        public global::System.Drawing.Color YousoColorHARI {
            get {
                return ((global::System.Drawing.Color)(this["YousoColorHARI"]));
            }
            set {
                this["YousoColorHARI"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("255, 255, 0, 0")]
        public global::System.Drawing.Color YousoColorHARI_DODAI {
            get {
                return ((global::System.Drawing.Color)(this["YousoColorHARI_DODAI"]));
            }
            set {
                this["YousoColorHARI_DODAI"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("255, 255, 255, 255")]
        public global::System.Drawing.Color YousoColorNEDA_DIRECTION {
            get {
                return ((global::System.Drawing.Color)(this["YousoColorNEDA_DIRECTION"]));
            }
            set {
                this["YousoColorNEDA_DIRECTION"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("255, 255, 255, 255")]
        public global::System.Drawing.Color YousoColorPNEDA {
            get {
                return ((global::System.Drawing.Color)(this["YousoColorPNEDA"]));
            }
            set {
                this["YousoColorPNEDA"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("255, 0, 255, 0")]
        public global::System.Drawing.Color YousoColorSHARI {
            get {
                return ((global::System.Drawing.Color)(this["YousoColorSHARI"]));
            }
            set {
                this["YousoColorSHARI"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("255, 153, 153, 0")]
        public global::System.Drawing.Color YousoColorGAISYUU {
            get {
                return ((global::System.Drawing.Color)(this["YousoColorGAISYUU"]));
            }
            set {
                this["YousoColorGAISYUU"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("255, 244, 164, 80")]
        public global::System.Drawing.Color YousoColorTGAISYUU {
            get {
                return ((global::System.Drawing.Color)(this["YousoColorTGAISYUU"]));
            }
            set {
                this["YousoColorTGAISYUU"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("255, 64, 64, 255")]
        public global::System.Drawing.Color YousoColorSUNPOSEN {
            get {
                return ((global::System.Drawing.Color)(this["YousoColorSUNPOSEN"]));
            }
            set {
                this["YousoColorSUNPOSEN"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("255, 64, 64, 255")]
        public global::System.Drawing.Color YousoColor火打ち {
            get {
                return ((global::System.Drawing.Color)(this["YousoColor火打ち"]));
            }
            set {
                this["YousoColor火打ち"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("255, 255, 0, 0")]
        public global::System.Drawing.Color YousoColorCenterRigidity {
            get {
                return ((global::System.Drawing.Color)(this["YousoColorCenterRigidity"]));
            }
            set {
                this["YousoColorCenterRigidity"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("255, 0, 255, 0")]
        public global::System.Drawing.Color YousoColorEccentricity {
            get {
                return ((global::System.Drawing.Color)(this["YousoColorEccentricity"]));
            }
            set {
                this["YousoColorEccentricity"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("255, 0, 255, 0")]
        public global::System.Drawing.Color PersColorHashira {
            get {
                return ((global::System.Drawing.Color)(this["PersColorHashira"]));
            }
            set {
                this["PersColorHashira"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("255, 0, 255, 0")]
        public global::System.Drawing.Color PersColorToshibashira {
            get {
                return ((global::System.Drawing.Color)(this["PersColorToshibashira"]));
            }
            set {
                this["PersColorToshibashira"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("255, 0, 255, 255")]
        public global::System.Drawing.Color PersColorMenzai {
            get {
                return ((global::System.Drawing.Color)(this["PersColorMenzai"]));
            }
            set {
                this["PersColorMenzai"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("255, 0, 255, 255")]
        public global::System.Drawing.Color PersColorSuzitigai {
            get {
                return ((global::System.Drawing.Color)(this["PersColorSuzitigai"]));
            }
            set {
                this["PersColorSuzitigai"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("255, 255, 127, 80")]
        public global::System.Drawing.Color PersColorKabe {
            get {
                return ((global::System.Drawing.Color)(this["PersColorKabe"]));
            }
            set {
                this["PersColorKabe"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("255, 255, 0, 255")]
        public global::System.Drawing.Color PersColorHari {
            get {
                return ((global::System.Drawing.Color)(this["PersColorHari"]));
            }
            set {
                this["PersColorHari"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("255, 200, 190, 0")]
        public global::System.Drawing.Color PersColorDodai {
            get {
                return ((global::System.Drawing.Color)(this["PersColorDodai"]));
            }
            set {
                this["PersColorDodai"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("255, 0, 255, 0")]
        public global::System.Drawing.Color PersColorText {
            get {
                return ((global::System.Drawing.Color)(this["PersColorText"]));
            }
            set {
                this["PersColorText"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("255, 255, 0, 255")]
        public global::System.Drawing.Color PersColorSelect {
            get {
                return ((global::System.Drawing.Color)(this["PersColorSelect"]));
            }
            set {
                this["PersColorSelect"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("255, 255, 255, 255")]
        public global::System.Drawing.Color PersColorBackGround {
            get {
                return ((global::System.Drawing.Color)(this["PersColorBackGround"]));
            }
            set {
                this["PersColorBackGround"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("255, 0, 255, 0")]
        public global::System.Drawing.Color YousoColorBUZAIX布基礎 {
            get {
                return ((global::System.Drawing.Color)(this["YousoColorBUZAIX布基礎"]));
            }
            set {
                this["YousoColorBUZAIX布基礎"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("255, 0, 255, 0")]
        public global::System.Drawing.Color YousoColorBUZAIX偏芯布基礎 {
            get {
                return ((global::System.Drawing.Color)(this["YousoColorBUZAIX偏芯布基礎"]));
            }
            set {
                this["YousoColorBUZAIX偏芯布基礎"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("255, 0, 255, 0")]
        public global::System.Drawing.Color YousoColorBUZAIXべた基礎スラブ {
            get {
                return ((global::System.Drawing.Color)(this["YousoColorBUZAIXべた基礎スラブ"]));
            }
            set {
                this["YousoColorBUZAIXべた基礎スラブ"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("255, 0, 255, 0")]
        public global::System.Drawing.Color YousoColorBUZAIXべた基礎梁 {
            get {
                return ((global::System.Drawing.Color)(this["YousoColorBUZAIXべた基礎梁"]));
            }
            set {
                this["YousoColorBUZAIXべた基礎梁"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("255, 0, 255, 0")]
        public global::System.Drawing.Color YousoColorBUZAIX地中梁短期 {
            get {
                return ((global::System.Drawing.Color)(this["YousoColorBUZAIX地中梁短期"]));
            }
            set {
                this["YousoColorBUZAIX地中梁短期"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("255, 0, 255, 0")]
        public global::System.Drawing.Color YousoColorBUZAIX地中梁長期 {
            get {
                return ((global::System.Drawing.Color)(this["YousoColorBUZAIX地中梁長期"]));
            }
            set {
                this["YousoColorBUZAIX地中梁長期"] = value;
            }
        }
    }
}
