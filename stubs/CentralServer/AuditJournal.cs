// Stands in for the central server's audit journal client, answered by the in-process stand-in server (StandInServer).
using AuditData;
using CentralServer.StandIn;

namespace CentralServer.Audit
{
	/// <summary>
	/// The audit journal of the server: the records of what was done, oldest first.
	/// </summary>
	public class AuditJournal
	{
		private readonly StandInServer _server;

		internal AuditJournal(StandInServer server)
		{
			_server = server;
		}

		public AuditRecordsResponse GetRecords(AuditRecordsRequest request) => _server.GetRecords(request);
	}
}
