/*
 * Resolves which server a resource belongs to, and also reads typed objects out of query results
 * and builds placeholder resources. The IResource overload handles the first step by resource
 * type, then hands parent links and unlisted types to the id-based overload. That overload walks
 * from child to parent through the entity set until it reaches a type that carries a server id or
 * reaches a dead end. Both overloads report failure as false with serverId set to 0.
 */
using CentralServer;
using Garvanex.Data.Properties;
using System.Collections.Generic;
using System.Linq;

namespace Garvanex.Data
{
    /// <summary>
    /// Содержит методы для облегчения получения объектов серверных данных
    /// </summary>
    public static class DataHelpers
    {
        /// <summary>
        /// Пытается получить идентификатор сервера для указанного ресурса.
        /// </summary>
        /// <param name="resource">Ресурс, для которого нужно получить идентификатор сервера.</param>
        /// <param name="entitySet">Набор сущностей, содержащий информацию о ресурсах.</param>
        /// <param name="serverId">При возвращении метода содержит идентификатор сервера, если метод вернул true; в противном случае — 0.</param>
        /// <returns>True, если удалось получить идентификатор сервера; в противном случае — False.</returns>
        public static bool TryGetServerId(this IResource resource, IReadOnlyEntitySet entitySet, out int serverId)
        {
            // Each listed type is looked up again in the entity set as its concrete class so its
            // ServerId can be read. If that typed lookup fails, the case breaks and falls through
            // to the shared failure exit.
            switch (resource.Type)
            {
                // A workstation resource is itself the server, so its own Id is the answer and no
                // entity lookup is needed.
                case ResourceType.РМК:
                    serverId = resource.Id;
                    return true;
                case ResourceType.КаналУстройства:
                    if (entitySet.TryGetItem(resource.Id, out DeviceChannel channel))
                    {
                        serverId = channel.ServerId;
                        return true;
                    }
                    break;
                case ResourceType.УсловиеСобытия:
                    if (entitySet.TryGetItem(resource.Id, out EventCondition condition))
                    {
                        serverId = condition.ServerId;
                        return true;
                    }
                    break;
                case ResourceType.ПрограммныйСчетчик:
                    if (entitySet.TryGetItem(resource.Id, out SoftwareCounter counter))
                    {
                        serverId = counter.ServerId;
                        return true;
                    }
                    break;
                // Video-analytics counters, variables and door settings keep no server id of their
                // own. Their parent id (AccessControlId for doors) is passed to the id-based
                // overload, which keeps walking up from there.
                case ResourceType.СчетчикВИ:
                    if (entitySet.TryGetItem(resource.Id, out VcaCounter vcaCounter))
                        return entitySet.TryGetServerId(vcaCounter.ParentId, out serverId);
                    break;
                case ResourceType.Индикатор:
                    if (entitySet.TryGetItem(resource.Id, out Indicator indicator))
                    {
                        serverId = indicator.ServerId;
                        return true;
                    }
                    break;
                case ResourceType.Источник:
                    if (entitySet.TryGetItem(resource.Id, out DataSource dataSource))
                    {
                        serverId = dataSource.ServerId;
                        return true;
                    }
                    break;
                case ResourceType.КонфигурацияOPCКлиентаDA:
                    if (entitySet.TryGetItem(resource.Id, out OpcClientConfig config))
                    {
                        serverId = config.ServerId;
                        return true;
                    }
                    break;
                case ResourceType.Переменная:
                    if (entitySet.TryGetItem(resource.Id, out Variable variable))
                        return entitySet.TryGetServerId(variable.ParentId, out serverId);
                    break;
                case ResourceType.КонфигурацияСКУД:
                    if (entitySet.TryGetItem(resource.Id, out AccessControlConfig acs))
                    {
                        serverId = acs.ServerId;
                        return true;
                    }
                    break;
                case ResourceType.НастройкаДвери:
                    if (entitySet.TryGetItem(resource.Id, out DoorConfig door))
                        return entitySet.TryGetServerId(door.AccessControlId, out serverId);
                    break;
                // Types not listed here, including GSM modems, MQTT clients and the predefined
                // modem type, are resolved by the id-based overload, which handles them by the
                // resource's own id.
                default:
                    return entitySet.TryGetServerId(resource.Id, out serverId);
            }
            // Reached only when a typed lookup for a listed type failed. The out value must be
            // assigned before returning.
            serverId = 0;
            return false;
        }

        /// <summary>
        /// Пытается получить идентификатор сервера для указанного ресурса.
        /// </summary>
        /// <param name="entitySet">Набор сущностей, содержащий информацию о ресурсах.</param>
        /// <param name="id">Идентификатор ресурса, для которого нужно получить идентификатор сервера.</param>
        /// <param name="serverId">При возвращении метода содержит идентификатор сервера, если метод вернул true; в противном случае — 0.</param>
        /// <returns>True, если удалось получить идентификатор сервера; в противном случае — False.</returns>
        public static bool TryGetServerId(this IReadOnlyEntitySet entitySet, int id, out int serverId)
        {
            // Records every id visited. If a parent chain loops back to an id already seen, Add
            // returns false and the loop stops instead of spinning forever. For example, variable
            // 4 with parent 9 and variable 9 with parent 4 visits 4, then 9, then fails on 4 and
            // returns false.
            HashSet<int> usedIds = new HashSet<int>();
            // The id must first resolve as a generic Resource so its type can be read. An id that
            // is missing from the set ends the walk with failure.
            while (usedIds.Add(id) && entitySet.TryGetItem(id, out Resource resource))
            {
                // Set only by cases that move id to a parent. Every other outcome either returns
                // or ends the walk.
                bool hasParent = false;
                switch (resource.Type)
                {
                    // Uses the current id, which may already be a parent reached through earlier
                    // iterations rather than the id the caller passed.
                    case ResourceType.РМК:
                        serverId = id;
                        return true;
                    case ResourceType.КаналУстройства:
                        if (entitySet.TryGetItem(id, out DeviceChannel channel))
                        {
                            serverId = channel.ServerId;
                            return true;
                        }
                        break;
                    case ResourceType.УсловиеСобытия:
                        if (entitySet.TryGetItem(id, out EventCondition condition))
                        {
                            serverId = condition.ServerId;
                            return true;
                        }
                        break;
                    case ResourceType.ПрограммныйСчетчик:
                        if (entitySet.TryGetItem(id, out SoftwareCounter counter))
                        {
                            serverId = counter.ServerId;
                            return true;
                        }
                        break;
                    case ResourceType.СчетчикВИ:
                        if (entitySet.TryGetItem(id, out VcaCounter vcaCounter))
                        {
                            // Replaces id with the parent so the next iteration resolves the
                            // parent instead. For example, counter 12 with ParentId 5, where 5 is
                            // a data source with ServerId 2, returns 2 on the second pass.
                            id = vcaCounter.ParentId;
                            hasParent = true;
                        }
                        break;
                    case ResourceType.Индикатор:
                        if (entitySet.TryGetItem(id, out Indicator indicator))
                        {
                            serverId = indicator.ServerId;
                            return true;
                        }
                        break;
                    case ResourceType.Источник:
                        if (entitySet.TryGetItem(id, out DataSource dataSource))
                        {
                            serverId = dataSource.ServerId;
                            return true;
                        }
                        break;
                    case ResourceType.КонфигурацияOPCКлиентаDA:
                        if (entitySet.TryGetItem(id, out OpcClientConfig config))
                        {
                            serverId = config.ServerId;
                            return true;
                        }
                        break;
                    case ResourceType.Переменная:
                        if (entitySet.TryGetItem(id, out Variable variable))
                        {
                            id = variable.ParentId;
                            hasParent = true;
                        }
                        break;
                    case ResourceType.КонфигурацияСКУД:
                        if (entitySet.TryGetItem(id, out AccessControlConfig acs))
                        {
                            serverId = acs.ServerId;
                            return true;
                        }
                        break;
                    case ResourceType.НастройкаДвери:
                        if (entitySet.TryGetItem(id, out DoorConfig door))
                        {
                            id = door.AccessControlId;
                            hasParent = true;
                        }
                        break;
                    case ResourceType.GSMМодем:
                        if (entitySet.TryGetItem(id, out GsmModem gsm))
                        {
                            serverId = gsm.ServerId;
                            return true;
                        }
                        break;
                    case ResourceType.MQTTКлиент:
                        if (entitySet.TryGetItem(id, out MqttClient client))
                        {
                            serverId = client.ServerId;
                            return true;
                        }
                        break;
                    case ResourceType.ПредопределенныйКЭММодем:
                        if (entitySet.TryGetItem(id, out ModbusClient modbusClient))
                        {
                            serverId = modbusClient.ServerId;
                            return true;
                        }
                        break;
                    // Unrecognised types leave hasParent false, so the walk ends with failure.
                    default:
                        break;
                }
                // Exits when a case neither returned nor found a parent. This covers both a failed
                // typed lookup and a type that has no case.
                if (!hasParent)
                    break;
            }
            // Shared failure result, used for a missing id, a revisited id, an unhandled type or a
            // failed typed lookup.
            serverId = 0;
            return false;
        }

        /// <summary>
        /// Получает объекты указанного типа из результата запроса.
        /// </summary>
        /// <typeparam name="T">Тип, к которому нужно привести объекты.</typeparam>
        /// <param name="result">Результат запроса.</param>
        /// <param name="objectType">Тип объектов, которые нужно получить.</param>
        /// <returns>Перечисление объектов указанного типа.</returns>
        public static IEnumerable<T> GetCsObjects<T>(this ObjectResult result, CSObjectTypes objectType)
        {
            // A missing key yields an empty sequence rather than null, so callers can enumerate
            // the result without checking. A present value is cast directly, so the list stored
            // under that object type must be enumerable as T.
            return result.ListDictionary.TryGetValue(objectType, out var value) ? (IEnumerable<T>)value : Enumerable.Empty<T>();
        }

        /// <summary>
        /// Создает экземпляр неизвестного ресурса указанного типа.
        /// </summary>
        /// <typeparam name="T">Тип ресурса.</typeparam>
        /// <param name="id">Идентификатор ресурса.</param>
        /// <param name="title">Заголовок ресурса (не используется).</param>
        /// <returns>Экземпляр неизвестного ресурса указанного типа.</returns>
        public static T CreateUnknownResource<T>(int id, string title = null) where T : IResource, new()
        {
            // The new() constraint allows construction without knowing the concrete type. Only Id
            // and the localized "unknown" title are set, and every other member keeps its default.
            var resource = new T();
            resource.Id = id;
            resource.Title = Resources.UnknownResource_Title;
            return resource;
        }
    }
}
