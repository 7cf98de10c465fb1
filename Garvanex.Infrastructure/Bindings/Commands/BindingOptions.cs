namespace Garvanex.Infrastructure.Bindings.Commands
{
	/// <summary>
	/// No explicit values: AutoAll is 0, the default, and DefaultValue is 1.
	/// </summary>
	public enum BindingOptions
	{
		AutoAll,
		DefaultValue
	}
}
