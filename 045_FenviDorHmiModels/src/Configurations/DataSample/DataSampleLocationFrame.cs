using FenviDor.Locating;
using FenviDor.Services.Fs;

namespace FenviDor.Hmi.Models.Configurations.DataSample
{
    /// <summary>
    /// 数据采样定位Table子项
    /// </summary>
    public class DataSampleLocationFrame : TabItemLocationFrame
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DataSampleLocationFrame"/> class.
        /// </summary>
        public DataSampleLocationFrame()
            : base("DataSample")
        {
        }

        /// <summary>
        /// 获取对应的描述。
        /// </summary>
        /// <returns>对应的描述。</returns>
        public override string GetDescription()
        {
            // The description is a localized resource, resolved each time it is asked for.
            return StringParser.Parse("${res:FenviDor.HMI.DataSampleConfig_Name}");
        }

        /// <summary>
        /// 克隆当前实例。
        /// </summary>
        /// <returns>原始实例的拷贝。</returns>
        public override LocationFrame Clone()
        {
            // The frame has no state beyond its fixed name, so a new instance is a full copy.
            return new DataSampleLocationFrame();
        }
    }
}
