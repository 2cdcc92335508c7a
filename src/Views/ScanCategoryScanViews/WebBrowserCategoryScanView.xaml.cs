using System.Windows;
using System.Windows.Controls;
using System.Windows.Resources;
using System.Xml.Serialization;

namespace VeltaLor.Views.ScanCategoryScanViews
{
    /// <summary>
    /// Interaction logic for WebBrowserCategoryScanView.xaml
    /// </summary>
    public partial class WebBrowserCategoryScanView : UserControl
    {
        /// <summary>
        /// The layout lists the browsers, and this control holds no logic of its own.
        /// </summary>
        public WebBrowserCategoryScanView()
        {
            InitializeComponent();
        }
    }
}
