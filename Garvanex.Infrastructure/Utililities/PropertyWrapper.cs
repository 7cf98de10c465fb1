/*
 * Gets the value through the compiled expression, but sets it by reflection on T's public property
 * with the name the expression reads.
 */
using System;
using System.Linq.Expressions;
using System.Reflection;

namespace Garvanex.Infrastructure.Utililities
{
	public class PropertyWrapper<T, TKey> : IPropertyWrapper
	{
		private readonly Func<T, TKey> _getter;
		private readonly PropertyInfo _property;

		public PropertyWrapper(Expression<Func<T, TKey>> propertyLambda)
		{
			_getter = propertyLambda.Compile();
			// The expression must read a public property of T; only its name is used to find it.
			_property = typeof(T).GetProperty(propertyLambda.GetPropertyName());
		}

		public string Name => _property.Name;

		public object Get(object instance)
		{
			return _getter((T)instance);
		}

		public void Set(object instance, object value)
		{
			_property.SetValue(instance, value);
		}
	}
}
