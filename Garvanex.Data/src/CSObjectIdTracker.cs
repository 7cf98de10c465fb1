/*
 * Tracks whether records in one database were created or updated, per object type and id, by
 * listening to DataManager's DataUpdated event. Each update batch builds a new nested dictionary
 * from the current snapshot. The batch is published by swapping the reference under a lock, so
 * GetRecordState reads whatever snapshot is current without locking. Ids that no batch has touched
 * report Unknown.
 */
using CentralServer;
using Garvanex.Infrastructure.Utililities;

namespace Garvanex.Data;

public class CsObjectIdTracker
{
    private readonly DatabaseType _databaseType;
    private readonly object _lock = new();
    /// <summary>
    /// A snapshot is never changed after it is published. Object types that a batch does not touch
    /// keep sharing their inner dictionary with the previous snapshot.
    /// </summary>
    private Dictionary<CSObjectTypes, Dictionary<int, RecordState>> _allStates = new();

    /// <summary>
    /// Subscribes at once; the handler drops events for other database types.
    /// </summary>
    public CsObjectIdTracker(DatabaseType databaseType, DataManager dataManager)
    {
        _databaseType = databaseType;
        dataManager.DataUpdated += _dataManager_DataUpdated;
    }

    public RecordState GetRecordState(ICSObject csObject)
    {
        if (!_allStates.TryGetValue(csObject.ObjectType, out var objectState) ||
            !objectState.TryGetValue(csObject.Id, out var state))
        {
            return RecordState.Unknown;
        }

        return state;
    }

    private void _dataManager_DataUpdated(
        object sender,
        DataManager.DataUpdatedEventArgs e)
    {
        if (e.DatabaseType != _databaseType)
        {
            return;
        }

        ProcessUpdates(e.UpdateRequest, e.UpdateResult);
    }

    /// <summary>
    /// Copy-on-write loop: if another thread publishes a snapshot between the read and the swap,
    /// the reference check fails and the whole batch is rebuilt from the newer snapshot.
    /// </summary>
    private void ProcessUpdates(UpdateRequest request, UpdateResult result)
    {
        while (true)
        {
            var allStates = _allStates;
            var updated = new Dictionary<CSObjectTypes, Dictionary<int, RecordState>>(allStates.Count);
            foreach (var updateRequest in request.UpdateRequestObjects)
            {
                var csObject = updateRequest.CSObject;
                if (csObject is null)
                {
                    continue;
                }

                switch (updateRequest.OperationType)
                {
                    case RequestOperationType.CREATE:
                        // Created objects are recorded under the id looked up in result.Map. For
                        // example, a request object with id -1 that maps to 42 sets state[42] =
                        // Created. Objects missing from the map are skipped.
                        if (!result.Map.TryGetValue(csObject.Id, out var newId))
                        {
                            continue;
                        }

                        // Each type's inner dictionary is copied only once per batch, the first
                        // time the batch touches that type.
                        if (!updated.TryGetValue(csObject.ObjectType, out var createStates))
                        {
                            createStates = allStates.TryGetValue(csObject.ObjectType, out var states)
                                ? states.ToDictionary()
                                : new Dictionary<int, RecordState>();
                            updated.Add(csObject.ObjectType, createStates);
                        }

                        createStates[newId] = RecordState.Created;
                        break;
                    case RequestOperationType.UPDATE:
                        if (!updated.TryGetValue(csObject.ObjectType, out var updateStates))
                        {
                            updateStates = allStates.TryGetValue(csObject.ObjectType, out var states)
                                ? states.ToDictionary()
                                : new Dictionary<int, RecordState>();
                            updated.Add(csObject.ObjectType, updateStates);
                        }

                        // Only ids that have no state yet become Updated, so an id that is already
                        // Created stays Created.
                        if (!updateStates.TryGetValue(csObject.Id, out var updateState))
                        {
                            updateStates[csObject.Id] = RecordState.Updated;
                        }

                        break;
                }
            }

            // Carries over, unchanged, the types this batch did not touch.
            foreach (var objectState in allStates)
            {
                if (!updated.ContainsKey(objectState.Key))
                {
                    updated.Add(objectState.Key, objectState.Value);
                }
            }

            lock (_lock)
            {
                if (_allStates != allStates)
                {
                    continue;
                }

                _allStates = updated;
            }

            break;
        }
    }
}
