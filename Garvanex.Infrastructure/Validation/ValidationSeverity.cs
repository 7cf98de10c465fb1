/*
 * Severity of a validation Message; Error has value 0 and is the default.
 */
namespace Garvanex.Infrastructure.Validation
{
	public enum ValidationSeverity
	{
		Error = 0,
		Information
	}
}
