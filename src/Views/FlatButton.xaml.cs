using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace VeltaLor.Views
{
    /// <summary>
    /// Interaction logic for FlatButton.xaml
    /// </summary>
    public partial class FlatButton : UserControl
    {
        public static readonly DependencyProperty TextProperty = DependencyProperty.Register("Text", typeof(string), typeof(FlatButton));
        public string Text
        {
            get { return (string)GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }

        public static readonly DependencyProperty BackgroundColorProperty = DependencyProperty.Register("BackgroundColor", typeof(Brush), typeof(FlatButton));
        public Brush BackgroundColor
        {
            get { return (Brush)GetValue(BackgroundColorProperty); }
            set { SetValue(BackgroundColorProperty, value); }
        }

        public static readonly DependencyProperty HighlightColorProperty = DependencyProperty.Register("HighlightColor", typeof(Brush), typeof(FlatButton));
        public Brush HighlightColor
        {
            get { return (Brush)GetValue(HighlightColorProperty); }
            set { SetValue(HighlightColorProperty, value); }
        }

        public FlatButton()
        {
            var converter = new BrushConverter();
            this.BackgroundColor = converter.ConvertFrom("#8ACAFF") as SolidColorBrush;
            this.HighlightColor = converter.ConvertFrom("#0058CC") as SolidColorBrush;
            InitializeComponent();
        }
    }
}
