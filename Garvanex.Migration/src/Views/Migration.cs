/*
 * Declares the shared migration contracts and the generic base Migration<T>. Static fields of
 * Migration<T> exist once per closed type T, so each subclass's static constructor fills the
 * dependency list and parent definition for its own object type through RegisterDependency and
 * RegisterParent, and instances pass them to the non-generic base through the DependencyDefs and
 * ParentDependencyDef overrides. The static constructor resolves the CS object type and its image
 * type once per T. MigrationAction lists the choices a user has for each object.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Linq.Expressions;
using Garvanex.Data;
using Garvanex.Infrastructure.Utililities;
using Garvanex.Infrastructure.Validation;
using CentralServer;

namespace Garvanex.Migration.Views
{
    /// <summary>
    /// Interface for the view
    /// </summary>
    public interface IMigrationDetailViewModel : INotifyPropertyChanged
    {
        MigrationAction MigrationAction { get; set; }
        BindingList<ILookupEntry> MigrationActions { get; }
    }
}

namespace Garvanex.Migration
{
    /// <summary>
    /// Lets callers read any resource migration's source and target as IResource without knowing T.
    /// </summary>
    public interface IResourceMigration
    {
        IResource Source { get; }
        IResource Target { get; }
    }
}

namespace Garvanex.Migration.Migrations
{
    /// <summary>
    /// Base class for migrations
    /// </summary>
    public abstract class Migration<T> : Migration where T: ICSObject
    {
        public static readonly CSObjectTypes CsObjectType;

        /// <summary>
        /// Only appended to, one entry for each RegisterDependency call made for this T.
        /// </summary>
        private static readonly IList<DependencyDef> _DependencyDefs = new List<DependencyDef>();

        private static readonly ImageType ObjectImageType;

        /// <summary>
        /// Set by RegisterParent; a later call replaces the earlier definition, and it stays null
        /// for types that never call it.
        /// </summary>
        private static DependencyDef _ParentDependencyDef;

        static Migration()
        {
            CsObjectType = ServerDataExtensions.GetCsObjectType<T>();
            ObjectImageType = CsObjectType.GetCsObjectInfo().ImageType;
        }

        public Migration(T source, IValidator validator = null) :
            base(source, validator)
        { }

        public override ImageType ImageType
        { get { return ObjectImageType; } }

        public override string ObjectType
        { get { return Source.ObjectType.GetCsObjectInfo().Name; } }

        public new T Source
        { get { return (T)base.Source; } }

        public new T Target
        { get { return (T)base.Target; } }

        protected override IEnumerable<DependencyDef> DependencyDefs
        { get { return _DependencyDefs; } }

        protected override DependencyDef ParentDependencyDef
        { get { return _ParentDependencyDef; } }

        /// <summary>
        /// Looks up the server object with the same id as the source, returning default(T), which
        /// is null for reference types, when none exists.
        /// </summary>
        protected T GetServerResource()
        {
            IEntityMap resMap = Context.ServerData[typeof(T)];

            object target;
            return resMap.TryGetValue(Source.Id, out target) ? (T)target : default(T);
        }

        /// <summary>
        /// cascadeMigrate becomes IsSourceMandatory, required becomes IsTargetMandatory, and
        /// condition is stored as the predicate. The returned definition can be kept to recognise
        /// the dependency later, as DeviceMigration does with its model dependency.
        /// </summary>
        protected static DependencyDef RegisterDependency<TProperty>(
            Expression<Func<T, TProperty>> propertyLambda,
            Type type,
            bool cascadeMigrate = true,
            bool required = true,
            Func<Migration, bool> condition = null)
        {
            DependencyDef def = new DependencyDef
            {
                PropertyWrapper = new PropertyWrapper<T, TProperty>(propertyLambda),
                IsSourceMandatory = cascadeMigrate,
                IsTargetMandatory = required,
                Predicate = condition,
                Type = type
            };

            _DependencyDefs.Add(def);
            return def;
        }

        /// <summary>
        /// Variant for a property of another type T0, read through PropertyWrapper2 with an
        /// explicit setter; it adds to the same list as the overload above.
        /// </summary>
        protected static DependencyDef RegisterDependency<T0, TProperty>(
            Expression<Func<T0, TProperty>> propertyLambda,
            Action<T0, TProperty> setter,
            Type type,
            bool isSourceMandatory,
            bool isTargetMandatory,
            Func<Migration, bool> predicate = null)
        {
            DependencyDef def = new DependencyDef
            {
                PropertyWrapper = new PropertyWrapper2<T0, TProperty>(propertyLambda, setter),
                IsSourceMandatory = isSourceMandatory,
                IsTargetMandatory = isTargetMandatory,
                Predicate = predicate,
                Type = type
            };

            _DependencyDefs.Add(def);
            return def;
        }

        protected static void RegisterParent<TProperty>(Expression<Func<T, TProperty>> propertyLambda, Type parentType)
        {
            _ParentDependencyDef = new DependencyDef
            {
                PropertyWrapper = new PropertyWrapper<T, TProperty>(propertyLambda),
                Type = parentType
            };
        }
    }
}

namespace Garvanex.Migration
{
    /// <summary>
    /// The Action that a user can take on an Migration object
    /// </summary>
    [Localizable(true)]
    public enum MigrationAction
    {
        /// <summary>
        /// Unknown is 0, the enum's default value; each display name is read from the resource
        /// strings.
        /// </summary>
        [Display(ResourceType = typeof(Properties.Resources), Name = "MigrationAction_Unknown")]
        Unknown = 0,
        [Display(ResourceType = typeof(Properties.Resources), Name = "MigrationAction_Add")]
        Add,
        [Display(ResourceType = typeof(Properties.Resources), Name = "MigrationAction_Merge")]
        Merge
    }

    public interface ISourceDataProvider
    {
        void Fill();
    }
}
