/*
 * Coordinates a migration run by holding server and local entity maps, the set of migration items,
 * and the helpers that name resources. Fill loads device models and config objects from the
 * session, then lets a data provider add sources. Inititalize runs every migration's Initialize
 * before any ReadDependencies, then refreshes and updates each item, which SelectAll and ClearAll
 * repeat after changing user selection. Both migrate methods send one batched update for
 * migratable items through the UpdateObjectsAsync delegate. The binary-data variant then matches
 * the created binary records per resource by name and serialized ImportSource, and rewrites them.
 * Session and UpdateObjectsAsync must be set before Fill or migration.
 */
using Garvanex.Migration.Migrations;
using CentralServer;
using Garvanex.Controls;
using Garvanex.Data;
using Garvanex.Infrastructure.Serialization;
using Garvanex.Infrastructure.Tools.Formatters;
using Garvanex.Infrastructure.Utililities.CollectionHelpers;
using Garvanex.Migration.SourceObjects;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Garvanex.Migration
{
    public class MigrationContext
    {
        /// <summary>
        /// Builds one empty local entity map per CS object type that has a migration definition,
        /// then creates indices on every server and local map.
        /// </summary>
        public MigrationContext(EntitySet serverData)            
        {
            MigrationData = new MigrationData();

            TargetServerMap = new Dictionary<Int32, Int32>();
            ServerData = serverData;
            LocalData = new EntitySet();

            // Prepare local storage for resources

            foreach (var cs in Migrations.Migration.DefinitionsByCsObjectType.Keys.ToList())
            {
                // Keyed by the object info's Type, the same key FillServerData uses to index
                // ServerData.
                LocalData.Add(cs.GetCsObjectInfo().Type, cs.GetCsObjectInfo().CreateEntityMap());
            }

            foreach (IEntityMap map in ServerData.Values)
            {
                map.CreateIndices();
            }
            foreach (IEntityMap map in LocalData.Values)
            {
                map.CreateIndices();
            }

            ResourceNamingStrategy = new ResourceNamingStrategy();
            // The manager shares this naming strategy instance, so the ServerName set in Fill
            // affects the titles it produces.
            ResourceUniqueStringsManager = new ResourceUniqueStringsManager {ResourceTitleUniquenssStrategy = ResourceNamingStrategy};
            Formatters = new FormatterCollection();
        }

        public MigrationData MigrationData { get; private set; }

        public IdGenerator IdGenerator { get; set; }

        public Session Session { get; set; }

        public UpdateObjectsAsync UpdateObjectsAsync { get; set; }

        public EntitySet ServerData { get; private set; }

        public EntitySet LocalData { get; private set; }

        public IFormatterCollection Formatters { get; set; } 

        public Int32 TargetFolderId { get; set; } = 2;

        public ResourceUniqueStringsManager ResourceUniqueStringsManager { get; private set; }

        public ResourceNamingStrategy ResourceNamingStrategy { get; private set; }

        public Dictionary<Int32, Int32> TargetServerMap { get; private set; }

        public event EventHandler<ResourceEventArgs> InitializingResource;
        
        public void RaiseInitializingResource(IResource resource)
        {
            OnInitializingResource(new ResourceEventArgs(resource));
        }

        protected virtual void OnInitializingResource(ResourceEventArgs e)
        {
            EventHandler<ResourceEventArgs> handler = InitializingResource;
            if (handler != null) handler(this, e);
        }

        /// <summary>
        /// Server data is loaded before the provider fills. ServerName is read only afterwards from
        /// MigrationData.SourceServer and becomes null when no source server is set, which switches
        /// the naming strategy to its no-server format.
        /// </summary>
        public void Fill(ISourceDataProvider dataProvider)
        {
            FillServerData();
            dataProvider.Fill();
            ResourceNamingStrategy.ServerName = MigrationData?.SourceServer?.Title;
        }
        private void FillServerData()
        {
            // The device model map is cleared and rebuilt from the session on each call, keyed by
            // model id.
            EntityMap<DeviceModelWrapper> map = ServerData.GetEntityMap<DeviceModelWrapper>();
            map.Clear();

            foreach (DeviceModel model in Session.DataManager.Do(x => x.GetDeviceModels()))
            {
                map.Add(model.Id, new DeviceModelWrapper(model));
            }

            // One request collects every config-db type that supports requests, passing the
            // version currently held in its server map.
            ObjectRequest request = new ObjectRequest();

            foreach (KeyValuePair<CSObjectTypes, Migrations.Migration.MigrationDefinition> pair in Migrations.Migration.DefinitionsByCsObjectType)
            {
                var info = pair.Value.CsObjectType.GetCsObjectInfo();
                if (info.IsConfigDb)
                {
                    if (info.IsRequestSupported)
                    {
                        request.Add(info.CsObjectType, ServerData[info.Type].Version);
                    }
                }  
            }

            var result = Session.DataManager.GetObjects(request);
            // Every config-db type is updated from the result, including those left out of the
            // request because IsRequestSupported was false.
            foreach (KeyValuePair<CSObjectTypes, Migrations.Migration.MigrationDefinition> pair in Migrations.Migration.DefinitionsByCsObjectType)
            {
                var info = pair.Value.CsObjectType.GetCsObjectInfo();
                
                if (info.IsConfigDb)
                {
                    ServerData[info.Type].Update(info.CsObjectType, result);
                }
            }
        }

        /// <summary>
        /// Every migration is initialized before any reads its dependencies, so ReadDependencies
        /// can rely on all other migrations being initialized; refresh then runs before update.
        /// </summary>
        public void Inititalize()
        {

            foreach (Migration.Migrations.Migration item in MigrationData.GetMigrations())
            {
                item.Initialize();
            }

            foreach (Migration.Migrations.Migration item in MigrationData.GetMigrations())
            {
                item.ReadDependencies();
            }

            Refresh();
            Update();
        }

        public void SelectAll()
        {
            foreach (Migration.Migrations.Migration item in MigrationData.GetMigrations())
            {
                item.IsUserSelected = true;
            }

            Refresh();
            Update();
        }

        public void ClearAll()
        {
            foreach (Migration.Migrations.Migration item in MigrationData.GetMigrations())
            {
                item.IsUserSelected = false;
            }

            Refresh();
            Update();
        }

        public async Task MigrateSimpleAsync()
        {
            UpdateRequest request = new UpdateRequest();

            // Only migratable items are sent, all in one UpdateRequest, and the delegate's result
            // is not used here.
            foreach (var migration in MigrationData.GetMigrations().Where(x => x.IsMigratable))
            {
                request.UpdateRequestObjects.Add(migration.GetUpdateRequestObject());
            }

            await UpdateObjectsAsync(request);
        }

        public async Task MigrateWithBinaryDataAsync()
        {                        
            UpdateRequest request = new UpdateRequest();
            foreach (var migration in MigrationData.GetMigrations().Where(x => x.IsMigratable))
            {
                request.UpdateRequestObjects.Add(migration.GetUpdateRequestObject());
            }
            // The result's Map is looked up below with each binary migration's current
            // Target.ResourceId to find the id assigned on the target.
            var result = await UpdateObjectsAsync(request);

            List<BinaryDataMigration> failed = new  List<BinaryDataMigration>();
            List<Exception> errors = new List<Exception>();
            
            var binaryDataMigrations = MigrationData.GetMigrations<BinaryDataMigration>();

            // Each binary migration is handled separately. Any exception is recorded and the loop
            // moves on, so one failure does not stop the rest.
            foreach (var migration in binaryDataMigrations.Where(x => x.IsMigratable))
            {
                try
                {
                    Int32 targetId = result.Map[migration.Target.ResourceId];

                    var objectRequest = new ObjectRequestEx
                    {
                        Resources = { new Resource { Id = targetId } },
                        ObjectTypes = { CSObjectTypes.BinaryData }
                    };

                    // Fetches all binary data on the target resource. Several records may share
                    // the stub's name, so the serialized ImportSource decides which one belongs to
                    // this migration.
                    var response = await Session.DataManager.GetObjectsAsync(objectRequest);
                    var binaryDatas = response.GetCsObjects<BinaryData>();
                    UpdateRequest localRequest = new UpdateRequest();
                    foreach (BinaryData binaryData in binaryDatas)
                    {
                        if (binaryData.Name == migration.TargetStub.Name)
                        {
                            ImportSource source;
                            // Equals returns false for a null source, so a record whose data does
                            // not parse is not matched.
                            binaryData.Data.GetString().TryDeserializeXml(out source);

                            // On a match, the target is pointed at the new resource id, and the
                            // same request deletes the fetched record and writes the target.
                            if (migration.ImportSource.Equals(source))
                            {
                                migration.Target.ResourceId = targetId;
                                localRequest.UpdateRequestObjects.Add(binaryData.ToDeleteRequestObject());
                                localRequest.UpdateRequestObjects.Add(migration.Target.ToUpdateRequestObject());
                            }
                        }
                    }
                    
                    // Sent even when nothing matched, in which case the request holds no objects.
                    await UpdateObjectsAsync(localRequest);
                }
                catch (Exception ex)
                {
                    failed.Add(migration);
                    errors.Add(ex);
                    
                }
            }

            if (failed.Count > 0)
            {
                // Thrown only after all items are tried, carrying every collected exception; items
                // that succeeded have already been written.
                throw new AggregateException(String.Format("Binary data migration failed for {0} item(s).", failed.Count), errors);
            }
        }

        public event EventHandler Refreshed;
        /// <summary>
        /// Refreshes every migration, then raises Refreshed once.
        /// </summary>
        public void Refresh()
        {
            foreach (Migration.Migrations.Migration item in MigrationData.GetMigrations())
            {
                item.Refresh();
            }
            OnRefreshed();
        }

        /// <summary>
        /// Each migration is cast to CommandViewModel, so a migration not deriving from it would
        /// throw InvalidCastException.
        /// </summary>
        public void Update()
        {
            foreach (Migration.Migrations.Migration item in MigrationData.GetMigrations())
            {
                ((Infrastructure.Bindings.CommandViewModel)item).Update();
            }
        }

        /// <summary>
        /// Lazily yields one summary per migration definition that has at least one migration, in
        /// DefinitionsByCsObjectType order.
        /// </summary>
        public IEnumerable<String> GetMessages()
        {
            foreach (KeyValuePair<CSObjectTypes, Migrations.Migration.MigrationDefinition> pair in Migrations.Migration.DefinitionsByCsObjectType)
            {
                String message;
                if (GetMessage(pair.Key, MigrationData.GetMigrations(pair.Value.MigrationType), out message))
                {
                    yield return message;
                }
            }
        }


        private Boolean GetMessage(CSObjectTypes csObjectType, IEnumerable<Migration.Migrations.Migration> items, out String message)
        {
            String tableName = csObjectType.GetCsObjectInfo().TableName;
            
            // Materialized once so the counts below do not re-run the lazy iterator from
            // MigrationData.
            var migrations = items as IList<Migration.Migrations.Migration> ?? items.ToList();

            if (!migrations.Any())
            {
                message = null;
                return false;
            }

            // With 5 migrations, 2 selected as Add and 1 selected as Merge, the format receives
            // tableName, 2, 1 and 5; unselected items count only in the total.
            message = String.Format(Properties.Resources.MigrationViewModel_GetMessage_Format,
                tableName, 
                migrations.Count(x => x.IsSelected && x.MigrationAction == MigrationAction.Add),
                migrations.Count(x => x.IsSelected && x.MigrationAction == MigrationAction.Merge),
                migrations.Count);
            return true;
        }

        /// <summary>
        /// Returns false when no migration can be created for the source or MigrationData has no
        /// list for its type. The context is assigned before the migration is stored.
        /// </summary>
        public bool AddSource(ICSObject source)
        {
            Migrations.Migration migration = Migrations.Migration.CreateMigration(source);
            if (migration is null) return false;
            migration.Context = this;

            return MigrationData.Add(migration);
        }
                
        protected virtual void OnRefreshed()
        {
            EventHandler handler = Refreshed;
            if (handler != null) handler(this, EventArgs.Empty);
        }


    }
}
