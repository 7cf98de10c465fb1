using System;
using System.Linq.Expressions;

namespace Garvanex.Infrastructure.Utililities
{
	/// <summary>
	/// A property read by an expression and written by a setter of its own.
	/// </summary>
	public class PropertyWrapper2<T, TKey> : IPropertyWrapper
	{
		private readonly Func<T, TKey> _getter;
		private readonly Action<T, TKey> _setter;

		public PropertyWrapper2(Expression<Func<T, TKey>> propertyLambda, Action<T, TKey> setter)
		{
			_getter = propertyLambda.Compile();
			_setter = setter;
			Name = propertyLambda.GetPropertyName();
		}

		public string Name { get; }

		public object Get(object instance)
		{
			return _getter((T)instance);
		}

		public void Set(object instance, object value)
		{
			_setter((T)instance, (TKey)value);
		}
	}
}
