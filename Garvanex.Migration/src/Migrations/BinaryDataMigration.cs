/*
 * Migrates a BinaryData record as a child of its resource. A record named BackgroundImage gets a
 * stub whose data is the XML-serialized import source, and without that stub the record is not
 * migratable. RefreshTarget later copies the target's ResourceId onto the stub.
 */
using CentralServer;
using Garvanex.Data;
using Garvanex.Infrastructure.Serialization;

namespace Garvanex.Migration.Migrations
{
    public class BinaryDataMigration : Migration<BinaryData>
    {
        static BinaryDataMigration()
        {
            RegisterParent(x => x.ResourceId, typeof(IResource));
            // The owning resource is migrated along, but only when this record is being added.
            RegisterDependency(x => x.ResourceId, typeof (IResource), cascadeMigrate: true, required: true, condition: m => m.MigrationAction == MigrationAction.Add);
        }

        public BinaryDataMigration(BinaryData source) : base(source)
        {
            IsSelectable = false;
        }

        public ImportSource ImportSource { get; private set; }

        public override bool IsMigratable
        {
            get { return TargetStub != null && base.IsMigratable; }
        }

        public BinaryData TargetStub { get; private set; }

        public override UpdateRequestObject GetUpdateRequestObject()
        {
            // The request is built from the stub rather than the source, so TargetStub must be
            // non-null here.
            return TargetStub.ToUpdateRequestObject();
        }

        public override void Initialize()
        {
            base.Initialize();

            // Records the source server's key and the source item's id for the stub.
            ImportSource = new ImportSource
            {
                ImportId = Context.MigrationData.SourceServer.Key,
                ItemId = Source.Id.ToString(),
            };

            // need to create stub BinaryData for image
            if (Source.Name == "BackgroundImage")
            {
                // The stub gets a fresh id from the context's generator, and its ResourceId stays
                // unset until RefreshTarget runs.
                TargetStub = new BinaryData
                {
                    Id = Context.IdGenerator.GetNextId(),
                    Name = "BackgroundImageImport",
                    Data = ImportSource.SerializeXml().GetBytes(),
                };
            }
        }

        protected override void RefreshTarget()
        {
            base.RefreshTarget();

            if (TargetStub != null)
            {
                // set stub's resource id from target
                TargetStub.ResourceId = Target.ResourceId;
            }
        }
    }
}
