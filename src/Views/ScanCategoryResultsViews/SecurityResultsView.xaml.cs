using System.Windows;
using System.Windows.Controls;
using VeltaLor.ViewModels.Security;

namespace VeltaLor.Views.ScanCategoryResultsViews
{
    public partial class SecurityResultsView : System.Windows.Controls.UserControl
    {
        public SecurityResultsView()
        {
            InitializeComponent();
        }

        private void Border_MouseLeftButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // Each Border's DataContext is the check it displays. A click flips that check's
            // Ignore flag in the model.
            var check = (sender as Border).DataContext as SecurityCheckViewModel;
            check.Ignore = !check.Ignore;
        }
    }
}
