/*
 * Contracts for turning an AuditRecord into display names and value strings per field, keyed by
 * AuditRecordFieldType; the formatting of each value goes through an IFormatterHelper.
 */
using System;
using System.Collections.Generic;

namespace Garvanex.Data.AuditRecords
{
	public interface IAuditRecordFormatter
	{
		IDictionary<AuditRecordFieldType, string> FormatNames(AuditData.AuditRecord auditRecord);

		IDictionary<AuditRecordFieldType, string> FormatValues(AuditData.AuditRecord auditRecord, IFormatterHelper helper);
	}

	public interface IFormatterHelper
	{
		string FormatValue(object value, FormatType formatType, Type valueType);
	}
}
