/*
 * Numeric modes for COM structured-storage calls, matching the Windows STGM, STGC and STATFLAG
 * constants. Only STGM is a flags enum: READWRITE | SHARE_EXCLUSIVE | CREATE gives 0x1012.
 */
using System;

namespace Rennetor.BidirectionalBase.Communication
{
    /// <summary>Storage access modes (STGM_*).</summary>
    [Flags]
    public enum STGM : uint
    {
        READWRITE = 0x00000002,
        SHARE_EXCLUSIVE = 0x00000010,
        CREATE = 0x00001000
    }

    /// <summary>Commit modes (STGC_*).</summary>
    public enum STGC : uint
    {
        DEFAULT = 0,
        OVERWRITE = 1,
        CONSOLIDATE = 8
    }

    /// <summary>Stat modes (STATFLAG_*).</summary>
    public enum STATFLAG : uint
    {
        DEFAULT = 0,
        NONAME = 1
    }
}
