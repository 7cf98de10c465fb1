/*
 * Builds lookup tables in the static constructor that map each CSObjectTypes value to its
 * CsObjectInfo, and map the info's CLR type back to it. Many extension helpers then serve from
 * those tables. The helpers create EntitySets for a database type and copy ObjectResult responses
 * into mutable or read-only entity maps. They also derive icon types, build update requests and
 * edit permission flags. Lookups that use the dictionary indexer throw KeyNotFoundException for
 * any type without an info. The Try/GetCsObjects helpers return empty or false instead.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using Garvanex.Data.Properties;
using CentralServer;
using Garvanex.Infrastructure.Bindings.Commands;
using Garvanex.Infrastructure.Utililities;

namespace Garvanex.Data
{
	/// <summary>
	/// ・サーバーからのデータの保持等に関するクラスの拡張メソッド、変更済みメソッドを定義します。
	/// ・サーバーで定義された構造体を利用しやすくするためのヘルパー的メソッドも定義します。
	/// </summary>
	public static class ServerDataExtensions
	{
		/// <summary>
		/// IsExternalSource compares DeviceModelWrapper.Id against this value.
		/// </summary>
		private const int ExternalSourceDeviceModelId = 4263;

		/// <summary>
		/// Filled together with CsObjectInfoMapByType. Enum values whose CreateInfo returns null
		/// are missing from both maps.
		/// </summary>
		public static readonly IDictionary<CSObjectTypes, CsObjectInfo> CsObjectInfoMapByCsObjectTypes = new Dictionary<CSObjectTypes, CsObjectInfo>();
		public static readonly IDictionary<Type, CsObjectInfo> CsObjectInfoMapByType = new Dictionary<Type, CsObjectInfo>();
		/// <summary>
		/// Assigned after the maps are filled because it is built from their key set.
		/// </summary>
		public static readonly ReadOnlyEntityMapFactoryCollection FactoryCollection;

		static ServerDataExtensions()
		{
			foreach (var item in Enum.GetValues(typeof(CSObjectTypes)).Cast<CSObjectTypes>())
			{
				var info = CsObjectInfo.CreateInfo(item);
				if (info == null) continue;
				CsObjectInfoMapByCsObjectTypes.Add(item, info);
				// Add throws if two enum values yield infos that share one Type, so each Type must
				// belong to a single CSObjectTypes.
				CsObjectInfoMapByType.Add(info.Type, info);
			}

			FactoryCollection = new ReadOnlyEntityMapFactoryCollection(CsObjectInfoMapByType.Keys);
		}

		/// <summary>
		/// Holds one IEntityMapFactory per registered CLR type. Each factory is created once, by
		/// reflection, when the collection is built.
		/// </summary>
		public class ReadOnlyEntityMapFactoryCollection
		{
			private readonly Dictionary<Type, IEntityMapFactory> _factories;

			public ReadOnlyEntityMapFactoryCollection(IEnumerable<Type> types)
			{
				_factories = types.ToDictionary(x => x, CreateEntityMapFactory);
			}

			public IEntityMapFactory GetFactory(Type type)
			{
				// Throws KeyNotFoundException for a type that was not registered in the static
				// constructor.
				return _factories[type];
			}

			/// <summary>
			/// Closes EntityMapFactory&lt;&gt; over the given type and calls its public
			/// parameterless constructor. For example, type Resource produces an
			/// EntityMapFactory&lt;Resource&gt;.
			/// </summary>
			private static IEntityMapFactory CreateEntityMapFactory(Type type)
			{
				var genericType = typeof(EntityMapFactory<>);
				var argType = genericType.MakeGenericType(type);
				var virtualCtor = argType.GetConstructor(Type.EmptyTypes);
				return (IEntityMapFactory)virtualCtor.Invoke(null);
			}


		}
		// ---------------------------------------------------------
		// EntitySet / EntityMap　の激しく便利な拡張メソッド
		// ---------------------------------------------------------

		public static EntitySet CreateEntitySet(IEnumerable<CSObjectTypes> objectTypeses, bool createIndices = false)
		{
			var entitySet = new EntitySet();

			// Iterates the registered infos rather than the argument. Requested types with no info
			// are therefore skipped, and maps are added in dictionary order. Contains is evaluated
			// once per info, which is why the overload below passes a materialized array.
			foreach (var info in CsObjectInfoMapByCsObjectTypes.Values.Where(x => objectTypeses.Contains(x.CsObjectType)))
			{
				entitySet.Add(info.Type, info.CreateEntityMap());
			}

			// Reindexing is optional and happens only after every map has been added.
			if (createIndices)
				entitySet.Reindex();

			return entitySet;
		}

		/// <param name="createIndices">
		/// 子供は初回にインデックスを貼るべき。
		/// リロードならインデックスを再作成するべき。
		///</param>
		public static EntitySet CreateEntitySet(DatabaseType databaseType, bool createIndices = false)
		{
			// Chooses the types whose DatabaseTypes include databaseType. ToArray keeps the filter
			// from being re-run for each Contains call in the overload above.
			return CreateEntitySet(
				CsObjectInfoMapByCsObjectTypes
					.Where(x => x.Value.DatabaseTypes.Contains(databaseType))
					.Select(x => x.Key)
				.ToArray(),
				createIndices);
		}

		public static CsObjectInfo[] GetCsObjectInfos(DatabaseType databaseType)
		{
			return CsObjectInfoMapByCsObjectTypes
				.Where(x => x.Value.DatabaseTypes.Contains(databaseType))
				.Select(x => x.Value)
				.ToArray();
		}

		public static CsObjectInfo GetCsObjectInfo(this CSObjectTypes types)
		{
			return CsObjectInfoMapByCsObjectTypes[types];
		}

		/// <summary>
		/// Depends on the numeric cast in ToCSObjectTypes, so each ResourceType value must match a
		/// registered CSObjectTypes value.
		/// </summary>
		public static CsObjectInfo GetCsObjectInfo(this ResourceType resourceType) => GetCsObjectInfo(resourceType.ToCSObjectTypes());

		
		public static CsObjectInfo GetCsObjectInfo(Type type)
		{
			return CsObjectInfoMapByType[type];
		}

		/// <summary>
		/// A type is returned only if it both supports requests and belongs to the given database.
		/// </summary>
		public static CSObjectTypes[] GetRequestableCSObjectTypes(DatabaseType databaseType)
		{
			return CsObjectInfoMapByCsObjectTypes.Values
				.Where(x => x.IsRequestSupported && x.DatabaseTypes.Contains(databaseType))
				.Select(x => x.CsObjectType).ToArray();
		}
		/// <summary>
		/// ICSObjectからCsIdを取得します。
		/// </summary>
		public static CsId GetCsId(this ICSObject csObject)
		{
			return new CsId(csObject);
		}

		/// <summary>
		/// <paramref name="csObjectTypes"/>に対応するDefaultCsObjectCreationParametersが
		/// 初期生成情報です。
		/// <para>
		/// ・構成要素で初期生成情報を直接指定する場合はそちらを使用します。
		/// ・構成要素に指定が無い場合は、リソースタイプ毎に指定されている初期生成情報を
		/// 返します。
		/// ・初期生成を許可する場合はnewコマンドのタイトル等の標準的な要素を含めた
		/// 初期生成情報を返します。
		/// ・それ以外は初期生成情報を持ちません。
		/// </para>
		/// </summary>
		public static IEnumerable<CsObjectCreationParameters> CreateDefaultCsObjectCreationParameters(CSObjectTypes csObjectTypes)
		{
			// Checked in priority order: IsNewAllowed first, then explicit CreationParameters,
			// then one default entry built from the info's view type and new-item title.
			var info = CsObjectInfoMapByCsObjectTypes[csObjectTypes];

			// newが不可能なら空リストを返す
			if (!info.IsNewAllowed)
				return Enumerable.Empty<CsObjectCreationParameters>();

			// 直接指定されていればそれを返す
			if (info.CreationParameters != null)
				return info.CreationParameters;

			// 初期生成情報を返す
			return new List<CsObjectCreationParameters>()
			{
				new CsObjectCreationParameters(csObjectTypes)
				{
					ViewType = info.DefaultViewType,
					Text = info.NewItemCommandTitle,
					BindingOption = BindingOptions.DefaultValue,
				}
			};
		}

		/// <summary>
		/// オブジェクトの種類に対応するアイコン種類を返します。
		/// </summary>
		public static ImageType GetImageType(this ICSObject csObject)
		{
			if (csObject == null)
				return ImageType.NotSet;

			// リソースの場合はタイプに応じた種類を返す
			if (csObject.ObjectType == CSObjectTypes.Resource)
				return ((IResource)(csObject as Resource)).GetImageType();

			return GetCsObjectInfo(csObject.ObjectType).ImageType;
		}

		public static ImageType GetImageType(CSObjectTypes csObjectType)
		{
			return GetCsObjectInfo(csObjectType).ImageType;
		}
		/// <summary>
		/// オブジェクトの種類に対応するアイコン種類を返します。
		/// </summary>
		public static ImageType GetImageType(this IResource resource)
		{
			if (resource == null)
				return ImageType.NotSet;

			return GetCsObjectInfo(resource.Type.ToCSObjectTypes()).ImageType;
		}

		public static ImageType GetImageType(ResourceType resourceType)
		{
            return GetCsObjectInfo(resourceType.ToCSObjectTypes()).ImageType;
        }
		
        /// <summary>
        /// インデックスの名前を返します。
        /// </summary>
        public static string GetIndexName<TTable, TKey>(Expression<Func<TTable, TKey>> propertyLambda)
        {
            // Formats the table type's short name, a dot, and the name that GetPropertyName
            // extracts from the lambda.
            return string.Format("{0}.{1}", typeof(TTable).Name, propertyLambda.GetPropertyName());
        }

		/// <summary>
		/// 情報一覧を返します。
		/// </summary>
		public static IEnumerable<CsObjectInfo> GetInfos()
		{
			return CsObjectInfoMapByType.Values;
		}
		/// <summary>
		/// The get is 2 fa enabled.
		/// </summary>
		/// <param name="session">
		/// The session.
		/// </param>
		/// <returns>
		/// The <see cref="bool"/>.
		/// </returns>
		public static bool GetIs2FaEnabled(this Session session)
		{
			// A null cache means no Policies were loaded, which counts as disabled.
			var readOnlyEntityMap = session.DataReader.GetCache<Policies>(DatabaseType.Property);

			if (readOnlyEntityMap == null)
				return false;

			// SingleOrDefault gives null for zero policies, which falls back to false. It throws
			// InvalidOperationException if more than one policy is cached.
			var enable = readOnlyEntityMap
				.Select(x => x.Value)
				.SingleOrDefault()
				?.GetAuthServiceConfiguration().Enabled;

			return enable ?? false;
		}

		public static Type GetObjectType(this CSObjectTypes type)
		{
			return CsObjectInfoMapByCsObjectTypes[type].Type;
		}


		/// <summary>
		/// 使用中の権限をすべて返します。
		/// </summary>
		public static IEnumerable<UserPermissions> GetUserPermissions(this Permission permission)
		{
			return permission.GetFlags().GetFlags();
		}

		/// <summary>
		/// 使用中の権限をすべて返します。
		/// </summary>
		public static IEnumerable<UserPermissions> GetUserPermissions(this ScheduledPermission permission)
		{
			return permission.GetFlags().GetFlags();
		}

		/// <summary>
		/// エラーかどうか返します。
		/// </summary>
		public static bool IsError(this int result)
		{
			// FINISHED and RETRY_REQUEST are not errors, but IsSuccess accepts only SUCCEEDED. A
			// retry result is therefore neither an error nor a success.
			switch (result)
			{
				case (int)Responses.SUCCEEDED:
				case (int)Responses.FINISHED:
				case (int)Responses.RETRY_REQUEST:
					return false;

				default:
					return true;
			}
		}

		/// <summary>
		/// 成功かどうか返します。
		/// </summary>
		public static bool IsSuccess(this int result)
		{
			return result == (int)Responses.SUCCEEDED;
		}

		/// <summary>
		/// 外部デバイスかどうかを返します。
		/// </summary>
		public static bool IsExternalSource(this DeviceModelWrapper model)
		{
			return model.Id == ExternalSourceDeviceModelId;
		}

		/// <summary>
		/// 接続種別のタイトルを返す
		/// </summary>
		public static string GetDisplayTitle(this DeviceModelWrapper model)
		{
			// A null model yields the Unknown resource string. Otherwise the vendor and title are
			// inserted into the format resource.
			return model == null
				? Properties.Resources.ServerDataExtensions_GetDisplayTitle_Unknown
				: String.Format(Properties.Resources.ServerDataExtensions_GetDisplayTitle_Format,
					model.Vendor,
					model.Title);
		}

		/// <summary>
		/// 新規オブジェクトかどうか返します。
		/// </summary>
		public static bool IsNew(this ICSObject @object)
		{
			// A negative Id marks an object not yet stored on the server. ToUpdateRequestObject
			// uses this to choose Create instead of Update.
			return (@object.Id < 0);
		}

		/// <summary>
		/// リクエスト対象に指定するオブジェクトの種類を追加します。
		/// </summary>
		public static void RequestObjectType(this ObjectRequestEx request, CSObjectTypes objectType)
		{
			// 指定済みなら何もしない
			if (request.ObjectTypes.Contains(objectType))
				return;

			// The Contains check above keeps the request's type list free of duplicates.
			request.ObjectTypes.Add(objectType);
		}

		/// <summary>
		/// 追加の権限を付与します。
		/// </summary>
		public static void SetAddedFlag(this Permission permission, UserPermissions flag)
		{
			// Reads the added-flags set, changes it and writes it back through UpdateFlag. The
			// removed-flags set is left alone.
			permission.UpdateFlag(x => x.GetAddedFlags(),
				(x, f) => x.SetAddedFlags(f),
				x => x.SetFlag(flag));
		}

		/// <summary>
		/// 追加の権限を外します。
		/// </summary>
		public static void RemoveAddedFlag(this Permission permission, UserPermissions flag)
		{
			permission.UpdateFlag(x => x.GetAddedFlags(),
				(x, f) => x.SetAddedFlags(f),
				x => x.RemoveFlag(flag));
		}

		/// <summary>
		/// 解除済み権限を付与します。
		/// </summary>
		public static void SetRemovedFlag(this Permission permission, UserPermissions flag)
		{
			permission.UpdateFlag(x => x.GetRemovedFlags(),
				(x, f) => x.SetRemovedFlags(f),
				x => x.SetFlag(flag));
		}

        /// <summary>
        /// 応答を反映させます。
        /// </summary>
        public static void Fill(this EntitySet set, ObjectResult response)
        {
            // Only types already present in the set are filled. Types that the response lacks keep
            // their objects and version.
            foreach (var itemType in set.Keys)
            {
                var csObjectType = CsObjectInfoMapByType[itemType].CsObjectType;
                IEnumerable<ICSObject> csObjects;
                if (response.TryGetCsObjects(csObjectType, out csObjects))
                {
                    var csObjectList = csObjects.ToList();
                    // The two-argument call binds to the private Update overload. That overload
                    // skips the version comparison and is given no removals, so existing objects
                    // are only added or replaced.
                    set[itemType].Update(csObjectList, null);
                    set[itemType].Version = response.Version;
                }
            }
        }

        public static IReadOnlyEntitySet ToReadOnlyEntitySet(this ObjectResult response)
        {
            var entityMaps = new Dictionary<Type, IReadOnlyEntityMap>();

            // A map is built only for types present in ListDictionary. Removed entries for other
            // types are ignored.
            foreach (var item in response.ListDictionary)
            {
                var csObjectType = item.Key;
                var type = CsObjectInfoMapByCsObjectTypes[csObjectType].Type;
                var readOnlyEntityMap = FactoryCollection.GetFactory(type).CreateReadOnlyEntityMap();

                // The read-only map's Update returns the map to keep, so the result replaces the
                // empty one just created.
                readOnlyEntityMap = readOnlyEntityMap.Update(
                    response.Version,
                    response.GetCsObjects(csObjectType).ToList(),
                    response.RemovedObjects.Where(x => x.Type == csObjectType).Select(x => x.Id).ToList(),
                    true);

                entityMaps[type] = readOnlyEntityMap;
            }

            return new ReadOnlyEntitySet(entityMaps);
        }

        /// <summary>
        /// リソースを追加します。
        /// </summary>
        public static void AddResources(this ObjectResult response)
        {
            // Reuses the response's existing Resource list when present. The cast requires the
            // stored value to be a List<Resource>.
            List<Resource> resources;
            if (!response.ListDictionary.TryGetValue(CSObjectTypes.Resource, out var resource))
                resources = new List<Resource>();
            else
                resources = (List<Resource>)resource ?? new List<Resource>();

            // Seeded with the ids already listed. Ids are deduplicated across all resource types
            // together, so an id already seen from any type is skipped.
            var existIdSet = new HashSet<int>(resources.Select(x => x.Id));
            foreach (var csObjectType in response.ListDictionary.Keys)
            {
                var info = CsObjectInfoMapByCsObjectTypes[csObjectType];

                // リソース以上とリソースじゃないやつは除外
                if (csObjectType == CSObjectTypes.Resource || !info.IsResource)
                    continue;

                if (!response.TryGetCsObjects(csObjectType, out var csObjects))
                    continue;

                foreach (var item in csObjects)
                {
                    // すでに存在するリソースは追加しない
                    if (!existIdSet.Add(item.Id))
                        continue;

                    resources.Add(new Resource(csObjectType)
                    {
                        Id = item.Id,
                        Title = ((IResource)item).Title
                    });
                }
            }

            // Written back after the loop, because changing ListDictionary while enumerating its
            // Keys would throw. Nothing is stored when the list stays empty.
            if (resources.Any())
                response.ListDictionary[CSObjectTypes.Resource] = resources;
        }

        public static CSObjectTypes ToCSObjectTypes(this ResourceType resourceType)
		{
			// Converts by numeric value, so the two enums must share numbering.
			return (CSObjectTypes)resourceType;
		}

		public static UpdateRequestObject ToDeleteRequestObject(this ICSObject @object)
		{
			return new UpdateRequestObject(RequestOperationType.Delete, @object);
		}

		public static UpdateRequestObject ToUpdateRequestObject(this ICSObject @object)
		{
			return new UpdateRequestObject(@object.IsNew() ? RequestOperationType.Create : RequestOperationType.Update, @object);
		}

		public static bool TryGetCsObjects(this ObjectResult result, CSObjectTypes objectType, out IEnumerable<ICSObject> csObjects)
		{
			object csObject;
			if (!result.ListDictionary.TryGetValue(objectType, out csObject))
			{
				csObjects = null;
				return false;
			}

			// Throws InvalidCastException if the stored value does not implement
			// IEnumerable<ICSObject>.
			csObjects = (IEnumerable<ICSObject>)csObject;
			return true;
		}

		public static IEnumerable<ICSObject> GetCsObjects(this ObjectResult result, CSObjectTypes objectType)
		{
			IEnumerable<ICSObject> csObjects;
			return result.TryGetCsObjects(objectType, out csObjects) ? csObjects : new ICSObject[0];
		}

		public static IEnumerable<T> GetCsObjects<T>(this ObjectResult result)
		{
			CsObjectInfo info;
			// Unregistered T yields an empty sequence rather than throwing.
			if (!CsObjectInfoMapByType.TryGetValue(typeof(T), out info))
				return Enumerable.Empty<T>();

			var type = info.CsObjectType;
			object csObject;
			if (result.ListDictionary.TryGetValue(type, out csObject))
				return (IEnumerable<T>)csObject;

			return Enumerable.Empty<T>();
		}

		/// <summary>
		/// Removals are applied before additions. An id that appears in both lists therefore ends
		/// up present, holding the updated object.
		/// </summary>
		private static void Update(this IEntityMap map, IEnumerable<ICSObject> updated, IEnumerable<RemovedObject> removed)
		{
			if (removed != null)
			{
				foreach (var id in removed)
				{
					map.RemoveObject(id.Id);
				}
			}
			if (updated != null)
			{
				foreach (var csObject in updated)
				{
					map.AddOrUpdateObject(csObject.Id, csObject);
				}
			}
		}

		public static void Update(this IEntityMap map, IEnumerable<ICSObject> updated, IEnumerable<RemovedObject> removed, int version)
		{
			// Stale and repeated responses are ignored. For example, with a map version of 5, a
			// response version of 5 does nothing, while 6 applies the changes and sets the version
			// to 6.
			if (version <= map.Version)
				return;

			map.Update(updated, removed);
			map.Version = version;
		}

		public static void Update(this IEntityMap map, CSObjectTypes csObjectTypes, ObjectResult response)
		{
			// Passes only the removals for this object type, along with the response version for
			// the guard above.
			map.Update(response.GetCsObjects(csObjectTypes),
				response.RemovedObjects.Where(x => x.Type == csObjectTypes),
				response.Version);
		}

		public static CSObjectTypes GetCsObjectType<T>()
			where T : ICSObject
		{
			return CsObjectInfoMapByType[typeof(T)].CsObjectType;
		}

		public static CSObjectTypes GetCsObjectType(Type type)
		{
			return CsObjectInfoMapByType[type].CsObjectType;
		}

		/// <summary>
		/// フラグを更新します。
		/// </summary>
		public static void UpdateFlag<TObject, TFlag>(this TObject @object, Func<TObject, Flags<TFlag>> getFlags,
			Action<TObject, Flags<TFlag>> setFlag, Action<Flags<TFlag>> updateAction)
		{
			// The same flags instance is passed to setFlag after updateAction changes it, so the
			// change is stored back on the object.
			var f = getFlags(@object);
			updateAction(f);
			setFlag(@object, f);
		}

		/// <summary>
		/// サーバー上のデフォルトアクションを取得する。
		/// </summary>
		public static int GetDefaultActionParameterId(this EventActionRule rule, IReadOnlyEntitySet entitySet)
		{
			if (rule.ActionId == 0)
				return 0;

			// アクションを取得
			var action = entitySet.GetReadOnlyEntityMap<CentralServer.Action>().GetValueOrDefault(rule.ActionId);
			if (action == null)
				return 0;

			// ソースを取得
			var source = entitySet.GetReadOnlyEntityMap<Resource>().GetValueOrDefault(rule.SourceId);
			if (source == null)
				return 0;

			return 0;
		}


		/// <summary>
		/// 手入力できないパラメータを示します。
		/// </summary>
		public static bool GetIsEventSourceSupported(this EventActionRule rule, IReadOnlyEntitySet entitySet)
		{
			// Returns true only when the action and source both exist, TargetId equals ServerId,
			// the action type is listed, and the source is a control or system input/output.
			if (rule.ActionId == 0)
				return false;

			// アクションを取得
			var action = entitySet.GetReadOnlyEntityMap<CentralServer.Action>().GetValueOrDefault(rule.ActionId);
			if (action == null)
				return false;

			// ソースを取得
			var source = entitySet.GetReadOnlyEntityMap<Resource>().GetValueOrDefault(rule.SourceId);
			if (source == null)
				return false;

			// ソースとターゲットが異なっていたら対応しない
			if (rule.TargetId != rule.ServerId)
				return false;

			// Action types not listed fall through to the final false.
			switch (action.ActionType)
			{
				// 制御、アラーム登録、アラーム解除のとき
				case ActionTypes.SetStateControl:
				case ActionTypes.RegisterAlarm:
				case ActionTypes.UnregisterAlarm:
				// ビデオシェア系のとき
				case ActionTypes.VideoShare:
				// 録画のとき
				case ActionTypes.CameraRecording:
					// 制御可能なリソースのとき
					switch (source.Type)
					{
						// 制御入力、制御出力、システム入力、システム出力は必須
						case ResourceType.ControlInput:
						case ResourceType.ControlOutput:
						case ResourceType.SystemInput:
						case ResourceType.SystemOutput:
							return true;

						// それ以外は対応しない
						default:
							return false;
					}
			}
			return false;
		}
	}
}
