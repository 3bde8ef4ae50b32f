namespace FenviDor.Hmi.Components.Parts.DataTransmissionPart
{
    using System.Collections.Generic;

    /// <summary>
    ///     表示数据传送组件中一组传送的设定信息的接口。
    /// </summary>
    public interface IDataTransmissionListModel
    {
        /// <summary>
        /// 获取一组传送的设定信息。
        /// </summary>
        IEnumerable<IDataTransmissionItemModel> DataTransmission { get; }
    }
}
