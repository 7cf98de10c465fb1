using System;

namespace CentralServer.Audit
{
	public enum EventClass
	{
		Unspecified,
		Audit,
		Restricted
	}

	public enum Severity
	{
		Information,
		Warning,
		Error
	}

	/// <summary>
	/// Placed on an <see cref="EventType"/> member: how grave the event is.
	/// </summary>
	[AttributeUsage(AttributeTargets.Field)]
	public class EventAttribute : Attribute
	{
		public Severity Severity { get; set; }
	}
}
