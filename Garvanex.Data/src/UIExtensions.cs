/*
 * Graph types for resources and their relations. UiRelation links a parent and a child UiResource
 * and takes its Id from the wrapped Relation. UiResource collects relations in Parents and
 * Children sets, and UiResourceSlim keeps the same links as plain id arrays.
 */
using System.Collections.Generic;
using CentralServer;

namespace Garvanex.Data
{
    public class UiRelation
    {
        public UiRelation(Relation relation, UiResource parent, UiResource child)
        {
            Relation = relation;
            Parent = parent;
            Child = child;
        }

        public Relation Relation { get; set; }

        /// <summary>
        /// Reads the current Relation each time, so assigning a new Relation changes Id.
        /// </summary>
        public int Id => Relation.Id;

        public UiResource Parent
        {
            get;
        }

        public UiResource Child
        {
            get;
        }
    }

    public class UiResource
    {
        public UiResource(int id)
        {
            Id = id;
        }

        public int Id { get; }

        /// <summary>
        /// UiRelation overrides no Equals, so these sets compare relations by reference.
        /// </summary>
        public HashSet<UiRelation> Parents { get; } = new HashSet<UiRelation>();

        public HashSet<UiRelation> Children { get; } = new HashSet<UiRelation>();

        public Resource Resource { get; set; }
    }

    public class UiResourceSlim
    {
        public UiResourceSlim(int id)
        {
            Id = id;
        }

        public int Id { get; }

        public Resource Resource { get; set; }

        public int[] Parents { get; set; }

        public int[] Children { get; set; }
    }
}
