using System;

namespace CentralServer
{
	/// <summary>
	/// A configuration object of the central server.
	/// </summary>
	public interface ICSObject : ICloneable
	{
		int Id { get; set; }
		CSObjectTypes ObjectType { get; }
		DatabaseType DatabaseType { get; set; }
		bool IsSystemObject { get; }
		ObjectId ObjectId { get; }
		void AccessToData(IObjectDataAccessor dataAccessor);
		byte[] SerializeToByteArray();
	}

	/// <summary>
	/// A configuration object that is a resource: it has a title and sits in a folder.
	/// </summary>
	public interface IResource : ICSObject
	{
		string Title { get; set; }
		ResourceType Type { get; }
		int FolderId { get; set; }
		int ResourceVersion { get; set; }
		bool IsSystemResource { get; set; }
		void AccessToData(IResourceDataAccessor dataAccessor);
	}

	/// <summary>
	/// Reads or writes the data of an object.
	/// </summary>
	public interface IObjectDataAccessor
	{
	}

	/// <summary>
	/// Reads or writes the data of a resource.
	/// </summary>
	public interface IResourceDataAccessor
	{
	}

	/// <summary>
	/// The type and the id of an object.
	/// </summary>
	public struct ObjectId
	{
		public ObjectId(CSObjectTypes objectType, int id)
		{
			ObjectType = objectType;
			Id = id;
		}

		public CSObjectTypes ObjectType { get; }
		public int Id { get; }
	}
}
