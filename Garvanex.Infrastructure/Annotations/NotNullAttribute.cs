using System;

namespace Garvanex.Infrastructure.Annotations
{
    /// <summary>
    /// Помечает параметр или значение, которое никогда не бывает null.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method | AttributeTargets.Parameter | AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.ReturnValue)]
    public sealed class NotNullAttribute : Attribute
    {
    }
}
