using System;
using System.Collections.Generic;
using System.Linq;

namespace Garvanex.D2D
{
    /// <summary>
    /// Слой сцены, заданный значением перечисления.
    /// </summary>
    public abstract class EnumLayer<TEnum, TLayer> : ILayer
        where TEnum : struct
        where TLayer : EnumLayer<TEnum, TLayer>, new()
    {
        public TEnum LayerType { get; set; }

        public bool IsVisible { get; set; } = true;

        public bool IsDebug { get; set; }

        /// <summary>
        /// Создаёт по слою на каждое значение перечисления в порядке значений; перечисленные слои помечаются отладочными.
        /// </summary>
        public static IList<TLayer> CreateLayers(params TEnum[] debugLayers)
        {
            // One layer per enum name, in the order GetValues returns. An enum with two names for
            // one value gives two layers of that type.
            return Enum.GetValues(typeof(TEnum))
                .Cast<TEnum>()
                .Select(x => new TLayer { LayerType = x, IsDebug = debugLayers.Contains(x) })
                .ToList();
        }
    }
}
