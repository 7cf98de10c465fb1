namespace Garvanex.Infrastructure.Bindings.Commands
{
	/// <summary>
	/// A restriction on what a command may create.
	/// </summary>
	public interface IRestriction
	{
	}
}
