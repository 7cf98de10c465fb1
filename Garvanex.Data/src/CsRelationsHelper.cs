/*
 * Keeps a registry of relation definitions grouped by object type, and uses it to find an object's
 * parent in an entity set. AddRelation builds a definition from a property expression, deriving
 * its name, getter, index and typed action, and files it under the object type of TTable.
 * GetParent takes the definitions for the object's type and resolves the first one flagged Parent.
 * It reads the key property and looks that key up in the set. A Resource found that way can be
 * replaced by the object of the type its ResourceType maps to, under the same id.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using CentralServer;
using Garvanex.Infrastructure;
using Garvanex.Infrastructure.Utililities;

namespace Garvanex.Data {
  public class CsRelationsHelper {
    private readonly IDictionary<CSObjectTypes, IList<CsRelationDefinition>> _relations;
    public IDictionary<CSObjectTypes, IList<CsRelationDefinition>> Relations => _relations;

    private IEnumerable<CsRelationDefinition> GetRelations() {
      return Relations.SelectMany(relation => relation.Value);
    }

    public static readonly CsRelationsHelper Instance = new CsRelationsHelper();
    public ICSObject GetParent(ICSObject csObject, EntitySet set) {
      if (Relations.TryGetValue(csObject.ObjectType, out var relationList)) {
        foreach (var relationDefinition in relationList) {
          // Only the first definition flagged Parent is used; if its lookup fails the method
          // returns null without trying later Parent definitions.
          if (relationDefinition.RelationTypes.HasFlag(RelationTypes.Parent)) {
            var relation = GetParentDependency(csObject, set, relationDefinition, true);
            return relation == null ? null : relation.RelatedObject;
          }
        }
      }
      return null;
    }

    private CsRelation GetParentDependency(ICSObject csObject, EntitySet set, CsRelationDefinition relationDefinition, bool getRealObject) {
      var relationValue = relationDefinition.PropertyWrapper.Get(csObject);

      Type relatedObjectType = relationDefinition.RelatedType;
      // Relations declared against the IResource interface are looked up under the concrete
      // Resource type in the set.
      if (relatedObjectType == typeof(IResource)) {
        relatedObjectType = typeof(Resource);
      }

      if (!set.TryGetItem(relatedObjectType, relationValue, out var relatedObject)) {
        return null;
      }

      // With getRealObject set, a Resource is replaced by the object of the type its ResourceType
      // maps to, under the same id; if that second lookup fails the plain Resource is kept.
      if (getRealObject && relatedObjectType == typeof(Resource) && relatedObject is Resource resource) {
        var csObjectInfo = resource.Type.GetCsObjectInfo();
        if (set.TryGetItem(csObjectInfo.Type, resource.Id, out var newObject)) {
          relatedObject = newObject;
        }
      }

      return new CsRelation(csObject, relationDefinition, (ICSObject)relatedObject);
    }

    /// <summary>
    /// The name joins the TTable type name and the property name with a dot; the untyped
    /// CustomAction casts its argument back to TTable, so it must only receive TTable objects, and
    /// a null customAction leaves it null.
    /// </summary>
    private void AddRelation<TTable, TKey>(System.Linq.Expressions.Expression<Func<TTable, TKey>> propertyLambda, Type relatedType,
                                           RelationTypes relationTypes, Action<TTable> customAction = null) where TTable : ICSObject {
      var relation = new CsRelationDefinition {
        Name            = typeof(TTable).Name + "." + ReflectionHelpers.GetPropertyName(propertyLambda),
        RelationTypes   = relationTypes,
        PropertyWrapper = new PropertyWrapper<TTable, TKey>(propertyLambda),
        Type            = typeof(TTable),
        CsObjectType    = ServerDataExtensions.GetCsObjectType<TTable>(),
        RelatedType     = relatedType,
        CustomAction    = customAction == null ? default(Action<object>) : (x) => customAction((TTable)x),
        IndexInfo       = new IndexInfo<TTable, TKey> {
                                                        Name        = ReflectionHelpers.GetPropertyName(propertyLambda),
                                                        ValueGetter = propertyLambda.Compile(),
                                                        CreateIndex = () => new Index<TKey, TKey>(),
                                                      },
      };
      // The first definition for an object type creates its list and later ones append, so
      // registration order is the order GetParent searches.
      if (!Relations.TryGetValue(relation.CsObjectType, out var relationsDefinition)) {
        relationsDefinition = new List<CsRelationDefinition>();
        Relations.Add(relation.CsObjectType, relationsDefinition);
      }
      relationsDefinition.Add(relation);

    }
  }
}
