using System.Windows;
using System.Windows.Controls;

namespace VeltaLor.Views.ScanCategoryResultsViews
{
    public partial class HardDriveCleanupSummaryView : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// This view has no code-behind logic. Its layout and bindings come from the markup.
        /// </summary>
        public HardDriveCleanupSummaryView()
        {
            InitializeComponent();
        }
    }
}
