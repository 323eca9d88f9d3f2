using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;

namespace MelriVan.Models.Core
{
	/// <summary>
	/// Base of the view models and bindable models. The busy overlay of the page template
	/// (App.xaml, TemplateActivityIndicatorView) binds to IsEnabled, IsBusy, BusyText,
	/// BusyTextVisible and CancelTaskVisible. DataContract with no DataMember, so models serialized
	/// by DataContract keep none of these members.
	/// </summary>
	[DataContract]
	public class BaseViewModel : INotifyPropertyChanged
	{
		bool isEnabled = true;
		bool isBusy;
		string busyText;
		bool cancelTaskVisible;
		string title;

		public event PropertyChangedEventHandler PropertyChanged;

		public bool IsEnabled
		{
			get => isEnabled;
			set => SetProperty(ref isEnabled, value);
		}

		public bool IsBusy
		{
			get => isBusy;
			set => SetProperty(ref isBusy, value);
		}

		public string BusyText
		{
			get => busyText;
			set
			{
				SetProperty(ref busyText, value);
				OnPropertyChanged(nameof(BusyTextVisible));
			}
		}

		/// <summary>
		/// The busy text label shows only while there is a text.
		/// </summary>
		public bool BusyTextVisible => !string.IsNullOrEmpty(BusyText);

		/// <summary>
		/// Shows the "Ukončit" button of the busy overlay.
		/// </summary>
		public bool CancelTaskVisible
		{
			get => cancelTaskVisible;
			set => SetProperty(ref cancelTaskVisible, value);
		}

		public string Title
		{
			get => title;
			set => SetProperty(ref title, value);
		}

		/// <summary>
		/// Stores the value and raises PropertyChanged only when it differs from the current one.
		/// </summary>
		protected bool SetProperty<T>(ref T backingStore, T value, [CallerMemberName] string propertyName = "")
		{
			if (EqualityComparer<T>.Default.Equals(backingStore, value))
				return false;

			backingStore = value;
			OnPropertyChanged(propertyName);
			return true;
		}

		protected void OnPropertyChanged(string propertyName)
		{
			PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
		}
	}
}
