/*
 * Immutable description of how one audit field is shown: its name, a FormatType (Default unless
 * given) and an optional value Type.
 */
using System;

namespace Garvanex.Data.AuditRecords
{
	public class FieldFormat
	{
		private readonly string _fieldName;
		private readonly FormatType _formatType;
		/// <summary>
		/// Null unless given; it is the Type that IFormatterHelper.FormatValue needs for the Enum,
		/// EnumFlag, EnumFlags and ObjectId cases.
		/// </summary>
		private readonly Type _valueType;

		public FieldFormat(string fieldName, FormatType formatType = FormatType.Default, Type valueType = null)
		{
			_fieldName = fieldName;
			_formatType = formatType;
			_valueType = valueType;
		}

		public string FieldName
		{
			get
			{
				return _fieldName;
			}
		}

		public FormatType FormatType
		{
			get
			{
				return _formatType;
			}
		}

		public Type ValueType
		{
			get
			{
				return _valueType;
			}
		}
	}
}
