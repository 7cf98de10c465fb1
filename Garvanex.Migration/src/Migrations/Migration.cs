/*
 * Wraps each source configuration object in a selectable grid item that decides whether the object
 * is copied as a new target or merged into an existing one, and rewrites the target's id
 * references to point at other migrated targets. A static registry, built from the CSObjectTypes
 * values, maps each object type to a factory so CreateMigration can build the matching subclass.
 * Context must be set before Initialize, which picks the action and target. ReadDependencies needs
 * every migration already present in the Context maps, because it links each item to the items it
 * references. Refresh and Select then walk those links to recompute reference ids, validity and
 * selection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Garvanex.Data;
using Garvanex.Infrastructure.Utililities;
using Garvanex.Infrastructure.Validation;
using Garvanex.Views.Grids;
using CentralServer;
using Action = CentralServer.Action;
using Message = Garvanex.Infrastructure.Validation.Message;

namespace Garvanex.Migration.Migrations
{
    public abstract class Migration : ValidatableGridItem
    {
        /// <summary>
        /// Describes one id reference held by the source object: how to read and write it, which
        /// object type it points to, and how its state affects validity in RefreshTarget.
        /// </summary>
        protected class DependencyDef
        {
            /// <summary>
            /// When true, RefreshTarget marks the item invalid if the source holds 0 for this
            /// reference.
            /// </summary>
            public bool IsSourceMandatory { get; set; }

            /// <summary>
            /// When true, RefreshTarget marks the item invalid if the referenced migration is
            /// missing or not selected.
            /// </summary>
            public bool IsTargetMandatory { get; set; }

            /// <summary>
            /// Extra check, run only when the reference has passed the other checks; the migration
            /// it receives is null when the id is 0 or no migration was found.
            /// </summary>
            public Func<Migration, bool> Predicate { get; set; }

            /// <summary>
            /// Reads and writes the reference on both Source and Target; the value read is unboxed
            /// straight to int, so it must hold a boxed int.
            /// </summary>
            public IPropertyWrapper PropertyWrapper { get; set; }

            /// <summary>
            /// Object type of the referenced item, used by TryGetMigration to find the map to
            /// search.
            /// </summary>
            public Type Type { get; set; }
        }

        #region MigrationDefinition

        /// <summary>
        /// Registry entry linking a server object type to the migration subclass that handles it
        /// and to the factory that builds one from a source object.
        /// </summary>
        public class MigrationDefinition
        {
            public readonly bool ConfigDb;

            public readonly CSObjectTypes CsObjectType;

            public readonly Func<ICSObject, Migration> FactoryMethod;

            public readonly Type MigrationType;

            public readonly Type ObjectType;

            private MigrationDefinition(CSObjectTypes csObjectType, Func<ICSObject, Migration> factoryMethod,
                Type objectType, Type migrationType, bool configDb)
            {
                CsObjectType = csObjectType;
                FactoryMethod = factoryMethod;
                ObjectType = objectType;
                MigrationType = migrationType;
                ConfigDb = configDb;
            }

            /// <summary>
            /// The factory stored here casts the ICSObject to TS before calling func.
            /// CreateMigration only calls it for sources whose exact runtime type is TS, so the
            /// cast matches.
            /// </summary>
            internal static MigrationDefinition Create<TS, TM>(Func<TS, TM> func, bool configDb = true)
                where TS : ICSObject
                where TM : Migration<TS>
            {
                return new MigrationDefinition(ServerDataExtensions.GetCsObjectType<TS>(),
                    o => func.Invoke((TS) o), typeof(TS), typeof(TM), configDb);
            }
        }

        #endregion

        #region Fields

        /// <summary>
        /// These three collections are filled once by the static constructor and then only read.
        /// </summary>
        internal static readonly Dictionary<CSObjectTypes, MigrationDefinition> DefinitionsByCsObjectType =
            new Dictionary<CSObjectTypes, MigrationDefinition>();

        /// <summary>
        /// Keyed by the server object type (for example User), not by the migration type; both
        /// CreateMigration and TryGetMigration look up here.
        /// </summary>
        internal static readonly Dictionary<Type, MigrationDefinition> DefinitionsByType =
            new Dictionary<Type, MigrationDefinition>();

        public static readonly IList<MigrationDefinition> MigrationDefinitions =
            new List<MigrationDefinition>();

        /// <summary>
        /// Result of the last RefreshTarget; it stays true until a refresh finds a failing
        /// reference.
        /// </summary>
        private bool _isParentsOk = true;
        private bool _isUserSelected;
        private bool _isValid;
        /// <summary>
        /// Existing object found by GetMergeTarget; it becomes Target whenever the action is
        /// switched to Merge.
        /// </summary>
        private ICSObject _mergeTarget;
        private MigrationAction _migrationAction;

        #endregion

        #region Constructors

        static Migration()
        {
            // Enum values without a case in CreateMigrationDefinition yield null and are skipped.
            // Dictionary.Add throws on a repeated key, so each object type may be mapped only once
            // or type initialization fails.
            foreach (var csObjectType in (CSObjectTypes[]) Enum.GetValues(typeof(CSObjectTypes)))
            {
                MigrationDefinition definition = CreateMigrationDefinition(csObjectType);
                if (definition == null)
                    continue;

                MigrationDefinitions.Add(definition);
                DefinitionsByCsObjectType.Add(csObjectType, definition);
                DefinitionsByType.Add(definition.ObjectType, definition);
            }
        }

        protected Migration(ICSObject source, IValidator validator) : base(validator)
        {
            Source = source;
            // Despite the name, this set holds the migrations whose source references this one,
            // because ReadDependencies adds the referencing item here. Being a HashSet, a repeated
            // link is stored once.
            Dependencies = new HashSet<Migration>();
            IsSelectable = true;
        }

        #endregion

        #region Properties

        public MigrationContext Context { get; set; }

        public ICollection<Migration> Dependencies { get; }

        public virtual ImageType ImageType
        {
            get { return ImageType.Photo; }
        }

        public virtual bool IsMigratable
        {
            // IsValid is checked first, and it requires a non-null Target, so the short-circuit
            // keeps Target.IsNew() from being called on null.
            get { return IsValid && IsUserSelected && Target.IsNew() && MigrationAction == MigrationAction.Add; }
        }

        public bool IsSelectable { get; protected set; }

        public bool IsSelected
        {
            get { return IsUserSelected && IsValid; }
            set
            {
                // A non-selectable item ignores the change. Otherwise, after a real change, this
                // item and everything referencing it are refreshed before Context is told to
                // update, so Context must be set.
                if (!IsSelectable)
                    return;
                if (IsUserSelected == value)
                    return;
                IsUserSelected = value;
                Refresh();
                Context.Update();
            }
        }

        /// <summary>
        /// Selection as chosen by the user; IsSelected additionally requires the item to be valid.
        /// </summary>
        public bool IsUserSelected
        {
            get { return _isUserSelected; }
            set
            {
                // Initialize writes the backing field directly and so can mark even a
                // non-selectable item as chosen.
                if (!IsSelectable)
                    return;
                _isUserSelected = value;
            }
        }

        public bool IsValid
        {
            get
            {
                // Validate runs on every read; the dependency part comes from the last
                // RefreshTarget and is not recomputed here.
                _isValid = Validate();
                return _isValid && _isParentsOk;
            }
        }

        public bool IsVisible { get; set; }

        public MigrationAction MigrationAction
        {
            get { return _migrationAction; }
            set
            {
                // The target is replaced only when SetProperty reports a change. Add clones the
                // source under a fresh id each time, so switching Add, Merge, Add consumes two
                // ids. Merge reuses the stored merge target, and other values leave Target
                // unchanged.
                if (SetProperty(ref _migrationAction,
                    value))
                {
                    switch (value)
                    {
                        case MigrationAction.Add:
                        {
                            SetTarget(CreateTarget());
                            break;
                        }
                        case MigrationAction.Merge:
                        {
                            SetTarget(_mergeTarget);
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Filled by Initialize; null before it runs.
        /// </summary>
        public IList<MigrationAction> MigrationActions { get; private set; }

        /// <summary>
        /// Set by ReadDependencies from ParentDependencyDef. SelectChildren treats items whose
        /// parent is this one as its children.
        /// </summary>
        public Migration ParentMigration { get; private set; }

        /// <summary>
        /// Incremented once per RefreshTarget call.
        /// </summary>
        public int RefreshCount { get; private set; }

        public ICSObject Source { get; }

        public ICSObject Target { get; private set; }

        /// <summary>
        /// The references this item holds. RefreshTarget rewrites each of them, and the references
        /// text methods list them.
        /// </summary>
        protected abstract IEnumerable<DependencyDef> DependencyDefs { get; }

        /// <summary>
        /// Optional reference naming the parent item; null means the item has no parent.
        /// </summary>
        protected abstract DependencyDef ParentDependencyDef { get; }

        public abstract string ObjectType { get; }

        #endregion

        #region Methods

        /// <summary>
        /// Looks up by the exact runtime type, so an unregistered type, including a subclass of a
        /// registered one, returns null.
        /// </summary>
        public static Migration CreateMigration(ICSObject source)
        {
            MigrationDefinition definition;
            return !DefinitionsByType.TryGetValue(source.GetType(), out definition) ? null : definition.FactoryMethod.Invoke(source);
        }

        public string GetShortText()
        {
            return ObjectType + " " + Source.Id;
        }

        public string GetSourceReferencesText()
        {
            // Produces space-separated Name=value pairs; with two references holding 5 and 0 it
            // gives "A=5 B=0", where A and B are the property names.
            return string.Join(" ",
                DependencyDefs.Select(x => string.Format("{0}={1}", x.PropertyWrapper.Name, x.PropertyWrapper.Get(Source))));
        }

        public virtual string GetSourceText()
        {
            return null;
        }

        public string GetTargetReferencesText()
        {
            // Same layout as the source text but read from Target, whose values RefreshTarget has
            // already rewritten to target ids or 0.
            return string.Join(" ",
                DependencyDefs.Select(x => string.Format("{0}={1}", x.PropertyWrapper.Name, x.PropertyWrapper.Get(Target))));
        }

        public virtual string GetTargetText()
        {
            return null;
        }

        public virtual UpdateRequestObject GetUpdateRequestObject()
        {
            return Target.ToUpdateRequestObject();
        }

        public IValidator GetValidator()
        {
            return Validator;
        }

        public virtual void Initialize()
        {
            // The merge target must be known before the actions are listed, and the action must be
            // assigned before selection. Assigning Add calls CreateTarget, which needs
            // Context.IdGenerator.
            _mergeTarget = GetMergeTarget();
            MigrationActions = GetMigrationActions(_mergeTarget);
            // With a merge target the list starts with Merge, so Merge becomes the default;
            // otherwise the default is Add.
            MigrationAction = MigrationActions.FirstOrDefault();
            _isUserSelected = true;
        }

        public void ReadDependencies()
        {
            foreach (var dependencyDef in DependencyDefs)
            {
                // An id of 0 means the reference is empty and creates no link.
                int id = (int) dependencyDef.PropertyWrapper.Get(Source);
                if (id == 0)
                    continue;
                Migration migration;
                if (TryGetMigration(dependencyDef.Type, id, out migration))
                    migration.Dependencies.Add(this);
            }
            if (ParentDependencyDef == null)
                return;
            int parentId = (int) ParentDependencyDef.PropertyWrapper.Get(Source);
            if (parentId == 0)
                return;
            Migration parent;
            // If the parent is not found, ParentMigration keeps its previous value.
            if (!TryGetMigration(ParentDependencyDef.Type, parentId, out parent))
                return;
            ParentMigration = parent;
        }

        public void Refresh()
        {
            // The processed set makes each migration refresh at most once per call and stops
            // recursion on reference cycles.
            var processed = new HashSet<Migration>();
            RefreshDependencies(this, this, processed);
        }

        public void Select(bool value, bool parents, bool children)
        {
            // The parents set is shared with SelectChildren, so a referenced item already handled
            // while selecting parents is not walked again while selecting children.
            var processedParents = new HashSet<Migration>();
            var processedChildren = new HashSet<Migration>();
            IsUserSelected = value;
            if (parents)
                SelectParents(value, processedParents);
            if (children)
                SelectChildren(value, processedChildren, processedParents);
            // Selection changes here go through IsUserSelected without refreshing, so the whole
            // context is refreshed and updated at the end.
            Context.Refresh();
            Context.Update();
        }

        public override bool Validate()
        {
            return Target != null && base.Validate();
        }

        protected virtual ICSObject CreateTarget()
        {
            // Source must implement ICloneable, or the cast throws. The clone gets a new id from
            // the context generator, so it never keeps the source id.
            var target = (ICSObject) ((ICloneable) Source).Clone();
            target.Id = Context.IdGenerator.GetNextId();
            return target;
        }

        protected virtual ICSObject GetMergeTarget()
        {
            return null;
        }

        protected virtual IList<MigrationAction> GetMigrationActions(ICSObject mergeTarget)
        {
            // The order matters: Initialize takes the first entry as the default action.
            return mergeTarget != null
                ? new[] {MigrationAction.Merge, MigrationAction.Add}
                : new[] {MigrationAction.Add};
        }

        /// <summary>
        /// Hook called once for each reference on every refresh, with the migration possibly null
        /// and the validity just computed.
        /// </summary>
        protected virtual void OnDependencyRefreshed(DependencyDef dependency, Migration migration, bool valid)
        {
        }

        protected virtual void RefreshTarget()
        {
            // Reset first, then AND-ed with the result of each reference; a single failing
            // reference makes IsValid false until a later refresh.
            _isParentsOk = true;
            foreach (var dependencyDef in DependencyDefs)
            {
                bool valid = true;
                int id = (int) dependencyDef.PropertyWrapper.Get(Source);
                Migration migration;
                // The migration is null both for an empty reference and for an id that no map
                // contains.
                if (id == 0 || !TryGetMigration(dependencyDef.Type, id, out migration))
                    migration = null;
                if (id == 0)
                {
                    dependencyDef.PropertyWrapper.Set(Target, 0);
                    if (dependencyDef.IsSourceMandatory)
                        valid = false;
                }
                else if (migration == null || !migration.IsSelected)
                {
                    dependencyDef.PropertyWrapper.Set(Target, 0);

                    if (dependencyDef.IsTargetMandatory)
                        valid = false;
                }
                else
                {
                    // Points the reference at the referenced item's new or merged target id, or at
                    // 0 if that item has no target.
                    dependencyDef.PropertyWrapper.Set(Target, migration.Target?.Id ?? 0);
                    if (!migration.IsSelected)
                        valid = false;
                }
                if (valid && dependencyDef.Predicate != null)
                {
                    // The predicate can only turn a valid reference invalid; it is skipped once
                    // the reference has already failed.
                    if (!dependencyDef.Predicate(migration))
                        valid = false;
                }
                OnDependencyRefreshed(dependencyDef, migration, valid);
                _isParentsOk &= valid;
            }
            RefreshCount++;
        }

        protected virtual void SetTarget(ICSObject target)
        {
            Target = target;
        }

        /// <summary>
        /// When the object type has a definition and a map, the result of that map decides, even if
        /// the id is absent. Only otherwise are IResource types searched in the resource map by id.
        /// </summary>
        protected virtual bool TryGetMigration(Type objecType, int id, out Migration migration)
        {
            MigrationDefinition definition;
            IDictionary<int, Migration> map;
            if (DefinitionsByType.TryGetValue(objecType, out definition)
                && Context.MigrationData.Maps.TryGetValue(definition.MigrationType, out map))
                return map.TryGetValue(id, out migration);
            if (typeof(IResource).IsAssignableFrom(objecType))
                return Context.MigrationData.MigrationResourceMap.TryGetValue(id, out migration);
            migration = null;
            return false;
        }

        // ReSharper disable once FunctionComplexityOverflow

        private static MigrationDefinition CreateMigrationDefinition(CSObjectTypes type)
        {
            // Each case maps one enum value to its server object type and migration subclass. Only
            // DeviceModel passes false for ConfigDb, and it uses DeviceModelWrapper as its object
            // type.
            switch (type)
            {
                case CSObjectTypes.User:
                    return MigrationDefinition.Create<User, UserMigration>(x => new UserMigration(x));
                case CSObjectTypes.UserGroup:
                    return MigrationDefinition.Create<UserGroup, UserGroupMigration>(x => new UserGroupMigration(x));
                case CSObjectTypes.UserGroupLdap:
                    return MigrationDefinition.Create<UserGroupLdap, UserGroupLdapMigration>(x => new UserGroupLdapMigration(x));
                case CSObjectTypes.Server:
                    return MigrationDefinition.Create<Server, ServerMigration>(x => new ServerMigration(x));
                case CSObjectTypes.Device:
                    return MigrationDefinition.Create<Device, DeviceMigration>(x => new DeviceMigration(x));
                case CSObjectTypes.DeviceGroup:
                    return MigrationDefinition.Create<DeviceGroup, DeviceGroupMigration>(x => new DeviceGroupMigration(x));
                case CSObjectTypes.DeviceChannel:
                    return MigrationDefinition.Create<DeviceChannel, ChannelMigration>(x => new ChannelMigration(x));
                case CSObjectTypes.DeviceChannelGroup:
                    return MigrationDefinition.Create<DeviceChannelGroup, ChannelGroupMigration>(x => new ChannelGroupMigration(x));
                case CSObjectTypes.Relation:
                    return MigrationDefinition.Create<Relation, RelationMigration>(x => new RelationMigration(x));
                case CSObjectTypes.Permission:
                    return MigrationDefinition.Create<Permission, PermissionMigration>(x => new PermissionMigration(x));
                case CSObjectTypes.RecordingProfile:
                    return MigrationDefinition.Create<RecordingProfile, RecordingProfileMigration>(x => new RecordingProfileMigration(x));
                case CSObjectTypes.RecordingConfig:
                    return MigrationDefinition.Create<RecordingConfig, RecordingConfigMigration>(x => new RecordingConfigMigration(x));
                case CSObjectTypes.RecordingSchedule:
                    return MigrationDefinition.Create<RecordingSchedule, RecordingScheduleMigration>(x => new RecordingScheduleMigration(x));
                case CSObjectTypes.RecordingScheduleItem:
                    return MigrationDefinition.Create<RecordingScheduleItem, RecordingScheduleItemMigration>(x => new RecordingScheduleItemMigration(x));
                case CSObjectTypes.Event:
                    return MigrationDefinition.Create<Event, EventMigration>(x => new EventMigration(x));
                case CSObjectTypes.Action:
                    return MigrationDefinition.Create<Action, ActionMigration>(x => new ActionMigration(x));
                case CSObjectTypes.EventActionRule:
                    return MigrationDefinition.Create<EventActionRule, EventActionRuleMigration>(x => new EventActionRuleMigration(x));
                case CSObjectTypes.Map:
                    return MigrationDefinition.Create<Map, MapMigration>(x => new MapMigration(x));
                case CSObjectTypes.GeoMap:
                    return MigrationDefinition.Create<GeoMap, GeoMapMigration>(x => new GeoMapMigration(x));
                case CSObjectTypes.MapGroup:
                    return MigrationDefinition.Create<MapGroup, MapGroupMigration>(x => new MapGroupMigration(x));
                case CSObjectTypes.MapItem:
                    return MigrationDefinition.Create<MapItem, MapItemMigration>(x => new MapItemMigration(x));
                case CSObjectTypes.BinaryData:
                    return MigrationDefinition.Create<BinaryData, BinaryDataMigration>(x => new BinaryDataMigration(x));
                case CSObjectTypes.GlobalEvent:
                    return MigrationDefinition.Create<GlobalEvent, GlobalEventMigration>(x => new GlobalEventMigration(x));
                case CSObjectTypes.EventCondition:
                    return MigrationDefinition.Create<EventCondition, EventConditionMigration>(x => new EventConditionMigration(x));
                case CSObjectTypes.EventSchedule:
                    return MigrationDefinition.Create<EventSchedule, EventScheduleMigration>(x => new EventScheduleMigration(x));
                case CSObjectTypes.EventScheduleItem:
                    return MigrationDefinition.Create<EventScheduleItem, EventScheduleItemMigration>(x => new EventScheduleItemMigration(x));
                case CSObjectTypes.MailServer:
                    return MigrationDefinition.Create<MailServer, MailServerMigration>(x => new MailServerMigration(x));
                case CSObjectTypes.LayoutTemplate:
                    return MigrationDefinition.Create<LayoutTemplate, LayoutTemplateMigration>(x => new LayoutTemplateMigration(x));
                case CSObjectTypes.DeviceModel:
                    return MigrationDefinition.Create<DeviceModelWrapper, DeviceModelMigration>(x => new DeviceModelMigration(x), false);
                case CSObjectTypes.VisualGroup:
                    return MigrationDefinition.Create<VisualGroup, VisualGroupMigration>(x => new VisualGroupMigration(x));
                case CSObjectTypes.Layout:
                    return MigrationDefinition.Create<Layout, LayoutMigration>(x => new LayoutMigration(x));
                case CSObjectTypes.LayoutGroup:
                    return MigrationDefinition.Create<LayoutGroup, LayoutGroupMigration>(x => new LayoutGroupMigration(x));
                case CSObjectTypes.VideoWall:
                    return MigrationDefinition.Create<VideoWall, VideoWallMigration>(x => new VideoWallMigration(x));
                case CSObjectTypes.UserButton:
                    return MigrationDefinition.Create<UserButton, UserButtonMigration>(x => new UserButtonMigration(x));
                case CSObjectTypes.VideoWallGroup:
                    return MigrationDefinition.Create<VideoWallGroup, VideoWallGroupMigration>(x => new VideoWallGroupMigration(x));
                case CSObjectTypes.UserButtonGroup:
                    return MigrationDefinition.Create<UserButtonGroup, UserButtonGroupMigration>(x => new UserButtonGroupMigration(x));
                case CSObjectTypes.ExternalService:
                    return MigrationDefinition.Create<ExternalService, ExternalServiceMigration>(x => new ExternalServiceMigration(x));
                case CSObjectTypes.ExternalServiceGroup:
                    return MigrationDefinition.Create<ExternalServiceGroup, ExternalServiceGroupMigration>(x => new ExternalServiceGroupMigration(x));
                case CSObjectTypes.SharedChannel:
                    return MigrationDefinition.Create<SharedChannel, SharedChannelMigration>(x => new SharedChannelMigration(x));
                case CSObjectTypes.DataSource:
                    return MigrationDefinition.Create<DataSource, DataSourceMigration>(x => new DataSourceMigration(x));
                case CSObjectTypes.DataSourceProfile:
                    return MigrationDefinition.Create<DataSourceProfile, DataSourceProfileMigration>(x => new DataSourceProfileMigration(x));
                case CSObjectTypes.UserProfile:
                    return MigrationDefinition.Create<UserProfile, UserProfileMigration>(x => new UserProfileMigration(x));
                case CSObjectTypes.Counter:
                    return MigrationDefinition.Create<SoftwareCounter, SoftwareCounterMigration>(x => new SoftwareCounterMigration(x));
                case CSObjectTypes.VcaCounter:
                    return MigrationDefinition.Create<VcaCounter, VcaCounterMigration>(x => new VcaCounterMigration(x));
                case CSObjectTypes.Report:
                    return MigrationDefinition.Create<ReportConfig, ReportConfigMigration>(x => new ReportConfigMigration(x));
                case CSObjectTypes.DoorConfig:
                    return MigrationDefinition.Create<DoorConfig, DoorConfigMigration>(x => new DoorConfigMigration(x));
                case CSObjectTypes.SecurityZoneConfig:
                    return MigrationDefinition.Create<SecurityZoneConfig, SecurityZoneConfigMigration>(x => new SecurityZoneConfigMigration(x));
                case CSObjectTypes.SecurityPartitionConfig:
                    return MigrationDefinition.Create<SecurityPartitionConfig, SecurityPartitionConfigMigration>(x => new SecurityPartitionConfigMigration(x));
                case CSObjectTypes.SecurityOutputConfig:
                    return MigrationDefinition.Create<SecurityOutputConfig, SecurityOutputConfigMigration>(x => new SecurityOutputConfigMigration(x));
                case CSObjectTypes.AccessControlConfig:
                    return MigrationDefinition.Create<AccessControlConfig, AccessControlConfigMigration>(x => new AccessControlConfigMigration(x));
                case CSObjectTypes.BolidOrionConfig:
                    return MigrationDefinition.Create<BolidOrionConfig, BolidOrionConfigMigration>(x => new BolidOrionConfigMigration(x));
                case CSObjectTypes.OpcClientConfig:
                    return MigrationDefinition.Create<OpcClientConfig, OpcClientConfigMigration>(x => new OpcClientConfigMigration(x));
                case CSObjectTypes.UserCalendar:
                    return MigrationDefinition.Create<UserCalendar, UserCalendarMigration>(x => new UserCalendarMigration(x));
                case CSObjectTypes.GsmModem:
                    return MigrationDefinition.Create<GsmModem, GsmModemMigration>(x => new GsmModemMigration(x));
                case CSObjectTypes.TimeSeriesDatabase:
                    return MigrationDefinition.Create<TimeSeriesDatabase, TimeSeriesDatabaseMigration>(x => new TimeSeriesDatabaseMigration(x));
                default:
                    return null;
            }
        }

        private void RefreshDependencies(Migration sender, Migration migration, ISet<Migration> processed)
        {
            // Add returns false for an item already visited, which ends this branch.
            if (!processed.Add(migration))
                return;
            // The item is refreshed before the items that reference it, so they read its updated
            // IsSelected and Target id.
            migration.RefreshTarget();
            foreach (var dependent in migration.Dependencies)
                RefreshDependencies(migration, dependent, processed);
        }

        /// <summary>
        /// Children are the migrations whose ParentMigration is this one. Every level scans all
        /// migrations in the context.
        /// </summary>
        private void SelectChildren(bool value, ISet<Migration> processed, ISet<Migration> parents)
        {
            if (!processed.Add(this))
                return;
            // When selecting, each child also selects the items it references, so a selected child
            // does not point at unselected references.
            if (value)
                SelectParents(true, parents);
            foreach (var migration in Context.MigrationData.GetMigrations())
            {
                if (migration.ParentMigration != this)
                    continue;
                migration.IsUserSelected = value;
                migration.SelectChildren(value, processed, parents);
            }
        }

        /// <summary>
        /// Walks to the items this one references: an item lists this one in its Dependencies
        /// exactly when this source references it. Items that are not selectable ignore the change.
        /// </summary>
        private void SelectParents(bool value, ISet<Migration> processed)
        {
            if (!processed.Add(this))
                return;
            foreach (var migration in Context.MigrationData.GetMigrations())
            {
                if (!migration.Dependencies.Contains(this))
                    continue;
                migration.IsUserSelected = value;
                migration.SelectParents(value, processed);
            }
        }

        #endregion
    }
}
