/*
 * Adapts a web-browser scan category for the UI by building one WebBrowserViewModel per browser
 * model and keeping a dictionary from each model to its view model. The constructor fills both
 * collections in the category's order and subscribes to its events. When the category reports a
 * new current browser, the handler clears every view model's IsCurrentBrowser flag, sets it on the
 * matching one and exposes that one as CurrentBrowser. Scan and repair completion clear all flags.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using VeltaLor.Models.ScanCategories;
using VeltaLor.Models.WebBrowsers;
using VeltaLor.ViewModels.WebBrowsers;

namespace VeltaLor.ViewModels.ScanCategories
{
	public class WebBrowserCategoryViewModel : ScanCategoryViewModel
	{
		private WebBrowserCategory _category;
		/// <summary>
		/// Maps each browser model to the view model built for it, so event handlers can find it
		/// without searching the collection.
		/// </summary>
		private Dictionary<WebBrowser, WebBrowserViewModel> _browserLookupTable;
		public ObservableCollection<WebBrowserViewModel> WebBrowsers { get; set; }

		private WebBrowserViewModel _currentBrowser;
		public WebBrowserViewModel CurrentBrowser
		{
			get { return _currentBrowser; }
			set
			{
				_currentBrowser = value;
				OnPropertyChanged("CurrentBrowser");
			}
		}

		public WebBrowserCategoryViewModel(WebBrowserCategory category) : base(category)
		{
			_category = category;
			// The base constructor already subscribed to ScanFinished and RepairFinished, so the
			// model's events reach both the base handlers and the ones here.
			_category.CurrentWebBrowserChanged += _category_CurrentWebBrowserChanged;
			_category.ScanFinished += _category_ScanFinished;
			_category.RepairFinished += _category_RepairFinished;
			ScanDescription = "Using the right web browser with the right settings will ensure your internet experience is fast!";
			DisplayName = "Web Browsers";
			ResultsDescription = "VeltaLor recommends optimizing your web browser setup as follows. Click on an item to enable or disable it.";
			RepairDescription = "VeltaLor is now optimizing your web browser setup.";
			ProgressBar = false;
			RepairProgressBar = false;

			WebBrowsers = new ObservableCollection<WebBrowserViewModel>();
			_browserLookupTable = new Dictionary<WebBrowser, WebBrowserViewModel>();

			foreach (var browser in _category.WebBrowsers)
			{
				WebBrowsers.Add(new WebBrowserViewModel(browser));
				// The indexer picks the item just added; Dictionary.Add throws ArgumentException
				// if the category lists the same browser twice.
				_browserLookupTable.Add(browser, WebBrowsers[WebBrowsers.Count - 1]);
			}
		}

		private void _category_RepairFinished()
		{
			// ToList copies the collection so List.ForEach can be used; CurrentBrowser keeps its
			// last value.
			WebBrowsers.ToList().ForEach(x => { x.IsCurrentBrowser = false; });
		}

		private void _category_ScanFinished()
		{
			WebBrowsers.ToList().ForEach(x => { x.IsCurrentBrowser = false; });
		}

		private void _category_CurrentWebBrowserChanged(WebBrowser browser)
		{
			// Clearing all flags first keeps at most one browser marked; with three browsers and
			// the second reported current, all three go false, then the second goes true.
			WebBrowsers.ToList().ForEach(x => { x.IsCurrentBrowser = false; });
			// Throws KeyNotFoundException for a browser that was not in the category when this
			// view model was built.
			_browserLookupTable[browser].IsCurrentBrowser = true;
			CurrentBrowser = _browserLookupTable[browser];
		}
	}
}
