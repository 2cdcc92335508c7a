/*
 * A modal message dialog used in place of the standard MessageBox. Show builds the window, shows
 * or hides the cancel element, parents the window to the active one and blocks until it closes,
 * then returns the choice. The okay and cancel elements react to MouseLeftButtonUp, and each
 * records a MessageBoxResult in Result before closing.
 */
using System.Linq;
using System.Windows;
using System.Windows.Input;

namespace VeltaLor
{
    public partial class MessageBoxWindow : Window
    {
        public static DependencyProperty MessageTextProperty =
            DependencyProperty.Register(
                  "MessageText",
                  typeof(string),
                  typeof(MessageBoxWindow));

        public MessageBoxResult Result { get; set; }
        public string MessageText
        {
            get { return (string)GetValue(MessageTextProperty); }
            set { SetValue(MessageTextProperty, value); }
        }
        public MessageBoxWindow(string message)
        {
            // Set before InitializeComponent. It is a dependency property, so bindings in the
            // markup still pick the value up.
            MessageText = message;

            InitializeComponent();

            this.okay.MouseLeftButtonUp += new System.Windows.Input.MouseButtonEventHandler(okay_MouseLeftButtonUp);
            this.cancel.MouseLeftButtonUp += new System.Windows.Input.MouseButtonEventHandler(cancel_MouseLeftButtonUp);
        }

        void cancel_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            Result = MessageBoxResult.Cancel;

            Close();
        }

        void okay_MouseLeftButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            Result = MessageBoxResult.OK;

            Close();
        }
        public static MessageBoxResult Show(string message, bool showCancel = true)
        {
            MessageBoxWindow box =
                new MessageBoxWindow(message);

            // Hidden and not Collapsed, so the cancel element keeps its space in the layout when
            // it is not shown.
            box.cancel.Visibility = showCancel ? Visibility.Visible : Visibility.Hidden;

            // SingleOrDefault gives null when no window is active, which leaves the dialog without
            // an owner. It throws if more than one window reports IsActive.
            box.Owner = Application.Current.Windows.Cast<Window>().SingleOrDefault(x => x.IsActive);

            box.ShowDialog();

            // Closing the window without clicking either element leaves Result at its default
            // value, MessageBoxResult.None.
            return box.Result;
        }
    }
}
