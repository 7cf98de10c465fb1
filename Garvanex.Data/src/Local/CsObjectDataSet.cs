/*
 * Keeps central-server objects in memory as one row collection per object kind, and keeps those
 * collections consistent with change handlers wired up in the constructor. Rows for servers, user
 * groups, users, channels, mail servers, actions and events are mirrored into a shared Resources
 * collection. Removing a resource cascades into the relations, permissions and event-action rules
 * that refer to its Id. Removing a user or user group also drops the profiles attached to it.
 * Callers reach the collections through the typed properties, the Collections dictionary or the
 * two GetCollection lookups, and GetNewRow wraps a raw object in the matching row type before it
 * is stored.
 */
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Runtime.CompilerServices;


namespace Garvanex.Data.Local
{
    [Localizable(false)]
    public class CsObjectDataSet : DataSet
    {
        /// <summary>
        /// Builds every collection before registering any handler. The handler constructors receive
        /// the collection properties as arguments at registration time, so those properties must
        /// already hold instances or the handlers would be bound to null.
        /// </summary>
        public CsObjectDataSet()
        {
            // Each property is assigned inside its dictionary entry, so the dictionary and the
            // typed properties share the same collection instances. The keys are object classes,
            // not row types. The resources entry is keyed by CentralServer.Resource, while its
            // collection holds IResource rows.
            this.Collections = new System.Collections.Generic.Dictionary<System.Type, IRowCollection>
            {
                {typeof(CentralServer.Resource),        this.Resources = new CsObjectRowCollection<ICsObjectRow<CentralServer.IResource>>()},
                {typeof(CentralServer.Relation),        this.Relations = new CsObjectRowCollection<ICsObjectRow<CentralServer.Relation>>()},
                {typeof(CentralServer.Permission),      this.Permissions = new CsObjectRowCollection<ICsObjectRow<CentralServer.Permission>>()},
                {typeof(CentralServer.Server),          this.Servers = new CsObjectRowCollection<ICsObjectRow<CentralServer.Server>>()},
                {typeof(CentralServer.DeviceChannel),   this.Channels = new CsObjectRowCollection<ICsObjectRow<CentralServer.DeviceChannel>>()},
                {typeof(CentralServer.UserGroup),       this.UserGroups = new CsObjectRowCollection<ICsObjectRow<CentralServer.UserGroup>>()},
                {typeof(CentralServer.User),            this.Users = new CsObjectRowCollection<ICsObjectRow<CentralServer.User>>()},
                {typeof(CentralServer.MailServer),      this.MailServers = new CsObjectRowCollection<ICsObjectRow<CentralServer.MailServer>>()},
                {typeof(CentralServer.Action),          this.Actions = new CsObjectRowCollection<ICsObjectRow<CentralServer.Action>>()},
                {typeof(CentralServer.Event),           this.Events = new CsObjectRowCollection<ICsObjectRow<CentralServer.Event>>()},
                {typeof(CentralServer.EventActionRule), this.EventActionRules = new CsObjectRowCollection<ICsObjectRow<CentralServer.EventActionRule>>()},
                {typeof(CentralServer.UserProfile), this.UserProfiles = new CsObjectRowCollection<ICsObjectRow<CentralServer.UserProfile>>()},
            };

            AddHandler
            (
                new CsObjectRowCollectionHandler<ICsObjectRow<CentralServer.IResource>>
                (
                    this.Resources,
                    System.Collections.Specialized.NotifyCollectionChangedAction.Remove,
                    new System.Action<ICsObjectRow<CentralServer.IResource>>
                    (x =>
                    {
                        // When a resource row is removed, every relation naming its Id as parent
                        // or child is removed too. For example, removing resource 7 deletes
                        // relations 7→3 and 5→7. ToList takes a snapshot first, so Remove is not
                        // called on the sequence that Where is still enumerating.
                        this.Relations.Where(r => (r.CsObject.ParentId == x.CsObject.Id) || (r.CsObject.ChildId == x.CsObject.Id)).ToList().ForEach(r => this.Relations.Remove(r));
                    })
                )
            );

            AddHandler
            (
                new CsObjectRowCollectionHandler<ICsObjectRow<CentralServer.IResource>>
                (
                    this.Resources,
                    System.Collections.Specialized.NotifyCollectionChangedAction.Remove,
                    new System.Action<ICsObjectRow<CentralServer.IResource>>
                    (x =>
                    {
                        // Drops every permission in which the removed resource is either the
                        // recipient or the resource being granted, matched by Id. The same ToList
                        // snapshot is taken before removing.
                        this.Permissions.Where(r => (r.CsObject.RecipientId == x.CsObject.Id) || (r.CsObject.ResourceId == x.CsObject.Id)).ToList().ForEach(r => this.Permissions.Remove(r));
                    })
                )
            );
            AddHandler
            (
                new CsObjectRowCollectionHandler<ICsObjectRow<CentralServer.IResource>>
                (
                    this.Resources,
                    System.Collections.Specialized.NotifyCollectionChangedAction.Remove,
                    new System.Action<ICsObjectRow<CentralServer.IResource>>
                    (x =>
                    {
                        // A rule goes if the removed resource's Id appears in any of its seven
                        // reference fields. For example, a resource used only as a rule's
                        // ScheduleId still deletes that rule.
                        this.EventActionRules.Where(r => (r.CsObject.SourceId == x.CsObject.Id) || (r.CsObject.TargetId == x.CsObject.Id) || (r.CsObject.ActionId == x.CsObject.Id) || (r.CsObject.EventId == x.CsObject.Id) || (r.CsObject.ServerId == x.CsObject.Id) || (r.CsObject.ScheduleId == x.CsObject.Id) || (r.CsObject.ConditionId == x.CsObject.Id)).ToList().ForEach(r => this.EventActionRules.Remove(r));
                    })
                )
            );

            AddHandler
            (
                new CsObjectRowCollectionHandler<ICsObjectRow<CentralServer.IResource>>
                (
                    this.Resources,
                    System.Collections.Specialized.NotifyCollectionChangedAction.Remove,
                    new System.Action<ICsObjectRow<CentralServer.IResource>>
                    (x =>
                    {
                        this.Relations.Where(r => (r.CsObject.ParentId == x.CsObject.Id) || (r.CsObject.ChildId == x.CsObject.Id)).ToList().ForEach(r => this.Relations.Remove(r));
                    })
                )
            );

            // Profiles belong to a user through ResourceId matching the user's Id. A removed user
            // is also removed from Resources by the handlers from AddResourceCollection, so the
            // resource-level cascades above run for it as well.
            AddHandler
            (
                new CsObjectRowCollectionHandler<ICsObjectRow<CentralServer.User>>
                (
                    this.Users,
                    System.Collections.Specialized.NotifyCollectionChangedAction.Remove,
                    new System.Action<ICsObjectRow<CentralServer.User>>(x => this.UserProfiles.Where(p => p.CsObject.ResourceId == x.CsObject.Id).ToList().ForEach(p => this.UserProfiles.Remove(p)))
                )
            );

            // Applies the same profile cleanup to user groups, matching each profile's ResourceId
            // against the removed group's Id.
            AddHandler
            (
                new CsObjectRowCollectionHandler<ICsObjectRow<CentralServer.UserGroup>>
                (
                    this.UserGroups,
                    System.Collections.Specialized.NotifyCollectionChangedAction.Remove,
                    new System.Action<ICsObjectRow<CentralServer.UserGroup>>(x => this.UserProfiles.Where(p => p.CsObject.ResourceId == x.CsObject.Id).ToList().ForEach(p => this.UserProfiles.Remove(p)))
                )
            );

            // Only these seven kinds are mirrored into Resources. User profiles, relations,
            // permissions and event-action rules stay in their own collections and never appear in
            // Resources.
            this.AddResourceCollection(this.Servers);
            this.AddResourceCollection(this.UserGroups);
            this.AddResourceCollection(this.Users);
            this.AddResourceCollection(this.Channels);
            this.AddResourceCollection(this.MailServers);
            this.AddResourceCollection(this.Actions);
            this.AddResourceCollection(this.Events);
            return;
        }


        /// <summary>
        /// Shared view of every resource-like row. It is fed by the Add handlers of the seven
        /// mirrored collections, and its Remove handlers drive the relation, permission and rule
        /// cascades.
        /// </summary>
        public CsObjectRowCollection<ICsObjectRow<CentralServer.IResource>> Resources { get; private set; }

        public CsObjectRowCollection<ICsObjectRow<CentralServer.Server>> Servers { get; private set; }

        public CsObjectRowCollection<ICsObjectRow<CentralServer.UserGroup>> UserGroups { get; private set; }

        public CsObjectRowCollection<ICsObjectRow<CentralServer.User>> Users { get; private set; }

        public CsObjectRowCollection<ICsObjectRow<CentralServer.UserProfile>> UserProfiles { get; private set; }

        public CsObjectRowCollection<ICsObjectRow<CentralServer.Action>> Actions { get; private set; }

        public CsObjectRowCollection<ICsObjectRow<CentralServer.Event>> Events { get; private set; }

        public CsObjectRowCollection<ICsObjectRow<CentralServer.DeviceChannel>> Channels { get; private set; }

        public CsObjectRowCollection<ICsObjectRow<CentralServer.MailServer>> MailServers { get; private set; }

        public CsObjectRowCollection<ICsObjectRow<CentralServer.Relation>> Relations { get; private set; }

        public CsObjectRowCollection<ICsObjectRow<CentralServer.Permission>> Permissions { get; private set; }

        public CsObjectRowCollection<ICsObjectRow<CentralServer.EventActionRule>> EventActionRules { get; private set; }

        /// <summary>
        /// Lookup from object class to collection. It holds the same instances as the typed
        /// properties, filled once in the constructor.
        /// </summary>
        public System.Collections.Generic.IDictionary<System.Type, IRowCollection> Collections { get; private set; }

        /// <summary>
        /// Links a typed collection to Resources in both directions with three handlers. The
        /// constraint accepts any ICSObject row, but the Add handler casts through object to
        /// ICsObjectRow&lt;IResource&gt;. A row type that does not implement that interface
        /// therefore compiles but throws InvalidCastException when a row is added.
        /// </summary>
        private void AddResourceCollection<TRow>(CsObjectRowCollection<TRow> rowCollection)
            where TRow : ICsObjectRow<CentralServer.ICSObject>
        {
            // The same row instance that entered the typed collection is added to Resources, so
            // both collections refer to one row object.
            AddHandler
            (
                new CsObjectRowCollectionHandler<TRow>
                (
                    rowCollection,
                    System.Collections.Specialized.NotifyCollectionChangedAction.Add,
                    new System.Action<TRow>
                    (
                        x => this.Resources.Add((ICsObjectRow<CentralServer.IResource>)(object)x)
                    )
                )
            );

            // Removal is matched by Id, not by reference, so every Resources row with the same Id
            // is removed. The ToList snapshot keeps enumeration and removal apart.
            AddHandler
            (
                new CsObjectRowCollectionHandler<TRow>
                (
                    rowCollection,
                    System.Collections.Specialized.NotifyCollectionChangedAction.Remove,
                    new System.Action<TRow>
                    (
                        x => this.Resources.Where(r => r.CsObject.Id == x.CsObject.Id).ToList().ForEach(r => this.Resources.Remove(r))
                    )
                )
            );

            // Handles the reverse direction: a row removed from Resources also removes the typed
            // row with the same Id. Each call registers one such handler, so after the constructor
            // Resources carries seven of them, and each scans only its own collection.
            AddHandler
            (
                new CsObjectRowCollectionHandler<ICsObjectRow<CentralServer.IResource>>
                (
                    this.Resources,
                    System.Collections.Specialized.NotifyCollectionChangedAction.Remove,
                    new System.Action<ICsObjectRow<CentralServer.IResource>>
                    (
                        x => rowCollection.Where(r => r.CsObject.Id == x.CsObject.Id).ToList().ForEach(r => rowCollection.Remove(r))
                    )
                )
            );
        }

        /// <summary>
        /// Chooses the collection by exact comparison of TRow with each interface row type. Asking
        /// for ICsObjectRow&lt;Server&gt; returns Servers. A concrete type such as
        /// CsObjectRow&lt;Server&gt;, or ICsObjectRow&lt;ICSObject&gt;, matches no branch and
        /// yields null. The cast succeeds only because TRow equals the collection's element type in
        /// the matched branch.
        /// </summary>
        public System.Collections.Generic.IList<TRow> GetCollection<TRow>()
            where TRow : ICsObjectRow<CentralServer.ICSObject>
        {
            if(typeof(TRow) == typeof(ICsObjectRow<CentralServer.IResource>))
            {
                return (System.Collections.Generic.IList<TRow>)this.Resources;
            }
            else if(typeof(TRow) == typeof(ICsObjectRow<CentralServer.Server>))
            {
                return (System.Collections.Generic.IList<TRow>)this.Servers;
            }
            else if(typeof(TRow) == typeof(ICsObjectRow<CentralServer.UserGroup>))
            {
                return (System.Collections.Generic.IList<TRow>)this.UserGroups;
            }
            else if(typeof(TRow) == typeof(ICsObjectRow<CentralServer.User>))
            {
                return (System.Collections.Generic.IList<TRow>)this.Users;
            }
            else if(typeof(TRow) == typeof(ICsObjectRow<CentralServer.Action>))
            {
                return (System.Collections.Generic.IList<TRow>)this.Actions;
            }
            else if(typeof(TRow) == typeof(ICsObjectRow<CentralServer.Event>))
            {
                return (System.Collections.Generic.IList<TRow>)this.Events;
            }
            else if(typeof(TRow) == typeof(ICsObjectRow<CentralServer.MailServer>))
            {
                return (System.Collections.Generic.IList<TRow>)this.MailServers;
            }
            else if(typeof(TRow) == typeof(ICsObjectRow<CentralServer.Relation>))
            {
                return (System.Collections.Generic.IList<TRow>)this.Relations;
            }
            else if(typeof(TRow) == typeof(ICsObjectRow<CentralServer.Permission>))
            {
                return (System.Collections.Generic.IList<TRow>)this.Permissions;
            }
            else if(typeof(TRow) == typeof(ICsObjectRow<CentralServer.EventActionRule>))
            {
                return (System.Collections.Generic.IList<TRow>)this.EventActionRules;
            }
            else if(typeof(TRow) == typeof(ICsObjectRow<CentralServer.DeviceChannel>))
            {
                return (System.Collections.Generic.IList<TRow>)this.Channels;
            }
            else if(typeof(TRow) == typeof(ICsObjectRow<CentralServer.UserProfile>))
            {
                return (System.Collections.Generic.IList<TRow>)this.UserProfiles;
            }
            // Reached when TRow matches none of the twelve row types; callers must check for null.
            return null;
        }

        /// <summary>
        /// Maps the object-type enum to a collection and returns it as a non-generic IList. Device
        /// maps to Channels, and Resource maps to the shared Resources collection.
        /// </summary>
        public System.Collections.IList GetCollection(CentralServer.CSObjectTypes csObjectType)
        {
            switch(csObjectType)
            {
                case CentralServer.CSObjectTypes.Server:                      return this.Servers;
                case CentralServer.CSObjectTypes.UserGroup:                   return this.UserGroups;
                case CentralServer.CSObjectTypes.User:                        return this.Users;
                case CentralServer.CSObjectTypes.Device:                      return this.Channels;
                case CentralServer.CSObjectTypes.Action:                      return this.Actions;
                case CentralServer.CSObjectTypes.Event:                       return this.Events;
                case CentralServer.CSObjectTypes.Resource:                    return this.Resources;
                case CentralServer.CSObjectTypes.MailServer:                  return this.MailServers;
                case CentralServer.CSObjectTypes.EventActionRule:             return this.EventActionRules;
                case CentralServer.CSObjectTypes.Permission:                  return this.Permissions;
                case CentralServer.CSObjectTypes.Relation:                    return this.Relations;
                case CentralServer.CSObjectTypes.UserProfile:                 return this.UserProfiles;
            }
            // Any enum value not listed above gets null rather than an exception.
            return null;
        }

        /// <summary>
        /// Dispatches on the object's own ObjectType and wraps it in a row of the matching type. A
        /// null csObject throws when ObjectType is read. If ObjectType disagrees with the object's
        /// runtime class, the cast throws InvalidCastException.
        /// </summary>
        public ICsObjectRow GetNewRow(CentralServer.ICSObject csObject)
        {
            switch(csObject.ObjectType)
            {
                case CentralServer.CSObjectTypes.Action:                      return new CsObjectRow<CentralServer.Action>((CentralServer.Action)csObject);
                case CentralServer.CSObjectTypes.Device:                      return new CsObjectRow<CentralServer.DeviceChannel>((CentralServer.DeviceChannel)csObject);
                case CentralServer.CSObjectTypes.Event:                       return new CsObjectRow<CentralServer.Event>((CentralServer.Event)csObject);
                case CentralServer.CSObjectTypes.EventActionRule:             return new CsObjectRow<CentralServer.EventActionRule>((CentralServer.EventActionRule)csObject);
                case CentralServer.CSObjectTypes.MailServer:                  return new CsObjectRow<CentralServer.MailServer>((CentralServer.MailServer)csObject);
                case CentralServer.CSObjectTypes.Permission:                  return new CsObjectRow<CentralServer.Permission>((CentralServer.Permission)csObject);
                case CentralServer.CSObjectTypes.Relation:                    return new CsObjectRow<CentralServer.Relation>((CentralServer.Relation)csObject);
                // Resource objects are wrapped as IResource rows, the element type the Resources
                // collection holds.
                case CentralServer.CSObjectTypes.Resource:                    return new CsObjectRow<CentralServer.IResource>((CentralServer.IResource)csObject);
                case CentralServer.CSObjectTypes.Server:                      return new CsObjectRow<CentralServer.Server>((CentralServer.Server)csObject);
                case CentralServer.CSObjectTypes.User:                        return new CsObjectRow<CentralServer.User>((CentralServer.User)csObject);
                case CentralServer.CSObjectTypes.UserGroup:                   return new CsObjectRow<CentralServer.UserGroup>((CentralServer.UserGroup)csObject);
                case CentralServer.CSObjectTypes.UserProfile:                 return new CsObjectRow<CentralServer.UserProfile>((CentralServer.UserProfile)csObject);
            }
            // Objects whose ObjectType has no case get no row, and null is returned instead.
            return null;
        }
    }
}
