namespace Algorithm
{
    #region 长度单位

    /// <summary>
    /// 长度单位
    /// </summary>
    public enum LengthUnit
    {
        /// <summary>
        /// 毫米
        /// </summary>
        mm = 0,
        /// <summary>
        /// 厘米
        /// </summary>
        cm = 1,
        /// <summary>
        /// 分米
        /// </summary>
        dm = 2,
        /// <summary>
        /// 米
        /// </summary>
        m = 3,
        /// <summary>
        /// 英寸
        /// </summary>
        inch = 4,
        /// <summary>
        /// 英尺
        /// </summary>
        ft = 5
    }

    #endregion

    #region 质量单位

    /// <summary>
    /// 质量单位
    /// </summary>
    public enum MassUnit
    {
        /// <summary>
        /// 克
        /// </summary>
        g = 0,
        /// <summary>
        /// 千克
        /// </summary>
        kg = 1,
        /// <summary>
        /// 吨
        /// </summary>
        t = 2,
        /// <summary>
        /// 磅
        /// </summary>
        lb = 3,
        /// <summary>
        /// 长吨
        /// </summary>
        lt = 4,
        /// <summary>
        /// 短吨
        /// </summary>
        st = 5
    }

    #endregion
}
