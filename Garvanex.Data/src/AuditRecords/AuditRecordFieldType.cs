/*
 * Flag bits naming the audit-record fields an event fills in; each named field has its own bit, so
 * a set of fields can be held in one int.
 */
using System;

namespace Garvanex.Data.AuditRecords
{
	[Flags]
	public enum AuditRecordFieldType
	{
		None = 0x00000000,

		UserId = 0x00000001,
		UserName = 0x00000002,
	
		Text1 = 0x00000004,
		Text2 = 0x00000008,
		Text3 = 0x00000010,
		Number1 = 0x00000020,
		Number2 = 0x00000040,
		Number3 = 0x00000080,
		Date1 = 0x00000100,
		Date2 = 0x00000200,
		Date3 = 0x00000400,
		
		ResourceId1 = 0x00000800,
		ResourceTitle1 = 0x00001000,
		ResourceId2 = 0x00002000,
		ResourceTitle2 = 0x00004000,

		ConnectionId = 0x00008000,
		ConnectionType = 0x00010000,

		Result = 0x00020000,

		RemoteAddress = 0x00040000,

		/// <summary>
		/// ~None is ~0, so All has every bit set, including bits above RemoteAddress that name no
		/// field; masking any field against All gives that field.
		/// </summary>
		All = ~None
	}
}
