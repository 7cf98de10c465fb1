using System.Collections.Generic;

namespace CentralServer
{
	/// <summary>
	/// Asks for the objects of some types that changed since the given versions.
	/// </summary>
	public class ObjectRequest
	{
		public Dictionary<CSObjectTypes, int> Versions { get; } = new Dictionary<CSObjectTypes, int>();

		public void Add(CSObjectTypes objectType, int version)
		{
			Versions[objectType] = version;
		}
	}

	/// <summary>
	/// Asks for the objects of some types that belong to the given resources.
	/// </summary>
	public class ObjectRequestEx
	{
		public List<CSObjectTypes> ObjectTypes { get; } = new List<CSObjectTypes>();
		public List<IResource> Resources { get; } = new List<IResource>();
	}

	/// <summary>
	/// The objects found, per type a <c>List&lt;T&gt;</c> of the type's class.
	/// </summary>
	public class ObjectResult
	{
		public Dictionary<CSObjectTypes, object> ListDictionary { get; } = new Dictionary<CSObjectTypes, object>();
		public List<RemovedObject> RemovedObjects { get; } = new List<RemovedObject>();
		public int Version { get; set; }
	}

	public class RemovedObject
	{
		public int Id { get; set; }
		public CSObjectTypes Type { get; set; }
	}

	public class UpdateRequest
	{
		public List<UpdateRequestObject> UpdateRequestObjects { get; } = new List<UpdateRequestObject>();
	}

	public class UpdateRequestObject
	{
		public UpdateRequestObject(RequestOperationType operationType, ICSObject csObject)
		{
			OperationType = operationType;
			CSObject = csObject;
		}

		public RequestOperationType OperationType { get; }
		public ICSObject CSObject { get; }
	}

	public class UpdateResult
	{
		public int ErrorCode { get; set; }

		/// <summary>
		/// The new ids of the created objects by their temporary (negative) ids.
		/// </summary>
		public Dictionary<int, int> Map { get; } = new Dictionary<int, int>();
	}
}
