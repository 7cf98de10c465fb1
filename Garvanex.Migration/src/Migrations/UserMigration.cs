/*
 * Defines resource migrations for users, user groups, buttons, button groups, video walls and
 * video wall groups. Users and all the group types use a server object with the same title as
 * their merge target, while plain buttons and video walls keep the base behaviour. Users also
 * restrict the action choice to a single entry.
 */
using System.Collections.Generic;
using CentralServer;

namespace Garvanex.Migration.Migrations
{
    #region User Migrations

    public class UserMigration : ResourceMigration<User>
    {
        public UserMigration(User source) :
            base(source)
        { }

        public string SourceFullName
        {
            get { return Source.FullName; }
        }

        protected override CentralServer.ICSObject GetMergeTarget()
        { return GetMergeTargetByTitle(); }

        #region Overrides of Migration

        /// <summary>
        /// Only one choice is offered: Merge when a server user with the same title was found,
        /// otherwise Add, so the user cannot switch between them.
        /// </summary>
        protected override IList<MigrationAction> GetMigrationActions(ICSObject mergeTarget)
        {
            return mergeTarget != null ? new[] {MigrationAction.Merge} : new[] {MigrationAction.Add};
        }
        #endregion
    }

    public class UserGroupMigration : ResourceMigration<UserGroup>
    {
        public UserGroupMigration(UserGroup source) :
            base(source)
        { }

        #region Overrides of Migration

        protected override CentralServer.ICSObject GetMergeTarget()
        { return GetMergeTargetByTitle(); }

        #endregion
    }

    #endregion

    #region Button Migrations

    public class UserButtonMigration : ResourceMigration<UserButton>
    {
        public UserButtonMigration(UserButton source) :
            base(source)
        { }
    }

    public class UserButtonGroupMigration : ResourceMigration<UserButtonGroup>
    {
        public UserButtonGroupMigration(UserButtonGroup source) :
            base(source)
        { }

        #region Overrides of Migration

        protected override CentralServer.ICSObject GetMergeTarget()
        { return GetMergeTargetByTitle(); }

        #endregion
    }

    #endregion

    #region VideoWall Migrations
    
    public class VideoWallMigration : ResourceMigration<VideoWall>
    {
        public VideoWallMigration(VideoWall source) :
            base(source)
        { }
    }
    
    public class VideoWallGroupMigration : ResourceMigration<VideoWallGroup>
    {
        public VideoWallGroupMigration(VideoWallGroup source) :
            base(source)
        { }

        #region Overrides of Migration

        protected override CentralServer.ICSObject GetMergeTarget()
        { return GetMergeTargetByTitle(); }

        #endregion
    }

    #endregion
}
