/*
 * Each rule keeps a property name, a predicate over the whole object, a message factory and a
 * severity; IEnumerable plus Add let rules be listed in a collection initializer.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using Garvanex.Infrastructure.Utililities;

namespace Garvanex.Infrastructure.Validation.Generic
{
	/// <summary>
	/// Rules for objects of type <typeparamref name="T"/>, written with a collection initializer.
	/// </summary>
	public class Validator<T> : IValidator, IEnumerable
	{
		private readonly List<(string PropertyName, Func<T, bool> IsValid, Func<T, string> Message, ValidationSeverity Severity)> _rules =
			new List<(string, Func<T, bool>, Func<T, string>, ValidationSeverity)>();

		public void Add<TProperty>(Expression<Func<T, TProperty>> property, Func<T, bool> isValid, Func<T, string> message)
		{
			AddRule(property, isValid, message, ValidationSeverity.Error);
		}

		public void AddRule<TProperty>(Expression<Func<T, TProperty>> property, Func<T, bool> isValid, Func<T, string> message,
			ValidationSeverity severity)
		{
			// Only the name is kept from the expression, for the Message; the rule's check is the
			// predicate alone.
			_rules.Add((property.GetPropertyName(), isValid, message, severity));
		}

		public IList<Message> Validate(object instance)
		{
			var item = (T)instance;
			// One Message per failing rule, in the order the rules were added, and an empty list
			// when all pass; an instance not castable to T throws.
			return _rules.Where(r => !r.IsValid(item)).Select(r => new Message(r.PropertyName, r.Message(item), r.Severity)).ToList();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return _rules.GetEnumerator();
		}
	}
}
