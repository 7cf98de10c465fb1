namespace CentralServer
{
	/// <summary>
	/// The common part of a resource of any type: id, type and title.
	/// </summary>
	public class Resource : CSResource
	{
		private readonly ResourceType _type;

		public Resource() : base(CSObjectTypes.Resource)
		{
		}

		/// <param name="resourceObjectType">The type of the object the resource stands for.</param>
		public Resource(CSObjectTypes resourceObjectType) : this()
		{
			_type = (ResourceType)resourceObjectType;
		}

		public override ResourceType Type => _type;
	}
}
