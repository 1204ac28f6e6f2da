namespace Dalbetec.eSzigno.Client.Shared.Settings
{
    /// <summary>
    /// All five enums use uint with explicit zero first members, so numeric values are positional;
    /// reordering or inserting members changes stored values.
    /// </summary>
    public enum SigCapMode : uint
    {
        SCM_NONE = 0,
        SCM_SUBJECT_CN,
        SCM_CUSTOM,
    }

    public enum SigImgPageNum : uint
    {
        SIPN_FIRST = 0,
        SIPN_SECOND,
        SIPN_LAST_BUT_ONE,
        SIPN_LAST
    }

    public enum SigImgSizeMode : uint
    {
        /// <summary>
        /// Size is a percentage of either width or height, never both.
        /// </summary>
        SIGSIZEMODE_WIDTH_PC = 0,
        SIGSIZEMODE_HEIGHT_PC
    }

    public enum SigImgSource : uint
    {
        SIM_DEFAULT = 0,
        SIM_CUSTOM
    }

    public enum SignImgAlign : uint
    {
        SIG_RIGHT_TOP = 0,
        SIG_RIGHT_BOTTOM,
        SIG_LEFT_TOP,
        SIG_LEFT_BOTTOM
    }

}
