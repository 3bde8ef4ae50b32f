namespace FenviDor.Hmi.Device
{
    /// <summary>
    /// 背光显示方式
    /// </summary>
    public enum BGLightDisplay
    {
        /// <summary>
        /// 开(0)
        /// </summary>
        On,
        /// <summary>
        /// 关(1)
        /// </summary>
        Off,
        /// <summary>
        /// 最低亮度(2)
        /// </summary>
        MinBrightness,
        // Read by 008's PLC control builder (the backlight left as it is: no flag bits).
        Unchanged
    }
}
