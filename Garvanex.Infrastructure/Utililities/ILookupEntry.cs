namespace Garvanex.Infrastructure.Utililities
{
	/// <summary>
	/// A value and the name it is shown under, whatever the value's type.
	/// </summary>
	public interface ILookupEntry
	{
		object Value { get; }
		string Name { get; }
	}
}
