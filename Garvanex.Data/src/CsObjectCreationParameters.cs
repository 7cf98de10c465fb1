using CentralServer;
using Garvanex.Infrastructure.Bindings.Commands;
using System;
using System.Collections.Generic;

namespace Garvanex.Data
{
    /// <summary>
    /// Settings for creating a CS object. Only the object type is required, and its setter is
    /// private, so it stays fixed after construction.
    /// </summary>
    public class CsObjectCreationParameters
    {
        public CsObjectCreationParameters(CSObjectTypes csObjectTypes)
        {
            CsObjectType = csObjectTypes;
        }

        /// <summary>
        /// Действие, выполняемое после создания экземпляра объекта.
        /// </summary>
        public Action<ICSObject> AfterCreate { get; set; }

        /// <summary>
        /// Действие настройки контекста ресурса.
        /// </summary>
        public Action<ResourceContext> ContextAction { get; set; }

        /// <summary>
        /// Опции привязки.
        /// </summary>
        public BindingOptions BindingOption { get; set; } = BindingOptions.AutoAll;

        /// <summary>
        /// Тип объекта.
        /// </summary>
        public CSObjectTypes CsObjectType { get; private set; }

        /// <summary>
        /// Пользовательские данные.
        /// </summary>
        public object Tag { get; set; }

        /// <summary>
        /// Текст привязки.
        /// </summary>
        public string Text { get; set; }

        /// <summary>
        /// Тип представления.
        /// </summary>
        public Type ViewType { get; set; }

        /// <summary>
        /// Идентификатор объекта.
        /// </summary>
        public object Id { get; set; }

        /// <summary>
        /// Правила для валидации.
        /// </summary>
        public IList<IRestriction> Restrictions { get; set; } = new List<IRestriction>();
    }
}
