/*
 * A dialog that asks whether to restart after a repair. Each button sets RestartNow and closes the
 * window, so the caller reads RestartNow once the window has closed.
 */
using System.Management;
using System.Web;
using System.Windows;
using System.Windows.Documents.DocumentStructures;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Windows.Media.Effects;
using System.Xml.Serialization;

namespace VeltaLor.Views
{
    public partial class RepairFinishedPopup : Window
    {
        /// <summary>
        /// Stays false unless restart now is clicked. Closing the window any other way leaves it
        /// false.
        /// </summary>
        public bool RestartNow { get; set; }

        public RepairFinishedPopup()
        {
            InitializeComponent();

            restartNow.MouseLeftButtonUp += restartNow_MouseLeftButtonUp;
            restartLater.MouseLeftButtonUp += restartLater_MouseLeftButtonUp;
        }

        void restartLater_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            RestartNow = false;

            Close();
        }

        void restartNow_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            RestartNow = true;

            Close();
        }
    }
}
