/*
 * Defines migrations for permissions, recording configurations, profiles, schedules, schedule
 * items and parent/child relations. Permission, schedule-item and relation migrations are marked
 * not selectable and read icon, title and selection state from
 * Context.MigrationData.MigrationResourceMap, keyed by the resource or child id of their source.
 * Recording configurations, profiles and schedules reuse a server object of the same title when
 * one exists. Dependencies are registered once per type in static constructors and stored by
 * Migration<T>.
 */
using Garvanex.Infrastructure.Validation;
using Garvanex.Migration.Migrations;
using CentralServer;
using System.Linq;
using Garvanex.Infrastructure.Utililities;
using Garvanex.Data;

namespace Garvanex.Migration.Migrations
{
    public class PermissionMigration : Migration<Permission>
    {
        
        static PermissionMigration()
        {
            // The resource is both the parent and a dependency, and the recipient is a second
            // dependency; both use cascadeMigrate and required set to true.
            RegisterParent(x => x.ResourceId, typeof(IResource));
            RegisterDependency(x => x.ResourceId, typeof(IResource), true, true);
            RegisterDependency(x => x.RecipientId, typeof(IResource), true, true);
        }

        public PermissionMigration(Permission source) :
            base(source)
        {
            IsSelectable = false;
        }

        public override ImageType ImageType
        {
            // Shows the icon of the resource the permission applies to, not one of its own.
            get { return Context.MigrationData.MigrationResourceMap[Source.ResourceId].ImageType; }
        }

        public bool IsResourceSelected
        { get { return Context.MigrationData.MigrationResourceMap[Source.ResourceId].IsSelected; } }

        public string ResourceTitle
        {
            // The entry found for ResourceId must implement IResourceMigration, or this cast
            // throws InvalidCastException.
            get { return ((IResourceMigration) Context.MigrationData.MigrationResourceMap[Source.ResourceId]).Source.Title; }
        }

        public string Verb
        { get { return GetTargetText(); } }

        public override string GetTargetText()
        {
            // Each user permission is formatted by the enum display-name formatter and the results
            // are joined with a comma and space, so two permissions give "A, B".
            return string.Join(", ", Source.GetUserPermissions().Select(x => x.FormatWith(Context.Formatters.EnumDisplayNameFormatter)));
        }

        public override CentralServer.UpdateRequestObject GetUpdateRequestObject()
        {
            // The request carries only the target's recipient and resource ids, plus the target's
            // flags set as added flags.
            Permission p = new Permission
            {
                RecipientId = Target.RecipientId,
                ResourceId = Target.ResourceId
            };

            p.SetAddedFlags(Target.GetFlags());
            return p.ToUpdateRequestObject();
        }
    }

    public class RecordingConfigMigration : ResourceMigration<RecordingConfig>
    {
        static RecordingConfigMigration()
        {
            // Both references pass cascadeMigrate false and required true.
            RegisterDependency(x => x.RecordingProfileId, typeof (IResource), false, true);
            RegisterDependency(x => x.ScheduleId, typeof(IResource), false, true);
        }

        public RecordingConfigMigration(RecordingConfig source) :
            base(source)
        { }

        #region Overrides of Migration

        protected override CentralServer.ICSObject GetMergeTarget()
        { return GetMergeTargetByTitle(); }

        #endregion
    }

    public class RecordingProfileMigration : ResourceMigration<RecordingProfile>
    {
        public RecordingProfileMigration(RecordingProfile source) :
            base(source)
        { }

        #region Overrides of Migration

        protected override CentralServer.ICSObject GetMergeTarget()
        { return GetMergeTargetByTitle(); }

        #endregion
    }
    
    public class RecordingScheduleMigration : ResourceMigration<RecordingSchedule>
    {
        static RecordingScheduleMigration()
        {
            RegisterDependency(x => x.UserCalendarId, typeof(IResource), false, true);
        }

        public RecordingScheduleMigration(RecordingSchedule source) :
            base(source)
        { }

        #region Overrides of Migration

        protected override CentralServer.ICSObject GetMergeTarget()
        { return GetMergeTargetByTitle(); }

        #endregion
    }
    
    public class RecordingScheduleItemMigration : Migration<RecordingScheduleItem>
    {
        static RecordingScheduleItemMigration()
        {
            RegisterParent(x => x.ResourceId, typeof(IResource));
            // This dependency has a predicate that is true only for a Migration whose
            // MigrationAction is Add; where the predicate is applied is up to the base class.
            RegisterDependency(x => x.ResourceId,
                               typeof(IResource), true, true,
                               m => m.MigrationAction == MigrationAction.Add);
            RegisterDependency(x => x.RecordingProfileResourceId, typeof(IResource), false, true);
        }

        public RecordingScheduleItemMigration(RecordingScheduleItem source) :
            base(source)
        {
            // Marked not selectable at construction, like permission and relation migrations.
            IsSelectable = false;
        }
    }

    public class RelationMigration : Migration<Relation>
    {
        static RelationMigration()
        {
            RegisterParent(x => x.ParentId, typeof(IResource));
            RegisterDependency(x => x.ParentId, typeof(IResource), true, true);
            RegisterDependency(x => x.ChildId, typeof(IResource), true, true);
        }

        public RelationMigration(Relation source) :
            base(source)
        {
            IsSelectable = false;
        }

        public string ChildTitle
        {
            // Title, icon and selection state come from the child's entry in MigrationResourceMap,
            // not the parent's.
            get { return ((IResourceMigration)Context.MigrationData.MigrationResourceMap[Source.ChildId]).Source.Title; }
        }

        public override ImageType ImageType
        {
            get { return Context.MigrationData.MigrationResourceMap[Source.ChildId].ImageType; }
        }

        public bool IsChildSelected
        { get { return Context.MigrationData.MigrationResourceMap[Source.ChildId].IsSelected; } }
    }
}
