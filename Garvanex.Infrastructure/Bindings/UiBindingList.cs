using System.ComponentModel;

namespace Garvanex.Infrastructure.Bindings
{
	/// <summary>
	/// A binding list that also tells its own changes to the data layer (<see cref="InternalListChanged"/>), ahead of the UI.
	/// </summary>
	public class UiBindingList<T> : BindingList<T>
	{
		public event ListChangedEventHandler InternalListChanged;

		protected override void OnListChanged(ListChangedEventArgs e)
		{
			InternalListChanged?.Invoke(this, e);
			base.OnListChanged(e);
		}
	}
}
