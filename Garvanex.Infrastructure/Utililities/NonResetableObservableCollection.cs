using System.Collections.ObjectModel;

namespace Garvanex.Infrastructure.Utililities
{
	/// <summary>
	/// An observable collection whose Clear removes the items one by one, so that listeners learn which items went.
	/// </summary>
	public class NonResetableObservableCollection<T> : ObservableCollection<T>
	{
		protected override void ClearItems()
		{
			for (var i = Count - 1; i >= 0; i--)
				RemoveItem(i);
		}
	}
}
