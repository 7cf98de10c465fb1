/*
 * Marks a field with an ImageType value, stored at construction and exposed read-only.
 */
using System;

namespace Garvanex.Data
{
[AttributeUsage(AttributeTargets.Field)]
    public class ImageTypeAttribute : Attribute
    {
        public ImageTypeAttribute(ImageType imageType)
        {
            ImageType = imageType;
        }

        public ImageType ImageType { get; }
    }
}
