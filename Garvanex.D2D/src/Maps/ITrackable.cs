using Garvanex.Infrastructure.Ui;

namespace Garvanex.D2D.Maps
{
    /// <summary>
    /// Описывает способность элемента карты отслеживать геолокацию и рассчитывать угол.
    /// </summary>
    public interface ITrackable
    {
        /// <summary>
        /// Возвращает значение показывает, отслеживает ли элемент геолокацию.
        /// И рассчитывает ли угол по геолокации.
        /// </summary>
        bool IsLocationTrackable { get; }

        /// <summary>
        /// Обновляет текущие геолокацию и угол камеры.
        /// </summary>
        /// <param name="coordinate">Текущие координаты.</param>
        /// <param name="heading">Текущий угол.</param>
        void Update(GeoCoordinate? coordinate, double? heading);
    }
}
