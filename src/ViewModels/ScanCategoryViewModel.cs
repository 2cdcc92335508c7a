/*
 * Serves as the base for scan category view models: wraps a ScanCategory, copies its scan progress
 * into ScanProgress with change notification, and re-raises its scan-finished and repair-finished
 * events as this class's own parameterless events. Subclasses set the description texts and
 * progress-bar flags. HasRecommendations reads the model directly on each access.
 */
using VeltaLor.Models;

namespace VeltaLor.ViewModels
{
	public abstract class ScanCategoryViewModel : ViewModelBase
	{
		#region AutoProperties
		public string ScanDescription { get; protected set; }
		public string RepairDescription { get; protected set; }
		public string DisplayName { get; protected set; }
		public string ResultsDescription { get; protected set; }
		#endregion

		protected ScanCategory _category;

		private bool _isCurrentCategory;
		public bool IsCurrentCategory
		{
			get { return _isCurrentCategory; }
			set
			{
				_isCurrentCategory = value;
				OnPropertyChanged("IsCurrentCategory");
			}
		}

		private double _scanProgress;
		public double ScanProgress
		{
			get { return _scanProgress; }
			set
			{
				_scanProgress = value;
				OnPropertyChanged("ScanProgress");
			}
		}

		public bool HasRecommendations
		{
			// Raises no change notification, so a binding sees a new value only when it re-reads
			// the property.
			get { return _category.HasRecommendations; }
		}

		/// <summary>
		/// Plain auto-properties, so changes after construction are not announced to bindings.
		/// </summary>
		public bool ProgressBar { get; set; }

		public bool RepairProgressBar { get; set; }

		public ScanCategoryViewModel(ScanCategory category)
		{
			// A null category fails with NullReferenceException at the subscription that follows.
			_category = category;
			_category.ScanFinished += _category_ScanFinished;
			_category.ScanProgressChanged += _category_ScanProgressChanged;
			_category.RepairFinished += _category_RepairFinished;
			ScanProgress = 0;
			IsCurrentCategory = false;
		}

		/// <summary>
		/// Lets a caller find which view model wraps a given model by comparing with ==.
		/// </summary>
		public bool IsCategory(ScanCategory category)
		{
			return _category == category;
		}

		private void _category_ScanFinished()
		{
			// An event with no subscribers is null, so it is checked before being invoked.
			if (ScanFinished != null)
			{
				ScanFinished();
			}
		}

		private void _category_ScanProgressChanged(double progress)
		{
			// Setting the property rather than the field raises PropertyChanged so bound progress
			// indicators update.
			ScanProgress = progress;
		}

		private void _category_RepairFinished()
		{
			if (RepairFinished != null)
			{
				RepairFinished();
			}
		}

		#region Events
		public event ScanStartedHandler ScanStarted;
		public delegate void ScanStartedHandler();

		public event ScanFinishedHandler ScanFinished;
		public delegate void ScanFinishedHandler();

		public event RepairFinishedHandler RepairFinished;
		public delegate void RepairFinishedHandler();
		#endregion
	}
}
