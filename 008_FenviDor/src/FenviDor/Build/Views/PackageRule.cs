namespace FenviDor.Build.Views
{
    /// <summary>
    /// 打包规则：打包出的工程可下载到哪些型号的设备。
    /// </summary>
    public enum PackageRule
    {
        /// <summary>同型号且同系列（文件名后缀 "_m"）。</summary>
        SameModelAndSeries,

        /// <summary>只限同型号（文件名后缀 "_s"）。</summary>
        OnlySameModel,

        /// <summary>同系列。</summary>
        SameSeries,

        /// <summary>所有系列。</summary>
        AllSeries
    }
}
