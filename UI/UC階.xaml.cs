/*
 * A RadioButton that serves as a floor selector and carries extra state for binding as WPF
 * dependency properties. There are three bool flags that bind two-way by default, two string
 * labels and two visibility flags. It also implements INotifyPropertyChanged through a helper that
 * raises the event for a given or calling member name.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

namespace UI
{
    /// <summary>
    /// UC階.xaml の相互作用ロジック
    /// </summary>
    public partial class UC階 : RadioButton, INotifyPropertyChanged
    {
        public UC階()
        {
            // Loads the markup half of this partial class, so anything defined there exists only
            // after this call.
            InitializeComponent();
        }

        public bool IsCheck背景表示1
        {
            // Reads the stored dependency value and unboxes it; this returns false until a value
            // is set.
            get { return (bool)GetValue(IsCheck背景表示1Property); }
            // Bindings and styles can write the dependency property without calling this setter,
            // so logic added here would not run reliably.
            set { SetValue(IsCheck背景表示1Property, value); }
        }

        /// <summary>
        /// Two-way by default, so a binding written without a Mode still sends user changes back to
        /// its source.
        /// </summary>
        public static readonly DependencyProperty IsCheck背景表示1Property =
        DependencyProperty.Register("IsCheck背景表示1", typeof(bool), typeof(UC階),
                new FrameworkPropertyMetadata(false,
                    FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        /// <summary>
        /// Has the same default of false and the same two-way write-back as the first background
        /// flag.
        /// </summary>
        public bool IsCheck背景表示2
        {
            get { return (bool)GetValue(IsCheck背景表示2Property); }
            set { SetValue(IsCheck背景表示2Property, value); }
        }

        public static readonly DependencyProperty IsCheck背景表示2Property =
        DependencyProperty.Register("IsCheck背景表示2", typeof(bool), typeof(UC階),
                new FrameworkPropertyMetadata(false,
                    FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));



        /// <summary>
        /// Binds two-way by default like the background flags, so toggling it updates the bound
        /// source.
        /// </summary>
        public bool IsCheck3D表示
        {
            get { return (bool)GetValue(IsCheck3D表示Property); }
            set { SetValue(IsCheck3D表示Property, value); }
        }

        // Using a DependencyProperty as the backing store for IsCheck3D表示.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty IsCheck3D表示Property =
            DependencyProperty.Register("IsCheck3D表示", typeof(bool), typeof(UC階), new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));


        /// <summary>
        /// Uses default metadata, so bindings are one-way unless a Mode is given, and the value
        /// reads "Text" until one is set.
        /// </summary>
        public string ToolTipName
        {
            get { return (string)GetValue(ToolTipNameProperty); }
            set { SetValue(ToolTipNameProperty, value); }
        }

        // Using a DependencyProperty as the backing store for ToolTipName.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty ToolTipNameProperty =
            DependencyProperty.Register("ToolTipName", typeof(string), typeof(UC階), new FrameworkPropertyMetadata("Text"));



        /// <summary>
        /// Falls back to "Text" when nothing is bound or assigned.
        /// </summary>
        public string FloorName
        {
            get { return (string)GetValue(FloorNameProperty); }
            set { SetValue(FloorNameProperty, value); }
        }

        // Using a DependencyProperty as the backing store for FloorName.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty FloorNameProperty =
            DependencyProperty.Register("FloorName", typeof(string), typeof(UC階), new FrameworkPropertyMetadata("Text"));


        public bool IsVisibleText
        {
            get { return (bool)GetValue(IsVisibleTextProperty); }
            set { SetValue(IsVisibleTextProperty, value); }
        }

        /// <summary>
        /// Defaults to true and, unlike the check flags, has no two-way default.
        /// </summary>
        public static readonly DependencyProperty IsVisibleTextProperty =
            DependencyProperty.Register("IsVisibleText", typeof(bool), typeof(UC階), new FrameworkPropertyMetadata(true));

        public bool IsVisible3D
        {
            get { return (bool)GetValue(IsVisible3DProperty); }
            set { SetValue(IsVisible3DProperty, value); }
        }

        /// <summary>
        /// False hides the 3D tick, for a floor that has no 3D switch.
        /// </summary>
        public static readonly DependencyProperty IsVisible3DProperty =
            DependencyProperty.Register("IsVisible3D", typeof(bool), typeof(UC階), new FrameworkPropertyMetadata(true));

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// When no name is passed, CallerMemberName supplies the calling member's name; the
        /// null-conditional call means nothing happens if no handler is attached.
        /// </summary>
        protected virtual void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = null)
        {
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
