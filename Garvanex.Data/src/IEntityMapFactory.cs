/*
 * Creates either an editable IEntityMap or an IReadOnlyEntityMap.
 */
namespace Garvanex.Data
{
	public interface IEntityMapFactory
	{
		IEntityMap CreateEntityMap();
		IReadOnlyEntityMap CreateReadOnlyEntityMap();
	}
}
