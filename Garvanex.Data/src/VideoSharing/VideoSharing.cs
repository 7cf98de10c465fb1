/*
 * Admin contract for fetching up to maxCount shared clips starting from a clip id, with a
 * countExceeded flag, and for removing clips by id; SharedClipFlags combine the access options of
 * a clip.
 */
using System;
using System.Collections.Generic;

namespace VideoSharing
{
    public interface IVideoSharingAdmin
    {
        void GetClips(int clipIdFrom, int maxCount,
            out List<SharedClip> clips, out bool countExceeded);

        void RemoveClips(List<int> idArray);
    }

    [Flags]
    public enum SharedClipFlags
    {
        None = 0,
        Downloadable = 1,
        EmailRequired = 2,
        CodeRequired = 4,
    }
}
