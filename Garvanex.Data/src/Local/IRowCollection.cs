using System.Collections.Specialized;

namespace Garvanex.Data.Local
{
	/// <summary>
	/// The rows of one kind in a local data set; the data set watches it to run its handlers.
	/// </summary>
	public interface IRowCollection : INotifyCollectionChanged
	{
	}
}
