namespace Garvanex.Infrastructure.Utililities
{
	/// <summary>
	/// Reads and writes a property of an object.
	/// </summary>
	public interface IPropertyWrapper
	{
		string Name { get; }
		object Get(object instance);
		void Set(object instance, object value);
	}
}
