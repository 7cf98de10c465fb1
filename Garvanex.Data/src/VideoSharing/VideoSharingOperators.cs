/*
 * Plain data classes for shared clips and their files. VideoSharingDataSerializer sends them
 * across the video sharing RPC and writes their fields in its own fixed order, not in declaration
 * order.
 */
using VideoSharing;

namespace VideoSharing;

//// Auto generated file! Do not modify.

//////////////////////////////////////////
//////// SharedClip
public class SharedClip
{
    public int Id { get; set; } = 0;

    public System.Guid ClipGuid { get; set; } = new System.Guid();

    public int ParentId { get; set; } = 0;

    public string? StreamId { get; set; }

    public int StreamTypes { get; set; } = 0;

    public string? Title { get; set; }

    public string? Description { get; set; }

    public string? EMails { get; set; }

    /// <summary>
    /// Travels on the wire as a uint and is cast back to SharedClipFlags when read.
    /// </summary>
    public SharedClipFlags Flags { get; set; } = 0;

    public double StartTime { get; set; } = 0;

    public double EndTime { get; set; } = 0;

    public double ExpirationTime { get; set; } = 0;

    public double CreatedTime { get; set; } = 0;

    public int UserId { get; set; } = 0;
}

//////////////////////////////////////////
//////// SharedFile
public class SharedFile
{
    public int Id { get; set; } = 0;

    public int ClipId { get; set; } = 0;

    public string? FilePath { get; set; }
}
