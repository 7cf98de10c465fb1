using System.IO;
using CentralServer;

namespace Garvanex.Data
{
/// <summary>
/// This class is used for defining a default resource.
/// Such resources are not defined on the server, but are used as a
/// dummy resources in the application.
/// </summary>
public class DefaultResource : MoqResource
{
    /// <summary>
    /// The title defaults to empty, and the id defaults to 0.
    /// </summary>
    public DefaultResource(CSObjectTypes csObjectType, ResourceType resourceType, string title = "", int id = 0) : base(
        csObjectType, resourceType, id)
    {
        Title = title;
    }

    /// <summary>
    /// Layout: object type as int, id, database type as int, then title. A reader must use the same
    /// order. A null Title makes BinaryWriter throw.
    /// </summary>
    public override byte[] SerializeToByteArray()
    {
        using var memoryStream = new MemoryStream();
        using (var writer = new BinaryWriter(memoryStream))
        {
            writer.Write((int) ObjectType);
            writer.Write(Id);
            writer.Write((int) DatabaseType);
            writer.Write(Title);
        }

        // Disposing the writer closes the stream, but ToArray still returns the written bytes.
        return memoryStream.ToArray();
    }

    public override bool IsDefault => true;
    public override bool ShowIcon => false;
}
}
