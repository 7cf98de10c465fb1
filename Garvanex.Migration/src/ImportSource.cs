/*
 * Holds an import id, an item id and raw bytes; equality and hashing compare only the two ids and
 * ignore the bytes.
 */
using System;

namespace Garvanex.Migration
{
    [Serializable]
    public class ImportSource
    {
        public String ImportId { get; set; }

        public String ItemId { get; set; }

        public Byte[] BinaryData { get; set; }

        public override bool Equals(Object other)
        {
            ImportSource source = other as ImportSource;
            // Null or an object of another type yields false, and the ids compare by string value.
            return source != null && ImportId == source.ImportId && ItemId == source.ItemId;
        }

        public override Int32 GetHashCode()
        {
            return Infrastructure.Utililities.HashHelper.GetHashCode(ImportId, ItemId);
        }

    }
}
