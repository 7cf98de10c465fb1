using System;
using CentralServer;
using Garvanex.Data.Properties;

namespace Garvanex.Data;

public abstract class MoqResource : MoqCsObject, IResource
{
    protected MoqResource(CSObjectTypes csObjectTypes, ResourceType resourceType, int id) : base(csObjectTypes, id)
    {
        // Only subclasses can change Type after this.
        Type = resourceType;
    }

    /// <summary>
    /// Stored separately, not derived from Id as IsSystemObject is, so the two can disagree.
    /// </summary>
    public bool IsSystemResource { get; set; }

    public void AccessToData(IResourceDataAccessor dataAccessor)
    {
    }

    /// <summary>
    /// Id of Resource Folder that is parent for this Resource
    /// </summary>
    public int FolderId { get; set; }
    /// <summary>
    /// Type of Resource
    /// </summary>
    public ResourceType Type { get; protected set; }
    public int ResourceVersion { get; set; }

    public string Title { get; set; }
}
