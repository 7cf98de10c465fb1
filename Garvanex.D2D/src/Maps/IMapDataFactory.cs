namespace Garvanex.D2D.Maps
{
    /// <summary>
    /// Фабрика данных для карт-редаторов.
    /// </summary>
    public interface IMapDataFactory
    {
        /// <summary>
        /// Создает новый экземпляр <see cref="MapData"/>.
        /// </summary>
        MapData CreateMapData();

        /// <summary>
        /// Создает новый экземпляр <see cref="MapItem"/> для указанного <see cref="MapData"/>.
        /// </summary>
        /// <param name="data">Данные по карте.</param>
        /// <param name="type">Тип элемента для создания.</param>
        MapItem CreateMapItem(MapData data, MapItemType type);
    }
}
