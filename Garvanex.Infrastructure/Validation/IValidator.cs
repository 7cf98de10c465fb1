using System.Collections.Generic;

namespace Garvanex.Infrastructure.Validation
{
	/// <summary>
	/// Checks an object against its rules.
	/// </summary>
	public interface IValidator
	{
		/// <summary>
		/// Returns a message for every rule the <paramref name="instance"/> breaks; none when it is valid.
		/// </summary>
		IList<Message> Validate(object instance);
	}
}
