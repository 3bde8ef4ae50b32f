using Torvoto.Annotations;
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Configurations.DataSample
{
    /// <summary>
    /// 数据采样配置定位表
    /// </summary>
    public static class DataSampleConfigLocationTable
    {
        /// <summary>
        /// Gets the index location frame.
        /// </summary>
        /// <param name="index">The index.</param>
        /// <returns>IndexLocationFrame.</returns>
        [NotNull]
        public static IndexLocationFrame GetIndexLocationFrame(int index)
        {
            // A new frame is created on each call, so locations never share a frame instance.
            return new IndexLocationFrame(index);
        }

        /// <summary>
        /// 采样列表
        /// </summary>
        public static IdentityLocationFrame DataSamples = new IdentityLocationFrame("DataSamples");
        /// <summary>
        /// [属性信息页面]
        /// </summary>
        public static TabItemLocationFrame PropertyInfo = new TabItemLocationFrame("PropertyInfo");
        /// <summary>
        /// 起始地址
        /// </summary>
        public static IdentityLocationFrame StartingAddress = new IdentityLocationFrame("StartingAddress");
        /// <summary>
        /// 智能字地址
        /// </summary>
        public static IdentityLocationFrame WordSmartAddress = new IdentityLocationFrame("WordSmartAddress");
        /// <summary>
        /// 智能位地址
        /// </summary>
        public static IdentityLocationFrame BitSmartAddress = new IdentityLocationFrame("BitSmartAddress");
        /// <summary>
        /// 暂停地址
        /// </summary>
        public static IdentityLocationFrame PauseAddress = new IdentityLocationFrame("PauseAddress");
        /// <summary>
        /// 清除地址
        /// </summary>
        public static IdentityLocationFrame ClearAddress = new IdentityLocationFrame("ClearAddress");
        /// <summary>
        /// 有效窗口号
        /// </summary>
        public static IdentityLocationFrame EffectiveWindowsId = new IdentityLocationFrame("EffectiveWindowsId");
        /// <summary>
        /// 触发条件
        /// </summary>
        public static IdentityLocationFrame TriggerConditionInfo = new IdentityLocationFrame("TriggerConditionInfo");
        /// <summary>
        /// 历史数据保存
        /// </summary>
        public static IdentityLocationFrame HistoryDataSaveInfo = new IdentityLocationFrame("HistoryDataSaveInfo");
        /// <summary>
        /// [串口通道页面]
        /// </summary>
        public static TabItemLocationFrame ChannelModels = new TabItemLocationFrame("ChannelModels");
        /// <summary>
        /// 地址
        /// </summary>
        public static IdentityLocationFrame Address = new IdentityLocationFrame("Address");
        /// <summary>
        /// 串口
        /// </summary>
        public static TabItemLocationFrame SerialChannel = new TabItemLocationFrame("SerialChannel");
        /// <summary>
        /// [非串口通道页面]
        /// </summary>
        public static TabItemLocationFrame NonSerialChannel = new TabItemLocationFrame("NonSerialChannel");
        /// <summary>
        /// 地址
        /// </summary>
        public static IdentityLocationFrame NonSerialAddress = new IdentityLocationFrame("NonSerialAddress");
        /// <summary>
        /// [数据库操作页面]
        /// </summary>
        public static IdentityLocationFrame DbOperation = new IdentityLocationFrame("DbOperation");
        /// <summary>
        /// [文件管理器页面]
        /// </summary>
        public static IdentityLocationFrame FileManager = new IdentityLocationFrame("FileManager");
        /// <summary>
        /// 总字数
        /// </summary>
        public static IdentityLocationFrame TotalWordCount = new IdentityLocationFrame("TotalWordCount");
    }
}
