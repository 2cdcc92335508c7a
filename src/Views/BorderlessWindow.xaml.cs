using System.Windows;
using System.Windows.Input;

namespace VeltaLor.Views
{
    /// <summary>
    /// A window without the system frame: its own title bar drags it and its close button closes
    /// it. The content is swapped through the Content presenter.
    /// </summary>
    public partial class BorderlessWindow : Window
    {
        /// <summary>
        /// A dialog opens centred on its owner, any other window in the middle of the screen.
        /// </summary>
        public BorderlessWindow(UIElement content, bool dialog)
        {
            InitializeComponent();

            WindowStartupLocation = dialog ? WindowStartupLocation.CenterOwner : WindowStartupLocation.CenterScreen;
            Content.Content = content;
            close.MouseLeftButtonUp += close_MouseLeftButtonUp;
        }

        private void titleBar_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            DragMove();
        }

        private void close_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            Close();
        }
    }
}
