/*
 * Stores migration items in one dictionary per migration type, each keyed by the source object's
 * id, and also indexes resource migrations in a shared map. The per-type dictionaries are created
 * up front from the migration definitions, so Add rejects any type without one. The enumerators
 * read these dictionaries lazily.
 */
using Garvanex.Migration.Migrations;
using CentralServer;

using System;
using System.Collections;
using System.Collections.Generic;

namespace Garvanex.Migration
{
    public class MigrationData
    {
        /// <summary>
        /// Keys are exact runtime types, so Add does not match a subclass of a defined migration
        /// type.
        /// </summary>
        private readonly IDictionary<Type, IDictionary<Int32, Migrations.Migration>> _lists = new Dictionary<Type, IDictionary<Int32, Migrations.Migration>>();
        public MigrationData()
        {
            MigrationResourceMap = new Dictionary<Int32, Migrations.Migration>();
            
            foreach (KeyValuePair<Type, Migrations.Migration.MigrationDefinition> pair in Migrations.Migration.DefinitionsByType)
            {
                _lists.Add(pair.Value.MigrationType, new Dictionary<Int32, Migrations.Migration>());
            }
        }

        public IDictionary<Int32, Migrations.Migration> MigrationResourceMap { get; private set; }

        public Server SourceServer { get; set; }

        public Boolean Add(Migrations.Migration migration)
        {
            IDictionary<Int32, Migrations.Migration> list;
            if (!_lists.TryGetValue(migration.GetType(), out list))
            {
                return false;
            }
            // Dictionary.Add throws on a second migration with the same source id within one type.
            list.Add(migration.Source.Id, migration);
            // Resource migrations from all types share this map, so their source ids must be
            // unique across all of them.
            if (migration is IResourceMigration)
            {
                MigrationResourceMap.Add(migration.Source.Id, migration);
            }
            return true;
        }

        public IEnumerable<T> GetMigrations<T>() where T: Migration.Migrations.Migration
        {
            // A T with no definition throws KeyNotFoundException, but only once enumeration
            // starts, because this is an iterator.
            foreach (KeyValuePair<Int32, Migrations.Migration> pair in _lists[typeof(T)])
            {
                yield return (T)pair.Value;                
            }
        }

        /// <summary>
        /// Returns the live dictionaries, so changes made through Maps bypass Add and the resource
        /// map.
        /// </summary>
        public IDictionary<Type, IDictionary<Int32, Migrations.Migration>> Maps
        {
            get { return _lists; }
        }

        public IEnumerable<Migrations.Migration> GetMigrations()
        {
            foreach (KeyValuePair<Type, IDictionary<Int32, Migrations.Migration>> list in _lists)
            {
                foreach (KeyValuePair<Int32, Migrations.Migration> pair in list.Value)
                {
                    yield return pair.Value;
                }
            }
        }

        public IEnumerable<Migrations.Migration> GetMigrations(Type type)
        {
            foreach (KeyValuePair<Int32, Migrations.Migration> pair in _lists[type])
            {
                yield return pair.Value;
            }
        }

       
    }
}
