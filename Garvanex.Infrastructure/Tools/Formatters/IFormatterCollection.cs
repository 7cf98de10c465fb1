using Garvanex.Infrastructure.Utililities;

namespace Garvanex.Infrastructure.Tools.Formatters
{
	/// <summary>
	/// The formatters a view shows values with.
	/// </summary>
	public interface IFormatterCollection
	{
		/// <summary>
		/// The shared static instance in FormatterCollection.
		/// </summary>
		IFormatter EnumDisplayNameFormatter { get; }
	}
}
