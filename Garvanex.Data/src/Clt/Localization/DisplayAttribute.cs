using System;

namespace Clt.Localization
{
	/// <summary>
	/// The name an enum member is shown under.
	/// </summary>
	[AttributeUsage(AttributeTargets.Field)]
	public class DisplayAttribute : Attribute
	{
		/// <summary>
		/// name is the text GetDisplayName returns for the field this attribute is placed on.
		/// </summary>
		public DisplayAttribute(string name)
		{
			Name = name;
		}

		public string Name { get; }
	}
}
