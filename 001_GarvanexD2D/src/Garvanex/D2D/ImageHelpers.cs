namespace Garvanex.D2D
{
    public static class ImageHelpers
    {
        /// <summary>
        /// Идентификатор растра иконки в кэше растров.
        /// </summary>
        public static string GetId(ImageType imageType)
        {
            return imageType.ToString();
        }
    }
}
