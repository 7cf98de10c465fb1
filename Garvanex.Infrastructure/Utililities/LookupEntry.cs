namespace Garvanex.Infrastructure.Utililities
{
	/// <summary>
	/// A value and the name it is shown under.
	/// </summary>
	public class LookupEntry<T>
	{
		public LookupEntry(T value, string name)
		{
			Value = value;
			Name = name;
		}

		public T Value { get; }
		public string Name { get; }
	}
}
