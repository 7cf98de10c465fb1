/*
 * Chooses which FormatterHelper.FormatValue branch renders a value.
 */
namespace Garvanex.Data.AuditRecords
{
	public enum FormatType
	{
		Default,
		ResourceId,
		Date,
		DateUtc,
		Enum,
		Error,
		Hex,
		EnumFlag,
		EnumFlag2,
		TimeSpan,
		EnumFlags,
		ObjectId,
		ObjectType,
	}
}
