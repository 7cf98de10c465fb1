using System.Collections.Generic;

namespace AuditData
{
	/// <summary>
	/// One record of the audit journal; what its fields mean depends on the event type (<see cref="EventId"/>).
	/// </summary>
	public class AuditRecord
	{
		public int EventId { get; set; }
		public int UserId { get; set; }
		public string UserName { get; set; }
		public int ResourceId1 { get; set; }
		public string ResourceTitle1 { get; set; }
		public int ResourceId2 { get; set; }
		public string ResourceTitle2 { get; set; }
		public string Text1 { get; set; }
		public string Text2 { get; set; }
		public string Text3 { get; set; }
		public int Number1 { get; set; }
		public int Number2 { get; set; }
		public int Number3 { get; set; }

		/// <summary>
		/// OLE automation dates.
		/// </summary>
		public double Date1 { get; set; }
		public double Date2 { get; set; }
		public double Date3 { get; set; }
		public int ConnectionId { get; set; }
		public int ConnectionType { get; set; }
		public int Result { get; set; }
		public string RemoteAddress { get; set; }
	}

	/// <summary>
	/// The journal records are read from.
	/// </summary>
	public enum SourceDatabase
	{
		Auto,
		Internal,
		External,
		Local
	}

	public class AuditRecordsFilter
	{
	}

	public class AuditRecordsRequest
	{
		public AuditRecordsFilter Filter { get; set; }
		public SourceDatabase Source { get; set; }
	}

	public class AuditRecordsResponse
	{
		public List<AuditRecord> Records { get; set; } = new List<AuditRecord>();
		public bool IsRecordsLimitExceeded { get; set; }
	}
}
