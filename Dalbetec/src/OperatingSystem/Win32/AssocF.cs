/*
 * Internal bit flags meant to be combined with OR, with None as zero.
 */
using System;

namespace Dalbetec.OperatingSystem.Win32
{
    [Flags]
    enum AssocF
    {
        None                   = 0,
        Init_NoRemapCLSID      = 0x1,
        Init_ByExeName         = 0x2,
        /// <summary>
        /// Shares 0x2 with Init_ByExeName, so the two cannot be told apart in a combined value.
        /// </summary>
        Open_ByExeName         = 0x2,
        Init_DefaultToStar     = 0x4,
        Init_DefaultToFolder   = 0x8,
        NoUserSettings         = 0x10,
        NoTruncate             = 0x20,
        Verify                 = 0x40,
        RemapRunDll            = 0x80,
        NoFixUps               = 0x100,
        IgnoreBaseClass        = 0x200,
        Init_IgnoreUnknown     = 0x400,
        Init_FixedProgId       = 0x800,
        IsProtocol             = 0x1000,
        InitForFile            = 0x2000
    }
}
