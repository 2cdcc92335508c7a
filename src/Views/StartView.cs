/*
 * Handles the start screen's code-behind: it wires mouse-up handlers, shows the executing
 * assembly's version and opens modal borderless windows owned by the hosting window. Help clicks
 * pass a path to Program.OpenVeltaLorUrl. _scan holds a ScanViewModel taken from the DataContext
 * or created fresh for each clean-out dialog.
 */
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using VeltaLor.ViewModels;

namespace VeltaLor.Views
{
	/// <summary>
	///     Interaction logic for StartView.xaml
	/// </summary>
	public partial class StartView : UserControl
	{
		private ScanViewModel _scan;

		public StartView()
		{
			InitializeComponent();
			Loaded += StartView_Loaded;
			DataContextChanged += StartView_DataContextChanged;
			cleanOut.MouseLeftButtonUp += cleanOut_MouseLeftButtonUp;
			manageAutostarts.MouseLeftButtonUp += manageAutostarts_MouseLeftButtonUp;
			getHelpOnline.MouseLeftButtonUp += getHelpOnline_MouseLeftButtonUp;
			// The Version formats as major.minor.build.revision, for example 1.2.0.0.
			versionMessage.Text = "VeltaLor " + Assembly.GetExecutingAssembly().GetName().Version;
		}

		private void backupMyFiles_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
		{
			Program.OpenVeltaLorUrl("/backup-my-files");
		}

		private void getHelpOnline_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
		{
			Program.OpenVeltaLorUrl("/help");
		}

		private void laptopSaleAmazon_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
		{
			Program.OpenVeltaLorUrl("/amazon-laptop-sale");
		}

		private void manageAutostarts_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
		{
			var window = new BorderlessWindow(new AutostartManager(), true);
			// Setting Owner ties the dialog to the hosting window; ShowDialog blocks until it
			// closes.
			window.Owner = Window.GetWindow(this);
			window.ShowDialog();
		}

		private void cleanOut_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
		{
			var scanView = new ScanView();
			// A new view model is created on each click, replacing whatever the DataContext
			// supplied.
			_scan = new ScanViewModel();
			var window = new BorderlessWindow(scanView, true);
			window.DataContext = _scan;
			window.Owner = Window.GetWindow(this);
			window.ShowDialog();
		}

		private void StartView_Loaded(object sender, RoutedEventArgs e)
		{
			var window = Window.GetWindow(this);
			// Locks the hosting window to minimizing only, without resizing.
			window.ResizeMode = ResizeMode.CanMinimize;
		}

		private void StartView_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
		{
			// as yields null when the new DataContext is not a ScanViewModel, clearing _scan.
			_scan = e.NewValue as ScanViewModel;
		}
	}
}
