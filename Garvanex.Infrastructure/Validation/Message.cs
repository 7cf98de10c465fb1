namespace Garvanex.Infrastructure.Validation
{
	/// <summary>
	/// A broken rule: the property it is about, its text and severity.
	/// </summary>
	public class Message
	{
		public Message(string propertyName, string text, ValidationSeverity severity)
		{
			PropertyName = propertyName;
			Text = text;
			Severity = severity;
		}

		public string PropertyName { get; }

		public string Text { get; }

		public ValidationSeverity Severity { get; }
	}
}
