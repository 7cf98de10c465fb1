/*
 * Turns a raw audit field value into display text. FormatValue picks a protected virtual method by
 * FormatType, so a subclass can override any single conversion, and an exception from any branch
 * becomes a null result. The IFormatter instances are static and shared by every helper. Default,
 * EnumFlag2 and any unlisted type fall through to plain text.
 */
using Garvanex.Infrastructure.Extensions;
using Garvanex.Infrastructure.Utililities;
using Garvanex.Shell.Helpers;
using CentralServer;
using CentralServer.Audit;
using System;
using System.Linq;
using Garvanex.Data.Formatters;

namespace Garvanex.Data.AuditRecords
{
	public class FormatterHelper : IFormatterHelper
	{
		private static readonly IFormatter GeneralDateTimeFormatter = new GeneralDateTimeFormatter();
		private static readonly IFormatter EnumDisplayNameFormatter = new EnumDisplayNameFormatter();
		private static readonly IFormatter ResultFormatterHex = new ResultFormatterHex();
		private static readonly IFormatter HexFormatter = new HexFormatter();

		public string FormatValue(object value, FormatType formatType, Type valueType)
		{
			try
			{
				switch (formatType)
				{
					case FormatType.ResourceId:
						return FormatResourceId(value);

					case FormatType.Date:
						return FormatDate(value);

					case FormatType.DateUtc:
						return FormatDateUtc(value);

					case FormatType.Enum:
						return FormatEnum(value, valueType);


					case FormatType.Error:
						return FormatError(value);

					case FormatType.Hex:
						return FormatHex(value);

					case FormatType.EnumFlag:
						return FormatEnumFlag(value, valueType);

					case FormatType.EnumFlags:
						return FormatEnumFlags(value, valueType);

					case FormatType.TimeSpan:
						return FormatTimeSpan(value);

					case FormatType.ObjectId:
						return FormatObjectId(value, valueType);
					case FormatType.ObjectType:
						return FormatObjectType(value);
					default:
						return FormatText(value);
				}
			}
			catch (Exception)
			{
				return null;
			}
		}

		protected virtual string FormatDate(object value)
		{
			// Dates arrive as boxed doubles; any other type, or the values -1 and 0, means no date
			// and gives null.
			if (!(value is double date))
			{
				return null;
			}
			if (date == -1 || date == 0)
			{
				return null;
			}
			var fromAODate = ConversionHelpers.FromAODate(date);
			// Unlike FormatDateUtc, the converted time is shifted by FromServerToUiTime before it
			// is formatted.
			DateTime toUiTime = ConversionHelpers.FromServerToUiTime(fromAODate);
			return Conversion.FormatWith(toUiTime, GeneralDateTimeFormatter);
		}

		protected virtual string FormatDateUtc(object value)
		{
			if (!(value is double date))
			{
				return null;
			}
			if (date == -1 || date == 0)
			{
				return null;
			}

			DateTime fromAODate = ConversionHelpers.FromAODate(date);
			return Conversion.FormatWith(fromAODate, GeneralDateTimeFormatter);
		}

		protected virtual string FormatEnum(object value, Type type)
		{
			// Enum.ToObject throws if type is null or not an enum, or if value is not integral;
			// FormatValue then returns null.
			var enumValue = Enum.ToObject(type, value);
			return Conversion.FormatWith(enumValue, EnumDisplayNameFormatter);
		}

		protected virtual string FormatEnumFlag(object value, Type type)
		{
			// (int)value unboxes, so only a boxed int works; each flag that GetFlags yields is
			// named through FormatEnum, and the names are joined with ", ".
			var typedValue = new Flags<int>((int)value);
			return string.Join(", ", typedValue.GetFlags().Select(x => FormatEnum(x, type)));
		}

		protected virtual string FormatEnumFlags(object value, Type type)
		{
			// Here value is the whole AuditRecord rather than one field, because the flags span
			// both Number1 and Number2; any other value gives null.
			var record = value as AuditData.AuditRecord;
			if (record == null)
			{
				return null;
			}

			var typedValue = new Flags<int>(record.Number1, record.Number2);
			return string.Join(", ", typedValue.GetFlags().Select(x => FormatEnum(x, type)));
		}

		protected virtual string FormatError(object value)
		{
			return Conversion.FormatWith(value, ResultFormatterHex);
		}

		protected virtual string FormatHex(object value)
		{
			return Conversion.FormatWith(value, HexFormatter);
		}

		protected virtual string FormatObjectId(object value, Type type)
		{
			if (!(value is IConvertible x))
			{
				return null;
			}

			try
			{
				var objectId = x.ToInt32(null);
				// The type is printed with its ToString, so value 7 with a type Ns.Foo gives
				// "Ns.Foo(7)", and a null type gives "(7)".
				return String.Format("{0}({1})", type, objectId);
			}
			catch
			{
				//ignore
			}

			// Reached when ToInt32 throws, for example on a non-numeric string, so the raw value
			// is shown as it is.
			return value.ToString();
		}
		
		protected virtual string FormatObjectType(object value)
		{
			if (!(value is IConvertible x))
			{
				return null;
			}

			try
			{
				// An integer with no named CSObjectTypes member still converts and prints as its
				// number.
				var type = (CSObjectTypes)x.ToInt32(null);
				return type.ToString();
			}
			catch
			{
				//ignore
			}

			return value.ToString();
		}

		protected virtual string FormatResourceId(object value)
		{
			// String.Format renders null as an empty string, so a null value gives "" here and in
			// FormatText, not null.
			return String.Format("{0}", value);
		}

		protected virtual string FormatText(object value)
		{
			return String.Format("{0}", value);
		}

		protected virtual string FormatTimeSpan(object value)
		{
			try
			{
				if (!(value is double days))
				{
					return null;
				}
				// The value is a count of days; -1 means none, while 0 still formats as
				// "00:00:00".
				if (days == -1)
				{
					return null;
				}

				// For example, 1.5 days is 1.5 × 864,000,000,000 = 1,296,000,000,000 ticks,
				// printed as "1.12:00:00".
				var ts = new TimeSpan((long)(days * TimeSpan.TicksPerDay));
				return ts.ToString();
			}
			catch (Exception)
			{
				return null;
			}
		}
		
	}
}
