/*
 * Defines migrations that carry device channels, devices and device or channel groups from source
 * data onto a target server. Each class's static constructor registers its parent and dependency
 * links in the per-type tables of Migration<T>, and the instance constructor hands a static
 * validator to the base. During Initialize a channel finds the device migration whose source is
 * its parent and adds itself to that device's ChannelMigrations list, which the device validator
 * later reads. Group migrations reuse an existing server object with the same title as their merge
 * target.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CentralServer;
using Garvanex.Data;
using Garvanex.Infrastructure.Validation;
using Garvanex.Infrastructure.Validation.Generic;
using Garvanex.Migration.Properties;
using Garvanex.Infrastructure.Utililities;

namespace Garvanex.Migration.Migrations
{
    public class ChannelMigration : ResourceMigration<DeviceChannel>
    {
        /// <summary>
        /// One rule keyed on IsDuplicate whose condition is !IsDuplicate; its message names the
        /// source GUID of the channel that already exists on the server.
        /// </summary>
        private static readonly Validator<ChannelMigration> ChannelMigrationValidator =
            new Validator<ChannelMigration>
            {
                {
                    x => x.IsDuplicate, x => !x.IsDuplicate, x => string.Format(Properties.Resources.MigrationObjectChannel_SourceExists, x.Source.SourceGuid)
                }
            };

        static ChannelMigration()
        {
            // The owning Device is the parent; the dependency on the same property passes
            // cascadeMigrate false, so IsSourceMandatory is false while IsTargetMandatory keeps
            // its default of true.
            RegisterParent(x => x.ParentId, typeof(Device));
            RegisterDependency(x => x.ParentId, typeof(IResource), false);
        }

        public ChannelMigration(DeviceChannel source) :
            base(source, ChannelMigrationValidator) { }

        public DeviceMigration DeviceMigration { get; private set; }
        public string DeviceTitle
        {
            // Null when Initialize found no device migration for this channel.
            get { return DeviceMigration?.Source.Title; }
        }
        public bool IsDuplicate { get; private set; }

        public override void Initialize()
        {
            base.Initialize();
            
            // A ParentId of 0 means no parent, so DeviceMigration stays null and the channel joins
            // no device's list. The lookup only sees device migrations already present in
            // MigrationData when Initialize runs.
            if (Source.ParentId != 0)
            {
                DeviceMigration = Context.MigrationData.GetMigrations<DeviceMigration>()
                    .FirstOrDefault(x => x.Source.Id == Source.ParentId);
            }
            if (DeviceMigration != null)
            { DeviceMigration.ChannelMigrations.Add(this); }

            // An empty SourceGuid never counts as a duplicate; otherwise any server channel
            // carrying the same GUID makes this true.
            IsDuplicate = Source.SourceGuid != Guid.Empty &&
                          Context.ServerData[typeof(DeviceChannel)].Values.Cast<DeviceChannel>().Any(c => c.SourceGuid == Source.SourceGuid);
        }

        #region Overrides of ResourceMigration<DeviceChannel>

        protected override ICSObject CreateTarget()
        {
            DeviceChannel channel = (DeviceChannel)base.CreateTarget();

            // The target keeps the folder and unique title from base.CreateTarget, but its three
            // storage ids are set to 0 instead of whatever the base left in them.
            channel.EdgeStreamStorageId = 0;
            channel.MainStorageId = 0;
            channel.SubStreamStorageId = 0;

            return channel;
        }

        #endregion
    }

    public class ChannelGroupMigration : ResourceMigration<DeviceChannelGroup>
    {
        public ChannelGroupMigration(DeviceChannelGroup source) :
            base(source)
        { }

        #region Overrides of Migration

        protected override CentralServer.ICSObject GetMergeTarget()
        { return GetMergeTargetByTitle(); }

        #endregion
    }

    public class DeviceGroupMigration : ResourceMigration<DeviceGroup>
    {
        public DeviceGroupMigration(DeviceGroup source) :
            base(source)
        { }

        #region Overrides of Migration

        protected override CentralServer.ICSObject GetMergeTarget()
        { return GetMergeTargetByTitle(); }

        #endregion
    }

    public class DeviceMigration : ResourceMigration<Device>
    {
        /// <summary>
        /// Kept so OnDependencyRefreshed can recognise the model dependency by reference.
        /// </summary>
        private static readonly DependencyDef _modelDep;
        /// <summary>
        /// Filled by ChannelMigration.Initialize, one entry for each channel migration whose source
        /// parent is this device.
        /// </summary>
        public readonly IList<ChannelMigration> ChannelMigrations = new List<ChannelMigration>();
        private static readonly Validator<DeviceMigration> DeviceMigrationValidator;

        static DeviceMigration()
        {
            RegisterParent(x => x.ParentId, typeof(Server));
            RegisterDependency(x => x.ParentId, typeof(IResource), true, true);
            _modelDep = RegisterDependency(x => x.ModelId, typeof(DeviceModelWrapper), true, true);

            DeviceMigrationValidator = new Validator<DeviceMigration>();
            DeviceMigrationValidator.AddRule(x => x.TargetModelDisplayTitle, x => x.Target.ModelId > 0, x => string.Format(Properties.Resources.MigrationObjectDevice_Unknown_model, x.SourceDeviceDisplayTitle), ValidationSeverity.Information);
            // All returns true on an empty list, so a device with no channel migrations fails this
            // rule just like one whose channels are all duplicates.
            DeviceMigrationValidator.AddRule(x => x.TargetModelDisplayTitle, x => !x.ChannelMigrations.All(c => c.IsDuplicate), x => Properties.Resources.MigrationObjectDevice_AllChannelsDuplicates, ValidationSeverity.Information);
        }

        public DeviceMigration(Device source): base(source, DeviceMigrationValidator)
        { }

        private DeviceModelWrapper _sourceWrapper;
        /// <summary>
        /// Three cases: without a model wrapper, the plain source title; with a wrapper but no
        /// DriverData, the vendor and title display text; otherwise that text combined with
        /// DriverData through a resource format string.
        /// </summary>
        public string SourceDeviceDisplayTitle
        {
            get
            {
                if (_sourceWrapper == null)
                { return GetSourceText(); }

                if (_sourceWrapper.DriverData == null)
                { return GetModelDisplayTitle(_sourceWrapper.Vendor, _sourceWrapper.Title); }

                return string.Format(Properties.Resources.MigrationObjectDevice_SourceDeviceDisplayTitleFormat,
                                     GetModelDisplayTitle(_sourceWrapper.Vendor, _sourceWrapper.Title),
                                     _sourceWrapper.DriverData);
            }
        }

        public string TargetModelDisplayTitle
        {
            get
            {
                // Falls back to the source display title unless the wrapper has resolved to a
                // DeviceModel.
                return _sourceWrapper == null || _sourceWrapper.DeviceModel == null
                                   ? SourceDeviceDisplayTitle
                                   : _sourceWrapper.GetDisplayTitle();
            }
        }

        #region Overrides of MigrationPoco<Device>

        protected override void OnDependencyRefreshed(DependencyDef dependency, Migration migration, bool valid)
        {
            if (dependency == _modelDep)
            {
                // A null migration leaves any earlier wrapper in place.
                if (migration == null)
                { return; }

                // The wrapper feeds both display-title properties and the unknown-model rule's
                // message; when the model has a target, the device target's ConfigFlags take that
                // target's capabilities.
                _sourceWrapper = (DeviceModelWrapper)migration.Source;

                // null-safety in case the source device points to a non-existent model
                if (migration.Target != null)
                { Target.ConfigFlags = ((DeviceModelWrapper)migration.Target).Capabilities; }
            }
        }

        #endregion

        private string GetModelDisplayTitle(string vendor, string title)
        {
            return string.Format(Data.Properties.Resources.ServerDataExtensions_GetDisplayTitle_Format, vendor, title);
        }
    }
}
