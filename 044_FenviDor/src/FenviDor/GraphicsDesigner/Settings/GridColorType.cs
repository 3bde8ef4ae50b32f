namespace FenviDor.GraphicsDesigner.Settings
{
    /// <summary>
    /// 表記色の状態を表す
    /// </summary>
    /// <remarks>グリッド色種別</remarks>
    public enum GridColorType
    {
        /// <summary>
        /// 設定されています。
        /// </summary>
        Setting,
        
        /// <summary>
        /// 補色。
        /// </summary>
        Reverse
    }
}
