namespace CentralServer
{
	/// <summary>
	/// A named block of bytes that belongs to a resource (an image of a map, an export).
	/// </summary>
	public class BinaryData : CSObject
	{
		public BinaryData() : base(CSObjectTypes.BinaryData)
		{
		}

		public int ResourceId { get; set; }

		public string Name { get; set; }

		public byte[] Data { get; set; }
	}
}
