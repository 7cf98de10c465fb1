using System;
using System.Collections.Generic;

namespace Garvanex.D2D
{
    public static class ImageHelpers
    {
        /// <summary>
        /// Идентификатор растра иконки в кэше растров.
        /// </summary>
        public static string GetId(ImageType imageType)
        {
            // The enum member name is the cache key, so renaming a member changes its key.
            return imageType.ToString();
        }

        /// <summary>
        /// Заполняет кэш иконками 16×16 всех видов <see cref="ImageType"/>.
        /// </summary>
        public static void LoadBitmaps16(Dictionary<string, System.Drawing.Image> cache)
        {
            LoadBitmaps(cache, 16);
        }

        /// <summary>
        /// Заполняет кэш иконками 32×32 всех видов <see cref="ImageType"/>.
        /// </summary>
        public static void LoadBitmaps32(Dictionary<string, System.Drawing.Image> cache)
        {
            LoadBitmaps(cache, 32);
        }

        /// <summary>
        /// Файлов иконок в поставке нет: каждая иконка — пустой (прозрачный) растр нужного размера.
        /// </summary>
        private static void LoadBitmaps(Dictionary<string, System.Drawing.Image> cache, int size)
        {
            // The 16 and 32 loaders use the same keys, so loading both into one cache keeps only
            // the later size. The indexer overwrites existing entries rather than throwing, so a
            // cache can be reloaded.
            foreach (ImageType imageType in Enum.GetValues(typeof(ImageType)))
                cache[GetId(imageType)] = new System.Drawing.Bitmap(size, size, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
        }
    }
}
