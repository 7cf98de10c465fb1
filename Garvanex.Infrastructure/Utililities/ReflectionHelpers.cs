using System;
using System.Linq.Expressions;

namespace Garvanex.Infrastructure.Utililities
{
	public static class ReflectionHelpers
	{
		/// <summary>
		/// The name of the property the expression reads, e.g. "Title" of <c>x =&gt; x.Title</c>.
		/// </summary>
		public static string GetPropertyName<T, TKey>(this Expression<Func<T, TKey>> propertyLambda)
		{
			var body = propertyLambda.Body is UnaryExpression unary ? unary.Operand : propertyLambda.Body;
			if (body is MemberExpression member)
				return member.Member.Name;
			throw new ArgumentException($"Expression '{propertyLambda}' does not read a property.", nameof(propertyLambda));
		}
	}
}
