namespace Garvanex.Infrastructure.Utililities.CollectionHelpers
{
	/// <summary>
	/// Makes the candidates for a unique value: the <paramref name="index"/>-th variant of <paramref name="value"/>.
	/// </summary>
	public interface IUniquenessStrategy<T>
	{
		/// <summary>
		/// Whether the returned candidate is free is left to the caller.
		/// </summary>
		T GetNextItem(T value, int index);
	}
}
