using System.ComponentModel;

namespace Garvanex.Infrastructure.Bindings
{
	/// <summary>
	/// Base of the view models: tells the bound views when its values change.
	/// </summary>
	public class CommandViewModel : INotifyPropertyChanged
	{
		public event PropertyChangedEventHandler PropertyChanged;

		/// <summary>
		/// Tells the views to read all values again.
		/// </summary>
		public void Update()
		{
			OnPropertyChanged(string.Empty);
		}

		protected virtual void OnPropertyChanged(string propertyName)
		{
			PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
		}
	}
}
