/*
 * Flags for whether a record was created, updated or both (0x03), plus a delegate type that sends
 * an UpdateRequest asynchronously with optional cancellation.
 */
using System;

namespace Garvanex.Data
{
	[Flags]
	public enum RecordState
	{
		Unknown = 0x00,
		Created = 0x01,
		Updated = 0x02,
	}

	public delegate System.Threading.Tasks.Task<CentralServer.UpdateResult> UpdateObjectsAsync(CentralServer.UpdateRequest request, System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken));
}
