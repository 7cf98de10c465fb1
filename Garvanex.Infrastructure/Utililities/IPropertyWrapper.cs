namespace Garvanex.Infrastructure.Utililities
{
	/// <summary>
	/// Reads a property of an object.
	/// </summary>
	public interface IPropertyWrapper
	{
		object Get(object instance);
	}
}
