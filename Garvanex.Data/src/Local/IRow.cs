namespace Garvanex.Data.Local
{
	/// <summary>
	/// A row of a local data set.
	/// </summary>
	public interface IRow
	{
	}
}
