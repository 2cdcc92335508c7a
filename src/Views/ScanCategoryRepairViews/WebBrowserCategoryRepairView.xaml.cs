using System.Windows;
using System.Windows.Controls;

namespace VeltaLor.Views.ScanCategoryRepairViews
{
    public partial class WebBrowserCategoryRepairView : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// This view has no code-behind logic, and its DataContext is not set here.
        /// </summary>
        public WebBrowserCategoryRepairView()
        {
            InitializeComponent();
        }
    }
}
