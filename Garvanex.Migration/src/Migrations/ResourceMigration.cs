/*
 * Base for migrations of IResource objects: it makes them visible, exposes source and target as
 * IResource, uses titles as display text, and keeps targets with negative ids registered in
 * Context.LocalData.
 */
using System.Linq;
using CentralServer;
using Garvanex.Data;
using Garvanex.Infrastructure.Validation;

namespace Garvanex.Migration.Migrations
{
    public abstract class ResourceMigration<T> : Migration<T>, IResourceMigration where T : class, IResource
    {
        protected ResourceMigration(T source, IValidator validator = null) :
            base(source, validator)
        { IsVisible = true; }

        IResource IResourceMigration.Source
        { get { return Source; } }

        IResource IResourceMigration.Target
        { get { return Target; } }

        public override string GetSourceText()
        {
            return Source.Title;
        }

        public override string GetTargetText()
        {
            return Target.Title;
        }

        protected override ICSObject CreateTarget()
        {
            IResource t = (IResource)base.CreateTarget();
            t.FolderId = Context.TargetFolderId;
            // New targets go into Context.TargetFolderId and get a title run through the
            // uniqueness manager against both local and server data.
            t.Title = Context.ResourceUniqueStringsManager.GetUniqueValue<T, string>(
                new[] { Context.LocalData, Context.ServerData },
                "Title",
                t.Title,
                Context.ResourceUniqueStringsManager.ResourceTitleUniquenssStrategy);

            Context.RaiseInitializingResource(t);

            return t;
        }

        protected T GetMergeTargetByTitle()
        {
            // Returns the first server object of type T whose Title equals the source title by
            // ordinal comparison, or null when none matches.
            return ((EntityMap<T>)Context.ServerData[typeof(T)]).Values.FirstOrDefault(x => x.Title == Source.Title);
        }

        protected override void SetTarget(ICSObject target)
        {
            // Negative ids mark objects kept in LocalData: the old target is removed before
            // base.SetTarget replaces it and the new one is added afterwards, so LocalData, which
            // CreateTarget checks titles against, holds only the current target. A null target
            // skips both steps.
            if (Target?.Id < 0)
            { Context.LocalData[typeof(T)].RemoveObject(Target.Id); }

            base.SetTarget(target);

            if (Target?.Id < 0)
            { Context.LocalData[typeof(T)].AddObject(Target.Id, Target); }
        }
    }
}
