
/*
 * Property-grid adapter for a map link that adds no properties to the base set.
 */
namespace Garvanex.D2D.Maps
{
    public class MapLinkUiProperties : UiProperties<MapLink>
    {
        public MapLinkUiProperties(MapLink owner)
            : base(owner)
        {
        }
    }
}
