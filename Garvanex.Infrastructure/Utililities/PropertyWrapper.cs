using System;
using System.Linq.Expressions;

namespace Garvanex.Infrastructure.Utililities
{
	public class PropertyWrapper<T, TKey> : IPropertyWrapper
	{
		private readonly Func<T, TKey> _getter;

		public PropertyWrapper(Expression<Func<T, TKey>> propertyLambda)
		{
			_getter = propertyLambda.Compile();
		}

		public object Get(object instance)
		{
			return _getter((T)instance);
		}
	}
}
