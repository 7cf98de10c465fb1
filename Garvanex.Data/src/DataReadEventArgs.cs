/*
 * Event data describing one read: the database type, the list of changed object types, and the
 * object result. All three are set once in the constructor and exposed through get-only
 * properties, but the list is stored by reference, so its contents can still change.
 */
using System.Collections.Generic;
using CentralServer;

namespace Garvanex.Data
{
    public class DataReadEventArgs : System.EventArgs
    {
        public DataReadEventArgs(DatabaseType databaseType,
            List<CSObjectTypes> changedObjectTypes,
            ObjectResult objectResult)
        {
            this.DatabaseType = databaseType;
            this.ChangedObjectTypes = changedObjectTypes;
            this.ObjectResult = objectResult;
        }

        public List<CSObjectTypes> ChangedObjectTypes { get; }

        public DatabaseType DatabaseType { get; }

        public ObjectResult ObjectResult { get; }
    }
}
