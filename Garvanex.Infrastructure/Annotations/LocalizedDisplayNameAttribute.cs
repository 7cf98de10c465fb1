/*
 * Gives a display name that is looked up on each read from a static string property, public or
 * not, of the given resource type, with the key doubling as the fallback.
 */
using System;
using System.ComponentModel;
using System.Reflection;

namespace Garvanex.Infrastructure.Annotations
{
    /// <summary>
    /// Отображаемое имя, читаемое из статического строкового свойства класса ресурсов.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Method | AttributeTargets.Property | AttributeTargets.Event)]
    public class LocalizedDisplayNameAttribute : DisplayNameAttribute
    {
        private readonly string _key;
        private readonly Type _resourceType;

        public LocalizedDisplayNameAttribute(string key, Type resourceType)
        {
            _key = key;
            _resourceType = resourceType;
        }

        public override string DisplayName
        {
            get
            {
                var property = _resourceType.GetProperty(_key, BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic);
                // A missing property, a null value or a non-string value all yield the key itself,
                // so a wrong key shows as its own text instead of failing.
                return property?.GetValue(null, null) as string ?? _key;
            }
        }
    }
}
